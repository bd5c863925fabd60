using System.Collections.Generic;
using UnityEngine;
using FluffyUnderware.Curvy;

public partial class TrafficNavigation {
	/// <summary>
	/// Fills inRangeList with the ranges holding the position, lowest first, and returns the highest,
	/// the one nearest below the position.
	/// </summary>
	public static T CheckSpeicalAreaRange<T>(List<T> allAreaList, Vector3 position, ref List<T> inRangeList) where T : TrafficNavigationSpecialAreaRange {
		inRangeList.Clear();
		for (int i = 0; i < allAreaList.Count; i++) {
			if (allAreaList[i] != null && allAreaList[i].InRange(position)) {
				inRangeList.Add(allAreaList[i]);
			}
		}
		if (inRangeList.Count == 0) {
			return null;
		}
		inRangeList.Sort(CompareSpecialRanges<T>);
		return inRangeList[inRangeList.Count - 1];
	}

	/// <summary>
	/// Fills crossPathList, row source and column target by crossIndex, with the shortest road path
	/// between every pair of crosses. Without supportInverse only roads in their own direction are used.
	/// Needs Step2 first.
	/// </summary>
	[ContextMenu("Step3 CaculateCrossPathList")]
	public void CaculateCrossPathList() {
		crossPathDictionary.Clear();
		crossPathList.Clear();
		int count = crossList.Count;
		float[] distances = new float[count];
		int[] previous = new int[count];
		int[] depths = new int[count];
		List<TrafficCross> backPath = new List<TrafficCross>();
		int maxCount = 0;
		for (int source = 0; source < count; source++) {
			SearchCrossPaths(source, distances, previous, depths);
			for (int target = 0; target < count; target++) {
				// With supportInverse a path and its reverse are the same roads, so each pair is added once.
				if ((supportInverse && target < source) || distances[target] == float.MaxValue) {
					continue;
				}
				// Walking back from the target gives the path from target to source; it is reversed when added.
				backPath.Clear();
				for (int i = target; i != -1; i = previous[i]) {
					backPath.Add(crossList[i]);
				}
				TrafficCrossPath path = AddCrossPath(backPath, 0, backPath.Count, true);
				if (supportInverse && target != source) {
					AddInverseCrossPath(path);
				}
				maxCount = Mathf.Max(maxCount, backPath.Count);
			}
		}
		for (int i = 0; i < count; i++) {
			for (int j = 0; j < count; j++) {
				crossPathList.Add(GetDictionaryCrossPath(crossList[i], crossList[j]));
			}
		}
		maxTrafficCrossCountHistory = maxCount;
	}

	// Dijkstra over the crosses by road length; maxCrossPathDepth > 0 caps the crosses in a path.
	private void SearchCrossPaths(int source, float[] distances, int[] previous, int[] depths) {
		int count = crossList.Count;
		bool[] done = new bool[count];
		for (int i = 0; i < count; i++) {
			distances[i] = float.MaxValue;
			previous[i] = -1;
		}
		distances[source] = 0;
		depths[source] = 1;
		while (true) {
			int current = -1;
			for (int i = 0; i < count; i++) {
				if (!done[i] && distances[i] < float.MaxValue && (current == -1 || distances[i] < distances[current])) {
					current = i;
				}
			}
			if (current == -1) {
				return;
			}
			done[current] = true;
			if (maxCrossPathDepth > 0 && depths[current] >= maxCrossPathDepth) {
				continue;
			}
			TrafficCross cross = crossList[current];
			List<TrafficCross> nextList = supportInverse ? cross.ConnectedCross() : cross.nextCrossList;
			for (int i = 0; i < nextList.Count; i++) {
				TrafficCross next = nextList[i];
				int index = next == null ? -1 : next.crossIndex;
				if (index < 0 || index >= count || crossList[index] != next || done[index]) {
					continue;
				}
				float distance = distances[current] + GetCrossDistance(cross, next);
				if (distance < distances[index]) {
					distances[index] = distance;
					previous[index] = current;
					depths[index] = depths[current] + 1;
				}
			}
		}
	}

	private float GetCrossDistance(TrafficCross from, TrafficCross to) {
		List<CurvySpline> roads = from.ConnectedRoads(to, true);
		if (supportInverse) {
			roads.AddRange(from.ConnectedRoads(to, false));
		}
		float length = float.MaxValue;
		for (int i = 0; i < roads.Count; i++) {
			length = Mathf.Min(length, roads[i].Length);
		}
		if (length == float.MaxValue) {
			Vector3 offset = to.transform.position - from.transform.position;
			offset.y = 0;
			length = offset.magnitude;
		}
		return length;
	}
}
