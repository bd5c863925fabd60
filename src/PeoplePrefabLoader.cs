/*
 * Hands out dancer prefabs at random with no repeats until every prefab has been used. Each pick
 * moves a prefab from the student list to the used list, and when the student list runs empty the
 * used prefabs are moved back. GetSington first looks for an existing loader in the scene, and
 * only if there is none does it instantiate the peoplePrefabLoader resource.
 */
using UnityEngine;
using System.Collections.Generic;


public class PeoplePrefabLoader : MonoBehaviour 
{
	public List<DancePeople> dancePeoplePrefabList_Student = new List<DancePeople> ();

	public List<DancePeople> usedDancePeoplePrefabList = new List<DancePeople>();

	static private PeoplePrefabLoader sington;
	static public PeoplePrefabLoader GetSington(){
		if (sington == null) {
			sington = FindObjectOfType<PeoplePrefabLoader> ();
		}
		if (sington == null) {
			sington = ((GameObject)Instantiate (Resources.Load ("peoplePrefabLoader"))).GetComponent<PeoplePrefabLoader> ();
		}
		return sington;
	}

	public void Awake(){
		if (sington == null) {
			sington = this;
		} else if (sington != this) {
			Destroy (gameObject);
		} 
	}

	public DancePeople RandomDancePeoplePrefab(){
		DancePeople newPeople = null;
		// After a refill every prefab becomes available again. At least one prefab must exist in
		// the two lists combined, because a count of zero makes the modulo below divide by zero.
		if(dancePeoplePrefabList_Student.Count<1){
			dancePeoplePrefabList_Student.AddRange( usedDancePeoplePrefabList);
			usedDancePeoplePrefabList.Clear();
		}
		newPeople=dancePeoplePrefabList_Student[ Random.Range(0,dancePeoplePrefabList_Student.Count*100) % dancePeoplePrefabList_Student.Count ];
		usedDancePeoplePrefabList.Add(newPeople);
		dancePeoplePrefabList_Student.Remove(newPeople);
		return newPeople;
	}

}
