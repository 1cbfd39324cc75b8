/*
 * Defines title level rows: star, icon, one bonus, animation id, tutorial text, a slot, an unlock
 * value, and up to eight attribute name and value pairs. Each row parses these columns from its DB
 * record lazily, on the first read of any property, and keeps them afterwards. The category adds
 * no index of its own, so rows are reached through the ACategory base. Instance is set once
 * EndInit has run.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class TitleLevelConfigCategory : ACategory<TitleLevelConfig>
	{
		/// <summary>
		/// Null until EndInit finishes.
		/// </summary>
		public static TitleLevelConfigCategory Instance;

		public override Type ConfigType
		{
			get { return typeof(TitleLevelConfig); }
		}

		public override string ConfigFile
		{
			get { return "TitleLevelConfig"; }
		}

		public override void EndInit()
		{
			// base.EndInit runs before Instance is published, so the category is complete when
			// other code sees it.
			base.EndInit();
			Instance = this;
		}
	}

	public class TitleLevelConfig : IConfig
	{
		/// <summary>
		/// Backing fields filled only by Initialize. Read them through the properties so the row is
		/// parsed first.
		/// </summary>
		protected int m_Star;
		protected int m_Icon;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_AnimId;
		protected string m_Tutorial;
		protected int m_Slot;
		protected int m_Unlock;
		/// <summary>
		/// Holds eight fixed Attr/AttrValue pairs. Unlike ThroneFetterAttrConfig, this row builds
		/// no AttrInfo list, so callers read the pairs one by one.
		/// </summary>
		protected string m_Attr1;
		protected Fix64 m_AttrValue1;
		protected string m_Attr2;
		protected Fix64 m_AttrValue2;
		protected string m_Attr3;
		protected Fix64 m_AttrValue3;
		protected string m_Attr4;
		protected Fix64 m_AttrValue4;
		protected string m_Attr5;
		protected Fix64 m_AttrValue5;
		protected string m_Attr6;
		protected Fix64 m_AttrValue6;
		protected string m_Attr7;
		protected Fix64 m_AttrValue7;
		protected string m_Attr8;
		protected Fix64 m_AttrValue8;

		/// <summary>
		/// Builds a name key from the id alone, without loading any row; for id 5 it returns
		/// "Title_5".
		/// </summary>
		public static string GetName(int id)
		{
			return $"Title_{id}";
		}
		public int Star
        { 
        	// Each getter calls Initialize first. After the first call Initialize returns at once,
        	// so later reads cost only a flag check.
        	get
			{
				Initialize();
				return m_Star;
        	}
 
            protected set { m_Star = value; }
		}
		public int Icon
        { 
        	get
			{
				Initialize();
				return m_Icon;
        	}
 
            protected set { m_Icon = value; }
		}
		public int BonusId1
        { 
        	get
			{
				Initialize();
				return m_BonusId1;
        	}
 
            protected set { m_BonusId1 = value; }
		}
		public int BonusNum1
        { 
        	get
			{
				Initialize();
				return m_BonusNum1;
        	}
 
            protected set { m_BonusNum1 = value; }
		}
		public int AnimId
        { 
        	get
			{
				Initialize();
				return m_AnimId;
        	}
 
            protected set { m_AnimId = value; }
		}
		public string Tutorial
        { 
        	get
			{
				Initialize();
				return m_Tutorial;
        	}
 
            protected set { m_Tutorial = value; }
		}
		public int Slot
        { 
        	get
			{
				Initialize();
				return m_Slot;
        	}
 
            protected set { m_Slot = value; }
		}
		public int Unlock
        { 
        	get
			{
				Initialize();
				return m_Unlock;
        	}
 
            protected set { m_Unlock = value; }
		}
		public string Attr1
        { 
        	get
			{
				Initialize();
				return m_Attr1;
        	}
 
            protected set { m_Attr1 = value; }
		}
		public Fix64 AttrValue1
        { 
        	get
			{
				Initialize();
				return m_AttrValue1;
        	}
 
            protected set { m_AttrValue1 = value; }
		}
		public string Attr2
        { 
        	get
			{
				Initialize();
				return m_Attr2;
        	}
 
            protected set { m_Attr2 = value; }
		}
		public Fix64 AttrValue2
        { 
        	get
			{
				Initialize();
				return m_AttrValue2;
        	}
 
            protected set { m_AttrValue2 = value; }
		}
		public string Attr3
        { 
        	get
			{
				Initialize();
				return m_Attr3;
        	}
 
            protected set { m_Attr3 = value; }
		}
		public Fix64 AttrValue3
        { 
        	get
			{
				Initialize();
				return m_AttrValue3;
        	}
 
            protected set { m_AttrValue3 = value; }
		}
		public string Attr4
        { 
        	get
			{
				Initialize();
				return m_Attr4;
        	}
 
            protected set { m_Attr4 = value; }
		}
		public Fix64 AttrValue4
        { 
        	get
			{
				Initialize();
				return m_AttrValue4;
        	}
 
            protected set { m_AttrValue4 = value; }
		}
		public string Attr5
        { 
        	get
			{
				Initialize();
				return m_Attr5;
        	}
 
            protected set { m_Attr5 = value; }
		}
		public Fix64 AttrValue5
        { 
        	get
			{
				Initialize();
				return m_AttrValue5;
        	}
 
            protected set { m_AttrValue5 = value; }
		}
		public string Attr6
        { 
        	get
			{
				Initialize();
				return m_Attr6;
        	}
 
            protected set { m_Attr6 = value; }
		}
		public Fix64 AttrValue6
        { 
        	get
			{
				Initialize();
				return m_AttrValue6;
        	}
 
            protected set { m_AttrValue6 = value; }
		}
		public string Attr7
        { 
        	get
			{
				Initialize();
				return m_Attr7;
        	}
 
            protected set { m_Attr7 = value; }
		}
		public Fix64 AttrValue7
        { 
        	get
			{
				Initialize();
				return m_AttrValue7;
        	}
 
            protected set { m_AttrValue7 = value; }
		}
		public string Attr8
        { 
        	get
			{
				Initialize();
				return m_Attr8;
        	}
 
            protected set { m_Attr8 = value; }
		}
		public Fix64 AttrValue8
        { 
        	get
			{
				Initialize();
				return m_AttrValue8;
        	}
 
            protected set { m_AttrValue8 = value; }
		}

		/// <summary>
		/// Marks this row type with m_HasBonus set true, as ThemeWeekCardConfig does.
		/// </summary>
		public TitleLevelConfig()
		{
			m_HasBonus = true;
		}		
		/// <summary>
		/// Returns false without reading when m_Initialized is set. Otherwise it reads all
		/// twenty-four columns through the protected setters, which do not call back into
		/// Initialize, and returns base.Initialize's result.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			Star = DB.QueryInt("Star");
			Icon = DB.QueryInt("Icon");
			BonusId1 = DB.QueryInt("BonusId1");
			BonusNum1 = DB.QueryInt("BonusNum1");
			AnimId = DB.QueryInt("AnimId");
			Tutorial = DB.QueryString("Tutorial");
			Slot = DB.QueryInt("Slot");
			Unlock = DB.QueryInt("Unlock");
			Attr1 = DB.QueryString("Attr1");
			AttrValue1 = DB.QueryFix64("AttrValue1");
			Attr2 = DB.QueryString("Attr2");
			AttrValue2 = DB.QueryFix64("AttrValue2");
			Attr3 = DB.QueryString("Attr3");
			AttrValue3 = DB.QueryFix64("AttrValue3");
			Attr4 = DB.QueryString("Attr4");
			AttrValue4 = DB.QueryFix64("AttrValue4");
			Attr5 = DB.QueryString("Attr5");
			AttrValue5 = DB.QueryFix64("AttrValue5");
			Attr6 = DB.QueryString("Attr6");
			AttrValue6 = DB.QueryFix64("AttrValue6");
			Attr7 = DB.QueryString("Attr7");
			AttrValue7 = DB.QueryFix64("AttrValue7");
			Attr8 = DB.QueryString("Attr8");
			AttrValue8 = DB.QueryFix64("AttrValue8");


			return base.Initialize();
		}

	}
}
