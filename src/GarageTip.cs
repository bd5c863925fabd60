/*
 * Keeps a tip button over a world object and mirrors the top bar first-purchase button's animated
 * sprite onto it. Start disables the tip button's own UiAnimation and finds the top bar's. Each
 * frame copies that sprite across and moves the button to the object's screen point. Clicking
 * marks the button chosen, opens the first-purchase offer through the top bar, and destroys this
 * tip.
 */
using UnityEngine;
using UnityEngine.UI;
public class GarageTip : MonoBehaviour 
{
	public Camera worldCamera;
	public Transform worldItem;
	public ThreeStateButton targetButton;
	UiAnimation current;
	UiAnimation target;
	// Use this for initialization
	void Start () 
	{
		targetButton._button.onClick.AddListener(OnClick);
		current =targetButton.GetComponentInChildren<UiAnimation> ();
		if(current!=null)
		{
			current.enabled=false;
		}
		target =TopBarW.instance.firstPuechaseButton.GetComponentInChildren<UiAnimation> ();
		UpdateSprite ();
	}
	public void OnClick ()
	{
		targetButton.SetChoosed (true);
		TopBarW.instance.OnFirstPuechaseClick ();
		Destroy (gameObject);

	}
	void Update ()
	{
		UpdateSprite ();
		TrackWorldItem ();
	}
	[ContextMenu("TrackWorldItem")]
	public void TrackWorldItem ()
	{
		if (worldCamera != null && worldItem != null)
		{
			Vector3 worldScreenPosition = worldCamera.WorldToScreenPoint (worldItem.position);
			// The button keeps its own depth, so only its screen x and y follow the object.
			worldScreenPosition.z = targetButton.transform.position.z;
			targetButton.transform.position = worldScreenPosition;
		}
	}
	void UpdateSprite ()
	{
		if (current != null && target != null)
		{
			if (current.shower.sprite != target.shower.sprite)
			{
				current.shower.sprite = target.shower.sprite;
				if (target.setNativeSize)
				{
					current.shower.SetNativeSize ();
				}
			}
		}
	}
}
