/*
 * Pairs a sign-in table with its row type. YummySignConfigCategory points the loader at
 * "Theme/YummySignConfig" and, after base.EndInit, exposes itself through the static Instance.
 * Each YummySignConfig row defers reading its ten columns until a getter first calls Initialize.
 * The row then serves the cached values while m_Initialized is set.
 */
using ETModel;

namespace ETHotfix
{
	[Config]
	public class YummySignConfigCategory : ThemeConfigCategory
	{

        public static YummySignConfigCategory Instance;
		
		public override System.Type ConfigType { get { return typeof(YummySignConfig); }}

        public override string ConfigFile { get { return "Theme/YummySignConfig"; }}
		
		/// <summary>
		/// base.EndInit runs first, so Instance only ever refers to a category whose base loading
		/// has returned normally.
		/// </summary>
		public override void EndInit()
        {
	        base.EndInit();
            Instance = this;
        }
	}

	/// <summary>
	/// Group, No, Cond and Desc override ThemeConfig properties. The three BonusId/BonusNum pairs
	/// are added here and share a numeric suffix.
	/// </summary>
	public class YummySignConfig : ThemeConfig 
	{
		protected int m_Group;

		protected int m_No;

		protected int m_Cond;

		protected string m_Desc;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		protected int m_BonusId3;

		protected int m_BonusNum3;

        public override int Group { get { Initialize(); return m_Group; } protected set { this.m_Group = value; }}

        public override int No { get { Initialize(); return m_No; } protected set { this.m_No = value; }}

        public override int Cond { get { Initialize(); return m_Cond; } protected set { this.m_Cond = value; }}

        public override string Desc { get { Initialize(); return m_Desc; } protected set { this.m_Desc = value; }}

        /// <summary>
        /// Like every getter in this class, this one forces Initialize before returning its field.
        /// Reading a single bonus value therefore loads the whole row.
        /// </summary>
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { this.m_BonusId1 = value; }}

        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { this.m_BonusNum1 = value; }}

        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { this.m_BonusId2 = value; }}

        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { this.m_BonusNum2 = value; }}

        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { this.m_BonusId3 = value; }}

        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { this.m_BonusNum3 = value; }}


        public YummySignConfig(){
            m_HasBonus = true;
        }

        /// <summary>
        /// Setters write fields without calling Initialize, which keeps these assignments from
        /// recursing. Desc comes from QueryString and the other nine columns from QueryInt.
        /// Example: for a row with Cond 3, the first read of Cond runs all ten queries and returns
        /// 3, and later reads skip the queries while m_Initialized is set.
        /// </summary>
        public override bool Initialize() {
            if (m_Initialized) {
                return false;
            }
            this.Group = QueryInt("Group");
            this.No = QueryInt("No");
            this.Cond = QueryInt("Cond");
            this.Desc = QueryString("Desc");
            this.BonusId1 = QueryInt("BonusId1");
            this.BonusNum1 = QueryInt("BonusNum1");
            this.BonusId2 = QueryInt("BonusId2");
            this.BonusNum2 = QueryInt("BonusNum2");
            this.BonusId3 = QueryInt("BonusId3");
            this.BonusNum3 = QueryInt("BonusNum3");
            return base.Initialize();
        }
	}
}
