/*
 * Keeps one BusContainer per scene. GetSington creates a host object on first use, and Awake
 * destroys the whole GameObject of any later copy.
 */
using UnityEngine;

public class BusContainer : MonoBehaviour 
{
	static private BusContainer sington;
	static public BusContainer GetSington(){
		if(sington==null) {
			var container = new GameObject ();
			container.name = "BusContainerSington";
			sington = container.AddComponent<BusContainer> ();
		}
		return sington;
	}

	public PeoplePrefabLoader peoplePrefabLoader;

	public void Awake(){
		if (sington == null) {
			sington = this;
		} else {
			Destroy (gameObject);
		}
	}
}
