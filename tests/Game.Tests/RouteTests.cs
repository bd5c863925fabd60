/*
 * Covers the traffic navigation that routes the bus. The tests check ordering junctions by
 * distance, the designer steps that link junctions and roads and store paths, junction neighbour
 * queries, the error logged for a broken direction, choosing and drawing a route, and placing the
 * bus on a road. Most tests load scene1 for its four-junction network. RouteToTheFarCorner builds
 * a started session with one route set, so two tests can inspect that route.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RouteTests
{
	[Fact]
	public void NearestCrossesComeNearestFirst()
	{
		World.Fresh();
		var crosses = new List<TrafficCross>();
		// The crosses are added out of order, so a sorted result shows the order comes from
		// distance to the origin.
		foreach (float x in new[] { 10f, 40f, 30f, 20f })
		{
			var cross = new GameObject("Cross" + x).AddComponent<TrafficCross>();
			cross.transform.position = new Vector3(x, 0, 0);
			crosses.Add(cross);
		}
		var kept = new List<TrafficCross>();
		// A limit of 10 with only four crosses returns all four; passing the same list again with
		// a limit of 3 cuts it to the nearest three.
		TrafficNavigation.GetNearstCross(ref kept, crosses, Vector3.zero, 10);
		Assert.Equal(new[] { 10f, 20f, 30f, 40f }, kept.Select(c => c.transform.position.x));
		TrafficNavigation.GetNearstCross(ref kept, crosses, Vector3.zero, 3);
		Assert.Equal(new[] { 10f, 20f, 30f }, kept.Select(c => c.transform.position.x));
	}

	[Fact]
	public void TheDesignersNetworkStepsLinkTheJunctionsAndStoreEveryPath()
	{
		World.Fresh();
		World.Load("scene1");
		// The three menu steps run in the order their names number them.
		foreach (string step in new[] { "Step1 GetRoadsAndCross", "Step2 InitTraffic", "Step3 CaculateCrossPathList" })
			Program.Command("menu TrafficNavigation " + step, TextWriter.Null);
		var navigation = TrafficNavigation.GetInstance();
		var cross = navigation.crossList;
		Assert.Equal(4, cross.Count);
		Assert.Equal(7, navigation.trafficRoads.Count);
		// Junction 0 connects to junctions 1 and 3 but lists only 1 as a next junction, so being
		// connected and being next differ.
		Assert.Equal(new[] { cross[1], cross[3] }, cross[0].ConnectedCross());
		Assert.Equal(new[] { cross[1] }, cross[0].nextCrossList);
		Assert.Equal(3, cross[0].ConnectedRoads().Count);
		Assert.Equal(16, navigation.crossPathList.Count);
		// Sixteen paths are stored for the four junctions; path 2 runs from junction 0 through 1
		// to 2.
		Assert.Equal(new[] { cross[0], cross[1], cross[2] }, navigation.crossPathList[2].path);
	}

	[Fact]
	public void AJunctionTellsTheJunctionsBeforeAndAfterIt()
	{
		World.Fresh();
		World.Load("scene1");
		var cross = TrafficNavigation.GetInstance().crossList;
		// Direction 1 of junction 0 has junction 3 before it but not after it, while direction 0
		// has junction 1 on both sides.
		var towardsLast = cross[0].directions[1];
		Assert.True(towardsLast.IsPreCross(cross[3]));
		Assert.False(towardsLast.IsNextCross(cross[3]));
		Assert.True(cross[0].directions[0].IsNextCross(cross[1]) && cross[0].directions[0].IsPreCross(cross[1]));
		Assert.True(cross[0].ConnectedCross(cross[1], cross[1].ConnectedRoads()[0]));
	}

	[Fact]
	public void AnUnbalancedDeadEndIsReportedAsADirectionError()
	{
		World.Fresh();
		World.Load("scene1");
		var cross = TrafficNavigation.GetInstance().crossList[0];
		// Dropping direction 1 and the second point of direction 0 unbalances junction 0, so
		// rerunning Step2 must log an error for direction 0 to the console captured here.
		cross.directions.RemoveAt(1);
		cross.directions[0].allPoints.RemoveAt(1);
		var log = new StringWriter();
		var console = Console.Out;
		Console.SetOut(log);
		Program.Command("menu TrafficNavigation Step2 InitTraffic", TextWriter.Null);
		Console.SetOut(console);
		Assert.Contains("TrafficCross_0 --> Error At diretion 0", log.ToString());
	}

	/// <summary>Level 1's session with the engine started and a route set, as a mission sets it, to a target near the far junction.</summary>
	static TrafficNavigationPath RouteToTheFarCorner()
	{
		// This helper does not call World.Fresh itself, so each caller resets the world first and
		// may set user data such as nowScene before the load.
		World.Load("ingame");
		World.Do("wait 1", "tap EngineStartButton", "wait 2");
		var target = new GameObject("FarTarget");
		target.transform.position = new Vector3(190, 0, 210);
		CarParkGameRule.single.GoTarget(target);
		EngineLoop.Frame();
		return TrafficNavigation.GetInstance().targetNavigationList.Single();
	}

	[Fact]
	public void TheShortestRouteIsKeptAndFollowsTheBus()
	{
		World.Fresh();
		var route = RouteToTheFarCorner();
		Assert.Equal("TrafficCross_0", route.sourcePoint.nearstCross.name);
		Assert.Equal("TrafficCross_2", route.targetPoint.nearstCross.name);
		// Four candidate paths join the source and target junctions; the current path is the first
		// of them and none is shorter.
		Assert.Equal(4, route.matchPaths.Count);
		Assert.Same(route.matchPaths[0], route.currentPath);
		Assert.All(route.matchPaths, path => Assert.True(path.GetWorldPathLength(false) >= route.currentPath.GetWorldPathLength(false)));
		Assert.Contains(route.currentPath.points, point => Vector3.Distance(point, new Vector3(15, 0, 198)) < 3);
		Vector3 start = route.currentPath.points[0];
		World.Do("hold Gas 2", "wait 1");
		float driven = CarParkGameRule.single.userCar.transform.position.z;
		// After 1 second of gas, the route's first point has moved forward at least 1 unit but no
		// further than the bus's z plus 1, so the start keeps up with the bus.
		Assert.InRange(route.currentPath.points[0].z, start.z + 1, driven + 1);
	}

	[Fact]
	public void TheRouteIsDrawnOnTheCitysMinimapAndOnTheRoadsAndCleared()
	{
		World.Fresh();
		Main.Sington().GetUserData().nowScene = "scene2";
		var route = RouteToTheFarCorner();
		var map = CarParkGameRule.single.minimap;
		// scene2 was set before loading, so the minimap uses that city's offset and picture.
		Assert.Equal(new Vector2(-500, 300), map.centeroffset);
		Assert.Equal("Map/scene2", GameObject.Find("MapPicture").GetComponent<UnityEngine.UI.Image>().sprite.name);
		var items = route.mapNavigation.items;
		// Each segment between consecutive route points gets one active item under the map
		// content, so n points give n - 1 items.
		Assert.Equal(route.currentPath.points.Count - 1, items.Count(item => item.transform.parent == map.mapContent && item.gameObject.activeSelf));
		Vector3 scale = items[0].transform.localScale;
		map.scale = 2;
		EngineLoop.Frame();
		// Doubling the map scale doubles each item's local scale after one frame.
		Assert.Equal(scale * 2, items[0].transform.localScale);
		CarParkGameRule.single.ClearExtraPoint();
		Assert.Empty(items);
		Assert.Empty(TrafficNavigation.GetInstance().targetNavigationList);

		var navigation = TrafficNavigation.GetInstance();
		Transform source = CarParkGameRule.single.userCar.transform, target = GameObject.Find("FarTarget").transform;
		// A navigation added directly also draws on the roads, with one item per segment and item
		// 1 placed at point 1. Deleting the same source and target pair removes those items and
		// the navigation.
		var drawn = navigation.AddNavigation(source, target);
		var onRoads = drawn.worldNavigation.items;
		Assert.Equal(drawn.currentPath.points.Count - 1, onRoads.Count);
		Assert.Equal(drawn.currentPath.points[1], onRoads[1].transform.position);
		navigation.DeleteNavigation(source, target);
		Assert.Empty(onRoads);
		Assert.Empty(navigation.targetNavigationList);
	}

	[Fact]
	public void ABusPutOnTheRoadStandsJustAboveItStillAndTurnedAlongIt()
	{
		World.Fresh();
		World.Load("ingame");
		var bus = CarParkGameRule.single.userCar;
		bus.transform.position = new Vector3(-20, 5, 100);
		// The bus starts 5 above the road and moving; the getnearstpoint command must put it 0.5
		// above the nearest road point and stop it.
		bus.GetComponent<Rigidbody>().velocity = Vector3.one;
		Program.Command("menu GameRule getnearstpoint", TextWriter.Null);
		var navigation = TrafficNavigation.GetInstance();
		Vector3 onRoad = Vector3.zero;
		float tf = 0;
		var road = TrafficNavigation.GetNearstRoad(navigation.crossList, new Vector3(-20, 5, 100), ref onRoad, ref tf);
		Assert.True(Vector3.Distance(onRoad + Vector3.up * 0.5f, bus.transform.position) < 0.1f);
		Assert.Equal(Vector3.zero, bus.GetComponent<Rigidbody>().velocity);

		road = navigation.trafficRoads[0];
		// The point at parameter 0.6 on road 0 is given 3 units too high. With the flag set, the
		// bus must still end 0.5 above the road and within 2 degrees of the road's forward
		// direction there.
		onRoad = CurvySplineAdapter.WorldPosition(road, 0.6f);
		navigation.SetToNavigationPosition(onRoad + Vector3.up * 3, bus.transform, true);
		Assert.True(Vector3.Distance(onRoad + Vector3.up * 0.5f, bus.transform.position) < 0.1f);
		Assert.True(Vector3.Angle(bus.transform.forward, TrafficNavigation.TfToForward(road, 0.6f)) < 2);
	}
}
