/*
 * Runs A* path searches over a sparse map of cells keyed by Vector2Int, on a square layout with
 * four neighbours or a hexagonal layout with six. Awake creates the collections, InitMap picks the
 * layout and clears the map, and AddMapNode fills cells, all before Find or FindNear is called.
 * Each search resets the open and closed sets and sorts the open list by a packed F and G score.
 * It then expands the list's last entry into the closed set and relaxes that cell's neighbours at
 * a cost of 1 plus an optional callback value. Cost and predecessor data live on the shared
 * AStarNode objects, so each search overwrites them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETModel
{
    /// <summary>
    /// A*寻路
    /// </summary>
    [ObjectSystem]
    public class AStarPahAwakeSystem : AwakeSystem<AStarPathComponent>
    {
        /// <summary>
        /// Runs when the component is created, so the collections exist before InitMap or any
        /// search.
        /// </summary>
        public override void Awake(AStarPathComponent self)
        {
            self.Awake();
        }
    }

    /// <summary>
    /// A*寻路组件
    /// </summary>
    [HideInHierarchy]
    public class AStarPathComponent : Component
    {
        /// <summary>
        /// 地图节点
        /// </summary>
        private Dictionary<Vector2Int, AStarNode> m_MapDict;
        /// <summary>
        /// 开启节点
        /// </summary>
        private Dictionary<Vector2Int, AStarNode> m_OpenDict;
        /// <summary>
        /// 关闭节点
        /// </summary>
        private Dictionary<Vector2Int, AStarNode> m_CloseDict;
        /// <summary>
        /// 具体跳步返回步数
        /// </summary>
        public Func<Vector2Int, int> GetStepFunc = null;

        /// <summary>
        /// 开启的数组
        /// </summary>
        private List<Vector2Int> m_OpenList;
        /// <summary>
        /// 寻路节点间的 x，y 修正值
        /// </summary>
        private List<Vector2Int> m_NearList;
        /// <summary>
        /// 起点
        /// </summary>
        private Vector2Int m_Start;
        /// <summary>
        /// 终点
        /// </summary>
        private Vector2Int m_End;

        /// <summary>
        /// 寻路地图格子类型
        /// </summary>
        private AStarType m_AStarType;

        /// <summary>
        /// Every other method dereferences these collections, so this must run before use;
        /// OnDisposed sets them back to null.
        /// </summary>
        public void Awake()
        {
            m_MapDict = new Dictionary<Vector2Int, AStarNode>();
            m_OpenDict = new Dictionary<Vector2Int, AStarNode>();
            m_CloseDict = new Dictionary<Vector2Int, AStarNode>();
            m_OpenList = new List<Vector2Int>();
            m_NearList = new List<Vector2Int>();
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            m_MapDict = null;
            m_OpenDict = null;
            m_CloseDict = null;
            m_OpenList = null;
            m_NearList = null;
        }

        /// <summary>
        /// 清除地图
        /// </summary>
        public void ClearMap()
        {
            m_MapDict.Clear();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void InitMap(AStarType aStarType)
        {
            // Clears only the cell map; the open and closed sets are reset at the start of each
            // search instead.
            ClearMap();

            m_AStarType = aStarType;
            m_NearList.Clear();

            // Any other AStarType leaves the neighbour list empty, so a search never gets past its
            // start cell.
            switch (m_AStarType)
            {
                case AStarType.None:
                    m_NearList.Add(new Vector2Int(0, 1));
                    m_NearList.Add(new Vector2Int(-1, 0));
                    m_NearList.Add(new Vector2Int(0, -1));
                    m_NearList.Add(new Vector2Int(1, 0));
                    break;
                // When the centre column x is even, the last four hex offsets are shifted down by
                // one in y. Example: from (2,5) the neighbours are (2,6), (2,4), (3,5), (3,4),
                // (1,4) and (1,5). From odd (3,5) they are (3,6), (3,4), (4,6), (4,5), (2,5) and
                // (2,6), so (2,5) and (3,5) see each other.
                case AStarType.Hexagon:
                    m_NearList.Add(new Vector2Int(0, 1));
                    m_NearList.Add(new Vector2Int(0, -1));
                    m_NearList.Add(new Vector2Int(1, 1));
                    m_NearList.Add(new Vector2Int(1, 0));
                    m_NearList.Add(new Vector2Int(-1, 0));
                    m_NearList.Add(new Vector2Int(-1, 1));
                    break;
            }
        }

        /// <summary>
        /// 添加地图节点
        /// </summary>
        public void AddMapNode(Vector2Int coordinate, AStarNodeType type, Func<Vector2Int, bool> func = null, int index = 0)
        {
            // Replaces any node already at the coordinate, discarding its search state; the
            // predicate is later read through AStarNode.Disable.
            m_MapDict[coordinate] = new AStarNode(coordinate, (int)type, index);
            m_MapDict[coordinate].IsEvent = func;
        }

        /// <summary>
        /// A negative return from the callback marks a cell impassable; otherwise the value is
        /// added to the one-step cost.
        /// </summary>
        public void SetEnableFunc(Func<Vector2Int, int> func)
        {
            GetStepFunc = func;
        }

        /// <summary>
        /// 估算到终点路径代价
        /// </summary>
        /// <param name="startPosition"></param>
        /// <param name="targetPosition"></param>
        /// <returns></returns>
        private static int GetEstimatedPathCost(Vector2Int startPosition, Vector2Int targetPosition)
        {
            // Chebyshev distance: for example, (0,0) to (3,-1) gives max(3,1) = 3. Every neighbour
            // offset changes x and y by at most 1 and every step costs at least 1, so this
            // estimate never exceeds the real cost.
            int num = Mathf.Abs(startPosition.x - targetPosition.x);
            int num2 = Mathf.Abs(startPosition.y - targetPosition.y);
            return Mathf.Max(num, num2);
        }

        int CompareOpen(Vector2Int a, Vector2Int b)
        {
            AStarNode nodeA = m_MapDict[a];
            AStarNode nodeB = m_MapDict[b];
            int foreValue = nodeA.F.CompareTo(nodeB.F);
            if (foreValue == 0)
            {
                foreValue = nodeB.G.CompareTo(nodeA.G);
            }
            return foreValue;
        }

        /// <summary>
        /// Packs G into bits 0 to 19 and F into bits 20 to 39 of one key, so the sort orders by F
        /// and breaks ties by G; the boolean arguments set each field's direction inside
        /// SortHelper.
        /// </summary>
        ulong OpenScoreSort(Vector2Int v)
        {
            ulong score = 0;
            AStarNode node = m_MapDict[v];
            SortHelper.SetSortValueBits(ref score, 0, 20, node.G, false);
            SortHelper.SetSortValueBits(ref score, 20, 20, node.F, true);
            return score;
        }

        /// <summary>
        /// 初始化一些如open close的数据
        /// </summary>
        private void Init()
        {
            // Only the per-search sets are cleared; G, H and From from an earlier search stay on
            // the nodes until those cells are reached again.
            m_OpenDict.Clear();
            m_CloseDict.Clear();
            m_OpenList.Clear();
        }

        /// <summary>
        /// 添加开启列表
        /// </summary>
        /// <param name="coordinate"></param>
        /// <param name="step"></param>
        private void AddOpenNode(Vector2Int coordinate, int step)
        {
            // Coordinates outside the map are ignored.
            if (!m_MapDict.ContainsKey(coordinate))
                return;

            AStarNode node = m_MapDict[coordinate];
            // G and H are overwritten even when the node is already open, but the coordinate
            // enters the list only once, so the list holds no duplicates.
            node.G = step;
            node.H = GetEstimatedPathCost(coordinate, m_End);

            if (!m_OpenDict.ContainsKey(coordinate))
            {
                m_OpenList.Add(coordinate);
                m_OpenDict[coordinate] = node;
            }
        }

        /// <summary>
        /// 获取附近可到节点
        /// </summary>
        /// <param name="start"></param>
        /// <returns></returns>
        public Vector2Int GetEnableNear(Vector2Int start, bool includeEvent = false)
        {
            // Scans neighbours in m_NearList order and returns the first one that is not an
            // obstacle and either is the search end (when includeEvent is false) or passes the
            // callback and is not disabled. Returning start means no neighbour qualified.
            for (int i = 0; i < m_NearList.Count; i++)
            {
                Vector2Int v2 = start + m_NearList[i];
                // Applies the same even-column shift to the last four hex offsets as described in
                // InitMap.
                if (i > 1 && m_AStarType == AStarType.Hexagon && start.x % 2 == 0)
                    v2.y -= 1;
                if (m_MapDict.ContainsKey(v2))
                {
                    AStarNode node = m_MapDict[v2];
                    if (node.Type != (int)AStarNodeType.Obstacle)
                    {
                        // Find and FindNear reset m_End to zero on return, so the end clause only
                        // matches while m_End holds a nonzero coordinate.
                        if ((!includeEvent && m_End != Vector2Int.zero && m_End == v2)
                            || ((GetStepFunc == null || GetStepFunc(v2) >= 0) && !node.Disable))
                        {
                            return v2;
                        }
                    }
                }
            }
            return start;
        }

        /// <summary>
        /// 获取附近可到节点
        /// </summary>
        /// <param name="start"></param>
        /// <returns></returns>
        public void GetNearDict(Vector2Int start, Dictionary<Vector2Int, bool> dict, int depth = 1, List<Vector2Int> list = null)
        {
            // Depth counts rings: depth 1 adds only direct neighbours. Recursion does not skip
            // cells already seen, so work grows with the neighbour count raised to depth, and from
            // depth 2 the start cell itself is added through a neighbour.
            if (depth == 0)
                return;

            for (int i = 0; i < m_NearList.Count; i++)
            {
                Vector2Int v2 = start + m_NearList[i];
                if (i > 1 && m_AStarType == AStarType.Hexagon && start.x % 2 == 0)
                    v2.y -= 1;
                if (m_MapDict.ContainsKey(v2))
                {
                    if (!dict.ContainsKey(v2))
                    {
                        dict[v2] = true;
                        if (list != null)
                            list.Add(v2);
                    }
                    GetNearDict(v2, dict, depth - 1, list);
                }
            }
        }

        /// <summary>
        /// Decides adjacency from offsets alone without consulting the map, so it also answers for
        /// cells never added; equal cells count as near.
        /// </summary>
        public bool CheckIsNear(Vector2Int start, Vector2Int end)
        {
            if (start == end)
                return true;
            for (int i = 0; i < m_NearList.Count; i++)
            {
                Vector2Int v2 = start + m_NearList[i];
                if (i > 1 && m_AStarType == AStarType.Hexagon && start.x % 2 == 0)
                    v2.y -= 1;
                if (v2 == end)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 寻找路径
        /// </summary>
        /// <param name="start">起点</param>
        /// <param name="end">终点</param>
        /// <returns>路径点数组</returns>
        public List<Vector2Int> Find(Vector2Int start, Vector2Int end)
        {
            // Returns null when either coordinate is not a map cell.
            if (!m_MapDict.ContainsKey(start) || !m_MapDict.ContainsKey(end))
                return null;

            Init();
            this.m_Start = start;
            this.m_End = end;

            int step = 0;

            // The start enters with G 0; its own type, callback and Disable are never checked.
            AddOpenNode(start, step);

            AStarNode node;
            Vector2Int curPos;

            // 开启列表为空 或已经到达了终点时，结束循环
            for (int i = m_OpenDict.Count - 1; i >= 0;)
            {
                SortHelper.SortQ(m_OpenList, OpenScoreSort, true);

                curPos = m_OpenList[i];
                node = m_MapDict[curPos]; //当时坐标节点

                m_OpenList.RemoveAt(i);

                m_OpenDict.Remove(curPos); //移出开启列表
                m_CloseDict[curPos] = node; //存储该节点，且加入已探索列表

                // The search stops when the end cell is expanded, not when it is first reached.
                if (m_CloseDict.ContainsKey(m_End))
                    break;
                // This is the base cost of one step from the current node; it is reset for each
                // neighbour because the callback adds to it.
                step = node.G + 1;
                int preStep = step;
                //探索停下节点的相邻方向的点
                for (int k = 0; k < m_NearList.Count; k++)
                {
                    Vector2Int pos = curPos + m_NearList[k];
                    step = preStep;
                    if (k > 1 && m_AStarType == AStarType.Hexagon && curPos.x % 2 == 0)
                        pos.y -= 1;
                    //判断坐标点是否为合法点且不在已探索列表内
                    if (m_MapDict.ContainsKey(pos) && !m_CloseDict.ContainsKey(pos))
                    {
                        AStarNode newNode = m_MapDict[pos];
                        if ((AStarNodeType)newNode.Type != AStarNodeType.Obstacle)
                        {
                            // Skips a Can_Exchange_Event neighbour whose Index is not 1 when the
                            // current node's Index is larger. Example: from Index 3, such a cell
                            // with Index 2 is skipped, while one with Index 1 or 4 is kept.
                            if (!(newNode.Type == (int)AStarNodeType.Can_Exchange_Event && newNode.Index != 1 && node.Index > newNode.Index)) //有事件的可交换点，被检验点index大于当前点index时，不计算路径
                            {
                                // The end cell bypasses the callback and Disable, so a path can
                                // finish on a blocked or event cell.
                                if (m_End != pos)
                                {
                                    if (GetStepFunc != null)
                                    {
                                        int func = GetStepFunc(pos);
                                        if (func < 0)
                                            continue;
                                        step += func;
                                    }
                                    if (newNode.Disable)
                                        continue;
                                }
                                // A new cell is opened with this cost and predecessor; an already
                                // open cell is updated only when the new route gives a lower F.
                                if (!m_OpenDict.ContainsKey(pos))
                                {
                                    this.AddOpenNode(pos, step);
                                    newNode.From = curPos; //记录节点由哪个点探索而来
                                }
                                else if (newNode.F > step + newNode.H)
                                {
                                    newNode.G = step;
                                    newNode.From = curPos; //重新指向探索来源
                                }
                            }
                        }
                    }
                }
                i = m_OpenDict.Count - 1;
            }

            // Walks From links back from the end cell. Every closed cell except the start got a
            // From when it was opened or relaxed, so the walk reaches the start. Example on an
            // open square grid from (0,0) to (2,0): the result is [(0,0), (1,0), (2,0)], with both
            // ends included.
            if (m_CloseDict.ContainsKey(m_End)) //根据已探索列表，找出路径
            {
                // The result list is taken from Pools.GetList, not allocated here.
                List<Vector2Int> path = Pools.GetList<Vector2Int>();
                curPos = m_End;
                node = m_MapDict[curPos];
                path.Add(curPos);

                while (curPos != m_Start)
                {
                    curPos = node.From;
                    node = m_MapDict[curPos];
                    path.Add(curPos);
                }
                path.Reverse();
                m_End = Vector2Int.zero;
                return path;
            }
            m_End = Vector2Int.zero;

            return null; //无路径
        }

        /// <summary>
        /// 寻找路径
        /// </summary>
        /// <param name="start">起点</param>
        /// <param name="end">终点</param>
        public Vector2Int FindNear(Vector2Int start, Vector2Int end)
        {
            // Searches like Find but returns one cell: the end if it is reached and passable,
            // otherwise the expanded cell with the smallest H, with ties going to the larger G.
            // There is no Can_Exchange_Event rule here. Returns start when either coordinate is
            // outside the map.
            if (!m_MapDict.ContainsKey(start) || !m_MapDict.ContainsKey(end))
                return start;

            AStarNode nearNode = null;

            Init();
            this.m_Start = start;
            this.m_End = end;

            int step = 0;

            AddOpenNode(start, step);

            AStarNode node;
            Vector2Int curPos;

            // 开启列表为空 或已经到达了终点时，结束循环
            for (int i = m_OpenDict.Count - 1; i >= 0;)
            {
                SortHelper.SortQ(m_OpenList, OpenScoreSort, true);

                curPos = m_OpenList[i];
                node = m_MapDict[curPos]; //当时坐标节点

                m_OpenList.RemoveAt(i);

                m_OpenDict.Remove(curPos); //移出开启列表
                m_CloseDict[curPos] = node; //存储该节点，且加入已探索列表

                if (m_CloseDict.ContainsKey(m_End))
                {
                    // This reads as (callback set and negative) or Disable. When the end fails it,
                    // the best cell found before the end is kept.
                    if (GetStepFunc != null && GetStepFunc(curPos) < 0 || node.Disable)
                        break;
                    nearNode = node;
                    break;
                }

                // The end cell is never compared here. nearNode stays null only when start equals
                // end and fails the check above; start is returned in that case.
                if (nearNode == null || nearNode.H > node.H || (nearNode.H == node.H && nearNode.G < node.G))
                {
                    nearNode = node;
                }
                step = node.G + 1;
                int preStep = step;
                //探索停下节点的相邻方向的点
                for (int k = 0; k < m_NearList.Count; k++)
                {
                    Vector2Int pos = curPos + m_NearList[k];
                    step = preStep;
                    if (k > 1 && m_AStarType == AStarType.Hexagon && curPos.x % 2 == 0)
                        pos.y -= 1;
                    //判断坐标点是否为合法点且不在已探索列表内
                    if (m_MapDict.ContainsKey(pos) && !m_CloseDict.ContainsKey(pos))
                    {
                        AStarNode newNode = m_MapDict[pos];
                        if ((AStarNodeType)newNode.Type != AStarNodeType.Obstacle)
                        {
                            if (m_End != pos)
                            {
                                if (GetStepFunc != null)
                                {
                                    int func = GetStepFunc(pos);
                                    if (func < 0)
                                        continue;
                                    step += func;
                                }
                                if (newNode.Disable)
                                    continue;
                            }
                            if (!m_OpenDict.ContainsKey(pos))
                            {
                                this.AddOpenNode(pos, step);
                                newNode.From = curPos; //记录节点由哪个点探索而来
                            }
                            else if (newNode.F > step + newNode.H)
                            {
                                newNode.G = step;
                                newNode.From = curPos; //重新指向探索来源
                            }
                        }
                    }
                }
                i = m_OpenDict.Count - 1;
            }
            m_End = Vector2Int.zero;

            if (nearNode == null) //无路径
            {
                return start;
            }
            else
                return nearNode.Coordinate;
        }
    }
}
