using UnityEngine;

/// <summary>
/// The map's traffic system, switched on by SceneItem. While canUse is set it keeps the last pose
/// at which the player's bus stood upright (checked every recordInterval seconds), the pose that
/// CarParkGameRule.OnResetPosition puts the bus back to.
/// </summary>
public class EasyTrafficSystem : MonoBehaviour
{
	public bool canUse = false;
	public Vector3 oldCarPosition;
	public Vector3 oldCarAngle;
	public float recordInterval = 1f;
	float recordTime;

	void Update()
	{
		if (!canUse || CarParkGameRule.single == null || CarParkGameRule.single.userCar == null)
		{
			return;
		}
		recordTime -= Time.deltaTime;
		Transform car = CarParkGameRule.single.userCar.transform;
		if (recordTime <= 0 && car.up.y > 0.7f)
		{
			recordTime = recordInterval;
			oldCarPosition = car.position;
			oldCarAngle = new Vector3(0, car.eulerAngles.y, 0);
		}
	}
}
