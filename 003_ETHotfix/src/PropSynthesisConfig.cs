/*
 * Pairs a category with a row type that has four columns: an item id, an item count and two
 * integer arrays. The category becomes the static Instance when its EndInit completes. Row
 * properties load lazily: the first getter call runs Initialize, which reads every column and then
 * returns the base Initialize result.
 */
namespace ETHotfix
{
    using ETModel;
    
    #pragma warning disable 1591, 0108, 0114
    
	[Config(-1073741568)]
	public partial class PropSynthesisConfigCategory : ACategory<PropSynthesisConfig>
	{
		/// <summary>
		/// This field is null until EndInit runs. If EndInit later runs on another category object,
		/// that object replaces this one.
		/// </summary>
		public static PropSynthesisConfigCategory Instance;

		public override void EndInit()
		{
			// The base EndInit completes first, so Instance is assigned only after the base step
			// is done.
			base.EndInit();
            Instance = this;
        }
        
        public override System.Type ConfigType { get { return typeof(PropSynthesisConfig); } }

        public override string ConfigFile { get { return "PropSynthesisConfig"; } }
    }

	public partial class PropSynthesisConfig : IConfig
	{
        protected int m_ItemId;
        protected int m_ItemNum;
        protected int[] m_CostId;
        /// <summary>
        /// Both array fields are returned by reference from their getters, so any change a caller
        /// makes stays in the stored row.
        /// </summary>
        protected int[] m_CostNum;

        public int ItemId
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

        public int ItemNum
        {
            get
            {
                Initialize();
                return m_ItemNum;
            }
            protected set
            {
                m_ItemNum = value;
            }
        }

        public int[] CostId
        {
            get
            {
                Initialize();
                return m_CostId;
            }
            protected set
            {
                m_CostId = value;
            }
        }

        public int[] CostNum
        {
            get
            {
                Initialize();
                return m_CostNum;
            }
            protected set
            {
                m_CostNum = value;
            }
        }

		public PropSynthesisConfig() 
		{
            m_HasBonus = false;
        }

        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

            this.ItemId = base.QueryInt("ItemId");
            this.ItemNum = base.QueryInt("ItemNum");
            // CostId and CostNum are read as two separate int arrays. Nothing here checks that
            // their lengths match, so pairing them index by index is left to the code that reads
            // them.
            this.CostId = base.QueryIntArrayS("CostId");
            this.CostNum = base.QueryIntArrayS("CostNum");

            return base.Initialize();
        }
	}
}
