/*
 * Adds no members; it only gives TrafficNavigationSpecialAreaRange its own component type.
 */
using UnityEngine;

public class TrafficCrossGroup : TrafficNavigationSpecialAreaRange
{
}
