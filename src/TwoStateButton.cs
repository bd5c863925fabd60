using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button shown normal or selected by swapping its image's sprite; buttonName says what it
/// selects (the in-game camera buttons carry the camera view's name).
/// </summary>
public class TwoStateButton : MonoBehaviour
{
	public string buttonName;
	public Image image;
	public Sprite normalSprite;
	public Sprite selectSprite;
	public bool choosed;

	public void ChangeToNormal()
	{
		SetState(false);
	}

	public void ChangeToSelect()
	{
		SetState(true);
	}

	void SetState(bool flag)
	{
		choosed = flag;
		if (image != null)
			image.sprite = flag ? selectSprite : normalSprite;
	}
}
