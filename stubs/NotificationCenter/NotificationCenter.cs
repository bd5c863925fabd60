// Stand-in for the community NotificationCenter script: observers register for a name; posting it calls that
// method by name on each live observer, with the Notification as argument when the method takes one.
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter
{
	public class Notification
	{
		public Component sender;
		public string name;
		public object data;
		public Notification(Component sender, string name, object data = null) { this.sender = sender; this.name = name; this.data = data; }
	}

	static NotificationCenter defaultCenter;
	public static NotificationCenter DefaultCenter { get { return defaultCenter ?? (defaultCenter = new NotificationCenter()); } }
	readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public void AddObserver(Component observer, string name)
	{
		List<Component> list;
		if (!observers.TryGetValue(name, out list)) observers[name] = list = new List<Component>();
		if (!list.Contains(observer)) list.Add(observer);
	}

	public void RemoveObserver(Component observer, string name)
	{
		List<Component> list;
		if (observers.TryGetValue(name, out list)) list.Remove(observer);
	}

	public void PostNotification(Component sender, string name, object data = null) { PostNotification(new Notification(sender, name, data)); }

	public void PostNotification(Notification note)
	{
		List<Component> list;
		if (!observers.TryGetValue(note.name, out list)) return;
		list.RemoveAll(o => o == null);
		foreach (var o in list.ToArray())
			if (o != null) Messages.Call(o, note.name, note);
	}
}
