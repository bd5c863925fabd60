/*
 * Two-value choice of initial up definition, marked with the System Obsolete attribute.
 */
using System;

[Obsolete]
public enum CurvyInitialUpDefinition
{
    ControlPoint = 0,
    MinAxis = 1,
}
