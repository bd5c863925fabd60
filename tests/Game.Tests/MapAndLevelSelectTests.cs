/*
 * Walks the cover, map-select, level-select and ingame fail screens by tapping through the event
 * system, and checks unlocking, paging, saved selections and scene changes. Tap runs the engine
 * after each tap, 0.2 s unless given. Scene changes are checked by running long enough for Loading
 * to hand over to ingame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MapAndLevelSelectTests
{
	static void Tap(string name, float seconds = 0.2f)
	{
		EventSystem.Tap(GameObject.Find(name));
		EngineLoop.Run(seconds);
	}

	static string Screen() { return World.Do("screen"); }

	/// <summary>
	/// Level data by number, used to set stars or unlock flags before a scene loads.
	/// </summary>
	static GameDataEditor.GDELevelDataData Level(int n) { return Main.Sington().GetNowLevelData(n); }

	static void OpenMaps()
	{
		World.Fresh();
		World.Load("Cover");
		Tap("MapButton", 0.5f);
	}

	[Fact]
	public void MapPickerSelectsAMapAndGoesOnThroughLoadingOrBack()
	{
		OpenMaps();
		Assert.Contains("TileName: DOWNTOWN", Screen());
		// The locked second tile is dimmed to half white, and its coin price is 3000.
		Assert.Equal(Color.white * 0.5f, GameObject.Find("MapTile_[1]").GetComponent<SceneButton>().view.color);
		Assert.Contains("MapCoinPrice: 3000", Screen());

		// Selecting a locked map still outlines it, shows its details and saves scene2, with the
		// lock button in place.
		Tap("MapTile_[1]");
		Assert.True(GameObject.Find("MapTile_[1]").GetComponent<SceneButton>().outLine.isActiveAndEnabled);
		Assert.False(GameObject.Find("MapTile_[0]").GetComponent<SceneButton>().outLine.isActiveAndEnabled);
		Assert.Contains("MapViewName: HARBOR", Screen());
		Assert.Contains("MapInfo: Docks and the coast road", Screen());
		Assert.Equal("scene2", PlayerPrefs.GetString("UserData_nowScene"));
		Assert.True(GameObject.Find("LockMapButton"));

		// Back returns to Cover with the selection kept. Tapping an already selected tile goes
		// through Loading to ingame on scene1.
		Tap("MapBackButton", 1.5f);
		Assert.Equal("Cover", Application.loadedLevelName);
		Assert.Null(GameObject.Find("MapSelectPanel"));
		Assert.Equal("scene2", MultiSceneManage.GetSingle().nowScene.sceneName);

		Tap("MapButton", 0.5f);
		Tap("MapTile_[0]");
		Tap("MapTile_[0]", 1.5f);
		Assert.Equal("Loading", Application.loadedLevelName);
		EngineLoop.Run(3.5f);
		Assert.Equal("ingame", Application.loadedLevelName);
		Assert.Equal("scene1", MultiSceneManage.GetSingle().nowScene.sceneName);
	}

	[Fact]
	public void MapUnlocksWithEnoughCoinsOnly()
	{
		OpenMaps();
		Tap("MapTile_[1]");
		// At 1000 coins against 3000, the coin buy asks for more. The real-money and ad routes,
		// with no ad loaded, leave the map locked and the coins unchanged.
		Tap("MapCoinBuyButton");
		Assert.Contains("Do you wanna buy some?", Screen());
		Tap("InfoNo");
		Tap("MapMoneyBuyButton");
		Tap("MapWatchAdButton");
		Assert.Contains(InfoWindowsCtrl.noAdInfo, Screen());
		Tap("InfoYes");
		Assert.Equal(0, PlayerPrefs.GetInt("scene2_isunlock"));
		Assert.Equal(1000, Main.Sington().GetUserData().money);

		// 2000 more makes exactly 3000, so buying leaves 0, saves the unlock and removes both
		// locks; Next then starts scene2.
		Main.EarnMoney(2000, false);
		Tap("MapCoinBuyButton", 0.5f);
		Assert.Equal(0, Main.Sington().GetUserData().money);
		Assert.Equal(1, PlayerPrefs.GetInt("scene2_isunlock"));
		Assert.False(GameObject.Find("MapTile_[1]").GetComponent<SceneButton>().lockImage.gameObject.activeSelf);
		Assert.Null(GameObject.Find("LockMapButton"));

		Tap("MapNextButton", 4f);
		Assert.Equal("ingame", Application.loadedLevelName);
		Assert.Equal("scene2", MultiSceneManage.GetSingle().nowScene.sceneName);
	}

	[Fact]
	public void LevelGridPagesAndOpensUnlockedLevels()
	{
		World.Fresh();
		// Two stars on level 1 show stars 0 and 1 and hide star 2 with zero alpha; level 2 is
		// locked with its star scaled away.
		Level(1).nowStars = 2;
		World.Load("LevelSelect");
		var first = GameObject.Find("Level_[0]").GetComponent<LevelIcon>();
		var second = GameObject.Find("Level_[1]").GetComponent<LevelIcon>();
		Assert.False(first.lockimage.enabled);
		Assert.Equal(Color.white, first.stars[1].color);
		Assert.Equal(0f, first.stars[2].color.a);
		Assert.True(second.lockimage.enabled);
		Assert.Equal(Vector3.zero, second.star.transform.localScale);
		Assert.Contains("LevelNumber: 4", Screen());

		var pages = Object.FindObjectOfType<SelectType1>();
		var select = Object.FindObjectOfType<LevelSelect>();
		// The right arrow stops on page 1, where the hint image turns inactive and the dot clone
		// active.
		Assert.Equal(2, pages.maxPage);
		Tap("RightButton");
		Assert.Equal(1, pages.nowPage);
		Assert.Equal(select.pageNoActivateSprite, select.pageHintImage.sprite);
		Assert.Equal(select.pageActivateSprite, GameObject.Find("PageDot(Clone)").GetComponent<Image>().sprite);
		Tap("RightButton");
		Assert.Equal(1, pages.nowPage);

		// A locked level keeps the grid open; an unlocked one sets nowlevel 1 and goes ingame.
		Tap("Level_[1]", 1.5f);
		Assert.Equal("LevelSelect", Application.loadedLevelName);
		Tap("Level_[0]", 4f);
		Assert.Equal(1, Main.Sington().GetUserData().nowlevel);
		Assert.Equal("ingame", Application.loadedLevelName);
	}

	[Fact]
	public void NextLevelHintStarFillAndPageDotsFollowTheState()
	{
		World.Fresh();
		Level(1).nowStars = 3;
		World.Load("Cover");
		Tap("FreeModeButton", 0.5f);
		Assert.Equal(0.1f, GameObject.Find("StarFill").GetComponent<Image>().fillAmount, 3);

		World.Load("ingame");
		ModeInfo.GetSington().gameMode = NowGameMode.LevelMode;
		// Skipping from the fail panel shows NextLevelLocked while level 2 is locked, and not once
		// it is unlocked.
		Scenes.SkipLevel(new GameObject("FailPanel"));
		EngineLoop.Frame();
		Assert.True(GameObject.Find("NextLevelLocked"));
		Level(2).isunlock = true;
		World.Load("ingame");
		Scenes.SkipLevel(new GameObject("FailPanel"));
		EngineLoop.Frame();
		Assert.Null(GameObject.Find("NextLevelLocked"));

		World.Load("LevelSelect");
		EngineLoop.Run(0.3f);
		var points = Object.FindObjectOfType<PagePoint1>();
		Assert.Equal(2, points.points.Count);
		Tap("RightButton");
		Assert.Equal(points.choosePoint, GameObject.Find("point1").GetComponent<Image>().sprite);
		Assert.Equal(points.noChoosePoint, GameObject.Find("point0").GetComponent<Image>().sprite);
	}

	[Fact]
	public void AnAdSkipsToTheNextLevelAndOnlyThenShowsTheButton()
	{
		World.Fresh();
		World.Load("ingame");
		Scenes.SkipLevel(new GameObject("FailPanel"));
		EngineLoop.Run(0.2f);
		// With no ad loaded, the skip button is scaled to zero. Once IronSource.FillForTest
		// provides one, skipping moves to level 2, unlocks it and loads it.
		Assert.Equal(Vector3.zero, GameObject.Find("SkipLevelButton").transform.localScale);

		IronSource.FillForTest(true, false);
		EngineLoop.Run(0.2f);
		Assert.Equal(Vector3.one, GameObject.Find("SkipLevelButton").transform.localScale);
		Tap("SkipLevelButton", 1f);
		Assert.Equal(2, Main.Sington().GetUserData().nowlevel);
		Assert.True(Level(2).isunlock);
		Assert.Equal("Loading", Application.loadedLevelName);
		EngineLoop.Run(3.5f);
		Assert.Equal("ingame", Application.loadedLevelName);

		// From level 4, the ad skip returns to Cover and leaves nowlevel at 4.
		Main.Sington().GetUserData().nowlevel = 4;
		Scenes.SkipLevel(new GameObject("FailPanel"));
		IronSource.FillForTest(true, false);
		EngineLoop.Run(0.2f);
		Tap("WatchAdSkipButton", 4f);
		Assert.Equal("Cover", Application.loadedLevelName);
		Assert.Equal(4, Main.Sington().GetUserData().nowlevel);
	}

	[Fact]
	public void GridOpensOnTheCurrentLevelsPageAndTheArrowsStopAtTheEnds()
	{
		World.Fresh();
		// Level 4 opens the grid on page 1. An arrow at its end turns black while the other turns
		// white.
		Main.Sington().GetUserData().nowlevel = 4;
		World.Load("LevelSelect");
		var pages = Object.FindObjectOfType<SelectType1>();
		var left = GameObject.Find("LeftButton").GetComponent<Image>();
		var right = GameObject.Find("RightButton").GetComponent<Image>();
		Assert.Equal(1, pages.nowPage);
		Tap("RightButton");
		Assert.Equal(1, pages.nowPage);
		Assert.Equal(Color.black, right.color);
		Tap("LeftButton");
		Tap("LeftButton");
		Assert.Equal(0, pages.nowPage);
		Assert.Equal(Color.black, left.color);
		Assert.Equal(Color.white, right.color);

		var maker = Object.FindObjectOfType<LevelListMaker>();
		Vector2 first = GameObject.Find("Level_[0]").GetComponent<RectTransform>().anchoredPosition;
		// Level_[1] is one offectDistance.x right of Level_[0], and Level_[3] is one pageOffset
		// away, at the same place on the next page.
		Assert.Equal(first + new Vector2(maker.offectDistance.x, 0), GameObject.Find("Level_[1]").GetComponent<RectTransform>().anchoredPosition);
		Assert.Equal(first + maker.pageOffset, GameObject.Find("Level_[3]").GetComponent<RectTransform>().anchoredPosition);
	}
}
