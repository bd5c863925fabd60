/*
 * Drives whole game sessions through the World and EngineLoop harness. Each test resets state with
 * World.Fresh, loads a scene and feeds scripted input strings to World.Do, then reads game
 * singletons, scene objects or the text the "screen" command returns. Session leaves level 1
 * running with the engine on, and ServeFirstStop assumes that state, so it must follow Session.
 * After every scene load the tests fetch CarParkGameRule.single again instead of reusing an
 * earlier reference.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class SessionTests
{
	/// <summary>Level mode session of level 1 with the engine started.</summary>
	static CarParkGameRule Session()
	{
		World.Fresh();
		World.Load("ingame");
		// The first second lets the scene build before the tap. The 1.5 s after it covers the
		// engine start, since the engine test shows control arrives between 0.5 and 1.1 s after
		// the tap.
		World.Do("wait 1", "tap EngineStartButton", "wait 1.5");
		return CarParkGameRule.single;
	}

	/// <summary>Drives to the first stop (32 m ahead), parks there and lets the doors run.</summary>
	static void ServeFirstStop()
	{
		// Uses the bay timings from the parking test: 2 s of gas and 3 s of rolling stop the bus
		// in the bay, and 1.5 s more complete the park. The 5 s wait covers both before the door
		// button is tapped.
		World.Do("hold Gas 2", "wait 5", "tap OpenDoorButton", "wait 10", "tap CloseDoorButton");
	}

	[Fact]
	public void LevelModeBuildsTheLevelAndBusAndRunsTheClockAndProModeRestoresTheStoredPose()
	{
		World.Fresh();
		// User data is written between Fresh and Load so that the ingame scene builds level 3 and
		// car2 instead of the defaults.
		Main.Sington().GetUserData().nowlevel = 3;
		Main.Sington().GetUserData().nowcar = "car2";
		World.Load("ingame");
		var rule = CarParkGameRule.single;
		Assert.Equal("level3(Clone)", rule.levelCreator.name);
		Assert.Equal("car2(Clone)", rule.userCar.name);
		Assert.Equal(new Vector3(0, 3, 0), rule.userCar.transform.position);
		string screen = World.Do("wait 1", "screen");
		Assert.Contains("GameTime: 03:00", screen);
		Assert.Contains("BestTime: 02:00", screen);
		// The clock counts down from 3:00, so after about 11 s rule.time lies near 170. The window
		// allows for when the countdown starts relative to the tap.
		World.Do("tap EngineStartButton", "wait 11");
		Assert.InRange(rule.time, 169f, 171f);

		World.Fresh();
		World.Load("Cover");
		// Waits 3.5 s for the scene change to finish before the new CarParkGameRule.single is
		// read.
		World.Do("wait 0.5", "tap ProModeButton", "wait 3.5");
		rule = CarParkGameRule.single;
		Assert.Equal("Level_SandBoxMode_scene1(Clone)", rule.levelCreator.name);
		// In pro mode the bus spawns at the stored position of the current MultiSceneManage scene,
		// lifted 3 m, with the first mission active and the second not.
		Assert.Equal(MultiSceneManage.GetSingle().nowScene.oldCarPosition() + Vector3.up * 3, rule.userCar.transform.position);
		Assert.True(BusMissionManage.single.missions[0].isActive);
		Assert.False(BusMissionManage.single.missions[1].isActive);
		// Free mode is set directly on ModeInfo and the scene is loaded through Loading. It builds
		// the level prefab with the "s" suffix and spawns at the fixed (0,3,0), not at the stored
		// pose.
		ModeInfo.GetSington().gameMode = NowGameMode.FreeMode;
		Loading.LoadScene("ingame", "Loading");
		EngineLoop.Run(3.5f);
		Assert.Equal("Level_SandBoxMode_scene1s(Clone)", CarParkGameRule.single.levelCreator.name);
		Assert.Equal(new Vector3(0, 3, 0), CarParkGameRule.single.userCar.transform.position);
	}

	[Fact]
	public void TheBusParksInABayOnlyStandingStillInsideItAndDrivingThroughCountsAFail()
	{
		var rule = Session();
		var bay = GameObject.Find("Stop1").GetComponent<GetOnAndOffBusFreemode>().parkAre;
		// After 2 s of gas and 3 s of rolling, the bus stands still with the bay's progress only
		// part filled, and ParkInfo is shown while it fills.
		World.Do("hold Gas 2", "wait 3");
		Assert.Equal(0f, rule.userCar.speed);
		Assert.InRange(bay.progress, 0.1f, 0.9f);
		Assert.True(GameObject.Find("ParkInfo(Clone)"));
		// Another 1.5 s standing still completes the park: succeed turns true, the door button
		// appears and no fail has been counted.
		World.Do("wait 1.5");
		Assert.True(bay.succeed);
		Assert.True(GameObject.Find("OpenDoorButton"));
		Assert.Equal(0, rule.ingameMission.parkFailTimes);

		// After the stop is served, 3 s of gas and 2 s of rolling carry the bus through the
		// FinalPoint bay without stopping. That counts one park failure and leaves the bay
		// unsucceeded.
		World.Do("tap OpenDoorButton", "wait 10", "tap CloseDoorButton", "hold Gas 3", "wait 2");
		Assert.Equal(1, rule.ingameMission.parkFailTimes);
		Assert.False(GameObject.Find("FinalPoint").GetComponent<ParkArea>().succeed);
	}

	[Fact]
	public void TheLastMissionWinsPaysSavesAndTheVideoRewardPaysTheExtraOnlyWhenFilled()
	{
		var rule = Session();
		ServeFirstStop();
		// From the first stop, 2 s of gas and 4.5 s reach the final bay. A win first halves the
		// time scale, and 4 s later time is frozen.
		World.Do("hold Gas 2", "wait 4.5");
		Assert.True(rule.isWin);
		Assert.Equal(0.5f, Time.timeScale);
		World.Do("wait 4");
		Assert.Equal(0f, Time.timeScale);
		// Time is frozen here, so left is the whole number of seconds remaining; the range only
		// brackets the drive.
		int left = (int)rule.time;
		Assert.InRange(left, 81, 119);
		string screen = World.Do("wait 2", "screen");
		Assert.Contains("StarInfo: x3,x50", screen);
		Assert.Contains("TimeMoney: " + left * 2, screen);
		// The expected cash is built from the starting 1000, three stars at 50 each (matching
		// "x3,x50"), twice the seconds left (matching TimeMoney), plus 5*100. For example, with
		// 100 s left it is 1000+150+200+500 = 1850.
		Assert.Equal(1000 + 3 * 50 + left * 2 + 5 * 100, Main.Sington().GetUserData().money);
		Assert.Equal(3, Main.Sington().GetNowLevelData(1).nowStars);
		Assert.True(Main.Sington().GetNowLevelData(2).isunlock);
		Assert.Equal(Vector3.one, GameObject.Find("WinButtons").transform.localScale);

		// Without ad fill the reward button only shows the no-ad info. Once FillForTest supplies a
		// video, the second tap raises cash so that the time term becomes left*4 and the last term
		// 10*100, and the button is removed.
		Assert.Contains(InfoWindowsCtrl.noAdInfo, World.Do("tap VideoRewardButton", "wait 1", "screen"));
		World.Do("tap InfoYes");
		IronSource.FillForTest(true, false);
		World.Do("wait 1", "tap VideoRewardButton", "wait 1");
		Assert.Equal(1000 + 3 * 50 + left * 4 + 10 * 100, Main.Sington().GetUserData().money);
		Assert.Null(GameObject.Find("VideoRewardButton"));
	}

	[Fact]
	public void TheClockRunningOutFailsTheLevelAndAnAccidentFailsItAtHalfSpeedFirst()
	{
		var rule = Session();
		// Session has already waited 2.5 s. After 119 s more there is still no fail panel, 1 s
		// later "Time Out!" shows, and one more second brings the panel with time frozen.
		World.Do("wait 119");
		Assert.Null(GameObject.Find("FailPanel"));
		Assert.Contains("InfoText: Time Out!", World.Do("wait 1", "screen"));
		World.Do("wait 1");
		Assert.True(GameObject.Find("FailPanel"));
		Assert.Equal(0f, Time.timeScale);

		rule = Session();
		// CarDead is called directly. Within a second time runs at half speed with "Accident!"
		// shown, and the fail panel and the freeze come only after 4 s more.
		rule.CarDead();
		World.Do("wait 1");
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Contains("InfoText: Accident!", World.Do("screen"));
		Assert.Null(GameObject.Find("FailPanel"));
		World.Do("wait 4");
		Assert.True(GameObject.Find("FailPanel"));
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void PauseStopsTheClockAndThePanelsLeaveThroughLoading()
	{
		var rule = Session();
		World.Do("hold Gas 1", "wait 3");
		Vector3 recorded = rule.userCar.transform.position;
		// After rolling the bus 90° about z, the reset button must put it 3 m above the recorded
		// position with zero rotation.
		rule.userCar.transform.eulerAngles = new Vector3(0, 0, 90);
		World.Do("wait 2", "tap ResetPositionButton");
		Assert.Equal(recorded + Vector3.up * 3, rule.userCar.transform.position);
		Assert.Equal(Vector3.zero, rule.userCar.transform.eulerAngles);

		float time = rule.time;
		// Pause sets the time scale to 0, so rule.time stays exactly equal over the 2 s wait;
		// after Resume the clock moves again.
		World.Do("tap PauseButton", "wait 2");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(time, rule.time);
		Assert.True(GameObject.Find("PausePanel"));
		World.Do("tap ResumeButton", "wait 1");
		Assert.Null(GameObject.Find("PausePanel"));
		Assert.True(rule.time < time);

		// Each pause exit passes through the Loading scene for a moment before reaching its
		// target, and it leaves the time scale at 1 even though pause had set it to 0.
		foreach (var (button, scene) in new[] { ("PauseResetButton", "ingame"), ("PauseMenuButton", "Cover"), ("PauseLevelSelectButton", "Garage") })
		{
			Session();
			World.Do("tap PauseButton", "tap " + button, "wait 1");
			Assert.Equal("Loading", Application.loadedLevelName);
			World.Do("wait 3");
			Assert.Equal(scene, Application.loadedLevelName);
			Assert.Equal(1f, Time.timeScale);
		}
	}

	[Fact]
	public void TheEngineGivesControlAfterItsTweenAndTheDoorsRunTheStopAndReleaseThePedals()
	{
		World.Fresh();
		World.Load("ingame");
		// Before the engine starts, Gas is not active, and World.Do reports this in its output
		// instead of throwing.
		Assert.Contains("no active object Gas", World.Do("wait 1", "hold Gas 1"));
		World.Do("tap EngineStartButton", "wait 0.5");
		Assert.False(CarParkGameRule.single.CarControl);
		World.Do("wait 0.6");
		Assert.True(CarParkGameRule.single.CarControl);
		Assert.Null(GameObject.Find("EngineStartButton"));

		World.Do("hold Gas 2", "wait 2.1");
		var wheel = GameObject.Find("Left").GetComponent<CnControls.DpadAxis>();
		// A finger is held on the left dpad while the bus parks. When parking takes control away,
		// the dpad's LastFingerId is reset to -1 and Controls is removed, so the press does not
		// carry past the stop.
		EventSystem.Press(wheel.gameObject);
		World.Do("wait 3");
		Assert.False(CarParkGameRule.single.CarControl);
		Assert.Equal(-1, wheel.LastFingerId);
		Assert.Null(GameObject.Find("Controls"));
		World.Do("tap OpenDoorButton", "wait 10");
		Assert.Null(GameObject.Find("OpenDoorButton"));
		// Closing the doors gives control back, restores Controls, clears closeDoorAction and adds
		// FinalPoint to the mission's main targets.
		World.Do("tap CloseDoorButton");
		Assert.True(CarParkGameRule.single.CarControl);
		Assert.True(GameObject.Find("Controls"));
		Assert.Null(CarParkGameRule.single.closeDoorAction);
		Assert.Contains(GameObject.Find("FinalPoint").transform, CarParkGameRule.single.ingameMission.mainTarget);
	}

	[Fact]
	public void SkipWalkFadesToBlackAndEndsTheWalk()
	{
		var rule = Session();
		World.Do("hold Gas 2", "wait 5", "tap OpenDoorButton");
		// SkipWalk hides its button at once. The black fade is up by 0.2 s and gone by 1 s,
		// leaving CloseDoorButton to end the stop.
		rule.SkipWalk();
		Assert.Null(GameObject.Find("SkipWalkButton"));
		World.Do("wait 0.2");
		Assert.True(GameObject.Find("BlackEffect"));
		World.Do("wait 0.8");
		Assert.Null(GameObject.Find("BlackEffect"));
		Assert.True(GameObject.Find("CloseDoorButton"));
	}

	[Fact]
	public void ClearingTheRoutesRemovesEveryDrawnPath()
	{
		var rule = Session();
		// AddNavigation leaves two entries in targetNavigationList.
		rule.trafficNavitation.AddNavigation(rule.userCar.transform, GameObject.Find("FinalPoint").transform);
		var paths = rule.trafficNavitation.targetNavigationList.ToArray();
		Assert.Equal(2, paths.Length);
		// A named Image is added to each path's items so that its removal can be checked with
		// GameObject.Find.
		foreach (var path in paths) path.mapNavigation.items.Add(new GameObject("RouteItem").AddComponent<UnityEngine.UI.Image>());
		rule.ClearExtraPoint();
		// Unity's Destroy takes effect at the end of a frame, so time is advanced before the
		// check.
		World.Do("wait 0.1");
		Assert.Null(GameObject.Find("RouteItem"));
		Assert.Empty(rule.trafficNavitation.targetNavigationList);
	}
}
