/*
 * Holds one market draw prize entry: group, item id, count, an integer Weight, a float Prop, and
 * two flags, IsShow and IsBroadcast. Every getter calls Initialize first, so the first property
 * read loads the whole entry. The entry is marked as having no bonus.
 */
namespace ETHotfix
{
    public class MarketDrawPropConfig : ThemeDrawPropConfig
    {

		protected int m_Group;
		protected int m_ItemId;
		protected int m_Num;
		protected int m_Weight;
		protected float m_Prop;
		protected bool m_IsShow;
		protected bool m_IsBroadcast;

		public override int Group
        {
			get
            {
				Initialize();

				return m_Group;
			}
			protected set
            {
				m_Group = value;
			}
		}

		public override int ItemId
        {
			get
            {
				Initialize();

				return m_ItemId;
			}
			protected set
            {
				m_ItemId = value;
			}
		}

		public override int Num
        {
			get
            {
				Initialize();

				return m_Num;
			}
			protected set
            {
				m_Num = value;
			}
		}

		/// <summary>
		/// Weight and Prop are separate values loaded from separate keys. Neither is derived from
		/// the other here.
		/// </summary>
		public override int Weight
        {
			get
            {
				Initialize();

				return m_Weight;
			}
			protected set
            {
				m_Weight = value;
			}
		}

		public override float Prop
        {
			get
            {
				Initialize();

				return m_Prop;
			}
			protected set
            {
				m_Prop = value;
			}
		}

		public override bool IsShow
        {
			get
            {
				Initialize();

				return m_IsShow;
			}
			protected set
            {
				m_IsShow = value;
			}
		}

		public override bool IsBroadcast
        {
			get
            {
				Initialize();

				return m_IsBroadcast;
			}
			protected set
            {
				m_IsBroadcast = value;
			}
		}

        public MarketDrawPropConfig()
        {
			// m_HasBonus is false, so these prize entries are not flagged as bonus rows.
			this.m_HasBonus = false;
        }

        /// <summary>
        /// Returns false after a completed load. Otherwise it reads the integers, the float and the
        /// two booleans by key through setters, then returns the base result. A getter used here
        /// would re-enter Initialize.
        /// </summary>
        public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			
			this.Group = QueryInt("Group");
			this.ItemId = QueryInt("ItemId");
			this.Num = QueryInt("Num");
			this.Weight = QueryInt("Weight");
			this.Prop = QueryFloat("Prop");
			this.IsShow = QueryBoolean("IsShow");
			this.IsBroadcast = QueryBoolean("IsBroadcast");

			return base.Initialize();
		}
	}
}
