/*
 * Indexes the part synthesis rows after loading and answers synthesis questions for one unit
 * against a player's holdings. OnInitialized builds three maps from the loaded rows: part type to
 * distinct unit ids, unit id to its rows in enumeration order, and part type to the first row
 * flagged for display. CheckResult, GetSyntgesisDatas and GetSyntgesisMaterial walk a unit's rows
 * in that order as a chain. Parts produced by one step feed any later step that consumes that
 * quality, and item stock spent by one step is gone for later steps. The category can be reached
 * through Instance only after EndInit has run.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class PartSyntgesisConfigCategory : ACategory<PartSyntgesisConfig>
    {
        /// <summary>
        /// Assigned in EndInit, so it stays null until this category has finished loading.
        /// </summary>
        public static PartSyntgesisConfigCategory Instance;
        /// <summary>
        /// 单位对应的类型列表
        /// </summary>
        private Dictionary<int, List<int>> m_AllDic;
        /// <summary>
        /// 单位数据字典
        /// </summary>
        private Dictionary<int, List<PartSyntgesisConfig>> m_UnitDic;
        /// <summary>
        /// 单位对应的显示的类型
        /// </summary>
        private Dictionary<int, int> m_ShowDic;
        /// <summary>
        /// Each value.Type read triggers the row's lazy load, so building these maps also loads
        /// every row.
        /// </summary>
        protected override void OnInitialized()
        {
            m_AllDic = new Dictionary<int, List<int>>();
            m_UnitDic = new Dictionary<int, List<PartSyntgesisConfig>>();
            m_ShowDic = new Dictionary<int, int>();
            dict.Foreach(delegate (int key, PartSyntgesisConfig value)
            {
                if (!m_AllDic.ContainsKey(value.Type))
                {
                    m_AllDic.Add(value.Type, new List<int>());
                }
                // A unit with several quality steps is listed once per type; List.Contains keeps
                // the ids distinct and in first-seen order.
                if (!m_AllDic[value.Type].Contains(value.UnitId))
                {
                    m_AllDic[value.Type].Add(value.UnitId);
                }
                if (!m_UnitDic.ContainsKey(value.UnitId))
                {
                    m_UnitDic.Add(value.UnitId, new List<PartSyntgesisConfig>());
                }
                // Rows are appended in the order dict enumerates them. GetSyntgesisMaterial stops
                // at the first Id beyond its target, so it expects each list to run in ascending
                // Id.
                m_UnitDic[value.UnitId].Add(value);
                // Only the first flagged row per type is kept; later rows of the same type with
                // IsShow set are ignored.
                if (!m_ShowDic.ContainsKey(value.Type) && value.IsShow)
                {
                    m_ShowDic.Add(value.Type, value.Id);
                }
            });
        }
        /// <summary>
        /// 通过类型获取单位列表
        /// </summary>
        /// <returns>The part synthesis cell units.</returns>
        /// <param name="type">Type.</param>
        public List<int> GetPartSynthesisCellUnits(UIPartOpenType type)
        {
            // Returns the cached list itself, so a caller that changes it changes later results.
            // An unknown type gets a new empty list rather than null.
            if (m_AllDic.ContainsKey((int)type))
            {
                return m_AllDic[(int)type];
            }
            return new List<int>();
        }
        /// <summary>
        /// 通过类型获取单位列表
        /// </summary>
        /// <returns>The part synthesis cell units.</returns>
        /// <param name="type">Type.</param>
        public List<int> GetPartSynthesisCellUnits(int type)
        {
            // Same lookup, keyed by the raw type number that the UIPartOpenType overload casts to.
            if (m_AllDic.ContainsKey(type))
            {
                return m_AllDic[type];
            }
            return new List<int>();
        }
        /// <summary>
        /// 通过单位ID获取合成表数据列表
        /// </summary>
        /// <returns>The configs.</returns>
        /// <param name="unitId">Unit identifier.</param>
        public List<PartSyntgesisConfig> GetConfigs(int unitId)
        {
            // Returns the shared cached list; a unit with no rows gets a fresh empty list.
            if (m_UnitDic.ContainsKey(unitId))
            {
                return m_UnitDic[unitId];
            }
            return new List<PartSyntgesisConfig>();
        }
        /// <summary>
        /// 获得可合成数量
        /// </summary>
        /// <param name="config">Config.</param>
        public (int, int, int) CheckSynthesis(PartSyntgesisConfig config, int selectValue)
        {
            // Scales one step's needs by selectValue without looking at what the player owns. For
            // NeedPart 3, NeedItemValue 100 and selectValue 4, it returns 12 parts, the item id
            // and 400 items.
            int needPart = config.NeedPart * selectValue;
            int needItem = config.NeedItem;
            int needNum = config.NeedItemValue * selectValue;
            return (needPart, needItem, needNum);
        }
        /// <summary>
        /// 获得配置的最大可合成数量
        /// </summary>
        /// <returns>The max synthes count.</returns>
        /// <param name="config">Config.</param>
        public int GetMaxSynthesCount(PartSyntgesisConfig config, long partsIId, Player player)
        {
            // Counts how many times this step can run using the single part instance partsIId. A
            // result of 0 means either no part was passed or nothing can be made.
            long itemNum = 0;
            if (partsIId != 0)
            {
                int oldValue = 0;
                // Only a part whose quality matches the row's input quality counts. A missing
                // part, or one of another quality, leaves oldValue at 0 and returns 0.
                UnitEns oldUnitConfig = player.GetUnit(partsIId);
                //判断值是否为0
                if (oldUnitConfig != null && oldUnitConfig.Quality == config.NeedQulaty)
                {
                    oldValue = oldUnitConfig.Num;
                }
                if (oldValue == 0)
                {
                    return oldValue;
                }
                // Integer division drops leftovers, so 10 parts with NeedPart 3 gives 3 steps. A
                // NeedPart of 0 would throw DivideByZeroException.
                int value = oldValue / config.NeedPart;
                //判断值是否为0
                if (value == 0)
                {
                    return value;
                }
                // This is the item cost for all possible steps; a row with no item cost returns
                // the part-limited count straight away.
                long needNum = value * config.NeedItemValue;
                //判断值是否为0
                if (needNum == 0)
                {
                    return value;
                }
                // Item 1001 is read from Profile.Gold, 1002 from Profile.Diamond, and any other id
                // from the player's item count.
                switch (config.NeedItem)
                {
                    case 1001:
                        itemNum = player.Profile.Gold;
                        break;
                    case 1002:
                        itemNum = player.Profile.Diamond;
                        break;
                    default:
                        itemNum = player.GetItemNum(config.NeedItem);
                        break;
                }
                // Lowers the step count one at a time until the cost fits. With 3 steps at 50 each
                // and 120 owned, 150 fails, then 100 fits and 2 is returned. If even one step is
                // unaffordable, the loop ends at 0.
                while (value > 0)
                {
                    if (itemNum < needNum)
                    {
                        --value;
                        needNum = value * config.NeedItemValue;
                    }
                    else
                    {
                        break;
                    }
                }
                return value;
            }
            return 0;
        }
        /// <summary>
        /// 判断并将已有的自动合成
        /// </summary>
        /// <returns>true代表可合成，false代表不可合成，临时用于部件宝箱界面</returns>
        /// <param name="unitId">Unit identifier.</param>
        /// <param name="player">Player.</param>
        public List<bool> CheckResult(int unitId, Player player)
        {
            // Returns one flag per row of the unit, in GetConfigs order. Each flag tells whether
            // that step can run after earlier steps in the chain have used up parts and items.
            List<bool> infos = new List<bool>();
            Dictionary<int, long> itemDic = new Dictionary<int, long>();
            //品质的部件数量
            Dictionary<Quality, long> partsDic = new Dictionary<Quality, long>();
            List<PartSyntgesisConfig> configs = GetConfigs(unitId);
            // This first pass snapshots holdings. Each needed item id is read once, and each input
            // and output quality gets a slot in partsDic starting at 0.
            for (int i = 0; i < configs.Count; ++i)
            {
                //道具数量不为0
                if (configs[i].NeedItem != 0)
                {
                    //字典是否已有当前道具
                    if (!itemDic.ContainsKey(configs[i].NeedItem))
                    {
                        switch (configs[i].NeedItem)
                        {
                            case 1001:
                                itemDic.Add(configs[i].NeedItem, player.Profile.Gold);
                                break;
                            case 1002:
                                itemDic.Add(configs[i].NeedItem, player.Profile.Diamond);
                                break;
                            default:
                                //添加道具和对应的数量
                                itemDic.Add(configs[i].NeedItem, player.GetItemNum(configs[i].NeedItem));
                                break;
                        }
                    }
                }
                //构建分类
                List<long> unitList = player.UnitContainer.GetUnitList(configs[i].UnitId);
                //判断部件是否存在
                if (!partsDic.ContainsKey((Quality)configs[i].NeedQulaty))
                {
                    partsDic.Add((Quality)configs[i].NeedQulaty, 0);
                }
                //判断部件是否存在
                if (!partsDic.ContainsKey((Quality)configs[i].NewQulaty))
                {
                    partsDic.Add((Quality)configs[i].NewQulaty, 0);
                }
                //数量不等于0
                if (unitList != null && unitList.Count > 0)
                {
                    foreach (var iid in unitList)
                    {
                        UnitEns unit = player.GetUnit(iid);
                        //品质相同
                        if (unit != null && (int)unit.Quality == configs[i].NeedQulaty)
                        {
                            // This is an assignment, not an addition: if several owned parts of
                            // the unit share this quality, the last one enumerated sets the count.
                            partsDic[(Quality)configs[i].NeedQulaty] = unit.Num;
                        }
                    }
                }
            }
            //预览是否可合成
            foreach (var info in configs)
            {
                //该品质部件数量小于等于0
                if (partsDic[(Quality)info.NeedQulaty] <= 0)
                {
                    infos.Add(false);
                    continue;
                }
                //该品质部件数量/需求数量
                long num1 = partsDic[(Quality)info.NeedQulaty] / info.NeedPart;
                //临时值为0
                if (num1 == 0)
                {
                    infos.Add(false);
                    continue;
                }
                //临时值*需要道具总数
                long num2 = num1 * info.NeedItemValue;
                //等于0则为自动合成
                if (num2 == 0)
                {
                    infos.Add(true);
                    //减去使用的部件数量
                    partsDic[(Quality)info.NeedQulaty] -= info.NeedPart * num1;
                    //部件等于道具
                    partsDic[(Quality)info.NewQulaty] += num1;
                    continue;
                }
                //检察物品是否足够
                long itemNum = itemDic[info.NeedItem];
                // Same shrinking search as in GetMaxSynthesCount, using the stock left by earlier
                // rows. For example, 2 blue at 2 each gives one step; at 100 gold with 150 owned
                // it succeeds and leaves 50 gold for later rows.
                while (num1 > 0)
                {
                    if (itemNum < num2)
                    {
                        --num1;
                        num2 = num1 * info.NeedItemValue;
                        continue;
                    }
                    else
                    {
                        infos.Add(true);
                        //减去使用的部件数量
                        partsDic[(Quality)info.NeedQulaty] -= info.NeedPart * num1;
                        //部件等于道具
                        partsDic[(Quality)info.NewQulaty] += num1;
                        //减去使用的道具数量
                        itemDic[info.NeedItem] -= num2;
                        break;
                    }
                }
                // num1 reaches 0 only when no single step was affordable, so exactly one flag is
                // still added for this row.
                if (num1 == 0)
                {
                    infos.Add(false);
                }
            }
            return infos;
        }
        /// <summary>
        /// 判断部件箱是否满足在拆分一个npc
        /// </summary>
        public (Dictionary<int, int>, int) GetSyntgesisDatas(int unitId, Player player)
        {
            Dictionary<int, int> dic = new Dictionary<int, int>();
            int goldNum = 0;
            //该单位的所有合成表数据
            List<PartSyntgesisConfig> configs = GetConfigs(unitId);
            //该单位拥有的部件数据
            Dictionary<Quality, int> unitDic = new Dictionary<Quality, int>();
            //合成前临时数据
            Dictionary<Quality, int> prepareDic = new Dictionary<Quality, int>();
            //合成后临时数据
            Dictionary<Quality, int> afterDic = new Dictionary<Quality, int>();
            // Every quality in GlobalConstant.PartQuality gets a zero entry first, so the loops
            // below can index any of them. A row whose qualities lie outside that list would throw
            // KeyNotFoundException.
            foreach (var quality in GlobalConstant.PartQuality)
            {
                if (!unitDic.ContainsKey((Quality)quality))
                {
                    unitDic.Add((Quality)quality, 0);
                }
                if (!prepareDic.ContainsKey((Quality)quality))
                {
                    prepareDic.Add((Quality)quality, 0);
                }
                if (!afterDic.ContainsKey((Quality)quality))
                {
                    afterDic.Add((Quality)quality, 0);
                }
                if (!dic.ContainsKey(quality))
                {
                    dic.Add(quality, 0);
                }
                UnitEns unit = player.UnitContainer.GetPart(unitId, quality);
                if (unit != null)
                {
                    unitDic[(Quality)quality] = unit.Num;
                    prepareDic[(Quality)quality] = unit.Num;
                }
            }
            foreach (var config in configs)
            {

                // Each row converts as many whole batches as the running pool allows, and its
                // output is added to the pool for the rows after it.
                int value = prepareDic[(Quality)config.NeedQulaty] / config.NeedPart;
                // NeedItemValue is summed for every row whatever NeedItem says, so different item
                // ids are added into one total.
                goldNum += value * config.NeedItemValue;
                prepareDic[(Quality)config.NeedQulaty] -= value * config.NeedPart;
                prepareDic[(Quality)config.NewQulaty] += value;
                afterDic[(Quality)config.NewQulaty] += value;
            }
            // Worked example: owning 7 white, a white-to-blue row at 3 parts and 10 cost makes 2
            // blue for 20. A blue-to-purple row at 2 parts and 50 cost then makes 1 purple, for 70
            // in total. White ends at 1, below the 7 owned and never produced, so it stays 0;
            // purple becomes 1, giving {purple: 1} and 70.
            foreach (var data in prepareDic)
            {
                // A quality that grew reports only the gain over what was owned.
                if (data.Value > unitDic[data.Key])
                {
                    dic[(int)data.Key] = data.Value - unitDic[data.Key];
                }
                else if (data.Value <= unitDic[data.Key] && data.Value != 0 && afterDic[data.Key] != 0)
                {
                    dic[(int)data.Key] = data.Value;
                }
            }
            return (dic, goldNum);
        }
        /// <summary>
        /// Previews the chain up to target. It returns, in one dictionary, the parts consumed per
        /// input quality number and the items spent per item id. It also sets num to how many parts
        /// of the target's output quality were made by the last step producing it.
        /// </summary>
        public Dictionary<int, long> GetSyntgesisMaterial(PartSyntgesisConfig target, Player player, out long num)
        {
            num = 0;
            //合成表需求道具数量
            Dictionary<int, long> itemDic = new Dictionary<int, long>();
            //品质的部件数量
            Dictionary<Quality, long> partsDic = new Dictionary<Quality, long>();
            //获取该单位的合并表数据
            List<PartSyntgesisConfig> configs = GetConfigs(target.UnitId);

            #region 需要的材料
            for (int i = 0; i < configs.Count; ++i)
            {
                // Rows with Id up to target.Id + 1 are read, one past the target, so that row's
                // qualities and item also get slots and stock.
                if (configs[i].Id > target.Id + 1)
                {
                    break;
                }
                //道具数量不为0
                if (configs[i].NeedItem != 0)
                {
                    //字典是否已有当前道具
                    if (!itemDic.ContainsKey(configs[i].NeedItem))
                    {
                        switch (configs[i].NeedItem)
                        {
                            case 1001:
                                itemDic.Add(configs[i].NeedItem, player.Profile.Gold);
                                break;
                            case 1002:
                                itemDic.Add(configs[i].NeedItem, player.Profile.Diamond);
                                break;
                            default:
                                //添加道具和对应的数量
                                itemDic.Add(configs[i].NeedItem, player.GetItemNum(configs[i].NeedItem));
                                break;
                        }
                    }
                }
                List<long> unitList = player.UnitContainer.GetUnitList(configs[i].UnitId);
                //部件
                if (!partsDic.ContainsKey((Quality)configs[i].NeedQulaty))
                {
                    partsDic.Add((Quality)configs[i].NeedQulaty, 0);
                }
                //部件
                if (!partsDic.ContainsKey((Quality)configs[i].NewQulaty))
                {
                    partsDic.Add((Quality)configs[i].NewQulaty, 0);
                }
                //数量不等于0
                if (unitList != null && unitList.Count > 0)
                {
                    foreach (var iid in unitList)
                    {
                        UnitEns unit = player.GetUnit(iid);
                        //品质相同
                        if (unit != null && (int)unit.Quality == configs[i].NeedQulaty)
                        {
                            // Same last-wins assignment as in CheckResult.
                            partsDic[(Quality)configs[i].NeedQulaty] = unit.Num;
                        }
                    }
                }
            }
            #endregion

            #region 做出来的材料
            //作出来的材料
            Dictionary<int, long> materials = new Dictionary<int, long>();
            //预览是否可合成
            foreach (var info in configs)
            {
                // The simulation itself stops at the target row.
                if (info.Id > target.Id)
                {
                    break;
                }
                //该品质部件数量大于等于0
                if (partsDic[(Quality)info.NeedQulaty] >= 0)
                {
                    //该品质部件数量/需求数量
                    long num1 = partsDic[(Quality)info.NeedQulaty] / info.NeedPart;
                    //临时值不为0
                    if (num1 != 0)
                    {
                        //临时值*需要道具总数
                        long num2 = num1 * info.NeedItemValue;
                        //等于0则为自动合成
                        if (num2 == 0)
                        {
                            if (!materials.ContainsKey(info.NeedQulaty))
                            {
                                materials.Add(info.NeedQulaty, 0);
                            }
                            // Part quality numbers and item ids share materials as keys.
                            materials[info.NeedQulaty] += info.NeedPart * num1;
                            if (target.NewQulaty == info.NewQulaty)
                            {
                                // num is overwritten by each row yielding the target's quality, so
                                // the last such row up to the target decides it; it stays 0 if
                                // none ran.
                                num = num1;
                            }
                            partsDic[(Quality)info.NeedQulaty] -= info.NeedPart * num1;
                            partsDic[(Quality)info.NewQulaty] += num1;
                        }
                        else
                        {
                            //检察物品是否足够
                            long itemNum = itemDic[info.NeedItem];
                            while (num1 > 0)
                            {
                                if (itemNum < num2)
                                {
                                    --num1;
                                    num2 = num1 * info.NeedItemValue;
                                    continue;
                                }
                                else
                                {
                                    if (!materials.ContainsKey(info.NeedQulaty))
                                    {
                                        materials.Add(info.NeedQulaty, 0);
                                    }
                                    materials[info.NeedQulaty] += info.NeedPart * num1;
                                    if (!materials.ContainsKey(info.NeedItem))
                                    {
                                        materials.Add(info.NeedItem, 0);
                                    }
                                    // Records the item cost actually paid after the shrinking
                                    // search, not the first full estimate.
                                    materials[info.NeedItem] += num2;
                                    if (target.NewQulaty == info.NewQulaty)
                                    {
                                        num = num1;
                                    }
                                    partsDic[(Quality)info.NeedQulaty] -= info.NeedPart * num1;
                                    partsDic[(Quality)info.NewQulaty] += num1;
                                    //减去使用的道具数量
                                    itemDic[info.NeedItem] -= num2;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            #endregion
            return materials;
        }
        /// <summary>
        /// 获取可用于展示的配置d
        /// </summary>
        /// <param name="type">1兵锋2铠甲3炮台</param>
        public int GetShowConfigId(int type)
        {
            // 0 means no row of this type is flagged for display.
            if (m_ShowDic.ContainsKey(type))
            {
                return m_ShowDic[type];
            }
            return 0;
        }
        public override System.Type ConfigType { get { return typeof(PartSyntgesisConfig); } }
        public override string ConfigFile { get { return "PartSyntgesisConfig"; } }
        public override void EndInit()
        {
            // Instance is set only after base.EndInit returns.
            base.EndInit();
            Instance = this;
        }
    }
}
