/*
 * On button click, opens url after rewriting a Play Store web prefix to the market scheme. The
 * rewritten url is kept in the field.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenApp : MonoBehaviour {
	public string url;
	// Use this for initialization
	void Start ()
	{
		gameObject.GetComponent<Button>().onClick.AddListener(OpenApplication);
	}

	public void OpenApplication()
	{
		if (!(url.StartsWith("market")))
		{
            url = url.Replace("https://play.google.com/store/apps/","market://");
		}
		Application.OpenURL (url);
	}
}
