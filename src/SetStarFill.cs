/*
 * Each frame sets this image's fill to the current star count divided by the maximum, both parsed
 * from text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetStarFill : MonoBehaviour {
    public Text maxValueText;
    public Text CurValueText;
    Image selfImage;

    float curValue;
    float maxValue;

	// Use this for initialization
	void Start () {
        selfImage = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
        curValue = float.TryParse(CurValueText.text,out curValue) ? curValue : 0;
        // An unparsable maximum falls back to GameConfiguration.NeedUnlockStar, and an unparsable
        // current value counts as 0.
        maxValue = float.TryParse(maxValueText.text, out maxValue) ? maxValue : GameConfiguration.NeedUnlockStar;
        selfImage.fillAmount = curValue / maxValue;
        
	}
}
