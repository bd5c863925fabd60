/*
 * Builds a road level from square tiles placed on a 130-unit grid. The CreatMap menu clears the
 * level and calls CreatOne until the easy, medium and hard quotas are spent, chaining each tile
 * from the previous tile's exit direction and recording its name, position and angle. It then adds
 * start and end tiles and sets BestTime. At runtime, when autoCreat is set, CreatLevel rebuilds
 * the same layout from those recorded lists. Start also applies the weather setting to
 * SceneChanger.
 */
using UnityEngine;
using System.Collections.Generic;
using EasyRoads3Dv3;

public class RoadMapCreator : MonoBehaviour {
	public bool autoCreat=true;
	public List<Vector2> mapIndex = new List<Vector2>();
	public GameObject[] maps;
	public int easyCount,mediumCount,hardCount;
	/// <summary>
	/// Working copies of the quotas. CreatOne uses these up, so the inspector counts stay unchanged
	/// between builds.
	/// </summary>
	int easyCountSave,mediumCountSave,hardCountSave;
	public GameObject startMap;
	public GameObject endMap;

	public List<Map> loadmap=new List<Map>();
	public int nowIndex;
	public Vector2 nowVec=Vector2.zero;
	public int roadNumber=10;

	public List<string> mapsName;
	public List<Vector3> mapsPosition;
	public List<Vector3> mapsAnlge;

	public Vector3 startMapPosition;
	public Vector3 endMapPosition;
	public Vector3 startMapAngle;
	public Vector3 endMapAngle;


	public float BestTime;
	public int weather;

	void Start() {
		if(autoCreat){
			CreatLevel();
		}
		// Weather 0 is normal, 1 is small snow and 2 is big snow. Any other value leaves the scene
		// as it is.
		if (weather == 0) {
			FindObjectOfType<SceneChanger> ().SetNormal ();
		} 
		if(weather==1){
			FindObjectOfType<SceneChanger> ().SetSmallSnow ();
		}
		if(weather==2){
			FindObjectOfType<SceneChanger> ().SetBigSnow ();
		}
	}

	[ContextMenu("保存关卡")]
	void SaveLevel(){
	}
	[ContextMenu("加载关卡")]
	void LoadLevel(){
		CreatLevel();
	}

	public void CreatLevel(){
		for(int i=0;i<mapsName.Count;i++){
			for(int j=0;j<maps.Length;j++){
				// mapsName, mapsPosition and mapsAnlge are matched by index. Every prefab whose
				// name matches gets instantiated.
				if(mapsName[i]==maps[j].name){
					var createMap=((GameObject)Instantiate(maps[j],mapsPosition[i],Quaternion.Euler(mapsAnlge[i])));
					createMap.transform.parent=transform;
				}
			}
		}
		GameObject newGameObject=((GameObject)Instantiate(startMap,startMapPosition,Quaternion.Euler(startMapAngle)));
		newGameObject.transform.parent=transform;
		newGameObject=((GameObject)Instantiate(endMap,endMapPosition,Quaternion.Euler(endMapAngle)));
		newGameObject.transform.parent=transform;
	}

