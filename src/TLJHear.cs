using UnityEngine;

public class TLJHear : MonoBehaviour
{
    // Use this for initialization
    private float nowangel;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Eases toward ten times the horizontal input at 50 degrees per second, so full input
        // gives a 10 degree turn reached in 0.2 seconds.
        nowangel = Mathf.MoveTowards(nowangel, UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal") * 10, 50 * Time.deltaTime);
        transform.localEulerAngles = new Vector3(-90, nowangel, 0);
    }
}
