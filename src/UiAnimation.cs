using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flip-book animation of an Image: shows the sprites of spriteData one after another, frameTime
/// seconds each, from StartPlay (or from the start with playOnAwake), once or looping.
/// </summary>
public class UiAnimation : MonoBehaviour
{
	public Image shower;
	public UiAnimationSpriteData spriteData;
	public float frameTime = 0.1f;
	public bool loop = true;
	public bool playOnAwake = true;
	public bool setNativeSize;
	bool playing;
	float passTime;

	void Awake()
	{
		if (shower == null)
			shower = GetComponent<Image>();
		if (playOnAwake)
			StartPlay();
	}

	public void StartPlay()
	{
		playing = true;
		passTime = 0;
		ShowFrame(0);
	}

	void Update()
	{
		if (!playing || spriteData == null || spriteData.spriteList.Count == 0)
			return;
		passTime += Time.unscaledDeltaTime;
		int frame = (int)(passTime / frameTime);
		if (frame >= spriteData.spriteList.Count && !loop)
		{
			playing = false;
			frame = spriteData.spriteList.Count - 1;
		}
		ShowFrame(frame % spriteData.spriteList.Count);
	}

	void ShowFrame(int frame)
	{
		if (spriteData == null || spriteData.spriteList.Count == 0 || shower.sprite == spriteData.spriteList[frame])
			return;
		shower.sprite = spriteData.spriteList[frame];
		if (setNativeSize)
			shower.SetNativeSize();
	}
}
