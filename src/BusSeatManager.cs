/*
 * Assigns bus passengers to seats and builds each seat's walking route. CaculateSeatInfo has to
 * run first, because it gives each seat a walk-on and a walk-off path, the nearest door at each
 * end, a row number and full waypoint lists. GetWalkOnSeatPositionList spreads a group of
 * passengers across doors by seat capacity and draws random seats for each door.
 * GetWalkOffSeatPositionList draws occupied seats for passengers who are leaving. Both go through
 * GetSeatPositionList, which moves each drawn seat between the empty and used pools and sorts the
 * result into walking order, while Update eases seated passengers onto their seats every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using ExtensityMethodLibrary;
using PromotSystemLibrary;

public class BusSeatManager : MonoBehaviour
{
	public BusRoadInfo roadInfo;
    public BusRoadInfo.PathSortOrder getOnPathSortOrder = BusRoadInfo.PathSortOrder.Ascending;
    public BusRoadInfo.PathSortOrder getOffPathSortOrder = BusRoadInfo.PathSortOrder.Descending;
	/// <summary>
	/// The three lists are seat pools. A seat moves from empty to used when it is drawn for
	/// boarding, and back to empty when it is drawn for leaving. Forbidden seats sit out until
	/// GetSeatPositionList runs short and releases them.
	/// </summary>
	public List<BusSeatPosition> emptySeatPositions = new List<BusSeatPosition>(); 
	public List<BusSeatPosition> usedSeatPositions = new List<BusSeatPosition>(); 
	public List<BusSeatPosition> forbiddenSeatPositions = new List<BusSeatPosition>(); 

	/// <summary>
	/// Door paths are indexed by door number, and GetDoorIndex measures the distance to the first
	/// point of each one.
	/// </summary>
	public List<BusRoadInfo.PathInfo> getOnDoorPath = new List<BusRoadInfo.PathInfo>(); // 上車區位置索引->路線
	public List<BusRoadInfo.PathInfo> getOffDoorPath = new List<BusRoadInfo.PathInfo>(); // 下車區位置索引->路線
	public List<BusRoadInfo.PathInfo> walkOnPath = new List<BusRoadInfo.PathInfo>(); // 上車索引->路線->走路路線->座位路線
	public List<BusRoadInfo.PathInfo> walkOffPath = new List<BusRoadInfo.PathInfo>(); // 下車索引->路線->走路路線->離開路線



	public float seatedStatePositionlerpSpeed = 3f;
	public float seatedStateRotationlerpSpeed = 3f;

    void Start()
	{
        
    }

	/// <summary>
	/// These scratch lists are rebuilt on every GetWalkOnSeatPositionList call and keep the last
	/// call's values until the next one.
	/// </summary>
	private List<int> doorIndexCountList = new List<int>();
	private List<int> limit = new List<int>();
	private List<int> stillNeed = new List<int>();
	private List<int> resolveDoorIndex = new List<int>();

    void Update()
    {
		// Only passengers whose walk has ended (None) are pulled toward a seat. Outside the bus they head for
		// the seat transform, and inside they head for its seated pose.
		for (int i = 0; i < usedSeatPositions.Count; i++)
		{
			if (usedSeatPositions[i].people != null && usedSeatPositions[i].people.walkingState == DancePeople.WalkingState.None)
			{
                Transform targetPoint = usedSeatPositions[i].transform;
                if (roadInfo.InBusSpace(usedSeatPositions[i].people))
				{
                    targetPoint = usedSeatPositions[i].seatedStatePotiion;
				}
				// The lerp factor is speed times frame time. At speed 3 and 60 fps each frame
				// closes about 5% of the remaining gap, so the passenger eases in without
				// overshooting.
				usedSeatPositions[i].people.transform.position = Vector3.Lerp(usedSeatPositions[i].people.transform.position, targetPoint.position, seatedStatePositionlerpSpeed * Time.deltaTime);
				usedSeatPositions[i].people.transform.rotation = Quaternion.Lerp(usedSeatPositions[i].people.transform.rotation, targetPoint.rotation, seatedStateRotationlerpSpeed * Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Keeps the first valuePercent share of empty seats and moves the rest to the forbidden pool,
	/// with the share truncated toward zero. For example, 10 empty seats and 0.7 give a limit of 7,
	/// so seats 7 to 9 move.
	/// </summary>
	public void ForbiddenLastSeats(float valuePercent)	//最後禁用掉座位
	{
		int Limit = (int)(emptySeatPositions.Count * valuePercent);
		for (int i = 0; i < emptySeatPositions.Count; i++)
		{
			BusSeatPosition seat = emptySeatPositions[i];
			if (i >= Limit)
			{
				forbiddenSeatPositions.Add(seat);
				emptySeatPositions.Remove(seat);
				// Removing a seat shifts the later seats down by one, so the index steps back to
				// visit the seat now at i.
				i--;
			}
		}
	}

	[ContextMenu("GetSeatPositionArray")]
	public void GetSeatPositionArray()
	{
		// Resets all three pools, then refills the empty pool with the BusSeatPosition components
		// found under this object.
		emptySeatPositions.Clear();
		usedSeatPositions.Clear();
		forbiddenSeatPositions.Clear();

		emptySeatPositions.AddRange(gameObject.GetComponentsInChildren<BusSeatPosition>());
	}

	[ContextMenu("CaculateSeatInfo")]
	public void CaculateSeatInfo()
	{
		// Drops null waypoints inside each path before any index is computed, so the IndexOf and
		// point lookups below work on the cleaned lists.
		this.ClearNullItem(ref getOnDoorPath);
		this.ClearNullItem(ref getOffDoorPath);
		this.ClearNullItem(ref walkOnPath);
		this.ClearNullItem(ref walkOffPath);
		ExtensityMethod.ClearNullItem(ref emptySeatPositions);
		ExtensityMethod.ClearNullItem(ref usedSeatPositions);

		// Only seats that are in the empty pool at this moment get their data set here.
		for (int i = 0; i < emptySeatPositions.Count; i++)
		{
			BusSeatPosition currentSeat = emptySeatPositions[i];
			// A seat's parent must be a point on some walk-on path and on some walk-off path,
			// because both path indices are looked up by that parent.
			currentSeat.targetWalkPoint = currentSeat.transform.parent;

			currentSeat.getOnPathIndex = GetWalkPathIndex(walkOnPath, currentSeat.targetWalkPoint);
			// The boarding door is the door nearest the first point of the walk-on path. The
			// leaving door is the door nearest the last point of the walk-off path.
			currentSeat.getOnDoorIndex = GetDoorIndex(true, walkOnPath[currentSeat.getOnPathIndex].pathPoints[0]);

			currentSeat.getOffPathIndex = GetWalkPathIndex(walkOffPath, currentSeat.targetWalkPoint);
			currentSeat.getOffDoorIndex = GetDoorIndex(false, walkOffPath[currentSeat.getOffPathIndex].pathPoints[walkOffPath[currentSeat.getOffPathIndex].pathPoints.Count - 1]);

			currentSeat.rowIndex = GetRowIndex(currentSeat);
			currentSeat.name = "Seat " + currentSeat.rowIndex + "_" + currentSeat.transform.GetSiblingIndex();

			// The waypoint lists are built last because they read the path and door indices set
			// above.
			currentSeat.getOffPath = GetSeatPath(currentSeat, false);
			currentSeat.getOnPath = GetSeatPath(currentSeat, true);
		}
	}

    /// <summary>
    /// Cleans null points inside every path in place. Null entries in the list itself are not
    /// removed.
    /// </summary>
    public void ClearNullItem<T>(ref List<T> list) where T : BusRoadInfo.PathInfo
    {
        for (int pathIndex = 0; pathIndex < list.Count; pathIndex++)
        {
            ExtensityMethod.ClearNullItem(ref list[pathIndex].pathPoints);
        }
    }

	/// <summary>
	/// Numbers every point of every walk-on path in one running count and returns the count of the
	/// last match, or -1. For example, if path 0 has 3 points and the seat's walk point is point 1
	/// of path 1, the row is 4.
	/// </summary>
	public int GetRowIndex(BusSeatPosition seatPosition)
	{
		int rowIndex = -1;
		if (seatPosition != null)
		{
			int index = 0;
			for (int i = 0; i < walkOnPath.Count; i++)
			{
				for (int j = 0; j < walkOnPath[i].pathPoints.Count; j++)
				{
					if (walkOnPath[i].pathPoints[j] == seatPosition.targetWalkPoint)
					{
						rowIndex = index;
					}
					index++;
				}
			}
		}
		return rowIndex;
	}

	private List<Transform> GetSeatPath(BusSeatPosition seatPosiiton, bool getOnFlag)
	{
		List<Transform> path = new List<Transform>();
		if (getOnFlag)
		{
			// The boarding route is the door's points, then the walk-path points from the start up
			// to and including the seat's walk point, then the seat itself. If the walk point sits
			// at index 2, walk points 0 to 2 are used.
			path.AddRange(getOnDoorPath[seatPosiiton.getOnDoorIndex].pathPoints);
			List<Transform> walkPath = walkOnPath[seatPosiiton.getOnPathIndex].pathPoints;
			int pointSiblingIndex = walkPath.IndexOf(seatPosiiton.targetWalkPoint);
			for (int i = 0; i < walkPath.Count; i++)
			{
				if (i <= pointSiblingIndex)
				{
					path.Add(walkPath[i]);
				}
			}
			path.Add(seatPosiiton.transform);
		}
		else
		{
			// The leaving route runs the other way: from the seat's walk point to the end of the
			// walk-off path, then out through the leaving door's points. The seat transform is not
			// part of this route.
			List<Transform> walkPath = walkOffPath[seatPosiiton.getOffPathIndex].pathPoints;
			int pointSiblingIndex = walkPath.IndexOf(seatPosiiton.targetWalkPoint);
			for (int i = 0; i < walkPath.Count; i++)
			{
				if (i >= pointSiblingIndex)
				{
					path.Add(walkPath[i]);
				}
			}
			path.AddRange(getOffDoorPath[seatPosiiton.getOffDoorIndex].pathPoints);
		}
		return path;
	}

	/// <summary>
	/// Returns the index of the first path that contains the point, or -1 when no path does.
	/// </summary>
	public int GetWalkPathIndex(List<BusRoadInfo.PathInfo> walkPathList, Transform walkPathPoint)
	{
		int pathIndex = -1;
		for (int i = 0; i < walkPathList.Count; i++)
		{
			if (walkPathList[i].pathPoints.Contains(walkPathPoint))
			{
				pathIndex = i;
				break;
			}
		}
		return pathIndex;
	}

	public List<BusSeatPosition> GetWalkOnSeatPositionList(ref List<DancePeople> peopleList)
	{
		doorIndexCountList = new List<int>();
        // A door's capacity counts its empty and forbidden seats, because forbidden seats can be
        // released when they are needed.
        limit = CaculateDoorIndexEmmptySeatCount();
		stillNeed = new List<int>();
		resolveDoorIndex = new List<int>();

		// People are sorted by door and then by depth, so the reassignment below moves the people
		// at the far end of each door's group.
		peopleList.Sort((DancePeople a, DancePeople b) =>
		{
			return PeopleDoorIndexCompare(a, b);
		});

		for (int i = 0; i < getOnDoorPath.Count; i++)
		{
			doorIndexCountList.Add(0);
            stillNeed.Add(0);
		}

		// The first pass fills each requested door up to its capacity and counts everyone else as
		// overflow for that door.
		for (int i = 0; i < peopleList.Count; i++) 
		{
            if (doorIndexCountList[peopleList[i].doorIndex] < limit[peopleList[i].doorIndex])
            {
                doorIndexCountList[peopleList[i].doorIndex] += 1;
            }
            else
            {
                stillNeed[peopleList[i].doorIndex] += 1;
            }
		}

		// Overflow goes to the doors that still have room, in index order, and is split across
		// several doors if one fills up. Any overflow that finds no room stays in stillNeed.
		for (int i = 0; i < stillNeed.Count; i++)
		{
			if (stillNeed[i] != 0)
			{
                for (int n = 0; n < doorIndexCountList.Count; n++)
				{
					if (stillNeed[i] > 0 && doorIndexCountList[n] < limit[n])
					{
                        doorIndexCountList[n] += stillNeed[i];
						if (doorIndexCountList[n] > limit[n])
						{
                            stillNeed[i] = doorIndexCountList[n] - limit[n];
                            doorIndexCountList[n] = limit[n];
						}
						else
						{
							stillNeed[i] = 0;
							break;
						}
					}
				}
			}
		}
		// Expands the counts into one door index per slot, and each sorted person takes the slot
		// at their position. For example, limits [2,3] and wanted doors [0,0,0,1] give counts
		// [2,1] plus one overflow from door 0, which lands on door 1. The slots become [0,0,1,1],
		// so the third person switches to door 1.
		for (int i = 0; i < doorIndexCountList.Count; i++)
		{
			for (int j = 0; j < doorIndexCountList[i]; j++)
			{
				resolveDoorIndex.Add(i);
			}
		}
		for (int i = 0; i < peopleList.Count; i++)
		{
			peopleList[i].doorIndex = resolveDoorIndex[i];
		}

		// Re-sorting puts people back in door order, matching the door-by-door order of the seat
		// list built next.
		peopleList.Sort((DancePeople a, DancePeople b) =>
		{
			return PeopleDoorIndexCompare(a, b);
		});

		List<BusSeatPosition> seatList = new List<BusSeatPosition>();
		for (int i = 0; i < doorIndexCountList.Count; i++)
		{
			if (doorIndexCountList[i] > 0)
			{
				seatList.AddRange(GetSeatPositionList(true, doorIndexCountList[i], i));
			}
		}
		return seatList;
	}

	/// <summary>
	/// Orders people by door index first, then by ascending z in the road's local space. Equal z
	/// gives 0.
	/// </summary>
	private int PeopleDoorIndexCompare(DancePeople a, DancePeople b)
	{
		int compareValue = 0;
		if (compareValue == 0)
		{
			if (a.doorIndex != b.doorIndex)
			{
				compareValue = a.doorIndex - b.doorIndex;
			}
		}

		if (compareValue == 0)
		{
			Vector3 apos = roadInfo.transform.InverseTransformPoint(a.transform.position);
			compareValue = System.Math.Sign(apos.z - roadInfo.transform.InverseTransformPoint(b.transform.position).z);
		}
		return compareValue;
	}
    /// <summary>
    /// Counts seats per boarding door, starting from one zero entry for each door path. Every
    /// seat's getOnDoorIndex must be a valid index into getOnDoorPath.
    /// </summary>
    public List<int> CaculateDoorIndexEmmptySeatCount()
	{
        // 車門座位數量計算
        List<int> doorIndexCountList = new List<int>();
        for (int i = 0; i < getOnDoorPath.Count; i++)
        {
            doorIndexCountList.Add(0);
        }
        for (int i = 0; i < emptySeatPositions.Count; i++)
		{
			doorIndexCountList[emptySeatPositions[i].getOnDoorIndex] += 1;
		}
		for (int i = 0; i < forbiddenSeatPositions.Count; i++)
		{
			doorIndexCountList[forbiddenSeatPositions[i].getOnDoorIndex] += 1;
		}
        return doorIndexCountList;
	}

	/// <summary>
	/// No door index is passed here, so any occupied seats can be drawn, and they move back to the
	/// empty pool.
	/// </summary>
	public List<BusSeatPosition> GetWalkOffSeatPositionList(int count)
	{
		return GetSeatPositionList(false, count);
	}

	/// <summary>
	/// 取得座位 -->先取得門口位置數值
	/// </summary>
	/// <param name="getOnFlag"></param>
	/// <param name="count"></param>
	/// <param name="doorIndex"></param>
	/// <returns></returns>
	public List<BusSeatPosition> GetSeatPositionList(bool getOnFlag, int count, int doorIndex = -1)
	{//沒禁用座位情況下，長度應該相同
		// Forbidden seats are released only when empty seats alone fall short and empty plus
		// forbidden cover the count.
		if (getOnFlag && emptySeatPositions.Count < count && emptySeatPositions.Count + forbiddenSeatPositions.Count >= count)	//禁用座位(長度大於需求) 鎖定座位
		{
			emptySeatPositions.AddRange(forbiddenSeatPositions);
			forbiddenSeatPositions.Clear();
		}

		// Boarding draws seats from empty into used; leaving draws seats from used into empty.
		List<BusSeatPosition> sourceList = getOnFlag ? emptySeatPositions : usedSeatPositions;

		List<BusSeatPosition> tmpSeatPositons = new List<BusSeatPosition>();
		tmpSeatPositons.AddRange(sourceList);

		// A negative count, or a count larger than the pool, means every seat in the pool.
		if (count < 0 || count > tmpSeatPositons.Count)
		{
			count = tmpSeatPositons.Count;
		}

        // Keeps only the seats whose door for this direction matches. The count was clamped before
        // this filter, so it can still exceed the seats left.
        if (doorIndex != -1)
        {
            for (int i = 0; i < tmpSeatPositons.Count; i++)
            {
                if (doorIndex != (getOnFlag ? tmpSeatPositons[i].getOnDoorIndex : tmpSeatPositons[i].getOffDoorIndex))
                {
                    tmpSeatPositons.RemoveAt(i);
                    i--;
                }
            }
        }

		List<BusSeatPosition> outList = new List<BusSeatPosition>();
		List<BusSeatPosition> tagetList = getOnFlag ? usedSeatPositions : emptySeatPositions;
		BusSeatPosition seat = null;
		//先在指定排取位置
		for (int i = 0; i < count; i++)
		{
			if (tmpSeatPositons.Count > 0)
			{
                // Random.Range with int bounds excludes the upper bound, and the modulo maps the
                // value onto an index from 0 to Count-1.
                seat = tmpSeatPositons[UnityEngine.Random.Range(0, tmpSeatPositons.Count * 100) % tmpSeatPositons.Count];
				outList.Add(seat);
				tmpSeatPositons.Remove(seat);
				// The seat leaves both the working copy and its pool and joins the other pool, so
				// it cannot be drawn twice.
				sourceList.Remove(seat);
				tagetList.Add(seat);
			}
		}
		// Missing seats are taken from the next door index, up to the last door.
		if (outList.Count < count && doorIndex != -1 && doorIndex + 1 < (getOnFlag ? getOnDoorPath : getOffDoorPath).Count && sourceList.Count > count)
		{
			// The recursive call asks only for the shortfall and can chain on to later doors. It
			// sorts its own result, which is then sorted again together with the rest below.
			outList.AddRange(GetSeatPositionList(getOnFlag, count - outList.Count, doorIndex + 1));
		}
		SortWalkOrder(ref outList, getOnFlag);
		return outList;
	}

	/// <summary>
	/// Seats in different rows are compared by row difference multiplied by the sort order's enum
	/// value. Within a row, boarding puts the seat with the larger local |x| first and leaving puts
	/// the smaller first. For example, when boarding with seats at x 0.4 and -0.9 in one row, the
	/// -0.9 seat comes first.
	/// </summary>
	public void SortWalkOrder(ref List<BusSeatPosition> seatList, bool getOnFlag)
	{
        BusRoadInfo.PathSortOrder sortType = getOnFlag ? getOnPathSortOrder : getOffPathSortOrder;
        int rowCompareSign = (int)sortType;
        int columnCompareSign = getOnFlag ? -1 : 1;
		seatList.Sort((BusSeatPosition a, BusSeatPosition b) => {
			int sign = 0;
			if (sign == 0)
			{
				sign = (a.rowIndex == b.rowIndex ? columnCompareSign * SeatColumnPriorityCompare(a, b) : rowCompareSign * (a.rowIndex - b.rowIndex));
			}
			return sign;
		});
	}

	/// <summary>
	/// Compares seats by their distance from the local x centre line, ignoring which side they are
	/// on.
	/// </summary>
	public int SeatColumnPriorityCompare(BusSeatPosition a, BusSeatPosition b)
	{
		int compareValue = 0;
		if (compareValue == 0)
		{
			Vector3 apos = a.transform.localPosition;
			compareValue = System.Math.Sign(Mathf.Abs(apos.x) - Mathf.Abs(b.transform.localPosition.x));
		}
		return compareValue;
	}

	/// <summary>
	/// Picks the door whose path start is horizontally nearest the point, ignoring height. It
	/// returns -1 when there are no doors, and the earlier door wins a tie.
	/// </summary>
	public int GetDoorIndex(bool getInFlag, Transform targetPoint)
	{
		int doorIndex = -1;
		float dis = float.MaxValue;
		Vector3 pos = Vector3.one;
		List<BusRoadInfo.PathInfo> doorList = getInFlag ? getOnDoorPath : getOffDoorPath;
		for (int i = 0; i < doorList.Count; i++)
		{
			pos = targetPoint.position - doorList[i].pathPoints[0].position;
			pos.y = 0;
			if (pos.magnitude < dis)
			{
				doorIndex = i;
				dis = pos.magnitude;
			}
		}
		return doorIndex;
	}
}
