using UnityEngine;
using FluffyUnderware.Curvy;
using UnityEngine.Rendering;

/// <summary>
/// Holds road width and the uv mode for the road variant.
/// </summary>
public class CurvySplineRoadMaker : CurvySplineMeshMaker
{
    /// <summary>
    /// road width
    /// </summary>
    public float roadWidth = 12f;

    public SectionVerticalUvMode uvMode = SectionVerticalUvMode.ControlPointPosition;
}
