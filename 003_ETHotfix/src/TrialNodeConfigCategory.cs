/*
 * Builds lookup indexes over all TrialNodeConfig rows once the base category has loaded them, then
 * answers trial-map queries from those indexes. Each row's StoreyArr is split into a storey
 * (StoreyArr / 100) and an arrangement (StoreyArr % 100). Rows are grouped by storey, and a row
 * that has Indexs maps its arrangement to that node list. Rows whose Events contain Pub are
 * recorded in load order, and every row is also keyed by its full StoreyArr for difficulty
 * lookups. IsCanGoto combines GetInArrange and GetNodeByArr to decide whether a player may move
 * from their current node to a node in the next arrangement.
 */
namespace ETHotfix
{
    using System;
    using System.Collections.Generic;
    using ETModel;
    
    /// <summary>
    /// A类配置表：Hotfix层，玩法配置：数据集合索引
    ///
    /// m_TrialNodeDic关卡索引、m_TrialArr节点索引集合、m_TrialWeightDic权重索引、m_PubNodeIndex公共事件节点索引
    /// </summary>
    [ConfigAttribute(-1073741568)]
    public class TrialNodeConfigCategory: ACategory<TrialNodeConfig>
    {
        /// <summary>
        /// 索引：关卡索引
        /// </summary>
        private Dictionary<int, List<TrialNodeConfig>> m_TrialNodeDic;

        /// <summary>
        /// 索引：节点索引; NodeArrange节点索引集合
        /// </summary>
        private Dictionary<int, List<int>> m_TrialArr;

        /// <summary>
        /// 索引：验证权重相关
        /// </summary>
        private Dictionary<int, TrialNodeConfig> m_TrialWeightDic;

        /// <summary>
        /// 公共节点索引
        /// </summary>
        private List<int> m_PubNodeIndex;

        /// <summary>
        /// Assigned in EndInit. It stays null until this category has finished initializing.
        /// </summary>
        public static TrialNodeConfigCategory Instance;

        /// <summary>
        /// 初始处理
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();

            // 一个键一个值
            this.m_TrialNodeDic = new Dictionary<int, List<TrialNodeConfig>>();
            // All four indexes are created fresh here, so running initialization again rebuilds
            // them from dict instead of adding to the old ones.
            this.m_TrialArr = new Dictionary<int, List<int>>();
            this.m_PubNodeIndex = new List<int>();
            this.m_TrialWeightDic = new Dictionary<int, TrialNodeConfig>();
            
            this.dict.Foreach((key,value) => 
            {
                // Example: StoreyArr 305 gives storey 3 here and arrangement 5 below.
                var trionStorey = value.StoreyArr / 100;
                if (!m_TrialNodeDic.ContainsKey(trionStorey))
                {
                    m_TrialNodeDic.Add(trionStorey,new List<TrialNodeConfig>());
                }
                m_TrialNodeDic[trionStorey].Add(value);
                
                // 节点信息
                if (value.Indexs != null && value.Indexs.Length != 0)
                {
                    var storeyIndex = value.StoreyArr % 100;
                    // The key keeps only StoreyArr % 100 and drops the storey, so rows 105 and 205
                    // would both map to arrangement 5. Because this is Dictionary.Add, a second
                    // row with Indexs under the same key throws ArgumentException.
                    m_TrialArr.Add(storeyIndex,new List<int>());
                    foreach (int item in value.Indexs)
                    {
                        m_TrialArr[storeyIndex].Add(item);
                    }
                }
                
                // 公共区域
                foreach (int item in value.Events)
                {
                    // The row's StoreyArr is added once for each Pub entry in Events, so a row
                    // that lists Pub twice appears twice in the list.
                    if (item == (int) TrialEventType.Pub)
                    {
                        m_PubNodeIndex.Add(value.StoreyArr);
                    }
                }
                
                // 权重信息
                m_TrialWeightDic.Add(value.StoreyArr,value);
            });
        }
        
        /// <summary>
        /// 获取指定层的节点信息
        /// </summary>
        /// <param name="storey"></param>
        /// <returns></returns>
        public List<TrialNodeConfig> GetTrialNodeConfigs(int storey)
        {
            // Returns the stored list itself, not a copy. Returns null for an unknown storey.
            if (m_TrialNodeDic.ContainsKey(storey))
            {
                return m_TrialNodeDic[storey];
            }
            return null;
        }
        
        /// <summary>
        /// 得到节点所在的NodeArrange序号
        /// </summary>
        /// <param name="node"></param>
        public int GetInArrange(int node)
        {
            // Scans arrangements in dictionary enumeration order and returns the first one whose
            // list contains node. The result 0 means either "not found" or a real arrangement 0.
            foreach (KeyValuePair<int, List<int>> item in m_TrialArr)
            {
                if (item.Value.Contains(node))
                {
                    return item.Key;
                }
            }
            return 0;
        }
        
        /// <summary>
        /// 根据NodeArrange序号获取节点信息
        /// </summary>
        /// <param name="arr"></param>
        public List<int> GetNodeByArr(int arr)
        {
            if (m_TrialArr.ContainsKey(arr))
            {
                return m_TrialArr[arr];
            }
            return null;
        }
        
