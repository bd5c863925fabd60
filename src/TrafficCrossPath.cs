using System;
using System.Collections.Generic;

/// <summary>
/// A chain of crosses from startCross to endCross. Both ends are read from the path, which may be
/// reversed after the object is made.
/// </summary>
[Serializable]
public class TrafficCrossPath {
	public List<TrafficCross> path = new List<TrafficCross>();
	private float length = -1;

	public TrafficCrossPath() {
	}
	public TrafficCrossPath(List<TrafficCross> path) {
		this.path = path;
	}

	public TrafficCross startCross {
		get { return path.Count > 0 ? path[0] : null; }
	}
	public TrafficCross endCross {
		get { return path.Count > 0 ? path[path.Count - 1] : null; }
	}

	public float GetCrossPathLength(bool recaculate) {
		if (recaculate || length < 0) {
			length = TrafficNavigation.GetPathLenght(path);
		}
		return length;
	}
}
