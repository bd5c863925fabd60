/*
 * Keeps a road network of Curvy splines joined at crosses, plus a list of navigations, each
 * between a source and a target transform, and keeps each navigation's route current. While roads
 * and navigations exist, Update re-runs every navigation: a moved endpoint is matched to its
 * nearest crosses and road, and cross-to-cross routes are read from a precomputed flat table, with
 * the shortest world-space candidate kept first. The editor menu steps gather children under the
 * parent transforms and then number and initialise roads and crosses. The crossIndex set there is
 * what the table lookup depends on. Inspector thresholds are copied into static fields so the
 * static helpers can read them. The remaining static helpers rank crosses by distance, find the
 * nearest road, tidy polylines, test box ranges and lay out pooled markers in the world and on a
 * minimap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using FluffyUnderware.Curvy;

public partial class TrafficNavigation : MonoBehaviour {
    /// <summary>
    /// Lets GetNearstPathIndex&lt;T&gt; read a comparable length from any path type, so one
    /// selection loop serves both world paths and cross paths.
    /// </summary>
    public delegate float GetLengthMethod<T>(T item);

    /// <summary>
    /// Set in Awake, so it is null until some instance has woken. With several instances, the one
    /// that woke last is returned.
    /// </summary>
    private static TrafficNavigation _instance;
    public static TrafficNavigation GetInstance() {
        return _instance;
    }

    /// <summary>
    /// This field and the five after it, up to useInveRoadPoint, are copied into the static* fields
    /// by UpdateStaticConfigureValues. Static code such as UpdateNavigationPoint reads only the
    /// static copies, so an inspector change takes effect after the next Update that gets past its
    /// early return.
    /// </summary>
    public float closeDistanceThreshold = 10;
    public float cullInverseThreshold = 30;
    public float singleLaneWidth = 3.5f;
    public int nearCrossCount = 10;
    public bool showBlockToRoadPath = false;
    public bool useInveRoadPoint = true;
    /// <summary>
    /// Copied into both endpoints' moveOffset only when AddNavigation creates a navigation, so
    /// changing it later leaves existing navigations as they were.
    /// </summary>
    public float pointRecaculateMoveOffset = 1;
    [Header("value change require Caculate CrossPathList supportInverse")]
    public bool supportInverse = true;
    public bool cullInversePointFlag = true;
    /// <summary>
    /// Used as templates: each new navigation gets its own TrafficWorldNavigationItems and
    /// TrafficMapNavigationItems built from these, instead of sharing them.
    /// </summary>
    public TrafficWorldNavigationItems worldNavigationPathConfigure;
    public TrafficMapNavigationItems mapNavigationPathConfigure;
    /// <summary>
    /// Read once in Start. Toggling these later has no effect on the running instance.
    /// </summary>
    public bool setDontDestory = false;
    public bool autoInActiveRoads = false;
    public float inactiveRoadDelay = 5;

    public List<CurvySpline> trafficRoads = new List<CurvySpline>();
    public Transform roadParent;
    public int maxTrafficCrossCountHistory = -1;
    [Range(5, 12)]
    public int minCullTrafficCrossDepth = 5;
    private bool requireInEmptyPointPath = true;
    [Header("First Cache Cross Path Set To -1")]
    public int maxCrossPathDepth = -1;
    public Transform cacheCrossPathSortPivot;

    public List<TrafficCross> crossList = new List<TrafficCross>();
    public Transform crossParent;

    public List<TrafficNavigationSpecialRoads> specialAreaRoadList = new List<TrafficNavigationSpecialRoads>();
    public Transform specialAreaRoadParent;

    public List<TrafficNavigationSpecialArea> specialNavigationAreaList = new List<TrafficNavigationSpecialArea>();
    public Transform specialNavigationAreaParent;

    /// <summary>
    /// Because forceAllCrossTimeLeft starts at -1, the first Update searches all crosses. After
    /// that, a full search happens about once per forceAllCrossTimeInterval seconds.
    /// </summary>
    public float forceAllCrossTimeInterval = 1;
    public float forceAllCrossTimeLeft = -1;
    public TrafficCrossSearchOption crossSearchType = TrafficCrossSearchOption.NearCross;
    public List<TrafficNavigationPath> targetNavigationList = new List<TrafficNavigationPath>();
    /// <summary>
    /// Maps source cross to target cross to stored route. AddCrossPath fills it and
    /// GetDictionaryCrossPath reads it.
    /// </summary>
    private Dictionary<TrafficCross, Dictionary<TrafficCross, TrafficCrossPath>> crossPathDictionary = new Dictionary<TrafficCross, Dictionary<TrafficCross, TrafficCrossPath>>();
    /// <summary>
    /// A square table flattened row by row, with one row per source cross in crossIndex order. It
    /// must hold crossList.Count squared entries in the order InitTraffic numbered the crosses.
    /// </summary>
    public List<TrafficCrossPath> crossPathList = new List<TrafficCrossPath>();


    public static float staticDistanceThreshold = 10;
    public static float staticCullInverseThreshold = 30;
    public static float staticLaneWidth = 3.5f;
    public static int staticNearCrossCount = 10;
    public static bool staticShowBlockToRoadPath = false;
    public static bool staticUseInveRoadPoint = true;

    /// <summary>
    /// Scratch result lists for the three CheckSpeicalAreaRange overloads, one per area type so
    /// their results do not overwrite each other. Being static, they are shared by every instance.
    /// </summary>
    public static List<TrafficNavigationSpecialRoads> cacheInRangeRoads = new List<TrafficNavigationSpecialRoads>();
    public static List<TrafficNavigationSpecialArea> cacheInRangeAreas = new List<TrafficNavigationSpecialArea>();
    public static List<TrafficCrossGroup> cacheInRangeCrossGroups = new List<TrafficCrossGroup>();


    /// <summary>
    /// Scratch values written by GetNearstSegmentPoint. Each call overwrites them, so they hold
    /// nothing meaningful between calls.
    /// </summary>
    private static float distance1;
    private static float distance2;
    private static bool closeFirstPoint;
    private static Vector3 closePoint1;
    private static Vector3 closePoint2;
    private static float angle;


    /// <summary>
    /// Reused scratch buffers for UpdateNavigationPoint and GetNearstCross. Their contents are
    /// valid only until the next call that uses them.
    /// </summary>
    private static List<TrafficCross> tempCacheTrafficCrossList = new List<TrafficCross>();
    private static List<float> tempCacheCrossDistances = new List<float>();
    private static List<int> tempCacheCrossIndexs = new List<int>();
    private static float nearstForwardDistance = 0;


    public TrafficCrossPath AddInverseCrossPath(TrafficCrossPath path) {
        // Copies the whole route reversed and stores it under the swapped start and end crosses.
        return AddCrossPath(path.path, 0, path.path.Count, true);
    }
    private TrafficCrossPath AddCrossPath(List<TrafficCross> path, int index, int count, bool reverse) {
        // GetRange makes a shallow copy, so the Reverse below reorders only the new route and not
        // the caller's list.
        TrafficCrossPath crossPath = new TrafficCrossPath(path.GetRange(index, count));
        if (reverse) {
            crossPath.path.Reverse();
        }
        AddCrossPath(crossPath);
        return crossPath;

    }
    /// <summary>
    /// Dictionary.Add throws if a route with the same start and end crosses is already stored, so
    /// each pair can be added only once.
    /// </summary>
    public void AddCrossPath(TrafficCrossPath path) {
        if (!crossPathDictionary.ContainsKey(path.path[0])) {
            crossPathDictionary.Add(path.startCross, new Dictionary<TrafficCross, TrafficCrossPath>());
        }
        crossPathDictionary[path.startCross].Add(path.endCross, path);
    }

    public TrafficCrossPath GetDictionaryCrossPath(TrafficCross source, TrafficCross target) {
        // A missing pair returns null. The error is logged only in play mode, so edit-time tools
        // can probe pairs quietly.
        if (!crossPathDictionary.ContainsKey(source) || !crossPathDictionary[source].ContainsKey(target)) {
            if (Application.isPlaying) {
                Debug.LogError("Didn't Contain Path :" + source.gameObject.name + " --> " + target.gameObject.name, source.gameObject);
            }
            return null;
        }
        return crossPathDictionary[source][target];
    }

    private void Awake() {
        _instance = this;
    }
    // Use this for initialization
    void Start() {
        if (setDontDestory) {
            DontDestroyOnLoad(gameObject);
        }
        if (autoInActiveRoads) {
            // Invoke finds the method by its name string, so renaming InactiveRoads would silently
            // stop this delayed call.
            Invoke("InactiveRoads", inactiveRoadDelay);
        }
    }
    public void FreshRoadList() {
        // GetComponentsInChildren without arguments skips inactive objects and includes the parent
        // itself. A null parent leaves the current list untouched rather than emptying it.
        if (roadParent != null) {
            trafficRoads.Clear();
            trafficRoads.AddRange(roadParent.GetComponentsInChildren<CurvySpline>());
        }
    }
    public void FreshCrossList() {
        if (crossParent != null) {
            crossList.Clear();
            crossList.AddRange(crossParent.GetComponentsInChildren<TrafficCross>());
        }
    }
    public void FreshSpecialRoadList() {
        if (specialAreaRoadParent != null) {
            specialAreaRoadList.Clear();
            specialAreaRoadList.AddRange(specialAreaRoadParent.GetComponentsInChildren<TrafficNavigationSpecialRoads>());
        }
    }
    public void FreshSpecialNavigationArea() {
        if (specialNavigationAreaParent != null) {
            specialNavigationAreaList.Clear();
            specialNavigationAreaList.AddRange(specialNavigationAreaParent.GetComponentsInChildren<TrafficNavigationSpecialArea>());
        }
    }


    public void InactiveRoads() {
        for (int i = 0; i < trafficRoads.Count; i++) {
            // Deactivates both the component and the GameObject. Roads hidden this way are no
            // longer found by FreshRoadList, because inactive children are skipped.
            trafficRoads[i].enabled = false;
            trafficRoads[i].gameObject.SetActive(false);
        }
    }

    [ContextMenu("UpdateStaticConfigureValues")]
    private void UpdateStaticConfigureValues() {
        staticDistanceThreshold = closeDistanceThreshold;
        staticCullInverseThreshold = cullInverseThreshold;
        staticLaneWidth = singleLaneWidth;
        staticNearCrossCount = nearCrossCount;
        staticShowBlockToRoadPath = showBlockToRoadPath;
        staticUseInveRoadPoint = useInveRoadPoint;
    }

    // Update is called once per frame
    void Update() {
        // With no roads or no navigations the frame does nothing, not even refreshing the static
        // copies of the settings.
        if (trafficRoads.Count <= 0 || targetNavigationList.Count <= 0) {
            return;
        }
        TrafficCrossSearchOption searchType = crossSearchType;
        // In NearCross mode a navigation normally re-ranks only its previous neighbour crosses.
        // This switch periodically widens the search to every cross.
        if (crossSearchType != TrafficCrossSearchOption.AllCross) {
            bool forceUpdateAllCrosses = CheckUseAllCrossList();
            if (forceUpdateAllCrosses) {
                searchType = TrafficCrossSearchOption.AllCross;
            }
        }

        UpdateNavigationPath(searchType);
        UpdateStaticConfigureValues();
    }

    private bool CheckUseAllCrossList() {
        bool useAllCrossList = false;
        // Trace with an interval of 1: time left -1 gives true and resets to 1. It then counts
        // down by each frame's deltaTime and returns true again once it reaches zero or below. An
        // interval of 0 or less gives true every frame.
        if (forceAllCrossTimeLeft > 0) {
            forceAllCrossTimeLeft -= Time.deltaTime;
        }
        if (forceAllCrossTimeLeft <= 0) {
            useAllCrossList = true;
            forceAllCrossTimeLeft = forceAllCrossTimeInterval;
        }
        return useAllCrossList;
    }

    [ContextMenu("Step1 GetRoadsAndCross")]
    public void GetRoadsAndCross() {
        // Editor step 1: rebuilds all four lists from their parent transforms. Step 2,
        // InitTraffic, relies on these lists.
        FreshRoadList();
        FreshCrossList();
        FreshSpecialRoadList();
        FreshSpecialNavigationArea();
    }

    [ContextMenu("Step2 InitTraffic")]
    public void InitTraffic() {
        // Refreshes each spline before it is disabled in play mode, so road data is computed while
        // the spline is still enabled.
        for (int i = 0; i < trafficRoads.Count; i++) {
            trafficRoads[i].name = "TrafficRoad_" + i;
            CurvySplineAdapter.ForceRefresh(trafficRoads[i]);
            if (Application.isPlaying) {
                trafficRoads[i].enabled = false;
            }
        }

        for (int i = 0; i < crossList.Count; i++) {
            crossList[i].name = typeof(TrafficCross).ToString() + "_" + i;
            // crossIndex is the cross's position in crossList, and GetNearstCrossPath indexes
            // crossPathList with it. Reordering crossList after the route table is built would
            // mismatch lookups.
            crossList[i].crossIndex = i;
            crossList[i].InitTrafficCross();
            crossList[i].CheckDirectionsError();
        }

        for (int i = 0; i < specialAreaRoadList.Count; i++) {
            specialAreaRoadList[i].name = "SpecialRoads_" + i;
            // Special roads are initialised after every cross has had InitTrafficCross, and they
            // are handed the numbered crossList.
            specialAreaRoadList[i].Init(crossList);
        }
        for (int i = 0; i < specialNavigationAreaList.Count; i++) {
            specialNavigationAreaList[i].name = "SpecialNavigationAreas_" + i;
        }
    }
    /// <summary>
    /// Some Path control Points almost straight line => LOOPPath not straught line => maybe error
    /// </summary>
    [ContextMenu("RemoveStraightPoints")]
    public void RemoveStraightPoints() {
        for (int i = 0; i < trafficRoads.Count; i++) {
            RemoveStraightPoints(trafficRoads[i]);
        }
    }

    [ContextMenu("ToggleNavigation")]
    public void ToggleNavigation() {
        // Flips the component's enabled state. The overload below then either recomputes or clears
        // every navigation.
        bool toNewState = !this.enabled;
        ToggleNavigation(toNewState);
    }
    public void ToggleNavigation(bool flag) {
        this.enabled = flag;
        if (flag) {
            // Re-enabling forces an all-cross search, because endpoints may have moved a long way
            // while updates were off.
            UpdateNavigationPath(TrafficCrossSearchOption.AllCross);
        } else {
            for (int j = 0; j < targetNavigationList.Count; j++) {
                targetNavigationList[j].ClearNavigationPath();
            }
        }
    }

    public void ClearNavigations() {
        // Clears each navigation's drawn path before the list is emptied, since after Clear the
        // navigations can no longer be reached here.
        for (int j = 0; j < targetNavigationList.Count; j++) {
            targetNavigationList[j].ClearNavigationPath();
        }
        targetNavigationList.Clear();
    }

    public void SetToNavigationPosition(Vector3 worldPosition, Transform targetTransform, bool setRotation) {
        Vector3 nearstPosition = Vector3.zero;
        Vector3 rotation = Vector3.zero;
        GetNearstPoint(ref worldPosition, ref nearstPosition, ref rotation);
        // Places the object half a unit above the nearest road point and zeroes any Rigidbody
        // velocity, so it does not keep its old momentum after the jump.
        targetTransform.position = nearstPosition + Vector3.up * 0.5f;
        var rb = targetTransform.GetComponent<Rigidbody>();
        if (rb != null)
            rb.velocity = Vector3.zero;
        if (setRotation) {
            targetTransform.transform.rotation = Quaternion.Euler(rotation);
        }
    }
    private void GetNearstPoint(ref Vector3 worldPosition, ref Vector3 targetPosition, ref Vector3 targetRotation) {
        float curverTF = 0;
        // curverTF is the spline parameter of the nearest point; the road tangent at that
        // parameter gives the facing direction.
        var controlPoint = GetNearstPoint(worldPosition, out targetPosition, out curverTF);
        // Only the yaw of the road tangent at the spline position is used, which keeps the object upright on slopes.
        targetRotation = Vector3.up * Quaternion.LookRotation(TfToForward(controlPoint.Spline, curverTF)).eulerAngles.y;
    }
    private CurvySplineSegment GetNearstPoint(Vector3 sourceposition, out Vector3 worldnearstPosition, out float tf) {
        worldnearstPosition = Vector3.zero;
        tf = 0;
        // Two stages: the cross-based search picks the road, and the adapter is then asked again
        // for that road's nearest point to get its segment. The second call overwrites both out
        // values from the first.
        var nearstRoad = GetNearstRoad(crossList, sourceposition, ref worldnearstPosition, ref tf);
        return CurvySplineAdapter.GetNearestPoint(nearstRoad, sourceposition, out worldnearstPosition, out tf);
    }

    public TrafficNavigationPath AddNavigation(Transform source, Transform target, NavigationOption option = NavigationOption.Both) {
        if (source == null || target == null) {
            Debug.LogError("Error: Empty Targets ");
            return null;
        }
        // An existing navigation for the same source and target is reused. Only a new one is
        // configured, computed with a full search and then added to the list.
        TrafficNavigationPath targetNavigation = GetNavigationPath(source, target);
        if (targetNavigation == null) {
            targetNavigation = new TrafficNavigationPath(source, target);
            targetNavigation.sourcePoint.moveOffset = pointRecaculateMoveOffset;
            targetNavigation.targetPoint.moveOffset = pointRecaculateMoveOffset;
            targetNavigation.supportInverse = supportInverse;
            targetNavigation.cullInversePointFlag = cullInversePointFlag;
            targetNavigation.worldNavigation = new TrafficWorldNavigationItems(worldNavigationPathConfigure);
            targetNavigation.mapNavigation = new TrafficMapNavigationItems(mapNavigationPathConfigure);
            UpdateNavigationPath(targetNavigation, TrafficCrossSearchOption.AllCross);
            targetNavigationList.Add(targetNavigation);
        }

        // The option and the FreshPathNavigation call apply on every call, including when an
        // existing navigation is reused.
        targetNavigation.navigationOption = option;
        targetNavigation.FreshPathNavigation();
        return targetNavigation;
    }
    public TrafficNavigationPath ChangeNavigationPoint(TrafficNavigationPath navigation, Transform newSource, Transform newTarget) {
        // A null argument keeps the current endpoint, so one side can be changed alone. The full
        // search afterwards re-matches both ends.
        if (newSource != null) {
            navigation.sourcePoint.point = newSource;
        }
        if (newTarget != null) {
            navigation.targetPoint.point = newTarget;
        }
        UpdateNavigationPath(navigation, TrafficCrossSearchOption.AllCross);
        return navigation;
    }
    public TrafficNavigationPath ChangeNavigationMapParent(TrafficNavigationPath navigation, MiniMap map) {
        navigation.mapNavigation.map = map;
        // A map change only needs redrawing, so the configured search type is used instead of
        // forcing a full search.
        UpdateNavigationPath(navigation, this.crossSearchType);
        return navigation;
    }



    public void DeleteNavigation(Transform source, Transform target) {
        // Each pass looks up a navigation for the pair and deletes it. Once none is left the
        // lookup returns null, which DeleteNavigation ignores.
        for (int i = targetNavigationList.Count; i > 0; i--) {
            var path = GetNavigationPath(source, target);
            DeleteNavigation(path);
        }
    }
    public void DeleteNavigation(TrafficNavigationPath navigation) {
        if (navigation == null) {
            return;
        }
        // The drawn path is cleared even when the navigation is not in the list.
        navigation.ClearNavigationPath();
        if (targetNavigationList.Contains(navigation)) {
            targetNavigationList.Remove(navigation);
        }
    }

    public TrafficNavigationPath GetNavigationPath(Transform source, Transform target) {
        // Linear search that returns the first navigation whose current source and target are
        // exactly these transforms.
        for (int i = 0; i < targetNavigationList.Count; i++) {
            var path = targetNavigationList[i];
            if (path.sourcePoint.point == source && path.targetPoint.point == target) {
                return path;
            }
        }
        return null;
    }

    private void UpdateNavigationPath(TrafficCrossSearchOption searchOption) {
        for (int i = 0; i < targetNavigationList.Count; i++) {
            UpdateNavigationPath(targetNavigationList[i], searchOption);
        }
    }
    private void UpdateNavigationPath(TrafficNavigationPath navigation, TrafficCrossSearchOption option) {
        if (navigation == null) {
            Debug.LogError("Error: Null Navigation");
            return;
        }
        // A navigation whose endpoint transform is missing has its drawn path cleared and is
        // skipped, instead of being routed from stale data.
        if (navigation.IsNullPoint()) {
            navigation.ClearNavigationPath();
            Debug.LogError("Error: Null Navigation Point");
            return;
        }
        var pointCrossError = navigation.CheckPointCrossError();
        //border crossError must recalculate nearestCross
        if (pointCrossError) {
            option = TrafficCrossSearchOption.AllCross;
        }
        // Both checks run before any work, so later steps know which endpoints moved in this pass.
        bool sourcePositionUpdate = navigation.sourcePoint.CheckPositionChange();
        bool targetPositionupdate = navigation.targetPoint.CheckPositionChange();

        // Map scale changes count only when the navigation has map items.
        bool mapUpdate = navigation.mapNavigation != null && navigation.mapNavigation.MapScaleChange();
        try {
            if (sourcePositionUpdate) {
                UpdateNavigationPoint(navigation.sourcePoint, specialAreaRoadList, option);
            }
            if (targetPositionupdate) {
                UpdateNavigationPoint(navigation.targetPoint, specialAreaRoadList, option);
            }

            // Rebuilds the candidate routes when none exist, when a matched cross or road changed,
            // or when there is a point cross error. Otherwise it recomputes from the current route
            // if an endpoint moved, or redraws the map path if only the map scale changed.
            if (navigation.matchPaths.Count == 0 || navigation.CheckNavigationCrossChange() || navigation.CheckNavigationRoadChange() ||
                pointCrossError) {
                UpdateNearstPath(navigation);
            } else {
                if (sourcePositionUpdate || targetPositionupdate) {
                    navigation.CaculatePath(false);
                } else { if (mapUpdate) { navigation.FreshPathNavigation_Map(); } }

            }

            // Runs after the route work, and only for endpoints that moved.
            if (sourcePositionUpdate) {
                navigation.sourcePoint.FreshInfo();
            }
            if (targetPositionupdate) {
                navigation.targetPoint.FreshInfo();
            }
        } catch (Exception e) {
            Debug.LogException(e);
        }
    }

    private void UpdateNavigationPoint(TrafficNavigationPoint point, List<TrafficNavigationSpecialRoads> specialRoadList, TrafficCrossSearchOption option) {
        if (point.point != null) {
            // Special areas are tested at PointPosition, while special roads and crosses use
            // navigationPosition.
            point.specialArea = CheckSpeicalAreaRange(specialNavigationAreaList, point.PointPosition);


            Vector3 pointNavigationPosition = point.navigationPosition;
            point.specialRoad = CheckSpeicalAreaRange(specialAreaRoadList, pointNavigationPosition);
            // Inside a special road, candidate crosses are limited to that road's connected
            // crosses, and the nearest cross and road come from the special road itself.
            if (point.specialRoad != null) {
                point.nearRangeCrossList.Clear();
                point.nearRangeCrossList.AddRange(point.specialRoad.connectCrossList);

                point.nearstCross = point.specialRoad.GetNearstCross(pointNavigationPosition);
                point.nearstRoad = point.specialRoad.GetNearstRoad(pointNavigationPosition, ref point.nearstWorldPosition, ref point.tf);
            } else {
                // The pool is copied into a scratch list first. GetNearstCross clears its target
                // list, which is point.nearRangeCrossList, the same list that may be the pool.
                tempCacheTrafficCrossList.Clear();
                // Outside AllCross mode the previous neighbours are re-ranked. An empty neighbour
                // list or AllCross mode ranks every cross.
                tempCacheTrafficCrossList.AddRange(option != TrafficCrossSearchOption.AllCross && point.nearRangeCrossList.Count != 0 ?
                      point.nearRangeCrossList : crossList);
                point.nearRangeCrossList = GetNearstCross(ref point.nearRangeCrossList, tempCacheTrafficCrossList,
                    point.navigationPosition, staticNearCrossCount);
                // Needs at least one candidate cross. With none, this index throws, and the catch
                // in UpdateNavigationPath logs it.
                point.nearstCross = point.nearRangeCrossList[0];
                point.nearstRoad = GetNearstRoad(point.nearstCross, pointNavigationPosition, ref point.nearstWorldPosition, ref point.tf, true);
            }
            // The control point is derived from the tf just found on the chosen road.
            point.nearstControlPoint = RoadPathTfToSegment(point.nearstRoad, point.tf);
        }
    }

    /// <summary>
    ///  Update Estimate Path with navigation point obj
    /// </summary>
    private void UpdateNearstPath(TrafficNavigationPath targetNavigation) {

        // Builds four candidates in fixed slots 0 to 3: nearest or connected cross at the source,
        // paired with nearest or connected cross at the target. Each slot is reset to the table
        // route for its pair.
        TrafficNavigationPoint source = targetNavigation.sourcePoint;
        TrafficNavigationPoint target = targetNavigation.targetPoint;
        GetAndAddTrafficWorldPath(ref targetNavigation.matchPaths, 0).ResetToPresetPath(GetNearstCrossPath(
            source.nearstCross, target.nearstCross));

        GetAndAddTrafficWorldPath(ref targetNavigation.matchPaths, 1).ResetToPresetPath(GetNearstCrossPath(source.ConnectedCross(),
            target.nearstCross));
        GetAndAddTrafficWorldPath(ref targetNavigation.matchPaths, 2).ResetToPresetPath(GetNearstCrossPath(source.nearstCross,
            target.ConnectedCross()));
        GetAndAddTrafficWorldPath(ref targetNavigation.matchPaths, 3).ResetToPresetPath(GetNearstCrossPath(source.ConnectedCross(),
            target.ConnectedCross()));
        // Passing matchPaths as both arguments with clearList false recomputes every candidate and
        // only moves the shortest to index 0. Nothing is removed.
        TrafficNavigation.GetNearstWorldPath(targetNavigation, targetNavigation.matchPaths, false);
        TrafficWorldPath nearstPath = targetNavigation.matchPaths.Count <= 0 ? null : targetNavigation.matchPaths[0];
        targetNavigation.CaculatePath(nearstPath, targetNavigation.supportInverse);
    }

    public TrafficWorldPath GetAndAddTrafficWorldPath(ref List<TrafficWorldPath> paths, int index) {
        // Grows the list with fresh paths until the index exists. For an empty list and index 3,
        // four paths are added.
        while (index >= paths.Count) {
            paths.Add(new TrafficWorldPath());
        }
        return paths[index];
    }
    public void ClampTrafficCrossPath(ref List<TrafficWorldPath> paths, int maxCount) {
        // The i--, i++ step leaves i at maxCount, so each pass removes whatever now sits at that
        // index until only maxCount entries remain. With six entries and maxCount 4, two are
        // removed.
        for (int i = maxCount; i < paths.Count; i--, i++) {
            paths.RemoveAt(i);
        }
    }

    private TrafficCrossPath GetNearstCrossPath(TrafficCross sourceTraffic, TrafficCross targetTraffic) {
        // Row-by-row lookup. With 10 crosses, source crossIndex 2 and target crossIndex 7 read
        // entry 10 * 2 + 7 = 27.
        return crossPathList[crossList.Count * sourceTraffic.crossIndex + targetTraffic.crossIndex];
    }

    #region SpecialArea
    /// <summary>
    /// Check Input Position Logy In SpecialArea
    /// </summary>
    /// <param name="allAreaList"></param>
    /// <param name="position"></param>
    /// <returns></returns>
    public static TrafficNavigationSpecialRoads CheckSpeicalAreaRange(List<TrafficNavigationSpecialRoads> allAreaList, Vector3 position) {
        // Each overload forwards to the generic search with its own static scratch list, so road,
        // area and cross-group results stay apart.
        return CheckSpeicalAreaRange<TrafficNavigationSpecialRoads>(allAreaList, position, ref cacheInRangeRoads);
    }
    public static TrafficNavigationSpecialArea CheckSpeicalAreaRange(List<TrafficNavigationSpecialArea> allAreaList, Vector3 position) {
        return CheckSpeicalAreaRange<TrafficNavigationSpecialArea>(allAreaList, position, ref cacheInRangeAreas);
    }
    public static TrafficCrossGroup CheckSpeicalAreaRange(List<TrafficCrossGroup> allAreaList, Vector3 position) {
        return CheckSpeicalAreaRange<TrafficCrossGroup>(allAreaList, position, ref cacheInRangeCrossGroups);
    }
    #endregion

    #region NearstPath
    /// <summary>
    /// Deicode By Length of Path Create on WorldSpace
    /// </summary>
    /// <param name="pathList"></param>
    public static void GetNearstWorldPath(TrafficNavigationPath navigation, List<TrafficWorldPath> pathList, bool clearList = true) {
        // Recomputes every path in pathList and stores its length. With a separate pathList, it
        // moves the shortest matchPathCount paths, clamped to at least 1 and at most pathList's
        // size, out of pathList and appends them in ascending length after the existing matches.
        // Example: five paths and a matchPathCount of 2 leave the two shortest in matchPaths and
        // three in pathList.
        int multiLength = navigation.matchPathCount;
        if (clearList) {
            navigation.matchPaths.Clear();
        }
        int lastMatchPath = navigation.matchPaths.Count;
        multiLength = Mathf.Clamp(multiLength, 1, pathList.Count);
        for (int i = 0; i < pathList.Count; i++) {
            pathList[i].CaculatePath(navigation, true);
            pathList[i].GetWorldPathLength(true);
        }
        // Reference comparison: when the caller passed its own matchPaths, they are only
        // reordered.
        if (navigation.matchPaths == pathList) {
            var nearest = GetNearstPath(navigation.matchPaths);
            navigation.matchPaths.Remove(nearest);
            navigation.matchPaths.Insert(0, nearest);
        } else {
            while (navigation.matchPaths.Count < lastMatchPath + multiLength && pathList.Count > 0) {
                var index = GetNearstPathIndex(pathList);
                navigation.matchPaths.Add(pathList[index]);
                pathList.RemoveAt(index);
            }
        }
    }

    public static TrafficWorldPath GetNearstPath(List<TrafficWorldPath> pathList) {
        var index = GetNearstPathIndex(pathList);
        // Returns null for an empty list, because the index search then returns -1.
        return index == -1 ? null : pathList[index];
    }
    private static int GetNearstPathIndex(List<TrafficWorldPath> pathList) {
        return GetNearstPathIndex<TrafficWorldPath>(pathList, path => path.GetWorldPathLength(false));
    }



    /// <summary>
    /// Deicode By Length of Path Create at CrossSpace
    /// </summary>
    /// <param name="pathList"></param>
    /// <returns></returns>
    public static TrafficCrossPath GetNearstPath(List<TrafficCrossPath> pathList) {
        // Recomputes each cross route's length first (argument true); the comparison below then
        // reads lengths with false.
        for (int i = 0; i < pathList.Count; i++) {
            pathList[i].GetCrossPathLength(true);
        }
        var index = GetNearstPathIndex(pathList);
        return index == -1 ? null : pathList[index];
    }

    private static int GetNearstPathIndex(List<TrafficCrossPath> pathList) {
        return GetNearstPathIndex<TrafficCrossPath>(pathList, path => path.GetCrossPathLength(false));
    }

    private static int GetNearstPathIndex<T>(List<T> pathList, GetLengthMethod<T> lengthMethod) {
        // Strict less-than keeps the earliest of equal lengths. Lengths [12, 8, 8] give index 1.
        // An empty list, or lengths that are all float.MaxValue or NaN, give -1.
        float nearstDistance = float.MaxValue;
        float targetDistance = 0;
        int index = -1;
        for (int i = 0; i < pathList.Count; i++) {
            targetDistance = lengthMethod(pathList[i]);
            if (targetDistance < nearstDistance) {
                index = i;
                nearstDistance = targetDistance;
            }
        }
        return index;
    }
    #endregion


    #region Crosses
    /// <summary>
    /// Get NearstCross, need target List
    /// </summary>
    /// <param name="targetList"></param>
    /// <param name="rangeCrossList"></param>
    /// <param name="position"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public static List<TrafficCross> GetNearstCross(ref List<TrafficCross> targetList, List<TrafficCross> rangeCrossList, Vector3 position, int count) {
        // Keeps the nearest count crosses in ascending order of distance by insertion into the
        // scratch lists, and returns targetList itself. targetList and rangeCrossList must be
        // different lists, because targetList is cleared first.
        targetList.Clear();
        // The count is clamped to at least 1 and at most the number of candidates. A single
        // candidate is copied as it is; more are sorted, since the caller takes element 0 as nearest.
        count = Mathf.Clamp(count, 1, rangeCrossList.Count);
        if (rangeCrossList.Count <= 1) {
            targetList.AddRange(rangeCrossList);
        } else {
            tempCacheCrossDistances.Clear();
            tempCacheCrossIndexs.Clear();

            float nearstDistance = float.MaxValue;
            float distance = 0;
            for (int i = 0; i < rangeCrossList.Count; i++) {
                distance = Vector3.Distance(position, rangeCrossList[i].transform.position);
                // nearstDistance holds the distance of the worst cross still kept, so anything
                // farther is skipped once the kept list is full. Until then it stays at MaxValue,
                // so every cross is kept.
                if (distance <= nearstDistance) {
                    int index = tempCacheCrossDistances.Count;
                    // Scans from the far end for the insertion slot. With kept distances [4, 9]
                    // and a new distance of 6, the slot is 1, giving [4, 6, 9]. With count 2, the
                    // 9 is dropped and 6 becomes the cutoff. An equal distance goes after the
                    // existing one.
                    for (int j = tempCacheCrossDistances.Count - 1; j >= 0; j--) {
                        if (tempCacheCrossDistances[j] > distance) {
                            index = j;
                        } else { break; }
                    }
                    tempCacheCrossDistances.Insert(index, distance);
                    tempCacheCrossIndexs.Insert(index, i);
                    if (tempCacheCrossDistances.Count > count) {
                        tempCacheCrossDistances.RemoveAt(tempCacheCrossDistances.Count - 1);
                        tempCacheCrossIndexs.RemoveAt(tempCacheCrossIndexs.Count - 1);
                    }
                    if (tempCacheCrossDistances.Count >= count) nearstDistance = tempCacheCrossDistances[tempCacheCrossDistances.Count - 1];
                }
            }

            for (int i = 0; i < tempCacheCrossIndexs.Count; i++) {
                targetList.Add(rangeCrossList[tempCacheCrossIndexs[i]]);
            }
        }
        return targetList;
    }
    public static TrafficCross GetNearstCross(List<TrafficCross> targetCrossList, Vector3 position) {
        // Strict less-than keeps the first of equally near crosses. An empty list returns null.
        float nearstDistance = float.MaxValue;
        float distance = 0;
        TrafficCross nearestTarget = null;
        for (int i = 0; i < targetCrossList.Count; i++) {
            distance = Vector3.Distance(position, targetCrossList[i].transform.position);
            if (distance < nearstDistance) {
                nearstDistance = distance;
                nearestTarget = targetCrossList[i];
            }
        }
        return nearestTarget;
    }

    #endregion

    #region nearest road tools
    public static CurvySpline GetNearstRoad(List<CurvySpline> roads, Vector3 position) {
        // Convenience wrapper for callers that need only the road and discard the projected point
        // and tf.
        float tf = 0;
        Vector3 invokeVec = Vector3.one;
        return GetNearstRoad(roads, position, ref invokeVec, ref tf);
    }
    public static CurvySpline GetNearstRoad(List<CurvySpline> roads, Vector3 position, ref Vector3 nearstWorldPosition) {
        float tf = 0;
        return GetNearstRoad(roads, position, ref nearstWorldPosition, ref tf);
    }

    /// <summary>
    /// Get Target Road By position
    /// </summary>
    /// <param name="roads"></param>
    /// <param name="position"></param>
    /// <returns></returns>
    public static CurvySpline GetNearstRoad(List<CurvySpline> roads, Vector3 position, ref Vector3 nearstWorldPosition, ref float tf) {
        // Projects the position onto every road and keeps the closest, with ties going to the
        // earlier road. The ref outputs change only when a road is found, so an empty list returns
        // null and leaves the caller's values unchanged.
        CurvySpline targetRoad = null;
        float nearstDistance = float.MaxValue;
        float distance = 0;
        float nearstTf = 0;
        Vector3 nearstPosition = Vector3.zero;
        for (int i = 0; i < roads.Count; i++) {
            nearstTf = GetNearestPointTF(roads[i], position, out nearstPosition);
            distance = Vector3.Distance(nearstPosition, position);
            if (nearstDistance > distance) {
                nearstDistance = distance;
                tf = nearstTf;
                nearstWorldPosition = nearstPosition;
                targetRoad = roads[i];
            }
        }
        return targetRoad;
    }
    public static CurvySpline GetNearstRoad(List<TrafficCross> crossList, Vector3 position, ref Vector3 nearstWorldPosition, ref float tf) {
        CurvySpline targetRoad = null;
        float nearstDistance = float.MaxValue;
        float distance = 0;
        float forwardTf = 0;
        Vector3 forwardNearstPosition = Vector3.zero;
        for (int i = 0; i < crossList.Count; i++) {
            // Each cross applies its own direction culling. The winner is the road point nearest
            // to the position across all crosses.
            var nearstRoad = GetNearstRoad(crossList[i], position, ref forwardNearstPosition, ref forwardTf, true);
            distance = Vector3.Distance(forwardNearstPosition, position);
            if (nearstDistance > distance) {
                nearstDistance = distance;
                tf = forwardTf;
                nearstWorldPosition = forwardNearstPosition;
                targetRoad = nearstRoad;
            }
        }

        //can't go there
        if (tf == -1) {
            Debug.LogError("Error Tf" + targetRoad.gameObject.name + " --> Time " + Time.time, targetRoad.gameObject);
        }
        return targetRoad;
    }
    public static CurvySpline GetNearstRoad(TrafficCross cross, Vector3 position, ref Vector3 nearstWorldPosition, ref float tf, bool cullWithDirectionAngle = true) {
        // Considers the spline of every control point in every direction of the cross, and keeps
        // the one whose nearest point is closest.
        CurvySpline targetRoad = null;
        float nearstDistance = float.MaxValue;
        float distance = 0;
        float forwardTf = 0;
        Vector3 forwardNearstPosition = Vector3.zero;
        float angle = 0;
        Vector3 crossForward = Vector3.zero;
        Vector3 directionForward = Vector3.zero;
        for (int i = 0; i < cross.directions.Count; i++) {
            var pointList = cross.directions[i].allPoints;
            for (int j = 0; j < pointList.Count; j++) {
                var controlPoint = pointList[j].controlPoint;
                var road = controlPoint.Spline;
                if (cullWithDirectionAngle) {
                    // Both vectors are flattened so height does not affect the angle. The
                    // cross-to-position vector is compared with the control point's forward, or
                    // with its reverse when that point is not its spline's first.
                    crossForward = position - cross.transform.position;
                    crossForward.y = 0;
                    directionForward = controlPoint.IsFirstControlPoint ? controlPoint.transform.forward : -controlPoint.transform.forward;
                    directionForward.y = 0;
                    angle = Vector3.Angle(crossForward, directionForward);
                    // Roads pointing more than 90 degrees away from the position are skipped. A
                    // position along (1,0,0) from the cross and a road along (0,0,1) make exactly
                    // 90 degrees and are kept; a road along (-1,0,0) makes 180 degrees and is
                    // skipped.
                    if (angle > 90) {
                        continue;
                    }
                }

                forwardTf = GetNearestPointTF(road, position, out forwardNearstPosition);
                distance = Vector3.Distance(forwardNearstPosition, position);
                if (nearstDistance > distance) {
                    nearstDistance = distance;
                    tf = forwardTf;
                    nearstWorldPosition = forwardNearstPosition;
                    targetRoad = road;
                }
            }
        }

        // If culling rejected every road, the search runs once more without culling. That inner
        // call passes false, so it cannot recurse again.
        if (targetRoad == null) {
            if (cullWithDirectionAngle) {
                targetRoad = GetNearstRoad(cross, position, ref nearstWorldPosition, ref tf, false);
            }
        }
        //can't go there
        if (tf == -1) {
            Debug.LogError("Error Tf" + targetRoad.gameObject.name + " --> Time " + Time.time, targetRoad.gameObject);
        }
        return targetRoad;
    }
    #endregion

    #region TrafficRoad
    public static float GetPathLenght(List<Vector3> path) {
        // Adds the segment lengths on the horizontal plane only. Points (0,0,0) and (3,5,4) give
        // 5, because the height of 5 is ignored.
        float sumValue = 0;
        Vector3 offset = Vector3.zero;
        for (int i = 0; i < path.Count; i++) {
            if (i != 0) {
                offset = path[i] - path[i - 1];
                offset.y = 0;
                sumValue += offset.magnitude;
            }
        }
        return sumValue;
    }
    /// <summary>
    /// Road Based on Cross
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static float GetPathLenght(List<TrafficCross> path) {
        // For each consecutive pair of crosses, it uses the length of the first road connecting
        // them, trying ConnectedRoads with true and then with false. Each road is refreshed before
        // its Length is read. Pairs with no road count their flat straight-line distance.
        float sumValue = 0;
        Vector3 offset = Vector3.zero;
        for (int i = 0; i < path.Count; i++) {
            if (i != 0) {
                var connectedRoad = path[i - 1].ConnectedRoads(path[i], true);
                if (connectedRoad.Count == 0) {
                    connectedRoad = path[i - 1].ConnectedRoads(path[i], false);
                }
                if (connectedRoad.Count > 0) {
                    connectedRoad[0].Refresh();
                    sumValue += connectedRoad[0].Length;
                } else {
                    offset = path[i].transform.position - path[i - 1].transform.position;
                    offset.y = 0;
                    sumValue += offset.magnitude;
                }
            }
        }
        return sumValue;
    }
    #endregion

    #region TechnologyTools
    public static void AddPointToList(ref List<Vector3> list, List<CurvySplineSegment> segmentList) {
        // Only the first segment's position is checked against the list's last point with the
        // 1-unit minimum gap. The remaining positions are appended as they are.
        if (segmentList.Count > 0) {
            AddPointToList(ref list, segmentList[0].transform.position, 1);
        }
        for (int i = 1; i < segmentList.Count; i++) {
            list.Add(segmentList[i].transform.position);
        }
    }

    public static void AddPointToList(ref List<Vector3> list, Vector3 position, float minOffset = 1) {
        // Skips a point closer than minOffset to the current last point, so joining consecutive
        // runs does not duplicate the shared endpoint.
        if (list.Count == 0 || Vector3.Distance(list[list.Count - 1], position) >= minOffset) {
            list.Add(position);
        }
    }

    public static void AddPointToList(ref List<CurvySplineSegment> list, CurvySpline road, int startIndex, int endIndex) {
        // An index of -1 stands for the last control point.
        if (endIndex == -1) {
            endIndex = road.ControlPointCount - 1;
        }
        if (startIndex == -1) {
            startIndex = road.ControlPointCount - 1;
        }
        // Walks from startIndex towards endIndex inclusive, in either direction, within the valid
        // index range. Start 5 and end 2 add points 5, 4, 3 and 2. Equal indices add one point. A
        // start beyond the last index adds nothing, because the walk begins outside the bounds.
        int sign = Mathf.Clamp(endIndex - startIndex, -1, 1);
        if (sign == 0) {
            sign = 1;
        }
        try {
            int max = Mathf.Min(Mathf.Max(startIndex, endIndex), (road.ControlPointCount - 1));
            int min = Mathf.Max(Mathf.Min(startIndex, endIndex), 0);
            int index = startIndex;
            while (min <= index && index <= max) {
                list.Add(road.ControlPoints[index]);
                index += sign;
            }
        } catch (Exception e) {
            Debug.LogError("Add Point List Error: " + e.Message);
        }
    }
    public static void CullInversePoint(ref List<Vector3> list, float laneWidth, float cullDistanceThreshold, bool inNearRange, Vector3 sourceNavigationPoint, Vector3 targetNavigationPoint) {
        // The interior points next to each end are removed first, when they make a reversing turn.
        // The end snaps below then test the shortened list.
        if (list.Count >= 3 && IsInversePoint(list[0], list[1], list[2], laneWidth, cullDistanceThreshold, true)) {
            list.RemoveAt(1);
        }
        if (list.Count >= 3 && IsInversePoint(list[list.Count - 1], list[list.Count - 2], list[list.Count - 3], laneWidth, cullDistanceThreshold, true)) {
            list.RemoveAt(list.Count - 2);
        }

        // The distance rule is off here. When the navigation point would turn back at an end, that
        // end is moved to the point's projection on the first or last segment.
        if (list.Count >= 2 && IsInversePoint(sourceNavigationPoint, list[0], list[1], laneWidth, cullDistanceThreshold, false)) {
            list[0] = GetNearstSegmentPoint(sourceNavigationPoint, list[0], list[1]);
        }
        if (list.Count >= 2 && IsInversePoint(targetNavigationPoint, list[list.Count - 1], list[list.Count - 2], laneWidth, cullDistanceThreshold, false)) {
            list[list.Count - 1] = GetNearstSegmentPoint(targetNavigationPoint, list[list.Count - 1], list[list.Count - 2]);
        }
    }
    private static bool IsInversePoint(Vector3 first, Vector3 second, Vector3 third, float laneWidth, float cullDistanceThreshold, bool detectCullDistance = true) {
        // Two stages. First, the angle at the middle point is under 80 degrees, or distance
        // detection is on and both legs are shorter than cullDistanceThreshold. Then at least one
        // of three must hold: a first leg shorter than laneWidth, a middle point farther from the
        // third point than the first point is, or an angle under 135 degrees. Any angle under 80
        // therefore passes on its own.
        if (Vector3.Angle(first - second, third - second) < 80 || (detectCullDistance && (
                                 Vector3.Distance(first, second) < cullDistanceThreshold && Vector3.Distance(second, third) < cullDistanceThreshold))) {
            // Trace with legs of 5 and 5, a threshold of 30 and an angle of 170 degrees: the first
            // stage passes on distance. The first leg is at least laneWidth, 5 is less than about
            // 10, and 170 is not under 135, so the result is false.
            if (Vector3.Distance(first, second) < laneWidth || Vector3.Distance(third, second) > Vector3.Distance(third, first)
               || Vector3.Angle(first - second, third - second) < 135) {
                return true;
            }
        }
        return false;
    }
    public static Vector3 GetNearstSegmentPoint(Vector3 targetPosition, Vector3 segmentPoint1, Vector3 segmentPoint2) {
        // Projects onto the segment from whichever endpoint is nearer. An angle of 90 degrees or
        // more returns that endpoint. A target nearer one endpoint projects no farther than the
        // segment's midpoint, so the result stays on the segment.
        distance1 = Vector3.Distance(targetPosition, segmentPoint1);
        distance2 = Vector3.Distance(targetPosition, segmentPoint2);
        closeFirstPoint = distance1 <= distance2;

        closePoint1 = closeFirstPoint ? segmentPoint1 : segmentPoint2;
        closePoint2 = !closeFirstPoint ? segmentPoint1 : segmentPoint2;
        Vector3 pointForward = closePoint2 - closePoint1;
        angle = Vector3.Angle(targetPosition - closePoint1, pointForward);
        if (angle >= 90) {
            return closePoint1;
        } else {
            // Swaps the distances so that distance1 is the distance to closePoint1, which the
            // projection below uses.
            if (!closeFirstPoint) {
                float temporaryDistance = distance2;
                distance2 = distance1;
                distance1 = temporaryDistance;
            }

            nearstForwardDistance = Mathf.Cos(Mathf.Deg2Rad * angle) * distance1;//Math.PI / 180 = 0.017453292
            // Example: segment (0,0,0) to (10,0,0) and target (3,0,4) give distance1 5, an angle
            // of about 53.13 degrees and a cosine of 0.6, so the result is (3,0,0).
            return closePoint1 + pointForward.normalized * nearstForwardDistance;
        }
    }

    public static void RemoveStraightPoints(CurvySpline road, float maxAngle = 1) {
        if (road == null) {
            return;
        }
        // Deletes interior control points where the direction changes by maxAngle degrees or less.
        // The first and last points are always kept. For three collinear points, the middle one is
        // removed.
        for (int i = 0; i < road.ControlPointCount; i++) {
            if (i != 0 && i != road.ControlPointCount - 1) {
                var angle = Vector3.Angle(road.ControlPoints[i].transform.position - road.ControlPoints[i - 1].transform.position,
                    road.ControlPoints[i + 1].transform.position - road.ControlPoints[i].transform.position);
                if (angle <= maxAngle) {
                    road.Delete(road.ControlPoints[i]);
                    // Steps back so the point that moved into this index is checked against its
                    // new neighbours.
                    i--;
                }
            }
        }
    }

    public static void DestroyObject(UnityEngine.Object obj) {
        // Unity allows Destroy only in play mode, so edit-time calls use DestroyImmediate.
        if (Application.isPlaying) {
            UnityEngine.Object.Destroy(obj);
        } else {
            UnityEngine.Object.DestroyImmediate(obj);
        }
    }
    public static float GetNearestPointTF(CurvySpline road, Vector3 worldPosition, out Vector3 worldnearstPosition) {
        // These wrappers forward to CurvySplineAdapter, so spline queries from this class go
        // through one place.
        return CurvySplineAdapter.GetNearestPointTF(road, worldPosition, out worldnearstPosition);
    }
    public static CurvySplineSegment GetNearestPoint(CurvySpline road, Vector3 worldPosition, out Vector3 worldnearstPosition, out float tf) {
        return CurvySplineAdapter.GetNearestPoint(road, worldPosition, out worldnearstPosition, out tf);
    }
    public static CurvySplineSegment RoadPathTfToSegment(CurvySpline road, float tf) {
        return CurvySplineAdapter.TfToSegment(road, tf);
    }
    public static Vector3 RoadPathWorldPosition(CurvySpline road, float tf) {
        return CurvySplineAdapter.WorldPosition(road, tf);
    }
    public static Vector3 RoadPathWorldPosition(CurvySpline road, Vector3 localPosition) {
        return CurvySplineAdapter.WorldPosition(road, localPosition);
    }
    public static Vector3 RoadPathLocalPosition(CurvySpline road, Vector3 worldPosition) {
        return CurvySplineAdapter.LocalPosition(road, worldPosition);
    }
    public static Vector3 TfToUpward(CurvySpline road, float tf) {
        return CurvySplineAdapter.TfToUpward(road, tf);
    }
    public static Vector3 TfToForward(CurvySpline road, float tf) {
        return CurvySplineAdapter.TfToForward(road, tf);
    }
    public static Vector3 TfToRightward(CurvySpline road, float tf) {
        return CurvySplineAdapter.TfToRightward(road, tf);
    }
    #endregion

    #region Tools
    //If inside asset range?
    public static bool CheckInRange(BoxCollider area, Vector3 position, bool ignoreUp) {
        // Converts the position into the box's local space, so the collider's rotation and scale
        // are handled. It is then compared with center and size, which are local values. A null
        // box gives false.
        bool result = false;
        if (area != null) {
            Vector3 localPosition = area.transform.InverseTransformPoint(position);
            result = CheckInRange(localPosition, area.center, area.size, ignoreUp);
        }
        return result;
    }
    public static bool CheckInRange(Vector3 position, Vector3 centerOffset, Vector3 size, bool ignoreUp) {
        // ignoreUp lifts only the upper limit on the local y axis. Any height above the box then
        // counts as inside, while the lower limit still applies.
        return CheckInRange(position.x, centerOffset.x, size.x) && CheckInRange(position.y, centerOffset.y, size.y, ignoreUp) &&
            CheckInRange(position.z, centerOffset.z, size.z);
    }
    public static bool CheckInRange(float position, float centerOffset, float size, bool ignoreUpLimit = false, bool ignoreDownLimit = false) {
        // Bounds are inclusive. With center 0 and size 4, the values -2 and 2 are inside and 2.1
        // is outside. The absolute value lets a negative size behave like a positive one.
        if (!ignoreDownLimit && (position) < centerOffset && (position - centerOffset) < -Mathf.Abs(size / 2)) {
            return false;
        }
        if (!ignoreUpLimit && position > centerOffset && (position - centerOffset) > Mathf.Abs(size / 2)) {
            return false;
        }
        return true;
    }
    #endregion

    #region Draw
    /// <summary>
    /// Draw Navigation Path Items
    /// </summary>
    public static void DrawNavigationPathItems(List<Vector3> positionList, Transform itemParent, ref List<GameObject> items,
        GameObject itemPrefab, float lengthUnit, bool straightItemFlag) {
        // Reuses pooled items by index. It places one item per position, or, when straightItemFlag
        // is set, one per segment, stretched along z towards the next point. Example: a 6-unit
        // segment with lengthUnit 2 and a prefab z scale of 1 gives a z scale of 3. Items left
        // over afterwards are hidden.
        Vector3 forward = Vector3.zero;
        Vector3 lossyScale = Vector3.zero;
        GameObject item = null;
        for (int i = 0; i < positionList.Count; i++) {
            if (straightItemFlag && i == positionList.Count - 1) {
                continue;
            }
            item = null;
            // The pool grows one item per index in order, so the new item always lands at index i.
            if (items.Count <= i) {
                item = (GameObject)GameObject.Instantiate(itemPrefab);
                items.Add(item);
            }
            item = items[i];
            // Pool entries that Unity destroyed compare as null and are replaced at the same
            // index.
            if (item == null) {
                item = (GameObject)GameObject.Instantiate(itemPrefab);
                items[i] = item;
            }
            if (!item.gameObject.activeSelf) {
                item.gameObject.SetActive(true);
            }
            if (item.transform.parent != itemParent) {
                // The second argument true keeps the world position while reparenting. The
                // position is then set explicitly anyway.
                item.transform.SetParent(itemParent, true);
            }
            item.transform.position = positionList[i];
            if (straightItemFlag) {
                forward = positionList[i + 1] - positionList[i];
                item.transform.forward = forward.normalized;
                lossyScale = itemPrefab.transform.localScale;
                lossyScale.z *= forward.magnitude / lengthUnit;
                item.transform.localScale = lossyScale;
            } else {
                item.transform.localScale = itemPrefab.transform.localScale;
            }
        }
        ClampNavigationPathWorldItems(positionList.Count, ref items, straightItemFlag, false);
    }

    public static void DrawNavigationPathItems(List<Vector3> positionList, MiniMap map, bool useMapScale, ref List<Image> items, GameObject itemPrefab, float lengthUnit, bool straightItemFlag) {
        Vector2 normalMapPosition = Vector2.zero;
        RectTransform itemParent = map.NavigationItemParent();
        Vector3 forward = Vector3.zero;
        Vector3 lossyScale = Vector3.zero;
        Image item = null;
        // Same pooling as the world version, but positions are converted with WorldToMapPosition
        // and segments stretch along the item's y axis. useMapScale multiplies the whole scale by
        // map.scale; otherwise only the length is multiplied.
        for (int i = 0; i < positionList.Count; i++) {
            if (straightItemFlag && i == positionList.Count - 1) {
                continue;
            }
            item = null;
            if (items.Count <= i) {
                item = ((GameObject)GameObject.Instantiate(itemPrefab)).GetComponent<Image>();
                items.Add(item);
            }
            item = items[i];
            if (item == null) {
                item = ((GameObject)GameObject.Instantiate(itemPrefab)).GetComponent<Image>();
                items[i] = item;
            }
            if (!item.gameObject.activeSelf) {
                item.gameObject.SetActive(true);
            }
            if (item.transform.parent != itemParent) {
                item.transform.SetParent(itemParent, true);
            }
            item.rectTransform.anchoredPosition3D = (Vector3)map.WorldToMapPosition(ref normalMapPosition, positionList[i]);
            if (straightItemFlag) {
                forward = positionList[i + 1] - positionList[i];
                map.WorldForwardToMapUp(item.transform, forward);
                lossyScale = itemPrefab.transform.localScale;
                // Example: a 10-unit segment with lengthUnit 5, a prefab y scale of 1 and
                // map.scale 0.5 gives a y scale of 1 either way. With useMapScale, x and z are
                // also halved.
                lossyScale.y *= (forward.magnitude / lengthUnit);
                if (useMapScale) {
                    lossyScale *= map.scale;
                } else { lossyScale.y *= map.scale; }
                item.transform.localScale = lossyScale;
            } else {
                item.transform.localScale = itemPrefab.transform.localScale * (!useMapScale ? 1 : map.scale);
            }
        }
        ClampNavigationPathItems<Image>(positionList.Count, ref items, straightItemFlag, false);
    }

    public static void ClampNavigationPathWorldItems(int positionCount, ref List<GameObject> items, bool straightItemFlag, bool destroyFlag = false) {
        // In straight mode the last position has no item, so hiding starts one index earlier.
        int startIndex = !straightItemFlag ? positionCount : positionCount - 1;
        startIndex = startIndex < 0 ? 0 : startIndex;
        if (startIndex >= items.Count) {
            return;
        }
        // From startIndex onwards, items are hidden, or destroyed and removed when destroyFlag is
        // set. Null entries are removed in both modes, and the i-- rechecks the shifted entry.
        for (int i = startIndex; i < items.Count; i++) {
            if (items[i] != null) {
                if (destroyFlag) {
                    GameObject.Destroy(items[i].gameObject);
                    items.RemoveAt(i);
                    i--;
                } else if (items[i].gameObject.activeSelf) {
                    items[i].gameObject.SetActive(false);
                }
            } else {
                items.RemoveAt(i);
                i--;
            }
        }
    }
    public static void ClampNavigationPathItems<T>(int positionCount, ref List<T> items, bool straightItemFlag, bool destroyFlag = false) where T : Component {
        // Same range as the world version, but null entries are left in the list instead of being
        // removed.
        int startIndex = straightItemFlag ? positionCount - 1 : positionCount;
        startIndex = startIndex < 0 ? 0 : startIndex;
        if (startIndex >= items.Count) {
            return;
        }
        for (int i = startIndex; i < items.Count; i++) {
            if (items[i] != null) {
                if (destroyFlag) {
                    var item = items[i];
                    GameObject.Destroy(item.gameObject);
                    items.RemoveAt(i);
                    i--;
                } else {
                    var item = items[i];
                    if (item.gameObject.activeSelf) {
                        item = items[i];
                        item.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
    #endregion

    void OnLevelWasLoaded(int level) {
        // string.Contains is case-sensitive. Any loaded scene whose name lacks "ingame" drops
        // every navigation reference; ClearNavigationPath is not called on them.
        if (Application.loadedLevelName.Contains("ingame") == false && targetNavigationList != null) {
            targetNavigationList.Clear();
        }
    }
    private static int CompareSpecialRanges<T>(T a, T b) where T : TrafficNavigationSpecialAreaRange {
        // Orders by height only, returning -1, 0 or 1 from the sign of the y difference. A
        // List.Sort with this comparer puts lower objects first.
        return Math.Sign(a.transform.position.y - b.transform.position.y);
    }

}
