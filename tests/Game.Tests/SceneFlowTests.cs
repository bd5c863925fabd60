/*
 * Follows the player between scenes: the cover menu starting from saved settings, pro mode into
 * the game and later the garage, buying free mode, saving sound settings, the back button and
 * escape key, help, fading scene changes and the contact panel. Tap asserts the named object
 * exists before tapping it, so a missing button fails with its name. Restart reuses the directory
 * returned by World.Fresh and reloads Cover, so what the first session saved is read back.
 */
using System.IO;
using DarkTonic.MasterAudio;
using milaTor.Widget;
using UnityEngine;
using Xunit;

public class SceneFlowTests
{
	static string Screen() { return World.Do("screen"); }
	static void Tap(string name) { Assert.True(GameObject.Find(name), name); Program.Command("tap " + name, TextWriter.Null); }
	static void Restart(string dir) { EngineLoop.Reset(dir); Scenes.Register(); World.Load("Cover"); EngineLoop.Run(0.5f); }

	[Fact]
	public void MenuStartsFromSavedSettingsWithTheCityBesideItAndOneMain()
	{
		World.Fresh();
		// Clearing hasLoadCity, muting music and setting canunlock to 1 before the load are the
		// saved state the menu must reflect.
		CityScene.hasLoadCity = false;
		PersistentAudioSettings.MusicVolume = 0;
		PlayerPrefs.SetInt("canunlock", 1);
		World.Load("Cover");
		EngineLoop.Run(0.5f);
		var cover = Object.FindObjectOfType<Cover>();
		Assert.Equal("3000", cover.UnlockMoney.text);
		Assert.False(cover.music.isOn);
		Assert.True(cover.sound.isOn);
		Assert.Contains("FreeModeLockText: Locked", Screen());
		Assert.Contains("LevelModeLockText: Locked", Screen());
		Assert.Equal("scene1", MultiSceneManage.GetSingle().nowScene.sceneName);
		Assert.True(GameObject.Find("TwoCityScene"));

		Tap("FreeTipsButton");
		EngineLoop.Run(0.5f);
		// With canunlock at 1, the tips button opens the free mode panel with no freetips clone
		// and moves canunlock on to 2.
		Assert.Null(GameObject.Find("freetips(Clone)"));
		Assert.True(GameObject.Find("FreeModePanel"));
		Assert.Equal(2, PlayerPrefs.GetInt("canunlock"));

		Tap("HelpButton");
		EngineLoop.Run(1.5f);
		Tap("BackButton");
		EngineLoop.Run(1.5f);
		Assert.Equal("Cover", Application.loadedLevelName);
		// Going to Help and back must not duplicate Main, SceneItem or the two CityScene objects
		// when Cover loads again.
		Assert.Single(Object.FindObjectsOfType<Main>());
		Assert.Single(Object.FindObjectsOfType<SceneItem>());
		Assert.Equal(2, Object.FindObjectsOfType<CityScene>().Length);
		Assert.Null(GameObject.Find("freetips(Clone)"));
	}

	[Fact]
	public void ProModeGoesThroughLoadingIntoTheGameOnceThenTheGarageAndALockedModeShowsItsStars()
	{
		World.Fresh();
		World.Load("Cover");
		// The scale is halved before the transition, yet the Loading scene must run with timeScale
		// 1.
		TimeManager.scale = 0.5f;
		Tap("ProModeButton");
		EngineLoop.Run(0.2f);
		Assert.True(GameObject.Find("changer"));
		EngineLoop.Run(1.3f);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		// Mid-load, the loading text shows a two-digit percentage from 10% to 99%.
		Assert.Matches("LoadingText: [1-9][0-9]%", Screen());
		EngineLoop.Run(1.7f);
		Assert.True(GameObject.Find("FadeCanvas(Clone)"));
		Assert.Equal("ingame", Application.loadedLevelName);
		// The first pro mode start lands on level 1.
		Assert.Equal(1, Main.Sington().GetUserData().nowlevel);

		World.Load("Cover");
		Tap("ProModeButton");
		// A second pro mode tap from the cover ends in the Garage.
		EngineLoop.Run(4f);
		Assert.Equal("Garage", Application.loadedLevelName);

		World.Load("Cover");
		Tap("LevelModeButton");
		EngineLoop.Run(0.5f);
		// Level mode stays locked, so the cover remains and its panel shows a goal of 30 stars
		// with 0 earned.
		Assert.Equal("Cover", Application.loadedLevelName);
		Assert.Contains("DestStar3: 30", Screen());
		Assert.Contains("NowStar2: 0", Screen());
	}

