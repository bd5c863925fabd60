using UnityEngine;

/// <summary>
/// Scene one loader.
/// </summary>
public class SceneOneLoader : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
    /// <summary>
    /// Init this instance.
    /// </summary>
    void Init()
    {
        // Loads the scene named "1" through the legacy scene loader.
        Application.LoadLevel("1");
    }

	// Update is called once per frame
	void Update () {
	
	}
}
