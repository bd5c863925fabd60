// Stand-in for the Unity engine: UnityEngine.Events. A persistent call (target object and method name) is
// what a scene or prefab wires; it is copied by Instantiate with its target pointed at the clone.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public object argument;
		public PersistentCall() { }
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		public List<PersistentCall> persistentCalls = new List<PersistentCall>();
		[NonSerialized] internal List<Delegate> listeners = new List<Delegate>();

		/// <summary>Wires a call as the scene would: the target's method by name, with an optional fixed argument.</summary>
		public void AddPersistentListener(Object target, string methodName, object argument = null) { persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument }); }
		public int GetPersistentEventCount() { return persistentCalls.Count; }
		public string GetPersistentMethodName(int index) { return persistentCalls[index].methodName; }
		public Object GetPersistentTarget(int index) { return persistentCalls[index].target; }
		public void RemoveAllListeners() { listeners.Clear(); }

		protected void InvokeAll(object[] args)
		{
			foreach (var p in persistentCalls.ToArray())
				if (p.target) Messages.Call(p.target, p.methodName, p.argument ?? (args.Length > 0 ? args[0] : null));
			if (listeners == null) listeners = new List<Delegate>();
			foreach (var l in listeners.ToArray()) l.DynamicInvoke(args);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void Invoke() { InvokeAll(new object[0]); }
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
		public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { listeners.Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { InvokeAll(new object[] { arg0, arg1 }); }
	}
}
