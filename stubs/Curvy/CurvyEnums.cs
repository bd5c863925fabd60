// Stand-in for Curvy splines (FluffyUnderware.Curvy): the enums the scripts use.
namespace FluffyUnderware.Curvy
{
	public enum CurvyClamping { Clamp, Loop, PingPong }
	public enum CurvyUpdateMethod { Update, LateUpdate, FixedUpdate }
	public enum CurvyInterpolation { Linear, CatmullRom }
}

// Only imported by the scripts; a type keeps the namespace in the assembly.
namespace FluffyUnderware.Curvy.Controllers
{
	class Placeholder { }
}
