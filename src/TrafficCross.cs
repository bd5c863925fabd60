/*
 * Models a road junction whose connection points are grouped into RoadDirection entries, each
 * holding the lane points on one side of the junction. InitTrafficCross walks every direction,
 * asks its points for their info, reads each point's inverse point to find neighbouring junctions,
 * and merges those junctions and the points' splines into the junction-wide lists
 * connectCrossList, nextCrossList and roads. Most queries here read those cached lists only, so
 * InitTrafficCross must run before they give meaningful answers. Finding the junction at the other
 * end of a spline goes through the point info on that spline's first or last visible control
 * point. The static helpers compute a bounding-box centre and check a chain of junctions against
 * nextCrossList.
 */
using ExtensityMethodLibrary;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrafficCross : MonoBehaviour
{
    /// <summary>
    /// One side of the junction: its lane points plus the neighbouring junctions cached from their
    /// inverse points, serialized with the component.
    /// </summary>
    [Serializable]
    public class RoadDirection
    {
        /// <summary>
        /// After SortLanesIndex, entry points come first, each group ordered by lane side.
        /// </summary>
        public List<TrafficCrossPointInfo> allPoints = new List<TrafficCrossPointInfo>();
        /// <summary>
        /// Filled by ConnectedCross with the junctions whose inverse point reports itself as an
        /// exit point.
        /// </summary>
        public List<TrafficCross> nextCrossList = new List<TrafficCross>();
        /// <summary>
        /// Filled by ConnectedCross with every distinct junction reached through any point's
        /// inverse point.
        /// </summary>
        public List<TrafficCross> crossList = new List<TrafficCross>();
        public RoadDirection()
        {

        }
        /// <summary>
        /// Keeps the caller's list itself, so the sort below reorders that list too; point info is
        /// gathered first because ConnectedCross then reads each point's inversePoint.
        /// </summary>
        public RoadDirection(List<TrafficCrossPointInfo> crossPoints)
        {
            allPoints = crossPoints;
            GetInversePoint();
            SortLanesIndex();
            ConnectedCross(false);
        }

        /// <summary>
        /// 清空傳入參數的列表，並幫著取得這個方向的進入點 或 是離開點
        /// </summary>
        /// <param name="pointInFlag">是否為進入點</param>
        /// <returns></returns>
        public List<TrafficCrossPointInfo> ClearAndGetPointInOrOutList(bool pointInFlag)
        {
            List<TrafficCrossPointInfo> checkList = new List<TrafficCrossPointInfo>();
            // A fresh list is filled, so the result never shares storage with another call.
            ClearAndGetPointInOrOutList(ref checkList, pointInFlag);
            return checkList;
        }
        /// <summary>
        /// 清空傳入參數的列表，並幫著取得這個方向的進入點 或 是離開點
        /// </summary>
        /// <param name="pointList">指定要取得點的列表</param>
        /// <param name="pointInFlag">是否為進入點</param>
        public void ClearAndGetPointInOrOutList(ref List<TrafficCrossPointInfo> pointList, bool pointInFlag)
        {
            // Clearing first means a reused list never accumulates points from earlier calls; kept
            // points follow the order of allPoints.
            pointList.Clear();
            for (int j = 0; j < allPoints.Count; j++)
            {
                if (allPoints[j].IsRoadInPoint() == pointInFlag)
                {
                    pointList.Add(allPoints[j]);
                }
            }
        }
        /// <summary>
        /// 取得這個方向中心
        /// </summary>
        /// <returns></returns>
        public Vector3 RoadCenterPosition()
        {
            // Midpoint of the points' bounding box, e.g. points at x=0 and x=10 give x=5.
            return TrafficCross.GetCenterPosition(allPoints);
        }
        /// <summary>
        /// 這個方向連接哪些十字路口
        /// </summary>
        public List<TrafficCross> ConnectedCross(bool forceFresh = false)
        {
            // Edit mode always rebuilds; in play mode a filled cache is returned as-is unless
            // forceFresh is set.
            if (forceFresh || crossList.Count == 0||!Application.isPlaying)
            {
                crossList.Clear();
                nextCrossList.Clear();
                for (int i = 0; i < allPoints.Count; i++)
                {
                    //檢查進入反向點所連接的十字路口
                    TrafficCrossPointInfo point = allPoints[i].inversePoint;
                    if (point.IsRoadOutPoint() && !nextCrossList.Contains(point.targetTrafficCross))
                    {
                        nextCrossList.Add(point.targetTrafficCross);
                    }
                    if (!crossList.Contains(point.targetTrafficCross))
                    {
                        crossList.Add(point.targetTrafficCross);
                    }
                }
            }
            return crossList;
        }

        /// <summary>
        /// Reads the cached crossList only, so ConnectedCross(bool) must have filled it.
        /// </summary>
        public bool ConnectedCross(TrafficCross nextCross)
        {
            return crossList.Contains(nextCross);
        }
        public bool IsNextCross(TrafficCross nextCross)
        {
            return nextCrossList.Contains(nextCross);
        }
        public bool IsPreCross(TrafficCross nextCross)
        {
            // A junction before this one is reached through an exit point: its road ends here.
            return allPoints.Exists(point => point.IsRoadOutPoint() && point.inversePoint.targetTrafficCross == nextCross);
        }
        /// <summary>
        /// 取得這個方向的所有道路
        /// </summary>
        /// <returns></returns>
        public List<CurvySpline> GetRoads()
        {
            List<CurvySpline> roads = new List<CurvySpline>();
            for (int i = 0; i < allPoints.Count; i++)
            {
                // Null splines are skipped and several lanes on one spline yield that spline once.
                if (allPoints[i].controlPoint.Spline!=null && !roads.Contains(allPoints[i].controlPoint.Spline))
                {
                    roads.Add(allPoints[i].controlPoint.Spline);
                }
            }
            return roads;
        }
        /// <summary>
        /// 取得這個方向的所有反向點
        /// </summary>
        public void GetInversePoint()
        {
            for (int i = 0; i < allPoints.Count; i++)
            {
                // A null entry is logged with its index and skipped instead of stopping the loop.
                if (allPoints[i] != null)
                {
                    allPoints[i].GetPointInfos();
                }
                else
                {
                    Debug.LogError("has Null Point At " + i);
                }
            }
        }
        /// <summary>
        /// 重新排序這個方向的車道
        /// </summary>
        public void SortLanesIndex()
        {
            Vector3 centerPosition = RoadCenterPosition();
            // The centre is taken before sorting; lists of zero or one point are left as they are.
            if (allPoints.Count > 1)
                allPoints.Sort((a, b) => { return PointListCompare(a, b, centerPosition); });
        }
        //Point 的 轉向比較，先比較進入或離開點，再比較左右
        private int PointListCompare(TrafficCrossPointInfo a, TrafficCrossPointInfo b, Vector3 centerPosition)
        {
            // Entry points sort before exit points regardless of lane position.
            if (a.IsRoadInPoint() != b.IsRoadInPoint())
            {
                if (a.IsRoadInPoint())
                    return -1;
                else
                    return 1;
            }
            else
            {
                return LaneCompare(a, b, centerPosition);
            }
        }
        private int LaneCompare(TrafficCrossPointInfo pointA, TrafficCrossPointInfo pointB, Vector3 centerPosition)
        {
            // Compares where the direction centre lies in each point's local space: a larger local
            // x sorts first, e.g. A sees x=3 and B sees x=1, so Sign(2)=1 becomes -1 and A comes
            // first.
            return -1 * (System.Math.Sign(pointA.transform.InverseTransformPoint(centerPosition).x -
                                    pointB.transform.InverseTransformPoint(centerPosition).x));
        }
        /// <summary>
        /// Add Return Connect
        /// </summary>
        public void AddReturnConnect()
        {
            // Pairs the i-th exit point with the i-th entry point, relying on the sorted lane
            // order; there must be at least as many entry points as exit points or inPoint[i] is
            // out of range.
            List<TrafficCrossPointInfo> inPoint = ClearAndGetPointInOrOutList(true);
            List<TrafficCrossPointInfo> outPoint = ClearAndGetPointInOrOutList(false);
            for (int i = 0; i < outPoint.Count; i++)
            {
                outPoint[i].AddNextSegments(inPoint[i]);
            }
        }

        /// <summary>
        /// Appends to the caller's list without clearing it, adding the spline of each matching
        /// point whose far junction is nextCross.
        /// </summary>
        public void ConnectedRoads(TrafficCross nextCross, ref List<CurvySpline> roadList, bool forwardFlag)
        {
            for (int i = 0; i < allPoints.Count; i++)
            {
                //檢查道路是否為正向 
                if (allPoints[i].IsRoadInPoint() != forwardFlag)
                {
                    continue;
                }
                TrafficCross crossA = allPoints[i].inversePoint.targetTrafficCross;
                if (crossA == nextCross)
                {
                    roadList.Add(allPoints[i].controlPoint.Spline);
                }
            }
        }
        /// <summary>
        /// True when an entry point of this direction lies on the road.
        /// </summary>
        public bool IsPointInConnect(CurvySpline road)
        {
            for (int i = 0; i < allPoints.Count; i++)
            {
                if (allPoints[i].IsRoadInPoint() && allPoints[i].controlPoint.Spline == road)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True when an exit point of this direction lies on the road.
        /// </summary>
        public bool IsPointOutConnect(CurvySpline road)
        {
            for (int i = 0; i < allPoints.Count; i++)
            {
                if (!allPoints[i].IsRoadInPoint() && allPoints[i].controlPoint.Spline == road)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matches the road on any point, entry or exit.
        /// </summary>
        public bool ContainsRoad(CurvySpline road)
        {
            for (int i = 0; i < allPoints.Count; i++)
            {
                if (allPoints[i].controlPoint.Spline == road)
                {
                    return true;
                }
            }
            return false;
        }

        public bool HasNullPoint()
        {
            bool hasError = false;
            //檢查錯誤
            if (!hasError && HasNullItem(allPoints))
            {
                hasError = true;
            }
            return hasError;
        }
        /// <summary>
        /// T is constrained to Component, so the comparison uses Unity's equality and destroyed
        /// components also count as null.
        /// </summary>
        public bool HasNullItem<T>(List<T> items) where T : Component
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] == null)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// 檢查這個 Direction 是否發生錯誤
        /// </summary>
        /// <param name="requieInAndOut">需要有進有出，當這個方向只有一個進口時，要填 false ，反之填 true</param>
        /// <returns></returns>
        public bool CheckDirectionErrors(bool requieInAndOut)
        {
            // Null points fail first; the entry/exit count check runs only when requieInAndOut is
            // true, so otherwise any mix of points passes.
            bool hasError = HasNullPoint();
            if (!hasError)
            {
                if (requieInAndOut)
                {
                    List<TrafficCrossPointInfo> inPoint = ClearAndGetPointInOrOutList(true);
                    List<TrafficCrossPointInfo> outPoint = ClearAndGetPointInOrOutList(false);
                    if (inPoint.Count != outPoint.Count)
                    {
                        hasError = true;
                    }
                }
            }
            return hasError;
        }
    }
    public int crossIndex = -1;
    /// <summary>
    /// Set by InitTrafficCross; in play mode it lets later calls skip the rebuild while the caches
    /// are filled.
    /// </summary>
    public bool inited;
    public List<RoadDirection> directions = new List<RoadDirection>();
    /// <summary>
    /// Union of every direction's nextCrossList; ErrorRoad checks paths against it.
    /// </summary>
    public List<TrafficCross> nextCrossList = new List<TrafficCross>();
    public List<TrafficCross> connectCrossList = new List<TrafficCross>();
    /// <summary>
    /// Union of every direction's splines, rebuilt by InitTrafficCross.
    /// </summary>
    [SerializeField] private List<CurvySpline> roads = new List<CurvySpline>();
    public float maxPointDistance = 40f;
    public bool IsInRangePoint(TrafficCrossPointInfo point)
    {
        // A point counts as in range within half of maxPointDistance, e.g. within 20 units for the
        // default 40.
        return Vector3.Distance(point.transform.position, this.transform.position) <= maxPointDistance/2;
    }

    private void Start()
    {

    }
    /// <summary>
    /// 檢查這個道路的起點 是否連接到這個十字路口
    /// </summary>
    /// <param name="road"></param>
    /// <returns></returns>
    public bool IsPointInConnect(CurvySpline road)
    {
        // Stops at the first direction with an entry point on the road.
        bool hasConnected = false;
        for (int i = 0; i < directions.Count; i++)
        {
            if (directions[i].IsPointInConnect(road))
            {
                hasConnected = true;
                break;
            }
        }
        return hasConnected;
    }
    /// <summary>
    /// 檢查這個道路的終點 是否連接到這個十字路口
    /// </summary>
    /// <param name="road"></param>
    /// <returns></returns>
    public bool IsPointOutConnect(CurvySpline road)
    {
        // Stops at the first direction with an exit point on the road.
        bool hasConnected = false;
        for (int i = 0; i < directions.Count; i++)
        {
            if (directions[i].IsPointOutConnect(road))
            {
                hasConnected = true;
                break;
            }

        }
        return hasConnected;
    }
    public void SortLanesIndex()
    {
        for (int i = 0; i < directions.Count; i++)
        {
            directions[i].SortLanesIndex();
        }
    }
    /// <summary>
    /// 檢查連接方向錯誤
    /// </summary>
    public void CheckDirectionsError()
    {
        for (int i = 0; i < directions.Count; i++)
        {
            // Passes true only when the junction has exactly one direction, and only then must
            // entry and exit counts match.
            if (directions[i].CheckDirectionErrors(directions.Count == 1))
            {
                Debug.LogError(gameObject.name + " --> Error At diretion " + i, gameObject);
            }
        }
    }

    public bool ConnectedCross(TrafficCross nextCross)
    {
        return this.connectCrossList.Contains(nextCross);
    }
    public bool AmbiguousConnectedCross(TrafficCross nextCross)
    {
        // Counts directions whose cached crossList holds nextCross; a second match means more than
        // one way leads there, e.g. two directions reaching the same neighbour.
        int complearCount = 0;
        for (int i = 0; i < directions.Count; i++)
        {
            if (directions[i].ConnectedCross(nextCross))
            {
                complearCount++;
            }
            //檢查連接的路是否大於 1 條 ，模糊路徑的意思
            if (complearCount > 1)
            {
                return true;
            }
        }
        return false;
    }
    public bool ConnectedCross(TrafficCross nextCross, CurvySpline road)
    {
        // The road is checked against nextCross's own roads list, not this junction's.
        return this.connectCrossList.Contains(nextCross) && nextCross.ConnectedRoads(road);
    }
    public bool ConnectedCross(CurvySpline road1, CurvySpline road2)
    {
        for (int i = 0; i < directions.Count; i++)
        {
            if (directions[i].ContainsRoad(road1) && directions[i].ContainsRoad(road2))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Whether the road starts here decides which end of it is checked for the other junction.
    /// </summary>
    public TrafficCross ConnectedCross(CurvySpline road)
    {
        bool _pointInFlag = IsPointInConnect(road);
        return ConnectedCross(road,_pointInFlag);
    }
    public TrafficCross ConnectedCross(CurvySpline road, bool isCurrentPointIn)
    {
        // A road starting here is traced to its last visible control point, otherwise to its
        // first.
        return GetTrafficCross(road, !isCurrentPointIn);
    }
    public List<TrafficCross> ConnectedCross()
    {
        // Returns the cached list itself, so changes by a caller alter this junction's state.
        return connectCrossList;
    }
    public void AddConnectedCross(ref List<TrafficCross> list)
    {
        // Appends to the caller's list, adding only junctions not already in it.
        for (int i = 0; i < connectCrossList.Count; i++)
        {
            if (!list.Contains(connectCrossList[i]))
            {
                list.Add(connectCrossList[i]);
            }
        }
    }
    /// <summary>
    /// 傳進來 對面點在的道路 返回傳過來的道路 對面反向的道路
    /// </summary>
    /// <param name="road">傳進來 對面點在的道路</param>
    /// <returns> 返回傳過來的道路 對面反向的道路</returns>
    public CurvySpline GetInverseConnectedRoad(CurvySpline road)
    {
        bool ambiguousFlag = false;
        return GetInverseConnectedRoad(road, out ambiguousFlag);
    }
    public CurvySpline GetInverseConnectedRoad(CurvySpline road, out bool ambiguousFlag)
    {
        return GetInverseConnectedRoad(road, IsPointInConnect(road), out ambiguousFlag);
    }
    public CurvySpline GetInverseConnectedRoad(CurvySpline road, bool isCurrentPointIn, out bool ambiguousFlag)
    {
        // Traces the road to its far junction, then looks for roads between here and there in the
        // opposite direction, e.g. for a road starting here and running to junction B, the
        // shortest road whose exit point here leads back to B; if none exists, indexing [0]
        // throws.
        TrafficCross targetCross = GetTrafficCross(road, !isCurrentPointIn);
        return ConnectedRoads(targetCross, !isCurrentPointIn, out ambiguousFlag)[0];
    }


    /// <summary>
    /// 檢查傳入的 road 是否連接 這個路口
    /// </summary>
    /// <param name="targetRoad"></param>
    /// <returns></returns>
    public bool ConnectedRoads(CurvySpline targetRoad)
    {
        return roads.Contains(targetRoad);
    }
    public List<CurvySpline> ConnectedRoads()
    {
        // The live serialized list, not a copy.
        return roads;
    }
    /// <summary>
    /// 取得這個路口跟下個路口直接連接的路
    /// </summary>
    /// <param name="nextCross"></param>
    /// <param name="forward">是否為預設方向</param>
    /// <returns></returns>
    public List<CurvySpline> ConnectedRoads(TrafficCross nextCross,bool forward)
    {
        bool isAmbiguous = false;
        return ConnectedRoads(nextCross, forward, out isAmbiguous);
    }
    public List<CurvySpline> ConnectedRoads(TrafficCross nextCross, bool forward, out bool ambiguousFlag)
    {
        List<CurvySpline> roadList = new List<CurvySpline>();
        ambiguousFlag = ConnectedRoads(nextCross, ref roadList, forward);
        return roadList;
    }
    /// <summary>
    /// 取得這個路口跟下個路口直接連接的路
    /// </summary>
    /// <param name="connectRoads"></param>
    /// <param name="nextCross"></param>
    /// <param name="forward">是否為預設方向</param>
    public bool ConnectedRoads(TrafficCross nextCross, ref List<CurvySpline> connectRoads, bool forward)
    {
        // The starting count lets ambiguity count only roads added by this call, e.g. starting
        // from 0, two directions adding one road each gives 2 > 1, so ambiguous.
        int count = connectRoads.Count;
        bool ambiguousFlag = false;
        //遍歷所有方向
        for (int i = 0; i < directions.Count; i++)
        {
            directions[i].ConnectedRoads( nextCross, ref connectRoads, forward);
        }
        if (connectRoads.Count > count + 1)
        {
            ambiguousFlag = true;
        }

        // This runs whenever the list is non-empty and sorts all of it, earlier entries included,
        // shortest spline Length first.
        if (ambiguousFlag||connectRoads.Count > 0)
        {
            connectRoads.Sort((CurvySpline a, CurvySpline b)=> { return System.Math.Sign(a.Length - b.Length); });
        }
        return ambiguousFlag;
    }
    /// <summary>
    /// 初始化十字路口的資訊資料
    /// </summary>
    [ContextMenu("InitTrafficCross")]
    public void InitTrafficCross()
    {
        // In play mode a junction already inited with filled roads and connectCrossList is left
        // alone; edit mode always rebuilds.
        if (roads.Count>0 && connectCrossList.Count>0&&inited && Application.isPlaying)
        {
            return;
        }
        nextCrossList.Clear();
        connectCrossList.Clear();
        roads.Clear();
        //暫存用的路線列表
        List<CurvySpline> targetRoad = new List<CurvySpline>();
        //遍歷所有方向
        for (int i = 0; i < directions.Count; i++)
        {
            directions[i].GetInversePoint();
            // Outside play mode the direction cache is forced to refresh; in play mode it is
            // rebuilt only when empty.
            directions[i].ConnectedCross(!Application.isPlaying);
            //加入十字路口
            ExtensityMethod.AddRangeToListWithUniqueCheck(ref connectCrossList, directions[i].crossList);
            ExtensityMethod.AddRangeToListWithUniqueCheck(ref nextCrossList, directions[i].nextCrossList);
            ExtensityMethod.AddRangeToListWithUniqueCheck(ref roads, directions[i].GetRoads());

        }
        inited = true;
    }

    /// <summary>
    /// Reads the point info on the spline's first visible control point when pointInFlag is true,
    /// else on its last, and returns that point's junction.
    /// </summary>
    public static TrafficCross GetTrafficCross(CurvySpline road, bool pointInFlag)
    {
        CurvySplineSegment checkPoint;
        if (pointInFlag)
        {
            checkPoint = road.FirstVisibleControlPoint;
        }
        else
        {
            checkPoint = road.LastVisibleControlPoint;
        }
        TrafficCrossPointInfo point = TrafficCrossPointInfo.GetTrafficCrossPointInfo(checkPoint, false);
        return point.targetTrafficCross;
    }

    public static Vector3 GetCenterPosition<T>(List<T> items) where T : Component
    {
        // Min starts at the largest float and max at the most negative, so with no non-null items
        // they add to zero and the centre is Vector3.zero.
        Vector3 minValue = Vector3.one * float.MaxValue;
        Vector3 maxValue = Vector3.one * float.MinValue;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null)
            {
                CheckMinValue(ref minValue, items[i].transform.position);
                CheckMaxValue(ref maxValue, items[i].transform.position);
            }
        }
        // E.g. positions (0,0,0) and (10,2,4) give the centre (5,1,2).
        return (minValue + maxValue) / 2;
    }
    public static void CheckMaxValue(ref Vector3 p0, Vector3 p1)
    {
        p0.x = Mathf.Max(p0.x, p1.x);
        p0.y = Mathf.Max(p0.y, p1.y);
        p0.z = Mathf.Max(p0.z, p1.z);
    }

    public static void CheckMinValue(ref Vector3 p0, Vector3 p1)
    {
        p0.x = Mathf.Min(p0.x, p1.x);
        p0.y = Mathf.Min(p0.y, p1.y);
        p0.z = Mathf.Min(p0.z, p1.z);
    }

    /// <summary>
    /// With reverse, each junction must list the next one in its nextCrossList; otherwise each must
    /// list the previous one; empty or single-junction paths pass.
    /// </summary>
    public static bool ErrorRoad(List<TrafficCross> path, bool reverse)
    {
        for (int i = 0; i < path.Count; i++)
        {
            if (reverse)
            {
                if (i != path.Count - 1 && !path[i].nextCrossList.Contains(path[i + 1]))
                    return true;
            }
            else
            {
                if (i != 0 && !path[i].nextCrossList.Contains(path[i - 1]))
                    return true;
            }
        }
        return false;
    }


}
