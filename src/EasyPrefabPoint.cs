/*
 * Saves and restores the local transforms of marked descendants relative to an EasyPrefabPoint
 * flagged as parent. SaveData records each non-parent point beneath it as a slash-separated path
 * with local position, angles and scale. SetData finds each path again and reapplies the values.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class EasyPrefabPointData{
	public string path;
	public Vector3 position;
	public Vector3 angle;
	public Vector3 scale;
	/// <summary>
	/// The path is built by walking up to parentnode, so target must lie beneath it. For example, C
	/// under B under A under parentnode gives A/B/C.
	/// </summary>
	public EasyPrefabPointData(Transform parentnode ,Transform target){
		Transform tar=target;
		path=target.name;
		while(target.transform.parent!=parentnode){
			path=target.transform.parent.name+"/"+path;
			target=target.transform.parent;
		}
		position=tar.transform.localPosition;
		angle=tar.transform.localEulerAngles;
		scale=tar.transform.localScale;
	}

	public void ApplyData(Transform parentnode){
		if(string.IsNullOrEmpty(path))
			return;
		Transform _target=parentnode.Find (path);
		if(_target!=null){
			if(_target.GetComponent<EasyPrefabPoint>()!=null){
				_target.transform.localPosition=position;
				_target.transform.localRotation=Quaternion.Euler(angle);
				_target.transform.localScale=scale;
			}else{
				Debug.Log("EasyPrefabPoint been remove. Ignore",_target.gameObject);
			}
		}else{
			Debug.LogError(parentnode.name+" didn't had child :"+path,parentnode);
		}
	}
}

public class EasyPrefabPoint : MonoBehaviour {	
	public bool parent;
	public List<EasyPrefabPointData> dataList=new List<EasyPrefabPointData>();

	[ContextMenu("SaveData")]
	public void SaveData(){			
		if(!parent)
			return;
		dataList.Clear ();
		List<EasyPrefabPoint> points=new List<EasyPrefabPoint> ();
		points.AddRange (this.gameObject.GetComponentsInChildren<EasyPrefabPoint> ());

		// Points flagged parent are dropped, except this one; non-parent points nested below them
		// are still kept.
		for(int i=0;i<points.Count;i++){
			if(points[i]==this)
				continue;
			if(points[i].parent){
				points.RemoveAt(i);
				i--;			
			}
		}

		for (int i = 0; i < points.Count; i++) {
			if (points [i] == this)
				continue;
			if (!points [i].parent) {
				EasyPrefabPointData _data=new EasyPrefabPointData (transform, points [i].transform);
				dataList.Add(_data);
				// A duplicate path is only logged, and both entries are kept.
				if(ConflictPathID(_data.path,dataList.Count-1)){
					Debug.LogError("Conflict Path Id "+_data.path+", please rename it",points[i].transform.gameObject);
				}
			}		
		}
	}

	public bool ConflictPathID(string path , int selfIndex){
		bool ret=false;
		for (int i = 0; i < dataList.Count; i++) {
			if (i!=selfIndex&&dataList[i].path==path){
				ret=true;
			}
		}
		return ret;
	}
	
	[ContextMenu("SetData")]
	public void SetData(){
		if(!parent){
			return;
		}
		for (int i = 0; i < dataList.Count; i++) {
			dataList[i].ApplyData(transform);
		}
	}
}
