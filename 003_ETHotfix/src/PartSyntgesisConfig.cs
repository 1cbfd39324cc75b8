/*
 * Holds one row of the part synthesis table. A row names the part type and unit it belongs to, the
 * quality it consumes and the quality it yields, and how many parts one step uses. It also carries
 * an optional extra item id with the amount needed per step, and a flag for showing the row at the
 * synthesis bench. Every public getter calls Initialize before returning its field, so the columns
 * are read lazily on first access. Initialize fills all eight fields through the protected setters
 * and then returns base.Initialize. Once m_Initialized is set, later calls return false at once
 * and leave the fields unchanged.
 */
using ETModel;

namespace ETHotfix
{
    public class PartSyntgesisConfig : IConfig
    {
        /// <summary>
        /// 部件类型（1兵锋2铠甲3炮台）
        /// </summary>
        protected int m_Type;
        /// <summary>
        /// 单位ID
        /// </summary>
        protected int m_UnitId;
        /// <summary>
		/// 合成后部件品质（0白1蓝2紫3金4橙5红）
		/// </summary>
		protected int m_NewQulaty;
        /// <summary>
        /// 合成前部件品质（0白1蓝2紫3金4橙5红）
        /// </summary>
        protected int m_NeedQulaty;
        /// <summary>
        /// 需要消耗的部件数量
        /// </summary>
        protected int m_NeedPart;
        /// <summary>
        /// 额外需要道具
        /// </summary>
        protected int m_NeedItem;
        /// <summary>
        /// 额外需要道具数量
        /// </summary>
        protected int m_NeedItemValue;
        /// <summary>
        /// 是否在合成台测试显示头像用（0否1是）
        /// </summary>
        protected bool m_IsShow;
        /// <summary>
		/// 部件类型（1兵锋2铠甲3炮台）
		/// </summary>
		public int Type
        {
            // Reading any one property loads the whole row, so the first access to a single column
            // queries every column.
            get
            {
                this.Initialize();
                return m_Type;
            }
            protected set
            {
                m_Type = value;
            }
        }
        /// <summary>
        /// 单位ID
        /// </summary>
        public int UnitId
        {
            get
            {
                this.Initialize();
                return m_UnitId;
            }
            protected set
            {
                m_UnitId = value;
            }
        }
        /// <summary>
		/// 合成后部件品质（0白1蓝2紫3金4橙5红）
		/// </summary>
		public int NewQulaty
        {
            get
            {
                this.Initialize();
                return m_NewQulaty;
            }
            protected set
            {
                m_NewQulaty = value;
            }
        }
        /// <summary>
        /// 合成前部件品质（0白1蓝2紫3金4橙5红）
        /// </summary>
        public int NeedQulaty
        {
            get
            {
                this.Initialize();
                return m_NeedQulaty;
            }
            protected set
            {
                m_NeedQulaty = value;
            }
        }
        /// <summary>
        /// 需要消耗的部件数量
        /// </summary>
        public int NeedPart
        {
            get
            {
                this.Initialize();
                return m_NeedPart;
            }
            protected set
            {
                m_NeedPart = value;
            }
        }
        /// <summary>
        /// 额外需要道具
        /// </summary>
        public int NeedItem
        {
            get
            {
                this.Initialize();
                return m_NeedItem;
            }
            protected set
            {
                m_NeedItem = value;
            }
        }
        /// <summary>
        /// 额外需要道具数量
        /// </summary>
        public int NeedItemValue
        {
            get
            {
                this.Initialize();
                return m_NeedItemValue;
            }
            protected set
            {
                m_NeedItemValue = value;
            }
        }
        /// <summary>
        /// 是否在合成台测试显示头像用（0否1是）
        /// </summary>
        public bool IsShow
        {
            get
            {
                this.Initialize();
                return m_IsShow;
            }
            protected set
            {
                m_IsShow = value;
            }
        }

        public PartSyntgesisConfig()
        {
            // Rows of this type are built with the inherited m_HasBonus flag cleared, and nothing
            // in this class sets it again.
            this.m_HasBonus = false;
        }

        public override bool Initialize()
        {
            // This guard makes repeated calls cheap; every getter calls Initialize, so without it
            // each property read would query all columns again.
            if (m_Initialized) { return false; }

            // Fields are written through the setters, which do not call Initialize. Reading a
            // getter here instead would call back into this method before m_Initialized is set.
            Type = QueryInt("Type");
            this.UnitId = QueryInt("UnitId");
            this.NewQulaty = QueryInt("NewQulaty");
            this.NeedQulaty = QueryInt("NeedQulaty");
            this.NeedPart = QueryInt("NeedPart");
            this.NeedItem = QueryInt("NeedItem");
            this.NeedItemValue = QueryInt("NeedItemValue");
            // IsShow is read as a boolean column while the other seven are integers; the 0/1
            // meaning in its summary comes from the data.
            this.IsShow = QueryBoolean("IsShow");

            return base.Initialize();
        }

    }
}
