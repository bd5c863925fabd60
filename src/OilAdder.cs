using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bus's fuel in units of UserData.MaxOil (a full tank at first), kept in PlayerPrefs "nowOil".
/// </summary>
public class OilAdder : TimedAdder<OilAdder>
{
	/// <summary>
	/// PlayerPrefs key set to 1 once fuel was bought with real money.
	/// </summary>
	public string realMoneyBuy_Oil = "RealMoneyBuyOil";

	public float remainAddoilTime { get { return remainTime; } }

	public override int count
	{
		get { return PlayerPrefs.GetInt("nowOil", maxCount); }
		set { PlayerPrefs.SetInt("nowOil", value); }
	}

	protected override int maxCount { get { return Main.Sington().GetUserData().MaxOil; } }
	protected override string saveKey { get { return "Oil"; } }

	public float OilPesent()
	{
		return count * 100f / maxCount;
	}

	public void SetTime(Text text, float time)
	{
		SpecialOfferTime.SetTime(text, time);
	}
}
