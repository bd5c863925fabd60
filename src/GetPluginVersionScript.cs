using UnityEngine;
using UnityEngine.UI;

public class GetPluginVersionScript : MonoBehaviour {

	/// <summary>
	/// Found by name in Start; requires an active PluginVersionText object with a Text component.
	/// </summary>
	private GameObject Text;
	// Use this for initialization
	void Start () {
		// 用來取得該 Object 的 ironSourceVersion Text
		Text = GameObject.Find("PluginVersionText");
		// 將其中字串置換成要顯示的 Plugin 版本
		Text.GetComponent<Text>().text = IronSource.pluginVersion();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
