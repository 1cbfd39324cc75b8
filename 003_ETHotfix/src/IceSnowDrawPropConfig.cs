/*
 * Lazily loads one row of a draw item table. Every property getter first calls Initialize, which
 * on its first run reads all seven columns from the row through the base-class Query helpers and
 * stores them in the protected fields. Later calls return early once m_Initialized is set, so the
 * fields are filled in a single pass.
 */
namespace ETHotfix
{
    /// <summary>
    /// 冰雪节抽奖道具配置.
    /// </summary>
    public class IceSnowDrawPropConfig : ThemeDrawPropConfig
    {
        protected int m_Group;
        /// <summary>
        /// 分组.
        /// </summary>
        public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
        protected int m_ItemId;
        /// <summary>
        /// 道具ID.
        /// </summary>
        public override int ItemId { get { Initialize(); return m_ItemId; } protected set { m_ItemId = value; } }
        protected int m_Num;
        /// <summary>
        /// 道具数量.
        /// </summary>
        public override int Num { get { Initialize(); return m_Num; } protected set { m_Num = value; } }
        protected int m_Weight;
        /// <summary>
        /// 评分.
        /// </summary>
        public override int Weight { get { Initialize(); return m_Weight; } protected set { m_Weight = value; } }
        protected float m_Prop;
        /// <summary>
        /// 概率.
        /// </summary>
        public override float Prop { get { Initialize(); return m_Prop; } protected set { m_Prop = value; } }
        protected bool m_IsShow;
        /// <summary>
        /// 是否显示.
        /// </summary>
        public override bool IsShow { get { Initialize(); return m_IsShow; } protected set { m_IsShow = value; } }
        protected bool m_IsBroadcast;
        /// <summary>
        /// 是否走马灯.
        /// </summary>
        public override bool IsBroadcast { get { Initialize(); return m_IsBroadcast; } protected set { m_IsBroadcast = value; } }
        public IceSnowDrawPropConfig() : base()
        {
            // Set in the constructor, before any getter can trigger loading. This table leaves the
            // base-class flag m_HasBonus false.
            m_HasBonus = false;
        }
        /// <summary>
        /// 初始化数据(如果已初始化就返回false).
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            // Assignments go through the protected setters, which write the fields directly.
            // Reading a getter here would call Initialize again before loading finishes.
            Group = base.QueryInt(@"Group");
            ItemId = base.QueryInt(@"ItemId");
            Num = base.QueryInt(@"Num");
            Weight = base.QueryInt(@"Weight");
            // Prop is read as a float and the two flags as booleans; the other columns are ints.
            Prop = base.QueryFloat(@"Prop");
            IsShow = base.QueryBoolean(@"IsShow");
            IsBroadcast = base.QueryBoolean(@"IsBroadcast");
            return base.Initialize();
        }
    }
}
