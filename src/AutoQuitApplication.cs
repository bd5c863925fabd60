/*
 * Counts delayTime down by each frame's duration, and once it reaches zero or below asks the
 * application to quit.
 */
using UnityEngine;

public class AutoQuitApplication : MonoBehaviour {

	public float delayTime = 1f; 
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (delayTime > 0) {
			delayTime -= Time.deltaTime;				
		} else if (delayTime <= 0) {
			// Runs on every frame after the delay has run out, so Quit keeps being requested until
			// the app closes.
			QuitGames ();
		}
	}
	[ContextMenu("QuitGames")]
	public void QuitGames()
	{
		Application.Quit ();
	}
}
