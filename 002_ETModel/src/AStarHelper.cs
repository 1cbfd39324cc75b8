/*
 * Enums for A* pathfinding: the kind of grid (hexagon or none) and the state a single grid node
 * holds.
 */
using System;
using System.Numerics;

namespace ETModel
{
    public enum AStarType
    {
        None,
        Hexagon,
    }

    public enum AStarNodeType
    {
        None,
        Obstacle,   //障碍物
        Index,      //寻路出来的结果
        Can_Exchange_Event, //有事件的可交换点
    }
}
