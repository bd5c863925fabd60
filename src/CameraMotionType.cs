/// <summary>
/// Camera motion choice between two lerp modes, stored as 0 and 1.
/// </summary>
public enum CameraMotionType
{
    Axle3LerpMode = 0,
    AxleSingleLerpMode = 1,
}
