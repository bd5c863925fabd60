/*
 * Base component for per-instance extra values stored as name, type and value strings. Subclasses
 * fill dataList through GetExData and RegisterValue, and SetExData writes saved strings back onto
 * fields by reflection.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System;

public class EasyPrefabExData : MonoBehaviour {
	[HideInInspector]
	public List<EasyPrefabsStringData> dataList=new List<EasyPrefabsStringData>();

	public virtual void GetExData(){
		dataList.Clear ();
	}

	public virtual void SetExData(List<EasyPrefabsStringData> list){
		for(int i=0;i<list.Count;i++){
			try{
			// Only public fields match. Bool, float, int and string are the types handled; any
			// other type name is skipped silently, and a parse failure is logged for that entry
			// without stopping the loop.
			FieldInfo field=this.GetType().GetField(list[i].Name);
			if(field!=null){
				if(list[i].type==typeof(bool).FullName)
					field.SetValue(this,bool.Parse(list[i].value));
				if(list[i].type==typeof(float).FullName)
					field.SetValue(this,float.Parse(list[i].value));
				if(list[i].type==typeof(int).FullName)
					field.SetValue(this,int.Parse(list[i].value));
				if(list[i].type==typeof(string).FullName)
					field.SetValue(this,list[i].value);
			}else{
					Debug.Log(gameObject.name+" didn't have a field :"+list[i].Name,gameObject);
			}
			}catch(Exception){
				Debug.LogError(gameObject.name+" -> Field Name "+list[i].Name+" Set Value Value Error ",gameObject);
			}		         
		}
	}
	
	public void RegisterValue<T>(T addValue,string variable){
		EasyPrefabsStringData data=new EasyPrefabsStringData ();
		data.Name = variable;
		data.type = addValue.GetType().FullName;
		data.value = addValue.ToString ();
		dataList.Add (data);
	}
}
