/*
 * Sets the rigidbody's center of mass from center, makes it kinematic and applies the saved local
 * pose, then after 0.5 seconds moves it under its root's parent keeping its world pose.
 */
using UnityEngine;

public class Trailer : MonoBehaviour {

    public Transform center;
    public Vector3 pos;
    public Vector3 angle;
	// Use this for initialization
	void Start () {
        GetComponent<Rigidbody>().centerOfMass = center.localPosition;
        GetComponent<Rigidbody>().isKinematic = true;
        transform.localPosition = pos;
        transform.localEulerAngles = angle;
        Invoke("Init", 0.5f);
    }

    void Init()
    {
        transform.SetParent(transform.root.parent,true);
    }

    public void Connect()
    { 
        
    }

    [ContextMenu("SaveData")]
    void SaveData()
    {
        pos = transform.localPosition;
        angle = transform.localEulerAngles;
    }
}
