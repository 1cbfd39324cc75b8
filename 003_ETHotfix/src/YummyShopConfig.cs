/*
 * Pairs a shop table with its row type. YummyShopConfigCategory names YummyShopConfig as the row
 * class and "Theme/YummyShopConfig" as the source, then publishes itself in the static Instance
 * once base.EndInit has finished. Each row fills its fields on the first getter call: Initialize
 * reads eleven columns by name, including the string Icon and two int arrays, and returns early
 * while m_Initialized is set.
 */
using ETModel;

namespace ETHotfix
{
	[Config]
	public class YummyShopConfigCategory : ThemeConfigCategory
	{
		public static YummyShopConfigCategory Instance;
		
		public override System.Type ConfigType { get { return typeof(YummyShopConfig); }}

        public override string ConfigFile { get { return "Theme/YummyShopConfig"; }}
		
		/// <summary>
		/// Instance is assigned only after base.EndInit returns. If base.EndInit throws, Instance
		/// keeps its previous value, and a later category instance overwrites it.
		/// </summary>
		public override void EndInit()
        {
	        base.EndInit();
            Instance = this;
        }
	}

	public class YummyShopConfig : ThemeConfig 
	{
		protected int m_Loops;

		protected int m_No;

		protected int m_Group;

		protected int m_Reset;

		protected int m_Cond;

		protected string m_Icon;

		protected int m_Worth;

		protected int[] m_CostItems;
		
		protected int[] m_CostNums;

		protected int m_BonusId1;

		protected int m_BonusNum1;

        public override int Loops { get { Initialize(); return m_Loops; } protected set { this.m_Loops = value; }}

        public override int No { get { Initialize(); return m_No; } protected set { this.m_No = value; }}

        public override int Group { get { Initialize(); return m_Group; } protected set { this.m_Group = value; }}

        public override int Reset { get { Initialize(); return m_Reset; } protected set { this.m_Reset = value; }}

        public override int Cond { get { Initialize(); return m_Cond; } protected set { this.m_Cond = value; }}

        public override string Icon { get { Initialize(); return m_Icon; } protected set { this.m_Icon = value; }}

        public override int Worth { get { Initialize(); return m_Worth; } protected set { this.m_Worth = value; }}
		
        /// <summary>
        /// This returns the stored array reference, not a copy. Writing into it changes what every
        /// later reader of this row sees.
        /// </summary>
        public override int[] CostItems { get { Initialize(); return m_CostItems; } protected set { this.m_CostItems = value; }}
		
        public override int[] CostNums { get { Initialize(); return m_CostNums; } protected set { this.m_CostNums = value; }}

        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { this.m_BonusId1 = value; }}

        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { this.m_BonusNum1 = value; }}


        public YummyShopConfig(){
            m_HasBonus = true;
        }

        /// <summary>
        /// The assignments below go through setters, which skip Initialize, so they never re-enter
        /// this method. QueryString fills Icon, QueryIntArrayS fills CostItems and CostNums, and
        /// QueryInt fills the rest. Example: for a row whose Worth column holds 30, the first read
        /// of Worth runs all eleven queries and returns 30, and later reads return m_Worth directly
        /// while the flag is set.
        /// </summary>
        public override bool Initialize() {
            if (m_Initialized) {
                return false;
            }
            this.Loops = QueryInt("Loops");
            this.No = QueryInt("No");
            this.Group = QueryInt("Group");
            this.Reset = QueryInt("Reset");
            this.Cond = QueryInt("Cond");
            this.Icon = QueryString("Icon");
            this.Worth = QueryInt("Worth");
            this.CostItems = QueryIntArrayS("CostItems");
            this.CostNums = QueryIntArrayS("CostNums");
            this.BonusId1 = QueryInt("BonusId1");
            this.BonusNum1 = QueryInt("BonusNum1");
            return base.Initialize();
        }
	}
}
