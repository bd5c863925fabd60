/// <summary>
/// The level pages' selector: a LevelListMaker lays the pages out, and LevelSelect sets maxPage
/// from the level count, so the children of content are not counted.
/// </summary>
public class SelectType1 : PageSelect {
	protected override void Start () {
	}
}
