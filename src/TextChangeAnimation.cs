using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the number in this object's Text up or down to a new value over changeTime seconds of
/// real time, so it also runs while the game is paused.
/// </summary>
public class TextChangeAnimation : MonoBehaviour
{
	public float changeTime = 0.5f;
	Text text;
	float fromNum;
	int toNum;
	float passTime;

	void Awake()
	{
		text = GetComponent<Text>();
		passTime = changeTime;
	}

	public void ChangeNum(int num)
	{
		float.TryParse(text.text, out fromNum);
		toNum = num;
		passTime = 0;
	}

	void Update()
	{
		if (passTime >= changeTime)
			return;
		passTime += Time.unscaledDeltaTime;
		text.text = Mathf.RoundToInt(Mathf.Lerp(fromNum, toNum, passTime / changeTime)).ToString();
	}
}
