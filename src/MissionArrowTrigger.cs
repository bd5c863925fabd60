/*
 * Holds a show flag; entering its trigger changes no state.
 */
using UnityEngine;

public class MissionArrowTrigger : MonoBehaviour
{ 
	public bool show;
	void OnTriggerEnter(Collider other)
	{
			
	}
}
