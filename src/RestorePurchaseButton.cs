/*
 * Calls SDKManager's RestoreTransactions when the pointer is released, and deactivates itself in
 * Start when hideButtonOnAndroid is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RestorePurchaseButton : MonoBehaviour , IPointerUpHandler {
	public bool hideButtonOnAndroid = true;

	// Use this for initialization
	public void Start () {
		if(hideButtonOnAndroid)
		{
			gameObject.SetActive(false);
		}
	}

	public void OnPointerUp (PointerEventData eventData) {
		SDKManager.Instance().RestoreTransactions();
	}

	
}
