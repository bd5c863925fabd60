// Stand-in for the Unity engine: yield instructions, Coroutine and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object current;
		internal bool done;
		internal int startedFrame;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds, until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		internal float seconds, until;
		public WaitForSecondsRealtime(float time) { seconds = time; }
		/// <summary>
		/// until is set only when a coroutine yields this object through EngineLoop.Step; if read
		/// before that, keepWaiting is false. In Unity, the first read of keepWaiting starts the
		/// wait.
		/// </summary>
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}
	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		internal bool additive;
		bool allow;
		public bool isDone { get; internal set; }
		internal float progressValue;
		/// <summary>
		/// Reports 0.9 as soon as activation is held back, while Unity's progress climbs toward 0.9
		/// as the load runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : allow ? progressValue : 0.9f; } internal set { progressValue = value; } }
		public bool allowSceneActivation { get { return allow; } set { allow = value; } }
		public int priority;
		public AsyncOperation() { allow = true; }
	}
}
