/*
 * Holds an inspector-set idle state and a position category, which defaults to UnderStation, for
 * one person object.
 */
using UnityEngine;

public class BusStationPeoplePosition : MonoBehaviour {

    public DancePeople.idleState idleState;

    public enum PositionState
    {
        BesideSit,
        OnRoad,
        UnderStation,
        OnWork,
    }
    public PositionState state = PositionState.UnderStation;
}