	[Fact]
	public void FreeModeUnlockOffersTheShopWhenShortRefusesUnpaidMoneyAndStaysUnlockedAfterARestart()
	{
		string dir = World.Fresh();
		World.Load("Cover");
		// From the fresh 1000 coins, 1999 more makes 2999, one short of the 3000 price.
		Main.EarnMoney(1999, false);
		Tap("FreeModeButton");
		EngineLoop.Run(0.5f);
		Tap("RealMoneyBuyButton");
		EngineLoop.Run(1f);
		Assert.False(ModeInfo.GetSington().IsFreeModeUnlock);
		Tap("CashBuyButton");
		// A cash buy while short shows the not-enough-cash info; Yes opens the shop on top and
		// takes no money.
		Assert.Contains("InfoText: Not enough cash!", Screen());
		Tap("InfoYes");
		EngineLoop.Run(0.5f);
		Assert.True(WidgetManager.Instance.CheckTopWidget(WidgetName.ShopPanle));
		Assert.Contains("Title: SHOP", Screen());
		Assert.Equal(2999, Main.Sington().GetUserData().money);

		// One more coin reaches exactly 3000. After the buy and a restart, the balance is 0, the
		// lock text is gone and free mode leads to the Garage.
		Main.EarnMoney(1, false);
		Tap("FreeModeButton");
		EngineLoop.Run(0.5f);
		Tap("CashBuyButton");
		Restart(dir);
		Assert.Equal(0, Main.Sington().GetUserData().money);
		Assert.DoesNotContain("FreeModeLockText", Screen());
		Tap("FreeModeButton");
		EngineLoop.Run(4f);
		Assert.Equal("Garage", Application.loadedLevelName);
	}

	[Fact]
	public void SoundTogglesAreSavedTheSettingsPanelReopensAndTheMenuMusicPlaysOn()
	{
		string dir = World.Fresh();
		MasterAudio.StopAllPlaylists();
		World.Load("Cover");
		Tap("SettingButton");
		Tap("SoundToggle");
		Tap("MusicToggle");
		// Toggling sound and music sets both saved volumes to 0 at once.
		Assert.Equal(0f, PersistentAudioSettings.MixerVolume);
		Assert.Equal(0f, PersistentAudioSettings.MusicVolume);
		Tap("CloseSettingButton");
		EngineLoop.Run(0.5f);
		Assert.Null(GameObject.Find("Setting"));
		Tap("SettingButton");
		Assert.Contains("SoundToggle: off", Screen());

		// After the restart both toggles still read off, and turning sound back on restores the
		// mixer volume to 1.
		Restart(dir);
		Tap("SettingButton");
		Assert.Contains("SoundToggle: off", Screen());
		Assert.Contains("MusicToggle: off", Screen());
		Tap("SoundToggle");
		Assert.Equal(1f, PersistentAudioSettings.MixerVolume);
		Assert.Equal("Cover", MasterAudio.OnlyPlaylistController.PlaylistName);
		Tap("HelpButton");
		EngineLoop.Run(1.5f);
		Assert.Equal("Help", Application.loadedLevelName);
		// The Cover playlist, started after StopAllPlaylists, keeps playing once the Help scene
		// loads.
		Assert.Equal(PlaylistController.PlaylistStates.Playing, MasterAudio.OnlyPlaylistController.PlaylistState);
		Assert.Equal("Cover", MasterAudio.OnlyPlaylistController.PlaylistName);
	}

	[Fact]
	public void BackClosesTheOpenPanelFirstAndHidesWithNothingOpen()
	{
		World.Fresh();
		World.Load("Cover");
		Tap("FreeModeButton");
		// The fresh 1000 coins are short of the price, so cash buy brings up the info and InfoYes
		// pushes the shop.
		Tap("CashBuyButton");
		Tap("InfoYes");
		EngineLoop.Run(0.5f);
		Assert.Equal(Vector3.one, GameObject.Find("BackButton").transform.localScale);
		// The first back press closes the shop, empties the widget stack and shrinks the back
		// button to zero scale. A later press with nothing open leaves the game in Cover.
		Tap("BackButton");
		EngineLoop.Run(0.5f);
		Assert.Equal(0, WidgetManager.Instance.nowStackSize);
		Assert.DoesNotContain("Title: SHOP", Screen());
		Assert.Equal(Vector3.zero, GameObject.Find("BackButton").transform.localScale);
		EngineLoop.Run(1f);
		Tap("BackButton");
		EngineLoop.Run(2f);
		Assert.Equal("Cover", Application.loadedLevelName);
	}

