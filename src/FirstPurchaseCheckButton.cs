using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows its target (a first-purchase offer button) only while the first-purchase bonus can still be
/// won; CheckAllButtonState refreshes every such button once the bonus is taken.
/// </summary>
public class FirstPurchaseCheckButton : MonoBehaviour
{
	public GameObject target;
	static readonly List<FirstPurchaseCheckButton> buttons = new List<FirstPurchaseCheckButton>();

	void Awake()
	{
		buttons.Add(this);
	}

	void Start()
	{
		CheckButtonState();
	}

	void OnDestroy()
	{
		buttons.Remove(this);
	}

	public void CheckButtonState()
	{
		bool flag = FirstPurchaseSingleton.instance != null && FirstPurchaseSingleton.instance.CheckButtonState();
		if (target.activeSelf != flag)
			target.SetActive(flag);
	}

	public static void CheckAllButtonState()
	{
		buttons.RemoveAll(b => b == null);
		for (int i = 0; i < buttons.Count; i++)
			buttons[i].CheckButtonState();
	}
}
