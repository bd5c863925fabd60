// Stand-in for the Unity engine: Animator remembering its parameters and the state last played.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) { return state != null && (state == name || state.EndsWith("." + name)); }
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly Dictionary<int, string> states = new Dictionary<int, string>();
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { states[layer < 0 ? 0 : layer] = stateName; }
		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play(stateName, layer); }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { states.TryGetValue(layer, out var s); return new AnimatorStateInfo { state = s }; }
		/// <summary>
		/// Always empty here, as if no transition were under way.
		/// </summary>
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) { return new AnimatorStateInfo(); }
		T Get<T>(string name) { return parameters.TryGetValue(name, out var o) && o is T x ? x : default(T); }
		/// <summary>
		/// A trigger stays set here until ResetTrigger; in Unity a transition that uses it consumes
		/// it.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters.Remove(name); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return Get<bool>(name); }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return Get<float>(name); }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return Get<int>(name); }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
	}
}
