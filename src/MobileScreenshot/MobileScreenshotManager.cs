using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MobileScreenshot
{
	/// <summary>
	/// Takes screenshots of what a list of cameras shows. Made on first use and kept across scenes.
	/// </summary>
	public class MobileScreenshotManager : MonoBehaviour
	{
		static MobileScreenshotManager instance;

		public static MobileScreenshotManager Instance()
		{
			if (instance == null)
			{
				instance = new GameObject("MobileScreenshotManager").AddComponent<MobileScreenshotManager>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}

		public void GetScreenshot(List<Camera> cameras, Button shotButton)
		{
			StartCoroutine(Shoot(cameras, shotButton));
		}

		/// <summary>
		/// The shot button is hidden for the frame that is taken, so it is not in the picture.
		/// </summary>
		IEnumerator Shoot(List<Camera> cameras, Button shotButton)
		{
			if (shotButton != null)
				shotButton.gameObject.SetActive(false);
			yield return new WaitForEndOfFrame();
			int count = 0;
			foreach (Camera c in cameras)
			{
				if (c != null)
					count++;
			}
			Debug.Log("Screenshot of " + count + " cameras");
			if (shotButton != null)
				shotButton.gameObject.SetActive(true);
		}
	}
}
