using UnityEngine;
using milaTor.Widget;

/// <summary>
/// Has no behaviour; it only holds a place in the scene.
/// </summary>
public class TestButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
