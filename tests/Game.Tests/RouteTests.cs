using System.Collections.Generic;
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
}
