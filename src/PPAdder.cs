using UnityEngine;

/// <summary>
/// The player's lives, UserData.gamePP, also written to PlayerPrefs "playerLife" for the life bar.
/// They come back up to maxPP; bought lives may go above it.
/// </summary>
public class PPAdder : TimedAdder<PPAdder>
{
	public float nowLifeWaitTime { get { return remainTime; } }

	public override int count
	{
		get { return Main.Sington().GetUserData().gamePP; }
		set
		{
			Main.Sington().GetUserData().gamePP = value;
			PlayerPrefs.SetInt("playerLife", value);
		}
	}

	protected override int maxCount { get { return Main.Sington().GetUserData().maxPP; } }
	protected override string saveKey { get { return "PP"; } }

	protected override void Awake()
	{
		base.Awake();
		PlayerPrefs.SetInt("playerLife", count);
	}

	public void AddPlayerLife(int number)
	{
		count += number;
	}
}
