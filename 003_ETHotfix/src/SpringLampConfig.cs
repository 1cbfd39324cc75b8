/*
 * Defines the lamp table. SpringLampConfigCategory binds SpringLampConfig to
 * "Theme/SpringLampConfig" and exposes the loaded category through Instance after EndInit. A
 * SpringLampConfig row loads on its first getter call: Initialize reads Loops, No, Name, Cond,
 * Diamond and three BonusId/BonusNum pairs, then calls base.Initialize. Only Name is read as a
 * string.
 */
using ETModel;

namespace ETHotfix
{
	[Config((int) ((1 << 31) | (1 << 30) | (1 << 8)))]
	public class SpringLampConfigCategory : ThemeConfigCategory
	{
		/// <summary>
		/// Stays null until EndInit has run; a later EndInit on another instance replaces it.
		/// </summary>
		public static SpringLampConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(SpringLampConfig); }
		}

		public override string ConfigFile
		{
			get { return "Theme/SpringLampConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	/// <summary>
	/// Lamp row; Diamond and the bonus pairs are its own members, while Loops, No, Name and Cond
	/// override ThemeConfig.
	/// </summary>
	public class SpringLampConfig: ThemeConfig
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
		
		protected string m_Name;
		public override string Name
        {
			get { Initialize(); return  m_Name; }
			protected set { m_Name = value; }
		}
		
		protected int m_Cond;
		public override int Cond
        {
			get { Initialize(); return  m_Cond; }
			protected set { m_Cond = value; }
		}
		
		/// <summary>
		/// Diamond is not an override, unlike the fields above, so it is reachable only through
		/// this type.
		/// </summary>
		protected int m_Diamond;
		public int Diamond
        {
			get { Initialize(); return  m_Diamond; }
			protected set { m_Diamond = value; }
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
		
		protected int m_BonusId2;
		public int BonusId2
        {
			get { Initialize(); return  m_BonusId2; }
			protected set { m_BonusId2 = value; }
		}
		
		protected int m_BonusNum2;
		public int BonusNum2
        {
			get { Initialize(); return  m_BonusNum2; }
			protected set { m_BonusNum2 = value; }
		}
		
		protected int m_BonusId3;
		public int BonusId3
        {
			get { Initialize(); return  m_BonusId3; }
			protected set { m_BonusId3 = value; }
		}
		
		protected int m_BonusNum3;
		public int BonusNum3
        {
			get { Initialize(); return  m_BonusNum3; }
			protected set { m_BonusNum3 = value; }
		}
		


        /// <summary>
        /// Sets m_HasBonus to true; this row carries three bonus pairs rather than five.
        /// </summary>
        public SpringLampConfig()
        {
            m_HasBonus = true;
        }
		
		/// <summary>
		/// Returns false on repeat calls. On the first it reads eleven columns through the setters,
		/// which do not call Initialize, and then returns base.Initialize's result.
		/// </summary>
		public override bool Initialize()
        {
			if (m_Initialized)
            {
                return false;
            }
			this.Loops = QueryInt("Loops");
			this.No = QueryInt("No");
			this.Name = QueryString("Name");
			this.Cond = QueryInt("Cond");
			this.Diamond = QueryInt("Diamond");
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
