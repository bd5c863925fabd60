/*
 * Runs the level-design tools in scene1 and checks their results: EasyPrefabNode rebuilding and
 * capturing node trees with extra field data, road tile layout and weather, object selectors,
 * grounding, layers, mission layout, triangle counting, trash variants, SetGroundPosition and the
 * on-screen log. Tool methods are called through the menu command, with the object's name followed
 * by the action.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelDesignTests
{
	/// <summary>
	/// Only lane is registered for capture; restoring matches fields by name, so width can still be
	/// set from saved data.
	/// </summary>
	public class LaneData : EasyPrefabExData
	{
		public int lane;
		public float width;
		public override void GetExData() { base.GetExData(); RegisterValue(lane, "lane"); }
	}

	static T Tool<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	static void Menu(string line) { Program.Command("menu " + line, TextWriter.Null); }
	/// <summary>
	/// Equal within 0.01 units, since the squared distance is under 1e-4.
	/// </summary>
	static bool Near(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-4f; }

	[Fact]
	public void ALevelNodeRebuildsItsSavedNodesAndCapturesThemBack()
	{
		World.Fresh();
		World.Load("scene1");
		var level = Tool<EasyPrefabNode>("LevelNode");
		Transform stop = level.transform.GetChild(0), inner = stop.GetChild(1);
		Assert.True(Near(new Vector3(10, 0, 0), stop.localPosition) && Near(new Vector3(0, 0, 5), inner.localPosition));
		Assert.Equal(90f, inner.localEulerAngles.y, 3);
		Assert.True(Near(new Vector3(0, 3, 0), stop.Find("Sign").localPosition));

		Menu("LevelNode GetNowData");
		// Capture records depths 0 and 1 for the outer node and the nested Stop, and keeps Sign as
		// a point with its path and local position.
		Assert.Equal(new[] { 0, 1 }, level.nodeList.Select(n => n.depth));
		Assert.Equal("Stop", level.nodeList[1].name);
		Assert.True(Near(new Vector3(0, 0, 5), level.nodeList[1].position));
		Assert.Equal("Sign", level.nodeList[0].pointDataList[0].path);
		Assert.True(Near(new Vector3(0, 3, 0), level.nodeList[0].pointDataList[0].position));

		var part = new GameObject("Lane");
		part.AddComponent<EasyPrefabNode>().assetName = "Lane";
		part.AddComponent<LaneData>();
		var saved = new List<EasyPrefabsStringData> { new EasyPrefabsStringData { Name = "lane", type = "System.Int32", value = "2" } };
		// A hand-made list with one prefab and a saved lane of "2". Loading instantiates it,
		// applies 2 and calls the callback; capturing writes "2" back.
		level.nodeList = new List<EasyPrefabNodeData> { new EasyPrefabNodeData { prefab = part, scale = Vector3.one, exData = saved } };
		bool called = false;
		level.LoadAssetWithtAsync(() => called = true);
		EngineLoop.Run(0.1f);
		Assert.True(called);
		Assert.Equal(1, level.transform.childCount);
		Assert.Equal(2, level.GetComponentInChildren<LaneData>().lane);
		level.GetNowData();
		Assert.Equal("2", level.nodeList[0].exData[0].value);
	}

	[Fact]
	public void SavedFieldsThatDoNotFitAreLoggedAndTheRestRestored()
	{
		World.Fresh();
		var data = new GameObject("Lane").AddComponent<LaneData>();
		// Console output is captured so the logged errors can be read, and restored before the
		// asserts.
		TextWriter log = new StringWriter(), output = Console.Out;
		Console.SetOut(log);
		// The unparsable lane and the unknown speed are each logged, and width is still set after
		// them.
		data.SetExData(new List<EasyPrefabsStringData> {
			new EasyPrefabsStringData { Name = "lane", type = "System.Int32", value = "x" },
			new EasyPrefabsStringData { Name = "speed", type = "System.Int32", value = "3" },
			new EasyPrefabsStringData { Name = "width", type = "System.Single", value = "1.5" } });
		Console.SetOut(output);
		Assert.Equal(1.5f, data.width);
		Assert.Contains("Field Name lane Set Value Value Error", log.ToString());
		Assert.Contains("didn't have a field :speed", log.ToString());
	}

	/// <summary>
	/// Wraps a rounded yaw into 0 to 359; for example, 359.7 rounds to 360 and becomes 0.
	/// </summary>
	static int Yaw(Transform t) { return (Mathf.RoundToInt(t.eulerAngles.y) % 360 + 360) % 360; }

	[Fact]
	public void ARoadLevelLaysOutTilesByItsBudgetAndRebuildsThemWithItsWeather()
	{
		World.Fresh();
		EngineLoop.LoadScene("scene1");
		var road = Tool<RoadMapCreator>("RoadMap");
		road.weather = 2;
		EngineLoop.Frame();
		Assert.Equal(new[] { "0Road(Clone)", "90Road(Clone)", "0Road(Clone)", "0Road(Clone)" }, road.transform.Cast<Transform>().Select(t => t.name));
		var weather = UnityEngine.Object.FindObjectOfType<SceneChanger>();
		Assert.True(weather.snow2.activeSelf);
		Assert.Equal(0.83f, weather.sky.GetFloat("_Exposure"));

		// CreatMap picks three 0Road and two 90Road tiles, fills loadmap with seven, and sets a
		// best time of 65.
		Menu("RoadMap CreatMap");
		Assert.Equal(3, road.mapsName.Count(n => n == "0Road"));
		Assert.Equal(2, road.mapsName.Count(n => n == "90Road"));
		Assert.Equal(7, road.loadmap.Count);
		Assert.Equal(65f, road.BestTime);
		for (int i = 1; i < 6; i++)
		{
			Map tile = road.loadmap[i];
			// Tiles sit 130 apart, so neighbour offsets divided by 130 are unit steps. The
			// outgoing step must equal outMapVec, and the MapData entered from the incoming step
			// gives the yaw at that outMapVec's index.
			Vector3 stepIn = (tile.transform.position - road.loadmap[i - 1].transform.position) / 130, stepOut = (road.loadmap[i + 1].transform.position - tile.transform.position) / 130;
			Assert.True(Near(new Vector3(tile.outMapVec.x, 0, tile.outMapVec.y), stepOut));
			MapData data = tile.mapDatas.First(d => Near(new Vector3(d.inMap.x, 0, d.inMap.y), stepIn));
			int pick = Array.IndexOf(data.outMap, tile.outMapVec);
			Assert.Equal(data.outRotate[pick], Yaw(tile.transform));
		}
		Vector2 last = road.loadmap[5].outMapVec;
		// The end tile's yaw follows the last step: +x gives 270, −x 90, +z 180 and −z 0.
		Assert.Equal(last.x == 1 ? 270 : last.x == -1 ? 90 : last.y == 1 ? 180 : 0, Yaw(road.loadmap[6].transform));

		Menu("RoadMap 加载关卡");
		// The first 4 tiles plus CreatMap's 7 make 11 children, so the rebuild adds 7 more, 18 in
		// all. Its first five match the middle tiles and the seventh sits at endMapPosition.
		Assert.Equal(18, road.transform.childCount);
		var rebuilt = road.transform.Cast<Transform>().Skip(11).ToList();
		for (int i = 0; i < 5; i++)
			Assert.True(rebuilt[i].name == road.mapsName[i] + "(Clone)" && Near(rebuilt[i].position, road.loadmap[i + 1].transform.position));
		Assert.True(Near(rebuilt[6].position, road.endMapPosition));
	}

	static string[] Results(string selector) { return Tool<GameObjectSelector>(selector).results.Select(c => c.name).ToArray(); }

	[Fact]
	public void TheSelectorsFindCullAndReplaceMaterials()
	{
		World.Fresh();
		World.Load("scene1");
		Menu("FlagSelector Cull Result With Research");
		Assert.Equal(new[] { "DesignProps", "Crate", "Lamp", "ParkSign", "NoEntrySign" }, Results("FlagSelector"));
		Menu("ColliderSelector Cull Result With Research");
		Assert.Equal(new[] { "Crate" }, Results("ColliderSelector"));
		Menu("SignSelector Cull Result With Research");
		Assert.Equal(new[] { "ParkSign" }, Results("SignSelector"));
		Menu("MaterialSelector Cull Result With Research");
		// After Replace, Crate holds Snow only, Lamp holds Snow then Glass, and DemoScript1's list
		// keeps only Crate.
		Menu("MaterialSelector Replace");
		Assert.Equal(new[] { "Materials/Snow" }, Tool<Renderer>("Crate").sharedMaterials.Select(m => m.name));
		Assert.Equal(new[] { "Materials/Snow", "Materials/Glass" }, Tool<Renderer>("Lamp").sharedMaterials.Select(m => m.name));
		Assert.Equal(new[] { "Crate" }, Tool<DemoScript1>("DesignProps").list.Select(c => c.name));
	}

	[Fact]
	public void ThePlacementToolsPutLayerRebuildAndCount()
	{
		World.Fresh();
		World.Load("scene1");
		Menu("GroundCone SetTOGround");
		Assert.Equal(2.05f, GameObject.Find("GroundCone").transform.position.y, 3);
		Assert.All(Tool<Transform>("GroundTerrain").GetComponentsInChildren<Transform>(), t => Assert.Equal(8, t.gameObject.layer));

		var missions = Tool<LevelCreator>("MissionSet");
		var spots = missions.missionlist.Select(m => m.transform.position).ToList();
		// CreatLevel keeps four Mission children and one Final, dropping the mission 2.5 units
		// below the start point.
		Menu("MissionSet CreatLevel");
		var kept = missions.transform.Cast<Transform>().Where(t => t.name.StartsWith("Mission")).Select(t => t.position).ToList();
		Assert.Equal(4, kept.Count);
		Assert.Single(missions.transform.Cast<Transform>(), t => t.name.StartsWith("Final"));
		Vector3 start = missions.startpoint.position - Vector3.up * 2.5f;
		Assert.True(spots.Any(p => Near(p, start)) && !kept.Any(p => Near(p, start)));

		Assert.Null(GameObject.Find("StopMarker"));
		Assert.NotNull(GameObject.Find("DesignerTools").transform.Find("Stop(Clone)"));
		Assert.Null(GameObject.Find("DetachedChild").transform.parent);
		Menu("CountedModel CountTriangle");
		// Counting again on the renamed object leaves the name CountedModel:20.
		Menu("CountedModel:20 CountTriangle");
		Assert.NotNull(GameObject.Find("CountedModel:20"));

		Menu("CrossTrash AddTrashTypes");
		var trash = Tool<TrashRandom>("CrossTrash");
		Assert.Equal(new[] { "Can", "Bag", "Box" }, trash.trashTypes.Select(t => t.name));
		// Type 7 spawns a detached Bag clone and hides Bag's template. Under a FactoryCross
		// parent, −1 hides every type and 2 shows Box.
		trash.SetTrashType(7);
		Assert.True(GameObject.Find("Bag(Clone)").transform.parent == null && !trash.trashTypes[1].activeSelf);
		trash.transform.parent.name = "FactoryCross";
		trash.SetTrashType(-1);
		Assert.DoesNotContain(trash.trashTypes, t => t.activeSelf);
		trash.SetTrashType(2);
		Assert.True(trash.trashTypes[2].activeSelf);
	}

	[Fact]
	public void GroundSkipsTriggersAndOtherLayersAndFallsBackToTheSpanBottom()
	{
		World.Fresh();
		var trigger = new GameObject("Zone").AddComponent<BoxCollider>();
		trigger.isTrigger = true;
		var groundTrigger = new GameObject("GroundPatch").AddComponent<BoxCollider>();
		groundTrigger.isTrigger = true;
		groundTrigger.transform.position = new Vector3(5, 0, 0);
		new GameObject("Roof").AddComponent<BoxCollider>().transform.position = new Vector3(0, 1, 0);
		int everything = -1, ground = LayerMask.GetMask("Ground");
		// The roof's top at 1.5 stops the all-layers cast from y 2. With the Ground mask nothing
		// is hit, giving the start less the span, 1 − 2 = −1.
		Assert.Equal(new Vector3(0, 1.5f, 0), SetGroundPosition.GetGroundPosition(new Vector3(0, 2, 0), 2, everything));
		Assert.Equal(new Vector3(0, -1, 0), SetGroundPosition.GetGroundPosition(new Vector3(0, 1, 0), 2, ground));
		Assert.Equal(new Vector3(5, 0.5f, 0), SetGroundPosition.GetGroundPosition(new Vector3(5, 1, 0), 1, everything));
	}

	[Fact]
	public void TheOnScreenLogWrapsColoursAndClears()
	{
		World.Fresh();
		World.Load("scene1");
		var log = Tool<ScrollableText>("ScreenLog");
		// 90 characters wrap at 40, with continuation lines indented four spaces. The trailing
		// spaces and the blank line are dropped, and alpha 200 appears as C8.
		log.Append(new string('a', 90) + "  \n\nnext", new Color(1, 0, 0, 200 / 255f));
		string a40 = new string('a', 40);
		var lines = new[] { a40, "    " + a40, "    " + new string('a', 10), "next" }.Select(l => "<color=#FF0000C8>" + l + "</color>").ToArray();
		Assert.Equal(lines, log.messages);
		Assert.Equal("\n" + string.Join("\n", lines), log.textCompoment.text);
		log.scrollbar.value = 0;
		// Clearing empties the messages and text and puts the scrollbar back at 1.
		Menu("ScreenLog ClearMessage");
		Assert.Equal("", log.textCompoment.text);
		Assert.True(log.messages.Count == 0 && log.scrollbar.value == 1);

		// Even at width 1 a short line stays whole, and a missing colour defaults to white.
		log.textCompoment.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1);
		EngineLoop.Frame();
		log.Append("narrow");
		Assert.Equal(new[] { "<color=#FFFFFFFF>narrow</color>" }, log.messages);
	}
}
