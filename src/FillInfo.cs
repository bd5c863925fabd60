/*
 * Panel button handlers that close the panel, copy contactText to the clipboard, or spawn the
 * InfoContact prefab loaded from Resources.
 */
using UnityEngine;

using UnityEngine.UI;

public class FillInfo : MonoBehaviour 
{
	public Text contactText;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void ClosePanel()
	{
		Destroy(this.gameObject);
	}


	public void CopyToBoard()
	{
		// Selecting all in a TextEditor and then copying puts its string on the system clipboard.
		TextEditor textEditor = new TextEditor();
		textEditor.content = new GUIContent(contactText.text.ToString());
		textEditor.SelectAll();
		textEditor.Copy();
	}

	public void OpenInfo()
	{
        GameObject infoObj = (GameObject)Instantiate(Resources.Load("InfoContact"));
	}
}
