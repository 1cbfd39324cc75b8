/*
 * Defines the outing draw table. SpringOutingDrawConfigCategory binds SpringOutingDrawConfig to
 * "Theme/SpringOutingDrawConfig" and publishes Instance after EndInit. Each row lazily reads
 * Loops, No, Quality, Name and one BonusId/BonusNum pair on its first getter call, then defers to
 * base.Initialize.
 */
using ETModel;

namespace ETHotfix
{
	[Config((int) ((1 << 31) | (1 << 30) | (1 << 8)))]
	public class SpringOutingDrawConfigCategory : ThemeConfigCategory
	{
		/// <summary>
		/// Null until EndInit completes; overwritten by each later one.
		/// </summary>
		public static SpringOutingDrawConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(SpringOutingDrawConfig); }
		}

		public override string ConfigFile
		{
			get { return "Theme/SpringOutingDrawConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class SpringOutingDrawConfig: ThemeConfig
    {
		protected int m_Loops;
		public override int Loops
        {
			get { Initialize(); return  m_Loops; }
			protected set { m_Loops = value; }
		}
		
		protected int m_No;
		public override int No
        {
			get { Initialize(); return  m_No; }
			protected set { m_No = value; }
		}
		
		/// <summary>
		/// Quality is declared here, not overridden, so it is visible only through this type.
		/// </summary>
		protected int m_Quality;
		public int Quality
        {
			get { Initialize(); return  m_Quality; }
			protected set { m_Quality = value; }
		}
		
		protected string m_Name;
		public override string Name
        {
			get { Initialize(); return  m_Name; }
			protected set { m_Name = value; }
		}
		
		protected int m_BonusId1;
		public int BonusId1
        {
			get { Initialize(); return  m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}
		
		protected int m_BonusNum1;
		public int BonusNum1
        {
			get { Initialize(); return  m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}
		


        public SpringOutingDrawConfig()
        {
            m_HasBonus = true;
        }
		
		/// <summary>
		/// Returns false once loaded; the first call reads six columns and returns
		/// base.Initialize's result.
		/// </summary>
		public override bool Initialize()
        {
			if (m_Initialized)
            {
                return false;
            }
			this.Loops = QueryInt("Loops");
			this.No = QueryInt("No");
			this.Quality = QueryInt("Quality");
			this.Name = QueryString("Name");
			this.BonusId1 = QueryInt("BonusId1");
			this.BonusNum1 = QueryInt("BonusNum1");
			return base.Initialize();
		}		
	}
}
