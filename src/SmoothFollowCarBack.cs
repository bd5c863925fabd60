/*
 * Switches a SmoothFollow camera to a rear view named by cameraName when the target moves
 * backwards, and back when it moves forward. It listens for camera changes to remember the last
 * view other than the rear one. The rear view is used only while that last view is listed in
 * useCameraList.
 */
using UnityEngine;

public class SmoothFollowCarBack : MonoBehaviour {
	public SmoothFollow smoothFollowCamera;
	public string[] useCameraList;
	public string cameraName="CarBack";
	public Transform target;
	public string lastname;
	void Awake()
	{
		smoothFollowCamera=GetComponent<SmoothFollow>();
		smoothFollowCamera.OnChangeCamera+=OnCameraChange;
		// Init copies the camera's target after 0.1 seconds; until then, or until a camera change,
		// Update skips the speed checks.
		Invoke("Init",0.1f);
	}
	void Init()
	{
		target=smoothFollowCamera.target;
	}
	void OnCameraChange(Transform starget,SmoothFollowData nowsfdata)
	{
		if (nowsfdata.name!=cameraName)
		{
            lastname = nowsfdata.name;
		}
		target=starget;
	}
 
	bool IsCanUse()
	{
		for(int i=0;i<useCameraList.Length;i++)
		{
			if(useCameraList[i]==lastname)
			{
                
				return true;
			}
		}
         
		return false;
	}
	// Update is called once per frame
	void Update () {
		if(target)
		{
            Vector3 localSpeed = target.InverseTransformDirection(smoothFollowCamera.targetSpeed);
            // Speed is taken in the target's local space: moving 3 units per second backwards
            // gives z = -3, which is below -2 and triggers the rear view, while z above 5 returns
            // to lastname.
            if (localSpeed.z < -2 && smoothFollowCamera.nowFollowData.name != cameraName && IsCanUse())
            {
                smoothFollowCamera.ChangeCameraByName(cameraName, true);
            }
            if (target.InverseTransformDirection(smoothFollowCamera.targetSpeed).z > 5 && smoothFollowCamera.nowFollowData.name ==cameraName)
            {
                smoothFollowCamera.ChangeCameraByName(lastname,true);
            }

        }
        if (smoothFollowCamera.nowFollowData.name == cameraName && !IsCanUse())
        {
            smoothFollowCamera.ChangeCameraByName(lastname,true);
        }
    }
}
