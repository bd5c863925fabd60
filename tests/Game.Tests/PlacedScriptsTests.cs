/*
 * Checks scripts placed in the menu scenes: the scene switcher dropdown and its progress panel,
 * the news panel's store link, how a pushed widget panel lays out with and without a top bar, and
 * garage tabs that move the camera to stored spots. Tests drive the scenes with World.Do commands
 * and read UI text and transforms directly.
 */
using System.IO;
using milaTor.Widget;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlacedScriptsTests
{
	static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

	/// <summary>
	/// offsetMax of PanelRoot is its top-right offset from the anchors, so a y of -80 puts the top
	/// edge 80 units lower.
	/// </summary>
	static Vector2 TopEdge(string panel) { return GameObject.Find(panel).transform.Find("PanelRoot").GetComponent<RectTransform>().offsetMax; }

	[Fact]
	public void PickingASceneInTheMapsSwitcherLoadsItBehindTheProgressPanel()
	{
		World.Fresh();
		World.Load("Cover");
		EngineLoop.Run(0.5f);
		World.Do("pick SceneDropDown Help");
		// Right after the pick, the old scene is still loaded and the progress text reads 90.00%;
		// 1.2 seconds later Help has replaced it.
		Assert.Equal(("Cover", "90.00%"), (Application.loadedLevelName, Text("SceneLoadingPercent")));
		EngineLoop.Run(1.2f);
		Assert.Equal("Help", Application.loadedLevelName);
	}

	[Fact]
	public void TheSwitcherIgnoresTheSceneShownAndWithoutAProgressPanelLoadsAtOnce()
	{
		World.Fresh();
		World.Load("Cover");
		EngineLoop.Run(0.5f);
		var menu = GameObject.Find("Cover");
		World.Do("pick SceneDropDown Cover");
		EngineLoop.Run(1.5f);
		// Picking the scene already shown keeps the same Cover object alive and opens no progress
		// panel.
		Assert.True(menu, "the menu was not reloaded");
		Assert.Null(GameObject.Find("SceneLoadingProgress"));

		// With loadingProcessInfoRoot cleared, picking Garage takes effect without any time
		// passing.
		Object.FindObjectOfType<SceneLoading>().loadingProcessInfoRoot = null;
		World.Do("pick SceneDropDown Garage");
		Assert.Equal("Garage", Application.loadedLevelName);
	}

	[Fact]
	public void TheNewsPanelsAppButtonOpensItsStorePageAsAMarketLink()
	{
		World.Fresh();
		World.Load("Cover");
		World.Do("tap NewsButton");
		var log = new StringWriter();
		// Console output is captured around the tap so the logged OpenURL call can be read, then
		// restored for later tests.
		var stdout = System.Console.Out;
		System.Console.SetOut(log);
		World.Do("tap OpenAppButton");
		System.Console.SetOut(stdout);
		Assert.Contains("Application.OpenURL market://details?id=com.game.citybus", log.ToString());
	}

	[Fact]
	public void APanelPushedUnderTheTopBarLowersItsTopAndHidesItsClose()
	{
		World.Fresh();
		World.Load("Cover");
		World.Do("tap OutletsButton", "wait 0.5");
		Assert.Equal("OUTLETS", Text("Title"));
		// Under the top bar the title reads OUTLETS, the panel's top drops by 80 and its own close
		// button is absent.
		Assert.Equal(new Vector2(0, -80), TopEdge("OutletsPanel"));
		Assert.Null(GameObject.Find("CloseOutletsButton"));
	}

	[Fact]
	public void APanelPushedWithNoTopBarShowsItsCloseButtonWhichClosesIt()
	{
		World.Fresh();
		World.Load("Help");
		// Help has no top bar, so the pushed panel keeps a zero top offset, and its close button
		// pops the widget stack to empty.
		wSingleton<WidgetManager>.Instance.Push(WidgetName.SpinPrizeWheelPanel);
		EngineLoop.Run(0.5f);
		Assert.Equal(Vector2.zero, TopEdge("SpinPrizeWheelPanel"));
		World.Do("tap CloseSpinButton", "wait 0.5");
		Assert.Equal(0, wSingleton<WidgetManager>.Instance.nowStackSize);
		Assert.Null(GameObject.Find("SpinPrizeWheelPanel"));
	}

	[Fact]
	public void GarageViewsMoveTheCameraToTheSpotTheirReadTargetStored()
	{
		World.Fresh();
		World.Load("Garage");
		var cam = Camera.main.transform;
		EngineLoop.Run(1f);
		Assert.Equal(new Vector3(0, 3, -10), cam.localPosition);
		World.Do("tap PaintTab", "wait 0.6");
		Assert.Equal(new Vector3(-6, 2, 0), cam.localPosition);

		// The camera is moved by hand and PaintBanner's ReadTarget menu command stores that spot;
		// after another tab, returning to Paint goes to the stored (-5, 1, 1).
		cam.localPosition = new Vector3(-5, 1, 1);
		World.Do("menu PaintBanner ReadTarget", "tap UpgradeTab", "wait 0.6");
		Assert.Equal(new Vector3(0, 3, -10), cam.localPosition);
		World.Do("tap PaintTab", "wait 0.6");
		Assert.Equal(new Vector3(-5, 1, 1), cam.localPosition);
	}
}
