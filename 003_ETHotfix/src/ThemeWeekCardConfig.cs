/*
 * Loads theme week card rows through the shared category base and indexes them a second time by
 * their BonusId1 value, so callers look a card up by that id instead of the row key. Each
 * ThemeWeekCardConfig reads its sixteen columns from its DB record lazily, on the first read of
 * any property. OnInitialized must have run before ContainsItem or GetConfig is used, and Instance
 * is only set in EndInit.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThemeWeekCardConfigCategory : ACategory<ThemeWeekCardConfig>
	{
        /// <summary>
        /// Secondary index from BonusId1 to its row. It is built once in OnInitialized and not
        /// changed afterwards.
        /// </summary>
        private Dictionary<int, ThemeWeekCardConfig> m_Cards;

		/// <summary>
		/// Stays null until EndInit runs on a loaded category.
		/// </summary>
		public static ThemeWeekCardConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();
            // Reading BonusId1 below triggers each row's lazy Initialize, so every row's columns
            // are parsed during category setup. Dictionary.Add throws ArgumentException if two
            // rows share a BonusId1, so that column must be unique across the table.
            m_Cards = new Dictionary<int, ThemeWeekCardConfig>();
            foreach (var config in dict.Values)
            {
                m_Cards.Add(config.BonusId1, config);
            }
		}

        /// <summary>
        /// Answers whether classId is some row's BonusId1, not whether it is a row key. Check it
        /// before calling GetConfig.
        /// </summary>
        public bool ContainsItem(int classId)
        {
            return m_Cards.ContainsKey(classId);
        }

        public ThemeWeekCardConfig GetConfig(int classId)
        {
            return m_Cards.GetValue(classId);
        }

		public override Type ConfigType
		{
			get { return typeof(ThemeWeekCardConfig); }
		}

		public override string ConfigFile
		{
			get { return "Theme/ThemeWeekCardConfig"; }
		}

		/// <summary>
		/// base.EndInit runs first, so Instance is published only after the base has finished with
		/// the loaded rows.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ThemeWeekCardConfig : IConfig
	{
	    /// <summary>
	    /// Backing fields filled by Initialize. Each getter calls Initialize before reading, so a
	    /// row is parsed on its first read.
	    /// </summary>
	    protected string m_Name;
		protected string m_Product;
		protected int m_Worth;
		protected string m_DeadLine;
		protected string m_Balance;
		protected int m_Item;
		protected int m_FirstDay;
		protected int m_Daily;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		protected int m_BonusId4;
		protected int m_BonusNum4;
		public string Name
        { 
        	get
			{
				Initialize();
				return m_Name;
        	}
 
            protected set { m_Name = value; }
		}
		public string Product
        { 
        	get
			{
				Initialize();
				return m_Product;
        	}
 
            protected set { m_Product = value; }
		}
		public int Worth
        { 
        	get
			{
				Initialize();
				return m_Worth;
        	}
 
            protected set { m_Worth = value; }
		}
		public string DeadLine
        { 
        	get
			{
				Initialize();
				return m_DeadLine;
        	}
 
            protected set { m_DeadLine = value; }
		}
		public string Balance
        { 
        	get
			{
				Initialize();
				return m_Balance;
        	}
 
            protected set { m_Balance = value; }
		}
		public int Item
        { 
        	get
			{
				Initialize();
				return m_Item;
        	}
 
            protected set { m_Item = value; }
		}
		public int FirstDay
        { 
        	get
			{
				Initialize();
				return m_FirstDay;
        	}
 
            protected set { m_FirstDay = value; }
		}
		public int Daily
        { 
        	get
			{
				Initialize();
				return m_Daily;
        	}
 
            protected set { m_Daily = value; }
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
		public int BonusId2
        { 
        	get
			{
				Initialize();
				return m_BonusId2;
        	}
 
            protected set { m_BonusId2 = value; }
		}
		public int BonusNum2
        { 
        	get
			{
				Initialize();
				return m_BonusNum2;
        	}
 
            protected set { m_BonusNum2 = value; }
		}
		public int BonusId3
        { 
        	get
			{
				Initialize();
				return m_BonusId3;
        	}
 
            protected set { m_BonusId3 = value; }
		}
		public int BonusNum3
        { 
        	get
			{
				Initialize();
				return m_BonusNum3;
        	}
 
            protected set { m_BonusNum3 = value; }
		}
		public int BonusId4
        { 
        	get
			{
				Initialize();
				return m_BonusId4;
        	}
 
            protected set { m_BonusId4 = value; }
		}
		public int BonusNum4
        { 
        	get
			{
				Initialize();
				return m_BonusNum4;
        	}
 
            protected set { m_BonusNum4 = value; }
		}

		/// <summary>
		/// m_HasBonus is set true for this row type, unlike ThroneConfig.
		/// </summary>
		public ThemeWeekCardConfig()
		{
			m_HasBonus = true;
		}		
		/// <summary>
		/// Returns false at once when m_Initialized is already set, so repeated getter calls do not
		/// re-read the record. The assignments go through the protected setters, which do not call
		/// Initialize, so there is no recursion. The result of base.Initialize is passed back to
		/// the caller.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			Name = DB.QueryString("Name");
			Product = DB.QueryString("Product");
			Worth = DB.QueryInt("Worth");
			DeadLine = DB.QueryString("DeadLine");
			Balance = DB.QueryString("Balance");
			Item = DB.QueryInt("Item");
			FirstDay = DB.QueryInt("FirstDay");
			Daily = DB.QueryInt("Daily");
			BonusId1 = DB.QueryInt("BonusId1");
			BonusNum1 = DB.QueryInt("BonusNum1");
			BonusId2 = DB.QueryInt("BonusId2");
			BonusNum2 = DB.QueryInt("BonusNum2");
			BonusId3 = DB.QueryInt("BonusId3");
			BonusNum3 = DB.QueryInt("BonusNum3");
			BonusId4 = DB.QueryInt("BonusId4");
			BonusNum4 = DB.QueryInt("BonusNum4");

			return base.Initialize();
		}

	}
}
