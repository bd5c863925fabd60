/*
 * Drives the cover menu with taps and simulated time. The first test checks the locked free mode
 * panel, then follows pro mode through the Loading scene into the game. The second test buys free
 * mode with coins and checks that the unlocked art replaces the lock.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MenuTests
{
	[Fact]
	public void CoverShowsTheModesAndLeadsOnToTheGameThroughLoading()
	{
		World.Fresh();
		World.Load("Cover");
		EngineLoop.Run(0.5f);
		var screen = new StringWriter();
		Program.Command("screen", screen);
		Assert.Contains("ProModeButtonText: Pro Mode", screen.ToString());
		// The cover menu brings scene1 in beside it as the current scene of MultiSceneManage.
		Assert.Equal("scene1", MultiSceneManage.GetSingle().nowScene.sceneName);
		Assert.True(GameObject.Find("FreeModeLock"));
		Assert.Null(GameObject.Find("FreeModeNormal"));

		EventSystem.Tap(GameObject.Find("FreeModeButton"));
		EngineLoop.Run(0.5f);
		Assert.True(GameObject.Find("FreeModePanel"));
		Assert.Equal("/30", GameObject.Find("DestStar").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal("3000", GameObject.Find("UnlockMoney").GetComponent<UnityEngine.UI.Text>().text);

		EventSystem.Tap(GameObject.Find("ProModeButton"));
		EngineLoop.Run(1f);
		// One second after the tap, the Loading scene is shown with ingame as its target; the next
		// 2.5 seconds let it switch over.
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal("ingame", Loading.loadName);
		EngineLoop.Run(2.5f);
		Assert.Equal("ingame", Application.loadedLevelName);
	}

	[Fact]
	public void CashBuyUnlocksFreeModeWhenTheCoinsCoverIt()
	{
		World.Fresh();
		World.Load("Cover");
		// A fresh world starts at 1000 coins, so 2000 more makes exactly the 3000 price shown on
		// the panel, and the purchase leaves 0.
		Main.EarnMoney(2000, false);
		EventSystem.Tap(GameObject.Find("FreeModeButton"));
		EngineLoop.Run(0.5f);
		EventSystem.Tap(GameObject.Find("CashBuyButton"));
		EngineLoop.Run(0.5f);
		Assert.Equal(0, Main.Sington().GetUserData().money);
		Assert.True(ModeInfo.GetSington().IsFreeModeUnlock);
		Assert.True(GameObject.Find("FreeModeNormal"));
		Assert.Null(GameObject.Find("FreeModeLock"));
	}
}
