/*
 * Holds one serializable array of waypoint transforms for editing in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class WayPointSet
{
    public Transform[] wayPoints;
}
