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
		foreach (float x in new[] { 10f, 40f, 30f, 20f })
		{
			var cross = new GameObject("Cross" + x).AddComponent<TrafficCross>();
			cross.transform.position = new Vector3(x, 0, 0);
			crosses.Add(cross);
		}
		var kept = new List<TrafficCross>();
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
		foreach (string step in new[] { "Step1 GetRoadsAndCross", "Step2 InitTraffic", "Step3 CaculateCrossPathList" })
			Program.Command("menu TrafficNavigation " + step, TextWriter.Null);
		var navigation = TrafficNavigation.GetInstance();
		var cross = navigation.crossList;
		Assert.Equal(4, cross.Count);
		Assert.Equal(7, navigation.trafficRoads.Count);
		Assert.Equal(new[] { cross[1], cross[3] }, cross[0].ConnectedCross());
		Assert.Equal(new[] { cross[1] }, cross[0].nextCrossList);
		Assert.Equal(3, cross[0].ConnectedRoads().Count);
		Assert.Equal(16, navigation.crossPathList.Count);
		Assert.Equal(new[] { cross[0], cross[1], cross[2] }, navigation.crossPathList[2].path);
	}

	[Fact]
	public void AJunctionTellsTheJunctionsBeforeAndAfterIt()
	{
		World.Fresh();
		World.Load("scene1");
		var cross = TrafficNavigation.GetInstance().crossList;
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
		cross.directions.RemoveAt(1);
		cross.directions[0].allPoints.RemoveAt(1);
		var log = new StringWriter();
		var console = Console.Out;
		Console.SetOut(log);
		Program.Command("menu TrafficNavigation Step2 InitTraffic", TextWriter.Null);
		Console.SetOut(console);
		Assert.Contains("TrafficCross_0 --> Error At diretion 0", log.ToString());
	}

	[Fact]
	public void ABodyPutOnTheRoadStandsAboveItStillAndTurnedAlongIt()
	{
		World.Fresh();
		World.Load("scene1");
		var bus = new GameObject("Bus");
		bus.AddComponent<Rigidbody>().velocity = Vector3.one;
		var navigation = TrafficNavigation.GetInstance();
		var road = navigation.trafficRoads[0];
		Vector3 onRoad = CurvySplineAdapter.WorldPosition(road, 0.6f);
		navigation.SetToNavigationPosition(onRoad + Vector3.up * 3, bus.transform, true);
		Assert.True(Vector3.Distance(onRoad + Vector3.up * 0.5f, bus.transform.position) < 0.1f);
		Assert.Equal(Vector3.zero, bus.GetComponent<Rigidbody>().velocity);
		Assert.True(Vector3.Angle(bus.transform.forward, TrafficNavigation.TfToForward(road, 0.6f)) < 2);
	}
}
