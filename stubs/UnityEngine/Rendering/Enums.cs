// Stand-in for the Unity engine: namespace UnityEngine.Rendering (the scripts import it; none of its members is called).
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
