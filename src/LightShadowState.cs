/*
 * Cycles through a set of shadow buttons, showing only the current one, and casts the index to the
 * light's LightShadows mode.
 */
using UnityEngine;

public class LightShadowState : MonoBehaviour {
	public Light targetLight;
	public int currentIndex;
	public GameObject[] shadowbuttons;
	// Use this for initialization
	void Start () {
		SetState (currentIndex);
	}
	public void NextState()
	{
		SetState (currentIndex + 1);
		if (targetLight!=null) {
			targetLight.shadows=(LightShadows)currentIndex;
		}
	}
	public void SetState(int index)
	{
		if (shadowbuttons.Length > 0)
		{
			// The modulo wraps the index, so with three buttons, state 2 plus one becomes 0. An
			// empty array leaves currentIndex unchanged.
			currentIndex = index%shadowbuttons.Length;

			for (int i = 0; i < shadowbuttons.Length; i++)
			{
				if (shadowbuttons[i]!=null) {
					shadowbuttons[i].SetActive(i == currentIndex);
				}
			}
		}
	}

}
