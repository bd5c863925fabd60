using UnityEngine;

/// <summary>
/// The session's mission panel with the world map. Its map selector and map changer are pointed
/// at the map being driven, also while the panel is still hidden.
/// </summary>
public class MissionUiControl : MonoBehaviour
{
	public MapSelectCreater mapSelectCreater;
	public ChangeMiniMap mapChanger;

	public void InitMapSelectCreater()
	{
		string scene = Main.Sington().GetUserData().nowScene;
		if (mapSelectCreater != null)
		{
			mapSelectCreater.ChoosedScene(scene);
		}
		if (mapChanger != null)
		{
			// Map names are "scene" and a number, as ChangeMiniMap reads them.
			mapChanger.SetMap(int.Parse(scene.Remove(0, 5)));
		}
	}
}
