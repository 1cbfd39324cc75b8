/*
 * Holds the per-cell state of the grid A* search: the cell coordinate, the predecessor stored in
 * From, and the G and H costs. The G and H setters keep F equal to their sum. Disable asks the
 * optional IsEvent predicate about this node's own coordinate.
 */
using System;
using UnityEngine;

namespace ETModel
{
    /// <summary>
    /// A*寻路节点
    /// </summary>
    public class AStarNode
    {
        /// <summary>
        /// 坐标
        /// </summary>
        public Vector2Int Coordinate;
        /// <summary>
        /// 探索来源
        /// </summary>
        public Vector2Int From;

        private int m_G;
        private int m_H;

        /// <summary>
        /// 总代价 G + H
        /// </summary>
        public int F;
        /// <summary>
        /// 格子类型
        /// </summary>
        public int Type;
        /// <summary>
        /// 判定节点是否不可通过
        /// </summary>
        public Func<Vector2Int, bool> IsEvent;
        public int Index;

        /// <summary>
        /// 起点到当前节点的代价
        /// </summary>
        public int G
        {
            get { return m_G; }
            set
            {
                m_G = value;
                // Setting either cost recomputes F, so F stays G + H with no separate update;
                // assigning the public F field directly would bypass this.
                F = m_G + m_H;
            }
        }

        /// <summary>
        /// 当前节点到终点的估算代价
        /// </summary>
        public int H
        {
            get { return m_H; }
            set
            {
                m_H = value;
                F = m_G + m_H;
            }
        }

        public bool Disable
        {
            get
            {
                // With no predicate the node is never disabled.
                if (IsEvent == null) return false;
                return IsEvent(Coordinate);
            }
        }

        public AStarNode(Vector2Int coordinate, int type, int index)
        {
            Coordinate = coordinate;
            From = Vector2Int.zero;
            F = 0;
            m_G = 0;
            m_H = 0;
            Type = type;
            IsEvent = null;
            Index = index;
        }
    }
}
