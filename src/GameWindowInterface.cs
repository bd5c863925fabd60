using System.Collections.Generic;
using milaTor.Widget;
using UnityEngine;

/// <summary>
/// Base of the game windows, each opened by its GameWindow value. The shop is the shop panel of
/// the widget stack.
/// </summary>
public class GameWindowInterface : MonoBehaviour
{
	public GameWindow window;
	static readonly List<GameWindowInterface> windows = new List<GameWindowInterface>();

	protected virtual void Awake()
	{
		windows.Add(this);
	}

	public virtual void OpenWindow()
	{
		gameObject.SetActive(true);
	}

	public virtual void CloseWindow()
	{
		gameObject.SetActive(false);
	}

	public static void OpenWindow(GameWindow window)
	{
		if (window == GameWindow.Shop)
		{
			WidgetManager.Instance.Push(WidgetName.ShopPanle);
			return;
		}
		windows.RemoveAll(w => w == null);
		GameWindowInterface target = windows.Find(w => w.window == window);
		if (target != null)
			target.OpenWindow();
	}
}
