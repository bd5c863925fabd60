// Stand-in for Unity Standard Assets (image effects): the effect base with its material, and a distortion that sets its
// material's centre, radius and angle and passes the picture through it.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	Material m_Material;
	protected Material material { get { if (m_Material == null) m_Material = new Material(shader); return m_Material; } }
}

public static class ImageEffects
{
	public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
	{
		material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
		material.SetFloat("_Angle", angle * Mathf.Deg2Rad);
		Graphics.Blit(source, destination, material);
	}
}
