/*
 * Holds one market display row: group, type, item id, and two parsed arrays. Output holds integers
 * and Output2 holds Fix64 values. All getters load lazily through Initialize.
 */
namespace ETHotfix
{
    public class MarketDisplayConfig : ThemeAssignConfig
    {

		protected int m_Group;
		protected int m_Type;
		protected int m_ItemId;
		protected int[] m_Output;
		protected global::Fix64[] m_Output2;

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

		public override int Type
        {
			get
            {
				Initialize();

				return m_Type;
			}
			protected set
            {
				m_Type = value;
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

		/// <summary>
		/// The getter returns the stored array itself, not a copy. Changing its elements alters
		/// what every later read sees.
		/// </summary>
		public override int[] Output
        {
			get
            {
				Initialize();

				return m_Output;
			}
			protected set
            {
				m_Output = value;
			}
		}

		public override global::Fix64[] Output2
        {
			get
            {
				Initialize();

				return m_Output2;
			}
			protected set
            {
				m_Output2 = value;
			}
		}

        public MarketDisplayConfig()
        {
			// This row carries no bonus, so the flag is false.
			this.m_HasBonus = false;
        }

        /// <summary>
        /// Returns false once loaded. Otherwise it fills the scalar fields and both arrays through
        /// the array-specific Query calls, then returns the base result.
        /// </summary>
        public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			
			this.Group = QueryInt("Group");
			this.Type = QueryInt("Type");
			this.ItemId = QueryInt("ItemId");
			this.Output = QueryIntArrayS("Output");
			this.Output2 = QueryFix64ArrayS("Output2");

			return base.Initialize();
		}
	}
}
