/*
 * Parking check for one bay. The car counts as parked when its collider is inside the center
 * trigger and none of the four side triggers, its horizontal speed is below 0.1, and, when needDir
 * is set, it faces within 45 degrees of the bay's forward. Holding that state for completeTime
 * seconds fills a spawned progress bar. It then sets succeed once, sends ParkOK with the car
 * object, and posts the configured notification.
 */
using UnityEngine;

public class ParkArea : MonoBehaviour
{
    public ParkTriger[] Sides;
    public ParkTriger center;

    public float angle;
    public float time;
    public float progress;
    public bool succeed;
    public float completeTime = 2;
    public GameObject parkinfo;
    public bool needDir;
    public string ParkCompleteSendMessge = "ParkComplete";
    float targetSpeed;
    public GameObject directionTip;
    // Use this for initialization
    void Start()
    {
        SetDirectionTipState(needDir);
    }

    void SetDirectionTipState(bool directionFlag)
    {
        if (directionTip != null)
        {
            directionTip.SetActive(directionFlag);
        }
    }

    public void SendParkOK()
    {
        SetDirectionTipState(false);
        gameObject.SendMessage("ParkOK", center.target.gameObject, SendMessageOptions.DontRequireReceiver);
    }

    public ParkInfo bar;

    // Update is called once per frame
    void Update()
    {
        if (succeed)
        {
            return;
        }
        if (center.hitCount > 0 && !succeed)
        {
            // Velocity is read from the rigidbody on the parent of the collider the center trigger
            // last saw. The y component is dropped so vertical motion does not count.
            Vector3 speed = center.target.parent.GetComponent<Rigidbody>().velocity;
            speed.y = 0;
            targetSpeed = speed.magnitude;
            if (Sides[0].hitCount == 0 && Sides[1].hitCount == 0 && Sides[2].hitCount == 0 && Sides[3].hitCount == 0 && center.hitCount > 0 && targetSpeed < 0.1f)
            {
                if (needDir)
                {
                    // A bad angle returns before time changes, so it pauses the timer rather than
                    // resetting it.
                    angle = Vector3.Angle(transform.forward, center.target.forward);
                    if (angle > 45)
                    {
                        return;
                    }
                }
                if (!bar)
                {
                    bar = (Instantiate(parkinfo) as GameObject).GetComponent<ParkInfo>();
                }
                // Example: completeTime 2 at 60 fps takes 120 frames. A side hit or a speed of 0.1
                // or more resets time to 0 in the else branch.
                time += Time.deltaTime;
                if (time >= completeTime)
                {
                    time = completeTime;
                    succeed = true;
                    if (bar)
                    {
                        Destroy(bar.gameObject);
                    }
                    SendParkOK();
                    if (!string.IsNullOrEmpty(ParkCompleteSendMessge))
                    {
                        NotificationCenter.DefaultCenter.PostNotification(this, ParkCompleteSendMessge);
                    }
                }
                // progress is recomputed only after this call, so the bar shows the previous
                // frame's value.
                bar.SetBar(progress);
            }
            else
            {
                time = 0;
            }
            progress = time / completeTime;
        }
        else
        {
            if (bar)
            {
                Destroy(bar.gameObject);
            }
        }
    }

}
