/*
 * Checks the look of scene1 and its helper scripts: weather set by road levels, snow that follows
 * the camera and stops under cover, cycling lights, shadow buttons, animated materials, chained
 * camera image effects, the waypoint fly camera, and small helpers for wheels, a joint, sounds and
 * timed removal. Obj searches EngineLoop.SceneObjects rather than using GameObject.Find, so it
 * also reaches the inactive objects whose activeSelf the tests read.
 */
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class SceneLooksTests
{
	static GameObject Obj(string name) { return EngineLoop.SceneObjects().First(g => g.name == name); }
	static float Exposure() { return Obj("Weather").GetComponent<SceneChanger>().sky.GetFloat("_Exposure"); }
	static void RoadLevel(int weather)
	{
		// Adds a RoadMapCreator with autoCreat off and the given weather index, then runs one
		// frame so the weather applies.
		var road = new GameObject("RoadMap").AddComponent<RoadMapCreator>();
		road.autoCreat = false;
		road.weather = weather;
		EngineLoop.Frame();
	}

	[Fact]
	public void RoadLevelsSetTheWeatherAndTheShelterAndDebugButtonsSwitchTheSnow()
	{
		World.Fresh();
		World.Load("scene1");
		// A camera at (100, 2, 0) gives the big snow something to follow; one frame later the snow
		// must be within 1 of it.
		var cam = new GameObject("MainCamera", typeof(Camera)) { tag = "MainCamera" };
		cam.transform.position = new Vector3(100, 2, 0);
		// Weather 2 gives exposure 0.83 with big snow, weather 1 gives 1.15 with small snow, and
		// weather 0 gives 1.73 with no snow.
		RoadLevel(2);
		Assert.Equal(0.83f, Exposure());
		Assert.True(Obj("BigSnow").activeSelf);
		Assert.False(Obj("SmallSnow").activeSelf);
		EngineLoop.Frame();
		Assert.True((Obj("BigSnow").transform.position - cam.transform.position).magnitude < 1f);

		// A kinematic box named ParkCube is moved around: at z -60 the big snow stops, and at z
		// -90 it plays again.
		var bus = new GameObject("ParkCube", typeof(BoxCollider), typeof(Rigidbody));
		bus.GetComponent<Rigidbody>().isKinematic = true;
		bus.transform.position = new Vector3(0, 0, -60);
		EngineLoop.Run(0.2f);
		Assert.False(Obj("BigSnow").GetComponent<ParticleSystem>().isPlaying);
		bus.transform.position = new Vector3(0, 0, -90);
		EngineLoop.Run(0.2f);
		Assert.True(Obj("BigSnow").GetComponent<ParticleSystem>().isPlaying);

		RoadLevel(1);
		Assert.Equal(1.15f, Exposure());
		Assert.True(Obj("SmallSnow").activeSelf);
		Assert.False(Obj("BigSnow").activeSelf);
		RoadLevel(0);
		Assert.Equal(1.73f, Exposure());
		Assert.False(Obj("SmallSnow").activeSelf || Obj("BigSnow").activeSelf);

		Assert.False(Obj("FastSnow").activeSelf);
		// The debug gui buttons switch on one snow kind at a time, and Close turns all of them
		// off.
		Program.Command("gui FastSnow", TextWriter.Null);
		Assert.True(Obj("FastSnow").activeSelf);
		Program.Command("gui Blizzard", TextWriter.Null);
		Assert.True(Obj("Blizzard").activeSelf && !Obj("FastSnow").activeSelf);
		Program.Command("gui Close", TextWriter.Null);
		Assert.False(Obj("Blizzard").activeSelf || Obj("FastSnow").activeSelf || Obj("FluffySnow").activeSelf);
	}

	[Fact]
	public void LightsCycleShadowsStepAndMaterialsAnimate()
	{
		World.Fresh();
		World.Load("scene1");
		var light = Obj("SignLight").GetComponent<Light>();
		// The sign light reads blue at 1.5 seconds, green at 2 and red at 2.5.
		EngineLoop.Run(1.5f);
		Assert.True(Color.blue == light.color);
		EngineLoop.Run(0.5f);
		Assert.True(Color.green == light.color);
		EngineLoop.Run(0.5f);
		Assert.True(Color.red == light.color);

		var sun = Obj("Directional Light").GetComponent<Light>();
		Assert.Equal(LightShadows.None, sun.shadows);
		// Each shadow button sets the sun to the next mode and is swapped for that mode's button,
		// cycling off, hard, soft and back to off.
		foreach (var (tap, shadows, shown) in new[] { ("ShadowOff", LightShadows.Hard, "ShadowHard"), ("ShadowHard", LightShadows.Soft, "ShadowSoft"), ("ShadowSoft", LightShadows.None, "ShadowOff") })
		{
			EventSystem.Tap(GameObject.Find(tap));
			Assert.Equal(shadows, sun.shadows);
			Assert.Equal(shown, Obj("ShadowButtons").GetComponentsInChildren<UnityEngine.UI.Button>().Single().name);
		}

		var beacon = Obj("Beacon").GetComponent<Renderer>().sharedMaterial;
		var pai = Obj("Pai").GetComponent<Renderer>().sharedMaterial;
		// The name ending in (Instance) shows the beacon renders with its own material instance.
		Assert.Equal("Beacon (Instance)", beacon.name);
		EngineLoop.Run(0.5f);
		Color blink = beacon.GetColor("_TintColor"), pulse = pai.color;
		EngineLoop.Run(0.3f);
		// Both the beacon tint and the pai color change between 0.5 and 0.8 seconds.
		Assert.NotEqual(blink, beacon.GetColor("_TintColor"));
		Assert.NotEqual(pulse, pai.color);
		// ParkMark's vec must appear as the material's main texture tiling and offset.
		Assert.Contains("_MainTex_ST=" + Obj("ParkMark").GetComponent<ParkTextrues>().vec, Obj("ParkMark").GetComponent<Renderer>().sharedMaterial.ToString());

		var projector = Obj("LampProjector").GetComponent<Projector>();
		Assert.True(projector.enabled);
		EngineLoop.Run(4f);
		// The lamp projector starts enabled and is disabled after 4 more seconds.
		Assert.False(projector.enabled);
	}

	[Fact]
	public void TheCameraPicturePassesThroughEachEnabledScreenEffect()
	{
		World.Fresh();
		World.Load("scene1");
		var cam = Obj("FlyCamera");
		// Camera.image is the last effect in the chain, and each RenderTexture's source is the
		// step before it, so the chain runs FlyCamera, sepia, twirl, vortex.
		var vortex = cam.GetComponent<Camera>().image;
		Assert.Equal("Vortex", vortex.material.shader.name);
		Assert.Equal(new Vector4(0.5f, 0.5f, 0.4f, 0.4f), vortex.material.GetVector("_CenterRadius"));
		// The vortex angle of 50 degrees reaches the shader in radians.
		Assert.Equal(50 * Mathf.Deg2Rad, vortex.material.GetFloat("_Angle"));
		var twirl = (RenderTexture)vortex.source;
		Assert.Equal(new Vector4(0.5f, 0.5f, 0.3f, 0.3f), twirl.material.GetVector("_CenterRadius"));
		var sepia = (RenderTexture)twirl.source;
		Assert.Equal("Sepia Tone", sepia.material.shader.name);
		Assert.Equal("FlyCamera", sepia.source.name);

		// Once twirl is disabled and the vortex set to 90 degrees, a frame later vortex reads
		// straight from sepia, and the angle is compared to 4 decimal places.
		cam.GetComponent<TwirlEffect>().enabled = false;
		cam.GetComponent<VortexEffect>().angle = 90;
		EngineLoop.Frame();
		vortex = cam.GetComponent<Camera>().image;
		Assert.Equal(90 * Mathf.Deg2Rad, vortex.material.GetFloat("_Angle"), 4);
		Assert.Equal("Sepia Tone", ((RenderTexture)vortex.source).material.shader.name);
	}

	[Fact]
	public void TheFlyCameraVisitsTheWaypointsInOrderAndLoops()
	{
		World.Fresh();
		World.Load("scene1");
		Assert.Equal(new[] { "Waypoints", "Waypoint1", "Waypoint2", "Waypoint3" }, WaypointCam.waypoints.Select(t => t.name));
		var cam = Obj("FlyCamera").transform;
		var visits = new System.Collections.Generic.List<int>();
		// The loop runs 30 × 40 = 1200 frames. A waypoint counts as visited when the camera comes
		// within 10 of it, and repeats in a row are dropped, so the first eight visits must be 0
		// to 3 twice.
		for (int f = 0; f < 30 * 40; f++)
		{
			EngineLoop.Frame();
			int near = System.Array.FindIndex(WaypointCam.waypoints, w => (w.position - cam.position).magnitude < 10f);
			if (near >= 0 && (visits.Count == 0 || visits[visits.Count - 1] != near)) visits.Add(near);
		}
		Assert.Equal(new[] { 0, 1, 2, 3, 0, 1, 2, 3 }, visits.Take(8));
	}

	[Fact]
	public void HelpersFollowRecentreRemoveAndPlay()
	{
		World.Fresh();
		MasterAudio.playedSounds.Clear();
		World.Load("scene1");
		// Loading scene1 plays the ocean loop, recorded in playedSounds after the clear.
		Assert.Contains("Water_OceanLoop", MasterAudio.playedSounds);
		var wheel = Obj("WheelCollider").transform;
		// The wheel copies its collider's position and rotation, and the hub cap sits at local
		// euler angles (30, 0, 0).
		Assert.Equal(wheel.position, Obj("Wheel").transform.position);
		Assert.Equal(wheel.rotation, Obj("Wheel").transform.rotation);
		Assert.True(new Vector3(30, 0, 0) == Obj("HubCap").transform.localEulerAngles);

		var joint = Obj("SwingSign").GetComponent<CharacterJoint>();
		// The twist limits start at -50 and 30. A body turned -20 on y shifts them to -20 and 60,
		// and one at -50 to 10 and 90. Reconnecting the first body restores -20 and 60, so the
		// limits depend only on the body connected now.
		Assert.Equal((-50, 30), (Mathf.RoundToInt(joint.lowTwistLimit.limit), Mathf.RoundToInt(joint.highTwistLimit.limit)));
		var other = new GameObject("Other", typeof(Rigidbody)).GetComponent<Rigidbody>();
		other.transform.eulerAngles = new Vector3(0, -20, 0);
		joint.connectedBody = other;
		EngineLoop.Frame();
		Assert.Equal((-20, 60), (Mathf.RoundToInt(joint.lowTwistLimit.limit), Mathf.RoundToInt(joint.highTwistLimit.limit)));
		var third = new GameObject("Third", typeof(Rigidbody)).GetComponent<Rigidbody>();
		third.transform.eulerAngles = new Vector3(0, -50, 0);
		joint.connectedBody = third;
		EngineLoop.Frame();
		Assert.Equal((10, 90), (Mathf.RoundToInt(joint.lowTwistLimit.limit), Mathf.RoundToInt(joint.highTwistLimit.limit)));
		joint.connectedBody = other;
		EngineLoop.Frame();
		Assert.Equal((-20, 60), (Mathf.RoundToInt(joint.lowTwistLimit.limit), Mathf.RoundToInt(joint.highTwistLimit.limit)));

		EventSystem.Tap(GameObject.Find("SoundButton"));
		// The sound button plays Horn; 9.5 seconds later Smoke still exists, and 0.6 seconds after
		// that it has been removed.
		Assert.Equal("Horn", MasterAudio.playedSounds.Last());
		EngineLoop.Run(9.5f);
		Assert.True(GameObject.Find("Smoke"));
		EngineLoop.Run(0.6f);
		Assert.False(GameObject.Find("Smoke"));
	}
}
