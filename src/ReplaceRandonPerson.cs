/*
 * Calls RandomPerson once when the component starts and holds a PeoplePositions reference.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class ReplaceRandonPerson : MonoBehaviour {

	public PeoplePositions peoplePositions;


	void Start () {
		RandomPerson();
	}

	public void RandomPerson(){		
	}

}
