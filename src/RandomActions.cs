using UnityEngine;

/// <summary>
/// Base of the flying gift (FlyRewards); FlyRewardControl drives it.
/// </summary>
public class RandomActions : MonoBehaviour
{
}
