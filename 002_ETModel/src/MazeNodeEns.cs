/*
 * Holds one maze node's per-role data: its type, its state, the owning team index and the enemy
 * strength, all under short DData keys, plus purchase flags for the node's shop items.
 */
namespace ETModel
{
    /// <summary>
    /// 节点数据
    /// </summary>
    public class MazeNodeEns : IRoleEntity
    {
        /// <summary>
        /// 节点类型
        /// </summary>
        public int NodeType { get => GetInt("t"); set => SetInt("t", value); }

        /// <summary>
        /// 节点状态
        /// =1 开启
        /// =2 已消失
        /// =3 探索完成
        /// </summary>
        public int NodeState { get => GetInt("s"); set => SetInt("s", value); }

        /// <summary>
        /// 队伍独立索引
        /// </summary>
        public string TeamIndex { get => GetString("teamIndex", null); set => SetString("teamIndex", value); }

        /// <summary>
        /// 敌方战力
        /// </summary>
        public int BattleLevel { get => GetInt("bl"); set => SetInt("bl", value); }

        /// <summary>
        /// 商店中有物品购买状态
        /// </summary>
        public void SetShopFlag(int index, bool isBuy = true)
        {
            // Both shop-flag methods go through the same static s_ShopFlag, so an index written
            // here is the one CheckShopFlag reads back.
            s_ShopFlag.Set(this, index, isBuy);
        }
        /// <summary>
        /// 商店买没买
        /// </summary>
        public bool CheckShopFlag(int index)
        {
            return s_ShopFlag.Check(this, index);
        }

        /// <summary>
        /// Always passes true as the base isDirty argument.
        /// </summary>
        public MazeNodeEns(DContainer container, string index, DData db) : base(container, index, db, true)
        {

        }
        static readonly BitFlagValue32 s_ShopFlag = new BitFlagValue32("0a", 1);
    }
}
