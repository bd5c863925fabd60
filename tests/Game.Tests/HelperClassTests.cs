/*
 * Checks the timed refills of lives and fuel, their saved state after EngineLoop.Reset restarts
 * from the same data folder, and TimeManager's freezing by owner.
 */
using UnityEngine;
using Xunit;

public class HelperClassTests
{
	[Fact]
	public void LivesComeBackOverTimeUpToTheMaxAndAreKeptAcrossARestart()
	{
		string dir = World.Fresh();
		var user = Main.Sington().GetUserData();
		var pp = PPAdder.GetSington();
		pp.addTime = 10f;
		EngineLoop.Frame();
		user.gamePP = 2;
		// At one life per 10 s, 15 s turns 2 lives into 3 with about 5 s left. The later 60 s
		// stops at 5, and AddPlayerLife(10) reaches 15 with no refills above that.
		EngineLoop.Run(15f);
		Assert.Equal((3, 3), (user.gamePP, PlayerPrefs.GetInt("playerLife")));
		Assert.InRange(pp.nowLifeWaitTime, 4f, 6f);
		EngineLoop.Reset(dir);
		user = Main.Sington().GetUserData();
		pp = PPAdder.GetSington();
		Assert.Equal(3, user.gamePP);
		Assert.InRange(pp.nowLifeWaitTime, 4f, 6f);
		pp.addTime = 10f;
		EngineLoop.Run(60f);
		Assert.Equal(5, user.gamePP);
		pp.AddPlayerLife(10);
		EngineLoop.Run(20f);
		Assert.Equal((15, 15), (user.gamePP, PlayerPrefs.GetInt("playerLife")));
	}

	[Fact]
	public void FuelStartsFullComesBackOverTimeAndIsKeptAcrossARestart()
	{
		string dir = World.Fresh();
		var oil = OilAdder.GetSington();
		Assert.Equal(100f, oil.OilPesent());
		oil.addTime = 10f;
		EngineLoop.Frame();
		oil.count = 0;
		// From empty, 25 s gives two 20% refills, 40%, with about 5 s left until the next.
		EngineLoop.Run(25f);
		Assert.Equal(40f, oil.OilPesent());
		EngineLoop.Reset(dir);
		oil = OilAdder.GetSington();
		Assert.Equal(40f, oil.OilPesent());
		Assert.InRange(oil.remainAddoilTime, 4f, 6f);
	}

	[Fact]
	public void TimeStaysFrozenUntilEveryOwnerUnfreezes()
	{
		World.Fresh();
		var a = new GameObject("DialogA");
		var b = new GameObject("DialogB");
		TimeManager.scale = 0.5f;
		TimeManager.FreezeTime(a);
		TimeManager.FreezeTime(b);
		// Freezes are held per owner. A second freeze from a needs no second unfreeze, a scale set
		// while frozen applies once b lets go, and a destroyed owner stops holding time.
		TimeManager.FreezeTime(a);
		TimeManager.scale = 1f;
		TimeManager.UnFreezeTime(a);
		Assert.Equal(0f, Time.timeScale);
		TimeManager.UnFreezeTime(b);
		Assert.Equal(1f, Time.timeScale);
		TimeManager.FreezeTime(a);
		Object.DestroyImmediate(a);
		TimeManager.scale = 0.5f;
		Assert.Equal(0.5f, Time.timeScale);
	}
}
