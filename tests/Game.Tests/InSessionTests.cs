/*
 * Plays level sessions in the ingame scene by passing taps, held pedals, axis values and waits to
 * World.Do. It checks cameras, fuel and lives, music, free-mode passengers, the target arrow,
 * weather, the parking bay and bus handling. Tests that need saved state set it after World.Fresh
 * and then call Session(false), so that state isn't wiped. Screen text is read as "name: text"
 * lines.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InSessionTests
{
	/// <summary>Level 1's session (saved data set first by the caller's fresh world) with the engine started.</summary>
	static CarParkGameRule Session(bool fresh = true)
	{
		if (fresh) World.Fresh();
		World.Load("ingame");
		World.Do("wait 1", "tap EngineStartButton", "wait 1.5");
		return CarParkGameRule.single;
	}

	/// <summary>
	/// The life icons show each life held by enabling their Image.
	/// </summary>
	static bool On(string name) { return GameObject.Find(name).GetComponent<Image>().enabled; }

	[Fact]
	public void TheCameraStepsAndSavesItsViewButtonsPickByNameReversingShowsTheRearAndATunnelItsOwnView()
	{
		var follow = Session().followCamera;
		var busInfo = GameObject.Find("UIBusInfo").transform;
		var snow = GameObject.Find("Snow").GetComponent<ParticleSystem>();
		// The first tap selects the first view, saves it as 1 and hides the bus info by scaling it
		// to zero. The next tap plus braking shows the rear view, and driving forward shows the
		// top view.
		World.Do("tap CameraButton");
		Assert.Equal("FristCamera", follow.nowFollowData.name);
		Assert.Equal(1, PlayerPrefs.GetInt("NowCamera"));
		Assert.Equal(Vector3.zero, busInfo.localScale);
		World.Do("tap CameraButton", "hold Brake 1");
		Assert.Equal("CarReverse", follow.nowFollowData.name);
		World.Do("hold Gas 2");
		Assert.Equal("CarTop", follow.nowFollowData.name);
		Assert.Equal(Vector3.one, busInfo.localScale);

		// The tunnel has its own view and stops the snow. After a camera tap and 2 s, both the top
		// view and the snow are back.
		World.Do("hold Gas 1.2");
		Assert.Equal("CameraSui", follow.nowFollowData.name);
		Assert.False(snow.isPlaying);
		World.Do("tap CameraButton", "wait 2");
		Assert.Equal("CarTop", follow.nowFollowData.name);
		Assert.True(snow.isPlaying);

		// These buttons pick a view by name, add a 45° angle and save camera 2.
		World.Do("tap CarBackButton", "tap BackFarButton", "tap BackAngle45Button");
		Assert.Equal("CarBack2", follow.nowFollowData.name);
		Assert.Equal(45f, follow.extraAngle);
		Assert.Equal(2, PlayerPrefs.GetInt("NowCamera"));
	}

	[Fact]
	public void FuelShowsWhatIsLeftWarnsWhenAlmostOutRefillsOnTheClockUpToTheTopAndBuyingOpensItsPanel()
	{
		World.Fresh();
		// Empty fuel with 4 s saved on the clock shows 0%, the low-fuel tip and a playing warning
		// sound; one refill then gives 20% and removes the tip.
		PlayerPrefs.SetInt("nowOil", 0);
		PlayerPrefs.SetFloat("OilRemainTime", 4);
		Session(false);
		string screen = World.Do("screen");
		Assert.Contains("OilPercent: 0%", screen);
		Assert.Contains("OilRefillTime: 00:03", screen);
		Assert.Contains("OilTip(Clone): Low fuel!", screen);
		Assert.True(GameObject.Find("OilPanel").GetComponent<AudioSource>().isPlaying);
		screen = World.Do("wait 4", "screen");
		Assert.Contains("OilPercent: 20%", screen);
		Assert.DoesNotContain("OilTip", screen);

		World.Fresh();
		// At 4 saved units, one refill shows 100%, after which the clock reads the full 10:00.
		// With no ad loaded, the ad button shows the no-ad text.
		PlayerPrefs.SetInt("nowOil", 4);
		PlayerPrefs.SetFloat("OilRemainTime", 1);
		Session(false);
		screen = World.Do("wait 2", "screen");
		Assert.True(screen.Contains("OilPercent: 100%"), screen);
		Assert.Contains("OilRefillTime: 10:00", World.Do("screen"));
		World.Do("tap OilBuyButton", "tap OilWatchAdButton", "wait 0.5");
		Assert.True(GameObject.Find("OilAddCanvas(Clone)"));
		Assert.Contains(InfoWindowsCtrl.noAdInfo, World.Do("screen"));
	}

	[Fact]
	public void TheLivesBarShowsTheSavedLivesCountsDownToTheNextAndBuyingOpensItsPanel()
	{
		World.Fresh();
		// Two saved lives light Life2 but not Life3, and two more seconds add the third life.
		Main.Sington().GetUserData().gamePP = 2;
		PlayerPrefs.SetFloat("PPRemainTime", 4);
		Session(false);
		Assert.True(On("Life2"));
		Assert.False(On("Life3"));
		Assert.Contains("LifeRefillTime: 00:01", World.Do("screen"));
		World.Do("wait 2");
		Assert.Equal(3, Main.Sington().GetUserData().gamePP);
		Assert.True(On("Life3"));
		Assert.Contains("PPAddTitle: Lives", World.Do("tap LifeBuyButton", "screen"));
	}

	[Fact]
	public void TheSessionPlaysItsModesPlaylistAndTheMusicButtonsStepBothWaysWithinIt()
	{
		Session();
		var playlist = MasterAudio.OnlyPlaylistController;
		Assert.Equal("LevelMode", playlist.PlaylistName);
		// Back from Track1 wraps to Track2 and then returns to Track1. Next past the last track
		// stops the playlist, and one more Next plays Track1.
		World.Do("tap MusicBackButton");
		Assert.Equal("Track2", playlist.clipName);
		World.Do("tap MusicBackButton");
		Assert.Equal("Track1", playlist.clipName);
		World.Do("tap MusicNextButton", "tap MusicNextButton");
		Assert.Equal(PlaylistController.PlaylistStates.Stopped, playlist.PlaylistState);
		World.Do("tap MusicNextButton");
		Assert.Equal("Track1", playlist.clipName);
		Assert.Equal(PlaylistController.PlaylistStates.Playing, playlist.PlaylistState);
	}

	[Fact]
	public void FreeModesCheckpointsPayOnceItsStopRunsTheDoorsAndFinishingShowsTheResult()
	{
		World.Fresh();
		// Setting free mode before the load selects the Freemode playlist and the FreeStop target
		// with its two waiting passengers.
		ModeInfo.GetSington().gameMode = NowGameMode.FreeMode;
		var rule = Session(false);
		Assert.Equal("Freemode", MasterAudio.OnlyPlaylistController.PlaylistName);
		var stop = GameObject.Find("FreeStop").GetComponent<GetOnBusNode>();
		Assert.Contains(stop.transform, rule.ingameMission.mainTarget);
		var waiting = stop.getInList.ToArray();
		Assert.Equal(2, waiting.Length);
		// Reaching the stop shows +1000 and raises a passenger's hands. Ten seconds with the doors
		// open parents both under the bus. Parking keeps the count at 2, and exiting shows 400.
		Assert.Contains("RewardText: +1000", World.Do("hold Gas 2", "screen"));
		Assert.True(waiting[0].danceAnimator.GetCurrentAnimatorStateInfo(0).IsName("HandUp"));
		World.Do("wait 5");
		Assert.Equal(2, rule.getNum);
		World.Do("tap OpenDoorButton", "wait 10");
		Assert.Empty(stop.getInList);
		Assert.All(waiting, p => Assert.Equal(rule.userCar.transform, p.transform.root));
		World.Do("tap CloseDoorButton", "hold Brake 3", "wait 2");
		Assert.InRange(rule.userCar.transform.position.z, -5f, 5f);
		Assert.Equal(2, rule.getNum);
		Assert.Contains("ResultMoney: 400", World.Do("tap FreeExitButton", "wait 5", "screen"));
	}

	[Fact]
	public void TheArrowPointsAtTheTargetTheShelterStopsTheSnowAndTheBayGlidesTheBusIn()
	{
		var rule = Session();
		var snow = GameObject.Find("Snow").GetComponent<ParticleSystem>();
		World.Do("hold Brake 6");
		Assert.False(snow.isPlaying);
		World.Do("hold Brake 2");
		Assert.True(snow.isPlaying);

		World.Fresh();
		// On level 2 the arrow points at Stop1 and shrinks to zero near it. After boarding, the
		// bay takes control and makes the body kinematic while it glides to (0, 3, 64), then gives
		// control back.
		Main.Sington().GetUserData().nowlevel = 2;
		rule = Session(false);
		World.Do("wait 1");
		Assert.Equal("Stop1", rule.arrow.lookTarget.name);
		Assert.Equal(Vector3.one, rule.arrow.transform.localScale);
		World.Do("hold Gas 2", "wait 1");
		Assert.Equal(Vector3.zero, rule.arrow.transform.localScale);
		World.Do("wait 4", "tap OpenDoorButton", "wait 10", "tap CloseDoorButton", "hold Gas 2", "wait 1");
		Assert.False(rule.userCar.canControl);
		Assert.True(rule.userCarRigidbody.isKinematic);
		World.Do("wait 3");
		Assert.True(Vector3.Distance(rule.userCar.transform.position, new Vector3(0, 3, 64)) < 0.01f);
		Assert.True(rule.userCar.canControl);
	}

	[Fact]
	public void TheBusBrakesHarderAtSpeedItsHeadFollowsTheSteeringItsTrailerTakesItsPlaceAndItsRoofGoodsAreCounted()
	{
		World.Fresh();
		// car2 brings a camera distance of 14, an unparented trailer held 9 units behind, a head
		// that turns 10° with full steering, and two roof goods lost after 3 s of throttle.
		Main.Sington().GetUserData().nowcar = "car2";
		var rule = Session(false);
		Assert.Equal(14f, rule.followCamera.nowFollowData.distance);
		var trailer = GameObject.Find("Trailer").transform;
		Assert.Null(trailer.parent);
		Assert.True(Vector3.Distance(rule.userCar.transform.TransformPoint(0, 0, -9), trailer.position) < 0.01f);
		var goods = GameObject.Find("Cargo").GetComponent<GoodTriger>();
		Assert.Equal(2, goods.totleGoods);
		World.Do("axis Horizontal 1", "wait 0.5");
		Assert.Equal(10f, GameObject.Find("Head").transform.localEulerAngles.y, 1);
		World.Do("axis Horizontal 0");

		World.Do("hold Gas 3");
		Assert.Equal(0, goods.totleGoods);
		// Braking from speed pushes the extra brake input above half.
		World.Do("hold Brake 0.5");
		Assert.True(rule.userCar.GetComponentInChildren<VehicleAdditionBrake>().inAdditionBrakeInputPercent > 0.5f);
		Assert.InRange(rule.userCarRigidbody.velocity.magnitude, 1f, 13f);
	}
}
