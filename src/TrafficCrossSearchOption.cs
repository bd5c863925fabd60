/// <summary>
/// NearCross searches only the crosses found near a point last time; AllCross searches every cross.
/// </summary>
public enum TrafficCrossSearchOption {
	NearCross,
	AllCross
}
