/*
 * Demo controls drawn as four OnGUI buttons. Each of the first three activates one snow effect and
 * deactivates the other two, and Close deactivates all three. All three effects start inactive.
 */
using UnityEngine;

public class Snow : MonoBehaviour {

	public GameObject Blizzard;
	public GameObject FastSnow;
	public GameObject FluffySnow;

	// Use this for initialization
	void Start () {
		Blizzard.SetActiveRecursively(false);
		FastSnow.SetActiveRecursively(false);
		FluffySnow.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void OnGUI () {
		// OnGUI can run several times per frame, but a button returns true only on its click
		// event.
		if(GUILayout.Button("Blizzard"))
		{
			Blizzard.SetActiveRecursively(true);
			FastSnow.SetActiveRecursively(false);
			FluffySnow.SetActiveRecursively(false);
		}
		if(GUILayout.Button("FastSnow"))
		{
			FastSnow.SetActiveRecursively(true);
			Blizzard.SetActiveRecursively(false);
			FluffySnow.SetActiveRecursively(false);
		}
		if(GUILayout.Button("FluffySnow"))
		{
			FluffySnow.SetActiveRecursively(true);
			Blizzard.SetActiveRecursively(false);
			FastSnow.SetActiveRecursively(false);
		}
		if(GUILayout.Button("Close"))
		{
			Blizzard.SetActiveRecursively(false);
			FastSnow.SetActiveRecursively(false);
			FluffySnow.SetActiveRecursively(false);
		}
	}
}
