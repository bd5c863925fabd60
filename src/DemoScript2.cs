using UnityEngine;

/// <summary>
/// Empty behaviour; it adds nothing to the object.
/// </summary>
public class DemoScript2 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
