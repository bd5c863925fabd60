using UnityEngine;

/// <summary>
/// Scene singleton: Instance is the T of the scene, or a new object holding one when the scene has
/// none.
/// </summary>
public class wSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }
}