	[Fact]
	public void BackHidesTheLevelPanelBeforeLeavingForItsScene()
	{
		World.Fresh();
		World.Load("Garage");
		// A bare LevelAndScenePanelControl with no tweens is built in the Garage to drive the back
		// logic directly.
		var levelPanel = new GameObject("LevelPanel").AddComponent<LevelAndScenePanelControl>();
		levelPanel.uitween = new UITween[0];
		EngineLoop.Frame();
		levelPanel.Show();
		// While the panel is shown, NeedBackButton is true and the first OnBackAction hides it and
		// returns false. The second call, with the panel hidden, returns true and heads for Cover
		// through Loading.
		Assert.True(MainBackButton.NeedBackButton(""));
		Assert.False(MainBackButton.OnBackAction(levelPanel, "Cover"));
		Assert.False(levelPanel.isShow);
		Assert.Equal(Vector3.zero, levelPanel.transform.localScale);
		Assert.False(MainBackButton.NeedBackButton(""));
		Assert.True(MainBackButton.OnBackAction(levelPanel, "Cover"));
		EngineLoop.Run(1f);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal("Cover", Loading.loadName);
	}

	[Fact]
	public void EscapeShowsOneExitDialogOutsideLoadingNoClosesItAndYesQuits()
	{
		World.Fresh();
		World.Load("Cover");
		// Two escape presses on separate frames still leave a single exit dialog.
		Input.PressKey(KeyCode.Escape);
		EngineLoop.Frame();
		Input.PressKey(KeyCode.Escape);
		EngineLoop.Frame();
		Assert.Single(Object.FindObjectsOfType<ExitGame>());
		Tap("ExitNo");
		Assert.Null(GameObject.Find("ExitGame"));

		// In the Loading scene, escape opens no dialog.
		World.Load("Loading");
		Input.PressKey(KeyCode.Escape);
		EngineLoop.Frame();
		Assert.Null(GameObject.Find("ExitGame"));

		World.Load("Help");
		Input.PressKey(KeyCode.Escape);
		EngineLoop.Frame();
		Assert.Contains("ExitText:", Screen());
		// In Help, tapping Yes on the exit dialog must request a quit.
		Assert.True(Program.Command("tap ExitYes", TextWriter.Null));
		Assert.True(EngineLoop.QuitRequested);
	}

	[Fact]
	public void HelpPlaysItsTweenAndPlayGoesOnToLevelSelection()
	{
		World.Fresh();
		World.Load("Cover");
		Tap("HelpButton");
		EngineLoop.Run(0.6f);
		Assert.Equal("Help", Application.loadedLevelName);
		var page = GameObject.Find("HelpPage").transform;
		// 0.6 seconds after the tap the help page is mid-tween, with its x scale strictly between
		// 0.01 and 0.99; 0.5 seconds more brings it to full size.
		Assert.InRange(page.localScale.x, 0.01f, 0.99f);
		EngineLoop.Run(0.5f);
		Assert.Equal(Vector3.one, page.localScale);
		Tap("PlayButton");
		EngineLoop.Run(1f);
		Assert.Equal("LevelSelect", Application.loadedLevelName);
	}

	[Fact]
	public void FadeChangeSceneFadesOutLoadsFadesInAndBackLastSceneReturns()
	{
		World.Fresh();
		World.Load("Cover");
		FadeEffect.DoChangeScene("Help");
		var fader = GameObject.Find("FadeCanvas(Clone)").GetComponent<FadeEffect>().fader;
		EngineLoop.Run(0.3f);
		// At 0.3 seconds the fader alpha is between 0.3 and 0.9 and Cover is still loaded. By 0.6
		// seconds Help is in with the fader fully opaque, and a second later the fade canvas is
		// gone.
		Assert.InRange(fader.color.a, 0.3f, 0.9f);
		Assert.Equal("Cover", Application.loadedLevelName);
		EngineLoop.Run(0.3f);
		Assert.Equal("Help", Application.loadedLevelName);
		Assert.Equal(1f, fader.color.a);
		EngineLoop.Run(1f);
		Assert.Null(GameObject.Find("FadeCanvas(Clone)"));

		// BackLastScene returns to Cover, and LastSceneName then names Help, the scene just left.
		FadeEffect.BackLastScene();
		EngineLoop.Run(1.5f);
		Assert.Equal("Cover", Application.loadedLevelName);
		Assert.Equal("Help", FadeEffect.LastSceneName);
	}

	[Fact]
	public void InfoButtonOpensTheContactPanelWhichCopiesAndCloses()
	{
		World.Fresh();
		World.Load("Cover");
		Tap("InfoButton");
		Assert.Contains("ContactText: Contact us", Screen());
		Tap("CopyButton");
		// Copy puts the shown contact text on the system clipboard.
		Assert.Equal("Contact us", GUIUtility.systemCopyBuffer);
		Tap("CloseButton");
		Assert.Null(GameObject.Find("InfoContact(Clone)"));
	}
}
