/*
 * Describes a road piece that takes an entry direction, picks one of its allowed exits at random
 * and rotates itself to match. It also caches its child renderers for bulk show or hide and
 * static-batches itself shortly after Awake.
 */
using UnityEngine;
[System.Serializable]
public class MapData
{
	public Vector2 inMap;
	public float[] outRotate;
	public Vector2[] outMap;
}
public class Map : MonoBehaviour {
	public bool easy;
	public bool medium;
	public bool hard;
	Renderer[] list;
	public MapData[] mapDatas;
	public bool is90=false;
	public Vector2 outMapVec;
	// Use this for initialization
	void Awake () {
		list = transform.GetComponentsInChildren<Renderer> ();
		// Batching is delayed by 0.1 seconds rather than run during Awake.
		Invoke("BatchObj",0.1f);
	}
	
	void Start () {
	}
	void BatchObj()
	{
		StaticBatchingUtility.Combine (gameObject);
	}
	void SetDisVisibal()
	{
		for (int i = 0; i < list.Length; i++) {
			list [i].enabled=false;
		}
	}
	public void ChooseRotateRandom(Vector2 mapVec)
	{
		if (!is90) {
			// Exit data comes from a loaded prefab's Map component, chosen by is90, not from this
			// object's own mapDatas.
			mapDatas=Resources.Load<GameObject> ("RoadMapData/0Road").GetComponent<Map> ().mapDatas;
				}else{
			mapDatas=Resources.Load<GameObject> ("RoadMapData/90Road").GetComponent<Map> ().mapDatas;

		}
		for (int i = 0; i < mapDatas.Length; i++) {
			// Only the first entry matching mapVec is used. With no match, rotation and outMapVec
			// stay unchanged.
			if (mapDatas[i].inMap==mapVec)
			{
				int random=Random.Range(0,mapDatas[i].outMap.Length);
				transform.eulerAngles=new Vector3(0,mapDatas[i].outRotate[random],0);
				outMapVec=mapDatas[i].outMap[random];
				return;
			}
		}
	}
	void SetVisibal()
	{
		for (int i = 0; i < list.Length; i++) {
			list [i].enabled=true;
		}
	}
}
