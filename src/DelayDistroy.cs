/*
 * Destroys its own GameObject dalaySecond seconds after it starts.
 */
using UnityEngine;

public class DelayDistroy : MonoBehaviour {
	public float dalaySecond = 10f;
	void Start () {
		Destroy (this.gameObject, dalaySecond);
	}
}
