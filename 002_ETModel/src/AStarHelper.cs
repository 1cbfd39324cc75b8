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
        Can_Exchange_Event, // an event node the path search may pass only from a lower index
        Block = Obstacle,   // the path search's name for an impassable node
    }
}
