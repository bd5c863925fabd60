/*
 * Captures a hierarchy of nested EasyPrefabNode children as a flat, depth-tagged list and rebuilds
 * it by instantiating prefabs. GetNowData walks child transforms into tree nodes, and
 * TreeDataToUseData flattens them depth-first into nodeList. LoadAsset, or its coroutine form,
 * destroys existing node children, instantiates each entry under the last object seen one level
 * up, restores extra data, and then hands saved point data to EasyPrefabPoint components.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One flattened entry. Depth 0 means a direct child of this node, and each deeper level is
/// parented under the most recent entry one level up.
/// </summary>
[System.Serializable]
public class EasyPrefabNodeData{
	public string name;
	public Vector3 position;
	public Vector3 angle;
	public Vector3 scale;
	public int depth;
	public GameObject prefab;
	public List<EasyPrefabsStringData> exData;
	//supportData
	public bool isFirsrOfChild;
	public GameObject instance;
	public List<EasyPrefabPointData> pointDataList=new List<EasyPrefabPointData>();
}
public class EasyPrefabNodeDataTree{
	public string name;
	public Vector3 position;
	public Vector3 angle;
	public Vector3 scale;
	public GameObject prefab;
	public List<EasyPrefabsStringData> exData;
	public List<EasyPrefabNodeDataTree> list=new List<EasyPrefabNodeDataTree>();
	public GameObject instance;
}

public class EasyPrefabNode : MonoBehaviour {
	public bool CreatBySelf;
	public bool AutoCreat;
	/// <summary>
	/// A helper transform shared by every node's coroutine load to compute world placement; it is
	/// detached after each load.
	/// </summary>
	public static Transform assetTargetPivot;
	public string assetName=string.Empty;
	public string tag1=string.Empty;
	public string tag2=string.Empty;
	public string tag3=string.Empty;
	public List<EasyPrefabNodeData> nodeList=new List<EasyPrefabNodeData>();
	void Start(){
		if(AutoCreat){
			LoadAssetWithtAsync();
		}
	}

	public void LoadAssetWithtAsync(System.Action callback=null){
		StartCoroutine (AsyncLoadAsset (callback));
	}

	/// <summary>
	/// The pose is computed by moving the shared pivot under the parent, and the instance is then
	/// created directly at the pivot's world position and rotation. The yield delays the callback
	/// by one frame.
	/// </summary>
	IEnumerator AsyncLoadAsset(System.Action callback){
		CleanNodes();
		// _transforms[d] is the parent for depth-d entries: slot 0 is this node, and each new
		// instance fills slot d+1. For example, depths 0,1,1,0 put both depth-1 entries under the
		// first object and the last entry under this node. A depth that skips a level indexes past
		// the list.
		List<Transform> _transforms=new List<Transform> ();
		_transforms.Add (transform);
		int nowdepth=0;
		for (int i = 0; i < nodeList.Count; i++) {
			if (nodeList[i].prefab==null){
				Debug.LogError("Prafab :"+nodeList[i].name+" is null");
			}else{
				nowdepth=nodeList[i].depth;				               
				GameObject _obj=null;		
				if(assetTargetPivot==null){
					assetTargetPivot=new GameObject(typeof(EasyPrefabNode).ToString()+"_LoadAssetPivot").transform;
				}

				assetTargetPivot.transform.parent=_transforms[nowdepth];
				assetTargetPivot.transform.localPosition=nodeList[i].position;
				assetTargetPivot.transform.localEulerAngles=nodeList[i].angle;
				assetTargetPivot.transform.localScale=nodeList[i].scale;	

				_obj=(GameObject)Instantiate(nodeList[i].prefab,assetTargetPivot.position,assetTargetPivot.rotation) ;	
				_obj.transform.parent=_transforms[nowdepth];
				// Scale is copied after parenting, because Instantiate took only position and
				// rotation.
				_obj.transform.localScale=assetTargetPivot.localScale;

				nodeList[i].instance=_obj;	                                   
				EasyPrefabExData targetExData=_obj.GetComponent<EasyPrefabExData>();				           
				if(targetExData!=null){
						targetExData.SetExData(nodeList[i].exData);				             
				}
				if(_transforms.Count<=nowdepth+1){
					_transforms.Add(_obj.transform);
				}else{
					_transforms[nowdepth+1]=_obj.transform;
				}
			}
		}
		SetEasyPrefabPointData ();
		if(assetTargetPivot!=null)
			assetTargetPivot.parent=null;
		yield return 0;
		if(callback!=null)
			callback();
	}
	/// <summary>
	/// Synchronous variant: it instantiates first, then sets local position, angles and scale after
	/// parenting.
	/// </summary>
	public void LoadAsset(){
		CleanNodes();
		List<Transform> _transforms=new List<Transform> ();
		_transforms.Add (transform);
		int nowdepth=0;
		for (int i = 0; i < nodeList.Count; i++) {
			if (nodeList[i].prefab==null){
				Debug.LogError("Prafab :"+nodeList[i].name+" is null");
			}else{
				nowdepth=nodeList[i].depth;				               
				GameObject _obj=(GameObject)Instantiate(nodeList[i].prefab) ;	                                   
				nodeList[i].instance=_obj;	                                   
				_obj.transform.SetParent(_transforms[nowdepth]);
				_obj.transform.localPosition=nodeList[i].position;
				_obj.transform.localEulerAngles=nodeList[i].angle;
				_obj.transform.localScale=nodeList[i].scale;
				//Get Ex Data
				if(_obj.GetComponent<EasyPrefabExData>()!=null){
					_obj.GetComponent<EasyPrefabExData>().SetExData(nodeList[i].exData);				             
				}
				if(_transforms.Count<=nowdepth+1){
					_transforms.Add(_obj.transform);
				}else{
					_transforms[nowdepth+1]=_obj.transform;
				}
			}
		}
		SetEasyPrefabPointData ();
		if(assetTargetPivot!=null)
			assetTargetPivot.parent=null;
	}

	[ContextMenu("GetNowData")]
	public void GetNowData(){
		List<EasyPrefabNodeDataTree> nodeTreeDataList=new List<EasyPrefabNodeDataTree> ();
		// Only direct children with EasyPrefabNode are recorded, and one marked CreatBySelf keeps
		// its own descendants out of the data.
		for (int i = 0; i < transform.childCount; i++) {
			EasyPrefabNodeDataTree nodeData=new EasyPrefabNodeDataTree();
			Transform obj=transform.GetChild(i);
			if(obj.GetComponent<EasyPrefabNode>()!=null){
				nodeData.instance=obj.gameObject;
				nodeData.name=obj.GetComponent<EasyPrefabNode>().assetName;
				nodeData.position=obj.localPosition;
				nodeData.angle=obj.localEulerAngles;
				nodeData.scale=obj.localScale;
				//Write Ex Data
				if(obj.GetComponent<EasyPrefabExData>()!=null){
					obj.GetComponent<EasyPrefabExData>().GetExData();			             
					nodeData.exData=obj.GetComponent<EasyPrefabExData>().dataList;
				}

				if(!obj.GetComponent<EasyPrefabNode>().CreatBySelf){
					ReadFromTransfrom(obj,nodeData);
				}
					nodeTreeDataList.Add(nodeData);

			}
		}
		// nodeList is rebuilt from scratch, because TreeDataToUseData only appends.
		nodeList=new List<EasyPrefabNodeData>() ;
		TreeDataToUseData (nodeTreeDataList, 0);
	}	

	/// <summary>
	/// Must run after instances exist: it pushes each entry's saved point data into that instance's
	/// EasyPrefabPoint and applies it.
	/// </summary>
	void SetEasyPrefabPointData(){
		for(int i=0;i<nodeList.Count;i++){
			if(nodeList[i].pointDataList.Count>0){
				EasyPrefabPoint point=nodeList[i].instance.GetComponent<EasyPrefabPoint>();
				if(point!=null){
					point.dataList=nodeList[i].pointDataList;
					point.SetData();
				}
			}		
		}
	}


	void ReadFromTransfrom(Transform tram,EasyPrefabNodeDataTree parentNode){
		for(int i=0;i<tram.transform.childCount;i++){
			EasyPrefabNodeDataTree nodeData=new EasyPrefabNodeDataTree();
			Transform obj=tram.transform.GetChild(i);
			EasyPrefabNode node = obj.GetComponent<EasyPrefabNode>();
			if(node!=null){
				nodeData.name=obj.GetComponent<EasyPrefabNode>().assetName;
				nodeData.position=obj.localPosition;
				nodeData.angle=obj.localEulerAngles;
				nodeData.scale=obj.localScale;
				//get ex data
				EasyPrefabExData exData=obj.GetComponent<EasyPrefabExData>();
				if(exData!=null){
					exData.GetExData();
					nodeData.exData=exData.dataList;
				}

				if(!node.CreatBySelf){				
					ReadFromTransfrom(obj,nodeData);				
				}
				parentNode.list.Add(nodeData);		
			}
		}					
	}
	/// <summary>
	/// Preorder traversal adds each node before its children, which is the order the loaders need
	/// to find parents in _transforms.
	/// </summary>
	void TreeDataToUseData(List<EasyPrefabNodeDataTree> _list,int _depth){
		for(int i=0;i<_list.Count;i++){
			EasyPrefabNodeData data=new EasyPrefabNodeData();
			data.instance=_list[i].instance;
			data.name=_list[i].name;
			data.position=_list[i].position;
			data.angle=_list[i].angle;
			data.scale=_list[i].scale;
			data.prefab=_list[i].prefab;
			data.depth=_depth;  
			data.exData=_list[i].exData;
			data.pointDataList.Clear();
			// Point data is captured only for depth-0 entries, after calling SaveData on their
			// EasyPrefabPoint.
			if(_depth==0){
				EasyPrefabPoint point=_list[i].instance.GetComponent<EasyPrefabPoint>();
				if(point!=null){
					point.SaveData();
					data.pointDataList.AddRange(point.dataList);
				}					
			}
			if(i==0){data.isFirsrOfChild=true;}
			nodeList.Add(data);
			TreeDataToUseData (_list[i].list, _depth+1);
		}
	}

	public void CleanNodes(){
		// Children are snapshotted before destroying. Only those with EasyPrefabNode are removed,
		// and Destroy takes effect at the end of the frame.
		Transform[] _nodes=new Transform[transform.childCount];
		for(int i=0;i<transform.childCount;i++){
			_nodes[i]=transform.GetChild(i);
		}
		for(int i=0;i<_nodes.Length;i++){
			Transform obj=_nodes[i];
			if(obj.GetComponent<EasyPrefabNode>()!=null){
				Destroy(obj.gameObject);
			}
		}
	}
	public void FreashAssetName(){
		assetName = gameObject.name;
	}
}
