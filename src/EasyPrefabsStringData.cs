/// <summary>
/// One saved field of an EasyPrefabExData: its name, type full name and value as text.
/// </summary>
[System.Serializable]
public class EasyPrefabsStringData {
	public string Name;
	public string type;
	public string value;
}
