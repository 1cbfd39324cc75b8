/*
 * Lazily loads one row of the surprise item table, with the same seven columns as the draw item
 * rows: group, item id, count, weight, a float Prop and two boolean flags. Each getter calls
 * Initialize first. Its first run fills every field, and later runs return false through the
 * m_Initialized check.
 */
namespace ETHotfix
{
    /// <summary>
    /// 冰雪节惊喜道具配置.
    /// </summary>
    public class IceSnowSurprisePropConfig : ThemeDrawPropConfig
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
        public IceSnowSurprisePropConfig() : base()
        {
            // Set at construction so the base-class flag m_HasBonus is false before any getter
            // loads the row. The task, gift, pass, puzzle, shop and sign rows set it to true
            // instead.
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
            // Assigning through the setters avoids the getters, whose Initialize call would
            // recurse before loading finishes.
            Group = base.QueryInt(@"Group");
            ItemId = base.QueryInt(@"ItemId");
            Num = base.QueryInt(@"Num");
            Weight = base.QueryInt(@"Weight");
            // Prop comes from QueryFloat and the two flags from QueryBoolean; the other columns
            // are ints.
            Prop = base.QueryFloat(@"Prop");
            IsShow = base.QueryBoolean(@"IsShow");
            IsBroadcast = base.QueryBoolean(@"IsBroadcast");
            return base.Initialize();
        }
    }
}
