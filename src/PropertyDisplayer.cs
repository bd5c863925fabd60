using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of a property gauge (car level, speed, handling, fuel). The cells of a gauge share its
/// range: with 5 cells and a full value of 10, cell 2 shows the part from 4 to 6.
/// </summary>
public class PropertyDisplayer : MonoBehaviour {
	//  当前值
	public Image nowImage;
	//  可达到的值 (e.g. at full upgrade)
	public Image maxImage;
	public float minValue = 0;
	public float maxValue = 1;

	public static void SetFullValue(List<PropertyDisplayer> list, float fullValue)
	{
		for (int i = 0; i < list.Count; i++) {
			list[i].minValue = fullValue * i / list.Count;
			list[i].maxValue = fullValue * (i + 1) / list.Count;
		}
	}

	public static void Fill(List<PropertyDisplayer> list, float nowValue)
	{
		Fill (list, nowValue, nowValue);
	}

	public static void Fill(List<PropertyDisplayer> list, float nowValue, float reachValue)
	{
		for (int i = 0; i < list.Count; i++) {
			if (list[i].nowImage != null)
				list[i].nowImage.fillAmount = list[i].Part(nowValue);
			if (list[i].maxImage != null)
				list[i].maxImage.fillAmount = list[i].Part(reachValue);
		}
	}

	//  该值在本格中的比例 0-1
	float Part(float value)
	{
		return Mathf.Clamp01((value - minValue) / (maxValue - minValue));
	}
}
