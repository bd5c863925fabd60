/// <summary>
/// Three values naming which spline ends, first or last, a connection joins.
/// </summary>
public enum CurvySplineConnectorType
{
    LastConnectFirst = 0,
    FirstConnectFirst = 1,
    LastConnectLast = 2,
}