        /// <summary>
        /// 检查是否可以前往指定节点
        /// </summary>
        /// <param name="wantTo"></param>
        public bool IsCanGoto(int wantTo, ETModel.Player player)
        {
            if (wantTo == player.Trial.InStand)
            {
                return false;
            }
            
            // A move is refused until Trial.InStandIsOver reports that the current node is
            // finished.
            if (!player.Trial.InStandIsOver(player.TrialNodeContainer))
            {
                return false;
            }
            
            // If InStand is in no arrangement, arr is 0, and the lookups read arrangements 0 and
            // 1.
            var arr = GetInArrange(player.Trial.InStand);
            var cur = GetNodeByArr(arr);
            var go = GetNodeByArr(arr+1);
            // Having no next arrangement means the move is refused, for example from the last
            // arrangement.
            if (go == null) return false;

            if (!go.Contains(wantTo)) return false;

            // 检查是否为当前节点的下一个节点即arr加1
            if (cur.Count == 1) //    *
            {
                if (go.Count == 2)
                {
                    return true;
                }
                if (go.Count == 1)
                {
                    return true;
                }
            }

            // From two nodes, a single next node is always reachable. With three next nodes, the
            // left node (order 0) reaches positions 0 and 1, and the right node reaches positions
            // 1 and 2.
            if (cur.Count == 2)  //   * *
            {
                if (go.Count == 1)
                {
                    return true;
                }
                else if (go.Count == 3)
                {
                    var order = cur.IndexOf(player.Trial.InStand);
                    var cur2 = go.IndexOf(wantTo);
                    
                    if (order == 0) 
                    {
                        if (cur2 == 0 || cur2 == 1)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (cur2 == 1 || cur2 == 2)
                        {
                            return true;
                        }
                    }
                }
            }

            // From three nodes, the left node reaches only position 0, the middle node reaches any
            // node of the next arrangement, and the right node reaches only position 1. Example:
            // with current [a,b,c] and next [d,e], c may go only to e.
            if (cur.Count == 3)  //   * * *
            {
                var index = cur.IndexOf(player.Trial.InStand);
                var next = go.IndexOf(wantTo);
                
                if (index == 0 && next == 0)
                {
                    return true;
                }
                else if (index == 1) //          * * *
                {
                    return true;
                }
                else if (index == 2 && next == 1)
                {
                    return true;
                }
            }
            
            // Every size combination not matched above, such as three nodes leading to one,
            // returns false.
            return false;
        }
        
        /// <summary>
        /// 获取节点在NodeArrange当前节点顺序
        /// </summary>
        /// <param name="node"></param>
        public int GetIndexInArr(int node)
        {
            // Gives node's position within the first arrangement that contains it. The result 0
            // covers both "not found" and "first position".
            foreach (KeyValuePair<int, List<int>> item in m_TrialArr)
            {
                if (item.Value.Contains(node))
                {
                    return item.Value.IndexOf(node);
                }
            }
            return 0;
        }
        
        /// <summary>
        /// 根据 storey NodeArrange 获取公共节点序号
        /// 公共节点最大应该为2
        /// </summary>
        public int GetPubNodeIndex(int storey,int arr)
        {
            // Example: storey 3 and arrangement 5 give 305. The result is that value's position
            // among all Pub rows across the whole table, not within one storey. So if the Pub list
            // is [102, 305], the result is 1, and an absent value also returns 0.
            var index = storey*100 + arr;
            if (m_PubNodeIndex.Contains(index))
            {
                return m_PubNodeIndex.IndexOf(index);
            }
            return 0;
        }
        
        /// <summary>
        /// 得到指定节点的难度系数
        /// storeyArr当前节点信息，type节点类型，beatCount节点战胜次数
        /// </summary>
        public float GetNodeDifficulty(int storeyArr,TrialEventType type,int beatCount)
        {
            // beatCount indexes the per-win weight array. When the array is null or beatCount is
            // past its end, the single weight is used instead. Example: with OrdinaryWeights [1.0,
            // 1.2, 1.5] and beatCount 3, the result is OrdinaryWeight. Elite and Boss share the
            // elite weights, and any other type or unknown storeyArr returns 0.
            if (m_TrialWeightDic.ContainsKey(storeyArr))
            {
                var config = m_TrialWeightDic[storeyArr];
                switch (type)
                {
                    case TrialEventType.Ordinary:
                        if (config.OrdinaryWeights != null && beatCount < config.OrdinaryWeights.Length)
                        {
                            return config.OrdinaryWeights[beatCount];
                        }
                        else
                        {
                            return config.OrdinaryWeight;
                        }
                    case TrialEventType.Elite:
                    case TrialEventType.Boss:
                        if (config.EliteWeights != null && beatCount < config.EliteWeights.Length)
                        {
                            return config.EliteWeights[beatCount];
                        }
                        else
                        {
                            return config.EliteWeight;
                        }
                    default:
                        break;
                }
            }

            return 0;
        }

		public override Type ConfigType
		{
			get
			{
				return typeof(TrialNodeConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "TrialNodeConfig";
			}
		}

        public override void EndInit()
        {
            base.EndInit();
            // Published only after base.EndInit has run, so Instance is set only once that step
            // has finished.
            Instance = this;
        }
    }
}
