/*
 * When the player enters the trigger, a random number of people from the bus node's get-on list
 * raise their hands; leaving re-arms the trigger.
 */
using UnityEngine;

public class HandUP : MonoBehaviour {

	public bool HandUpFlag=true;
	public DancePeople[] person;
	public GetOnBusNode getOnBusNode;
	public int handUpCount;
	
	void OnTriggerEnter(Collider other){
		if(other.tag=="Player"&&HandUpFlag){
			person=getOnBusNode.getInList.ToArray();
			// The integer Random.Range excludes its upper bound, so with 4 people the count is 1
			// to 3.
			int personCount=Random.Range(1,person.Length);
			handUpCount=personCount;
			for(int i=0;i<personCount;i++){
				person[i].HandUp();
			}
			HandUpFlag=false;
		}
	}
	void OnTriggerExit(Collider other){
		if(other.tag=="Player"){

			HandUpFlag=true;
		}
	}

}
