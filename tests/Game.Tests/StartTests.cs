/*
 * Runs two small timed components and the harness screen and quit commands, each on a fresh world
 * with EngineLoop advancing time.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void DelayDistroyRemovesItsObjectAfterTheDelay()
	{
		World.Fresh();
		var go = new GameObject("Smoke");
		go.AddComponent<DelayDistroy>().dalaySecond = 2f;
		// The object still exists at 1.9 s and is gone by 2.1 s.
		EngineLoop.Run(1.9f);
		Assert.True(go);
		EngineLoop.Run(0.2f);
		Assert.False(go);
		Assert.Null(GameObject.Find("Smoke"));
	}

	[Fact]
	public void AutoQuitApplicationQuitsAfterItsDelayInScaledTime()
	{
		World.Fresh();
		new GameObject("Quit").AddComponent<AutoQuitApplication>().delayTime = 1f;
		Time.timeScale = 0f;
		// Two seconds at time scale 0 do not count toward the delay. At normal scale, 1.2 s passes
		// the 1 s delay and requests the quit.
		EngineLoop.Run(2f);
		Assert.False(EngineLoop.QuitRequested);
		Time.timeScale = 1f;
		EngineLoop.Run(1.2f);
		Assert.True(EngineLoop.QuitRequested);
	}

	[Fact]
	public void HostScreenNamesTheLoadedScene()
	{
		World.Fresh();
		World.Load("Nowhere");
		var output = new StringWriter();
		Assert.True(Program.Command("screen", output));
		// A scene with no builder still loads and is reported as empty.
		Assert.Contains("scene: Nowhere (empty: no builder for this scene)", output.ToString());
		Assert.False(Program.Command("quit", output));
	}
}
