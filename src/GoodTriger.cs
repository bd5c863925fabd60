/*
 * Counts how many objects named "good" are inside this trigger and posts a "GoodChange"
 * notification on each entry or exit, after Start detaches the listed goods.
 */
using UnityEngine;

public class GoodTriger : MonoBehaviour {
	public int totleGoods;
	public Transform[] goods;
	
	// Use this for initialization
	void Start () {
		for (int i = 0; i < goods.Length; i++)
		{
			// transform.root never has a parent, so this sets each good's parent to null and moves
			// it to the scene's top level.
			goods[i].parent = transform.root.parent;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.name == "good")
		{
			totleGoods--;
			NotificationCenter.DefaultCenter.PostNotification(this, "GoodChange");
		}
	}
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "good")
		{
			totleGoods++;
			NotificationCenter.DefaultCenter.PostNotification(this, "GoodChange");
		}
	}
	
}
