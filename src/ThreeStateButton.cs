using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A TwoStateButton with a third state, the light (a red point asking for a tap), over its own
/// Button.
/// </summary>
public class ThreeStateButton : TwoStateButton
{
	[SerializeField]
	Button button;
	public GameObject lightObject;

	public Button _button
	{
		get
		{
			if (button == null)
				button = GetComponent<Button>();
			return button;
		}
	}

	public void SetChoosed(bool flag = true)
	{
		if (flag)
			ChangeToSelect();
		else
			ChangeToNormal();
	}

	public static void SetChoosed(bool flag, params ThreeStateButton[] buttons)
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			if (buttons[i] != null)
				buttons[i].SetChoosed(flag);
		}
	}

	public static void SetLight(ThreeStateButton item, bool flag)
	{
		if (item != null && item.lightObject != null)
			item.lightObject.SetActive(flag);
	}
}
