/*
 * Fills a map card with its name and image, and dims it to half-grey with a lock icon when the map
 * is locked.
 */
using UnityEngine;
using UnityEngine.UI;
public class MapViewInfo : MonoBehaviour {
	public Text name;
	public Image view;
	public Image lockImage;
	// Use this for initialization
	void Start () {
	
	}
	public void Show(Sprite image,string map,bool lockmap)
	{
		name.text = map;
		view.sprite = image;

		if(lockmap)
		{
			lockImage.enabled = true;
			view.color = new Color(0.5f,0.5f,0.5f,1);
		}
		else
		{
			lockImage.enabled = false;
			view.color = Color.white;
		}
	}
}
