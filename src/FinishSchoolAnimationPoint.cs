using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds inspector references only; nothing here uses them.
/// </summary>
public class FinishSchoolAnimationPoint : MonoBehaviour {


	public LPCameraTween cameraTween;

	public Camera targetCamera;

	public List<Transform> studentPosition=new List<Transform>();
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
