/*
 * Hides every hand object, then with a chance of pesent in 100 shows one picked at random. With
 * pesent 50 an object shows about half the time.
 */
using UnityEngine;

public class RandomObjectInHand : MonoBehaviour
{
	public GameObject[] inHandObjects;
	public int pesent=50;
	void Start () {
		ChangeObject();
	}

	[ContextMenu("ChangeObject")]
	public void ChangeObject()
	{
		for(int i=0;i<inHandObjects.Length;i++)
		{
			inHandObjects[i].SetActive(false);
		}
		if(Random.Range(0,100)<pesent)
		{
			inHandObjects[Random.Range(0,inHandObjects.Length)].SetActive(true);
		}
	}

}
