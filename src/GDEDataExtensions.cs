using System.Collections.Generic;
using System.Linq;
using GameDataEditor;

/// <summary>
/// Game-side helpers over GDEDataManager. A data class GDE&lt;Schema&gt;Data reads the records of that schema,
/// e.g. GDECarData the "Car" records; each read builds a fresh object from the data and the saved values.
/// </summary>
public static class GDEDataExtensions
{
	public static void InitGDEDataManager()
	{
		if (GDEDataManager.DataDictionary == null)
			GDEDataManager.Init("gde_data");
	}

	static string SchemaOf<T>()
	{
		string name = typeof(T).Name;
		return name.Substring(3, name.Length - 7);
	}

	public static List<string> GetKeysList<T>() where T : IGDEData
	{
		List<string> keys;
		InitGDEDataManager();
		GDEDataManager.GetAllDataKeysBySchema(SchemaOf<T>(), out keys);
		return keys;
	}

	public static List<T> GetDataList<T>() where T : IGDEData, new()
	{
		return GetKeysList<T>().Select(TryGetCustom<T>).ToList();
	}

	/// <summary>The record of that key, or null when the data has none.</summary>
	public static T TryGetCustom<T>(string key) where T : IGDEData, new()
	{
		T data;
		key.TryGetCustom(out data);
		return data;
	}

	public static bool TryGetCustom<T>(this string key, out T data) where T : IGDEData, new()
	{
		return GDEDataManager.DataDictionary.TryGetCustom(key, out data);
	}

	public static bool ExistKey(this string key)
	{
		return key != null && GDEDataManager.DataDictionary != null && GDEDataManager.DataDictionary.ContainsKey(key);
	}

	public static bool IsNullOrEmpty(this IGDEData data)
	{
		return data == null || string.IsNullOrEmpty(data.Key);
	}

	/// <summary>Index of the element with the same key, -1 when absent.</summary>
	public static int GetElementIndex<T>(this List<T> list, T item) where T : IGDEData
	{
		return item == null ? -1 : list.FindIndex(x => x != null && x.Key == item.Key);
	}
}
