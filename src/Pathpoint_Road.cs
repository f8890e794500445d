/*
 * A road waypoint that behaves exactly as the base Pathpoint.
 */
using UnityEngine;

public class Pathpoint_Road : Pathpoint
{

}
