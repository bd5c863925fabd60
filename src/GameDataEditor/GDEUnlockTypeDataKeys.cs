namespace GameDataEditor
{
	/// <summary>The keys of the UnlockType records.</summary>
	public enum GDEUnlockTypeDataKeys
	{
		Null,
		Coin,
		WatchAd,
		Dollar,
		Gift
	}
}
