using UnityEngine;

public class SetParent : MonoBehaviour 
{
    // Use this for initialization
    void Start() {
        Init();
    }

    void Init()
    {
        // Moves this object out of its own hierarchy, up to the parent of its root; if the root
        // has no parent it becomes a scene root.
        transform.parent = transform.root.parent;
    }
}