	[ContextMenu("CreatMap")]
	void CrearWorld(){
		Clear ();
		easyCountSave=easyCount;
		mediumCountSave=mediumCount;
		hardCountSave=hardCount;
		// Caps the loop at 1000 attempts, because CreatOne can return without placing a tile when
		// it picks one whose quota is spent. Quotas that cannot be met end the loop here.
		int safeIndex=1000;
		while(easyCountSave>0||mediumCountSave>0||hardCountSave>0){
			CreatOne ();
			safeIndex--;
			if(safeIndex<=0){
				break;
			}
		}
		// The start tile sits at the origin and is inserted at the front of loadmap, so the last
		// element is still the last road tile. That tile decides where the end tile goes.
		Map first=((GameObject)Instantiate(startMap,new Vector3(0,0,0),Quaternion.Euler(0,0,0))).GetComponent<Map>();
		loadmap.Insert(0,first);
		first.transform.parent=transform;
		startMapPosition=first.transform.position;

		startMapAngle=first.transform.eulerAngles;
		// The end tile goes one step past the last tile along its exit. If the last tile is at
		// grid (2,3) with exit (1,0), the end tile goes to (3,3), which is world (390,0,390).
		nowVec+=loadmap[loadmap.Count-1].outMapVec;
		Map last=((GameObject)Instantiate(endMap,new Vector3(nowVec.x*130,0,nowVec.y*130),Quaternion.Euler(0,0,0))).GetComponent<Map>();
		// The rotation comes from the exit vector: x=1 gives 270, x=-1 gives 90, y=1 gives 180 and
		// y=-1 gives 0.
		if(loadmap[loadmap.Count-1].outMapVec.x==1){
			last.transform.localEulerAngles = new Vector3(0,270,0);
		}
		if(loadmap[loadmap.Count-1].outMapVec.x==-1){
			last.transform.localEulerAngles = new Vector3(0,90,0);
		}
		if(loadmap[loadmap.Count-1].outMapVec.y==1){
			last.transform.localEulerAngles = new Vector3(0,180,0);
		}
		if(loadmap[loadmap.Count-1].outMapVec.y==-1){
			last.transform.localEulerAngles = new Vector3(0,0,0);
		}
		loadmap.Add( last);
		last.transform.parent=transform;
		endMapPosition=last.transform.position;
		endMapAngle=last.transform.eulerAngles;
		// Allows 13 per road tile, so 10 tiles give a BestTime of 130.
		BestTime = mapsName.Count * 13;
	}

	void Clear(){
		nowIndex=0;
		nowVec=Vector2.zero;
		for(int i=0;i<loadmap.Count;i++){
			// DestroyImmediate is used because this runs from an editor menu outside play mode.
			if(loadmap[i]!=null)
				DestroyImmediate(loadmap[i].gameObject);
		}
		mapIndex.Clear();
		loadmap.Clear();
		mapsName.Clear();
		mapsPosition.Clear();
		mapsAnlge.Clear();
	}

	void CreatOne(){
		int mapIndex = Random.Range(0,maps.Length);
		// Each difficulty flag on the picked tile uses one unit of its matching quota. Reaching a
		// spent quota returns without placing a tile.
		if(maps[mapIndex].GetComponent<Map>().easy){
			if(easyCountSave>0){
				easyCountSave--;
			}else{
				return;
			}
		}
		if(maps[mapIndex].GetComponent<Map>().medium){
			if(mediumCountSave>0){
				mediumCountSave--;
			}else{
				return;
			}
		}
		if(maps[mapIndex].GetComponent<Map>().hard){
			if(hardCountSave>0){
				hardCountSave--;
			}else{
				return;
			}
		}

		Vector2 inNowMapvec;
		// The first tile is entered moving along +y. Every later tile is entered along the
		// previous tile's outMapVec, so nowVec walks the grid one cell per tile.
		if(nowIndex==0){
			inNowMapvec=new Vector2(0,1);
		}else{
			inNowMapvec = loadmap[loadmap.Count-1].outMapVec;
		}
		nowVec+=inNowMapvec;
		// Converts the grid cell to world space at 130 units per cell and passes the entry
		// direction to ChooseRotateRandom.
		Map newMap = ((GameObject)Instantiate(maps[mapIndex],new Vector3(nowVec.x*130,0,nowVec.y*130),Quaternion.Euler(0,0,0))).GetComponent<Map>();
		newMap.gameObject.name=maps[mapIndex].name;
		newMap.ChooseRotateRandom(inNowMapvec);
		newMap.transform.parent=transform;
		loadmap.Add(newMap);

		// this.mapIndex is the list field. The local mapIndex above is the prefab index.
		this.mapIndex.Add(nowVec);
		mapsName.Add(newMap.gameObject.name);
		mapsPosition.Add(newMap.transform.position);
		mapsAnlge.Add(newMap.transform.eulerAngles);

		nowIndex++;

	}

}
