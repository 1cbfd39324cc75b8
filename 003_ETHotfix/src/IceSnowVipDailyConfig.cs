/*
 * Loads the theme table stored at Theme/IceSnowVipDaily. It follows the same category and lazy-row
 * pattern as the other theme tables, with a smaller row of loop count, number, icon and five bonus
 * id/amount pairs. The category publishes itself as Instance once EndInit completes. The first
 * getter call on a row fills all fields at once from the named columns, and later reads return the
 * cached values.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class IceSnowVipDailyConfigCategory : ThemeConfigCategory
	{
		/// <summary>
		/// Stays null until this category's EndInit has run, so code reading it during loading gets
		/// null.
		/// </summary>
		public static IceSnowVipDailyConfigCategory Instance;
		
		public override Type ConfigType
		{
			get { return typeof(IceSnowVipDailyConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Theme/IceSnowVipDailyConfig"; }
		}

		public override void EndInit()
		{
			// The base setup finishes first; only then is the table exposed globally.
			base.EndInit();
			Instance = this;
		}
	}
	
	public class IceSnowVipDailyConfig : ThemeConfig
	{
		protected int m_Loops;
		/// <summary>
		/// The getter forces the one-time column load before returning the field. That is why even
		/// the first access to any one property fills every field of the row.
		/// </summary>
		public override int Loops
		{
			get
			{
				Initialize();
				return m_Loops;
			}
			protected set { m_Loops = value; }
		}
		
		protected int m_No;
		public override int No
		{
			get
			{
				Initialize();
				return m_No;
			}
			protected set { m_No = value; }
		}
		
		protected string m_Icon;
		public override string Icon
		{
			get
			{
				Initialize();
				return m_Icon;
			}
			protected set { m_Icon = value; }
		}
		
		/// <summary>
		/// The bonus pairs are read by matching suffix, BonusIdN with BonusNumN, for N from 1 to 5.
		/// </summary>
		protected int m_BonusId1;
		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set { m_BonusId1 = value; }
		}
		
		protected int m_BonusNum1;
		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set { m_BonusNum1 = value; }
		}
		
		protected int m_BonusId2;
		public int BonusId2
		{
			get
			{
				Initialize();
				return m_BonusId2;
			}
			protected set { m_BonusId2 = value; }
		}
		
		protected int m_BonusNum2;
		public int BonusNum2
		{
			get
			{
				Initialize();
				return m_BonusNum2;
			}
			protected set { m_BonusNum2 = value; }
		}
		
		protected int m_BonusId3;
		public int BonusId3
		{
			get
			{
				Initialize();
				return m_BonusId3;
			}
			protected set { m_BonusId3 = value; }
		}
		
		protected int m_BonusNum3;
		public int BonusNum3
		{
			get
			{
				Initialize();
				return m_BonusNum3;
			}
			protected set { m_BonusNum3 = value; }
		}
		
		protected int m_BonusId4;
		public int BonusId4
		{
			get
			{
				Initialize();
				return m_BonusId4;
			}
			protected set { m_BonusId4 = value; }
		}
		
		protected int m_BonusNum4;
		public int BonusNum4
		{
			get
			{
				Initialize();
				return m_BonusNum4;
			}
			protected set { m_BonusNum4 = value; }
		}
		
		protected int m_BonusId5;
		public int BonusId5
		{
			get
			{
				Initialize();
				return m_BonusId5;
			}
			protected set { m_BonusId5 = value; }
		}
		
		protected int m_BonusNum5;
		public int BonusNum5
		{
			get
			{
				Initialize();
				return m_BonusNum5;
			}
			protected set { m_BonusNum5 = value; }
		}
		
		public IceSnowVipDailyConfig()
		{
			// Flags rows of this table through the inherited m_HasBonus field.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// Once the base class has marked the row loaded, the method returns false and leaves
			// the fields untouched.
			if (m_Initialized)
			{
				return false;
			}
			// Only setters are used while loading; a getter here would call Initialize again.
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Icon = QueryString("Icon");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			BonusId5 = QueryInt("BonusId5");
			BonusNum5 = QueryInt("BonusNum5");
			return base.Initialize();
		}
	}
}
