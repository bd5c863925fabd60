/*
 * Copies each rendered camera image to the destination through the inherited material, running in
 * edit mode as well.
 */
using UnityEngine;

[ExecuteInEditMode]
[
    AddComponentMenu("Image Effects/Sepia Tone")
]
public class SepiaToneEffect : ImageEffectBase
{
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, material);
    }
}
