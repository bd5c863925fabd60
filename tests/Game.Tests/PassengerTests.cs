/*
 * Exercises passengers in a level mode bus session: waiting at a stop, boarding through the doors
 * to seats, riding to their stop and getting off, skipping walks, how seats are handed out and
 * held back, and walking an array of points. Each test begins with Session, which loads the ingame
 * scene for the given level and starts the engine. Tests then drive the bus with World.Do
 * commands, such as holding Gas and tapping the door buttons, before reading the stop, seat and
 * passenger state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PassengerTests
{
	/// <summary>Level mode session of the level with the engine started.</summary>
	static CarParkGameRule Session(int level)
	{
		World.Fresh();
		Main.Sington().GetUserData().nowlevel = level;
		World.Load("ingame");
		World.Do("wait 1", "tap EngineStartButton", "wait 1.5");
		return CarParkGameRule.single;
	}

	/// <summary>
	/// Distance on the ground plane only: the height is dropped before taking the length, so v =
	/// (3, 5, 4) gives 5.
	/// </summary>
	static float Flat(Vector3 v) { v.y = 0; return v.magnitude; }

	static GetOnAndOffBusFreemode Stop(string name) { return GameObject.Find(name).GetComponent<GetOnAndOffBusFreemode>(); }

	/// <summary>The passenger stands on a spot of the list and idles as the spot's marker says.</summary>
	static void IdlesOnItsSpot(DancePeople people, System.Collections.Generic.List<Transform> spots)
	{
		// Single requires exactly one spot of the list within 0.01 of the passenger on the ground
		// plane; no match, or two overlapping spots, fails the test.
		var mark = spots.Single(s => Flat(s.position - people.transform.position) < 0.01f).GetComponent<BusStationPeoplePosition>();
		// A BesideSit marker always maps to the idleSit pose; any other marker state expects the
		// marker's own idleState.
		Assert.Equal(mark.state == BusStationPeoplePosition.PositionState.BesideSit ? DancePeople.idleState.idleSit : mark.idleState, people.idle_State);
	}

	[Fact]
	public void PassengersWaitOnSpotsOfTheirOwnFromAlternatingPrefabsIdlingAsTheSpotSays()
	{
		Session(1);
		var stop = Stop("Stop1");
		// Unequal names for passengers 0 and 1, and for 2 and 3, are how the alternating prefabs
		// are checked.
		var names = stop.getInList.Select(p => p.gameObject.name).ToList();
		Assert.Equal(5, names.Count);
		Assert.NotEqual(names[0], names[1]);
		Assert.NotEqual(names[2], names[3]);
		// No empty spot is left and the five used spots are distinct, so no two waiting passengers
		// share one.
		Assert.Empty(stop.peoplePositions.emptyGetInPosition);
		Assert.Equal(5, stop.peoplePositions.usedGetInPositionList.Distinct().Count());
		foreach (var people in stop.getInList)
		{
			IdlesOnItsSpot(people, stop.peoplePositions.usedGetInPositionList);
			// Each passenger shows at most one of its hand objects.
			Assert.InRange(people.GetComponent<RandomObjectInHand>().inHandObjects.Count(o => o.activeSelf), 0, 1);
		}
	}

	[Fact]
	public void ParkedAtTheStopPassengersSpreadOverTheDoorsWalkToEmptySeatsAndSitAndTheWinCountsThem()
	{
		var rule = Session(1);
		var waiting = Stop("Stop1").getInList.ToList();
		var seats = rule.busRoadInfo.seatManager;
		// The bus drives up to Stop1, the doors open and boarding gets 3 seconds.
		World.Do("hold Gas 2", "wait 5", "tap OpenDoorButton", "wait 3");
		// The eight seats split as five used by boarders, one empty and two of the last held back
		// as forbidden.
		Assert.Equal(5, seats.usedSeatPositions.Count);
		Assert.Single(seats.emptySeatPositions);
		Assert.Equal(2, seats.forbiddenSeatPositions.Count);
		// walkPoints[0] is the door a boarder heads for first: four use the front door and one
		// uses the back.
		Assert.Equal(4, waiting.Count(p => p.walkPoints[0].name == "FrontDoorOut"));
		Assert.Equal(1, waiting.Count(p => p.walkPoints[0].name == "BackDoorOut"));
		Assert.Contains(waiting, p => p.walkingState == DancePeople.WalkingState.GetOn);

		World.Do("wait 7");
		// After 7 more seconds every waiting passenger must be in the bus; sorting both sides by
		// instance id makes the comparison ignore order.
		Assert.Equal(waiting.OrderBy(p => p.GetInstanceID()), rule.busRoadInfo.peopleInBus.OrderBy(p => p.GetInstanceID()));
		foreach (var seat in seats.usedSeatPositions)
		{
			Assert.Equal(DancePeople.WalkingState.None, seat.people.walkingState);
			Assert.Equal(seat.transform, seat.people.transform.parent);
			Assert.Equal(seat.transform, seat.people.walkPoints.Last());
			// A seated passenger is parented to its seat, ends its walk on the seat transform and
			// sits within 0.1 of the seated position.
			Assert.True(Vector3.Distance(seat.seatedStatePotiion.position, seat.people.transform.position) < 0.1f);
		}
		// After the doors close and the bus drives on, the screen dump's GoodInfo line reports the
		// five passengers.
		Assert.Contains("GoodInfo: x5,x100", World.Do("tap CloseDoorButton", "hold Gas 2", "wait 10", "screen"));
	}

	[Fact]
	public void AtTheirStopPassengersGetOffByTheirDoorsToIdleAtTheStationTheSeatsFreeAndThePayoutCountsThem()
	{
		var rule = Session(3);
		var seats = rule.busRoadInfo.seatManager;
		// Boarding at the first stop gets 10 seconds, then the bus drives on to Stop2 and everyone
		// gets 14 seconds to get off.
		World.Do("hold Gas 2", "wait 5", "tap OpenDoorButton", "wait 10", "tap CloseDoorButton", "hold Gas 2", "wait 5", "tap OpenDoorButton", "wait 14");
		var stop = Stop("Stop2");
		Assert.Equal(5, stop.getOutList.Count);
		Assert.Empty(rule.busRoadInfo.peopleInBus);
		Assert.Empty(seats.usedSeatPositions);
		Assert.Equal(6, seats.emptySeatPositions.Count);
		// Any is used rather than index 0 because on the way out the door point can sit anywhere
		// along the walk.
		Assert.Equal(4, stop.getOutList.Count(p => p.walkPoints.Any(t => t.name == "FrontDoorOut")));
		Assert.Equal(1, stop.getOutList.Count(p => p.walkPoints.Any(t => t.name == "BackDoorOut")));
		foreach (var people in stop.getOutList)
		{
			Assert.Equal(DancePeople.WalkingState.None, people.walkingState);
			Assert.Equal(stop.transform, people.transform.parent);
			IdlesOnItsSpot(people, stop.peoplePositions.usedGetOffPositionList);
		}
		Assert.Contains("GoodInfo: x5,x100", World.Do("tap CloseDoorButton", "hold Gas 2", "wait 10", "screen"));
	}

	[Fact]
	public void SkipPutsEveryWalkingPassengerAtTheEndOfItsWalkAtOnce()
	{
		var rule = Session(1);
		// Skip is tapped 1.2 seconds after the doors open, while passengers are still walking, and
		// 1.5 seconds later all five must be seated.
		World.Do("hold Gas 2", "wait 5", "tap OpenDoorButton", "wait 1.2", "tap SkipWalkButton", "wait 1.5");
		Assert.Equal(5, rule.busRoadInfo.peopleInBus.Count);
		foreach (var seat in rule.busRoadInfo.seatManager.usedSeatPositions)
		{
			Assert.Equal(DancePeople.WalkingState.None, seat.people.walkingState);
			// Only the ground-plane offset from the seat is checked here, within 0.05.
			Assert.True(Flat(seat.transform.position - seat.people.transform.position) < 0.05f);
		}
		Assert.True(GameObject.Find("CloseDoorButton"));

		// A passenger made from the Passenger1 resource with no walk points checks that skipping a
		// forward walk also clears its walking state.
		var walker = Object.Instantiate(Resources.Load<GameObject>("People/Passenger1")).GetComponent<DancePeople>();
		walker.walkPoints = new Transform[0];
		walker.WalkToForward();
		World.Do("wait 0.5");
		walker.SkipWalk();
		Assert.Equal(DancePeople.WalkingState.None, walker.walkingState);
	}

	[Fact]
	public void TheLastSeatsStayFreeUntilSeatsRunShortAndTheSeatSearchEndsAtTheLastDoor()
	{
		var seats = Session(1).busRoadInfo.seatManager;
		// The request with 3 and 1 yields two seats while two stay forbidden. The request for 5
		// then yields five and empties the forbidden list, so used seats reach 2 + 5 = 7.
		Assert.Equal(2, seats.GetSeatPositionList(true, 3, 1).Count);
		Assert.Equal(2, seats.forbiddenSeatPositions.Count);
		Assert.Equal(5, seats.GetSeatPositionList(true, 5).Count);
		Assert.Empty(seats.forbiddenSeatPositions);
		Assert.Equal(7, seats.usedSeatPositions.Count);
		// After the seat array is rebuilt and the last seats are forbidden again with 0.75, a
		// request for eight still gets all eight.
		seats.GetSeatPositionArray();
		seats.ForbiddenLastSeats(0.75f);
		Assert.Equal(8, seats.GetSeatPositionList(true, 8).Count);
	}

	[Fact]
	public void AnArrayWalkAfterAFinishedWalkStartsAtItsFirstPoint()
	{
		var rule = Session(1);
		World.Do("hold Gas 2", "wait 5", "tap OpenDoorButton", "wait 10");
		var people = rule.busRoadInfo.peopleInBus[0];
		var first = new GameObject("First").transform;
		first.position = new Vector3(4, 0, 28);
		var last = new GameObject("Last").transform;
		last.position = new Vector3(4, 0, 25);
		// The passenger has already finished boarding. nowPoint must restart at 0 for the new
		// array, and 4 seconds is enough to cover the two points 3 apart.
		people.WalkToTarget(new[] { first, last }, false);
		Assert.Equal(0, people.nowPoint);
		World.Do("wait 4");
		Assert.Equal(DancePeople.WalkingState.None, people.walkingState);
	}
}
