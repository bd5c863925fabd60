using UnityEngine;

/// <summary>
/// Camera move of the finish animation, referenced by FinishSchoolAnimationPoint.
/// </summary>
public class LPCameraTween : MonoBehaviour {
}
