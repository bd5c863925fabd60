using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A drop-down list of names; picking one sets Value and raises ValueChangeEvent with this item.
/// </summary>
public class DropDownItem : MonoBehaviour
{
	[Serializable]
	public class DropDownEvent : UnityEvent<DropDownItem> { }

	public List<string> options = new List<string>();
	public string Value;
	public DropDownEvent ValueChangeEvent = new DropDownEvent();

	/// <summary>
	/// Lists the names, with value first when the list lacks it, and shows value as picked.
	/// </summary>
	public void Init(List<string> list, string value)
	{
		options = new List<string>(list);
		if (!options.Contains(value))
			options.Insert(0, value);
		Value = value;
	}

	/// <summary>
	/// The list's pick by index; picking the shown name again changes nothing.
	/// </summary>
	public void OnValueChanged(int index)
	{
		if (options[index] == Value)
			return;
		Value = options[index];
		ValueChangeEvent.Invoke(this);
	}
}
