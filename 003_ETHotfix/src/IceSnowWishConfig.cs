/*
 * Loads the theme table stored at Theme/IceSnowWishConfig. Each row carries a group, number,
 * description, a lock flag read with QueryBoolean, and three bonus id/amount pairs. The category
 * publishes itself as Instance after EndInit. Rows fill all their fields on the first property
 * read and serve cached values afterwards.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class IceSnowWishConfigCategory : ThemeConfigCategory
	{
		/// <summary>
		/// Null until EndInit finishes on this category.
		/// </summary>
		public static IceSnowWishConfigCategory Instance;
		
		public override Type ConfigType
		{
			get { return typeof(IceSnowWishConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Theme/IceSnowWishConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class IceSnowWishConfig : ThemeConfig
	{
		protected int m_Group;
		/// <summary>
		/// Overrides the base Group member, so code that reads Group through the base type gets
		/// this table's lazily loaded column value.
		/// </summary>
		public override int Group
		{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set { m_Group = value; }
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
		
		protected string m_Desc;
		public override string Desc
		{
			get
			{
				Initialize();
				return m_Desc;
			}
			protected set { m_Desc = value; }
		}
		
		protected bool m_HasLock;
		/// <summary>
		/// Read from the HasLock column as a boolean. Like the other fields it is only valid after
		/// the getter's Initialize call has run.
		/// </summary>
		public bool HasLock
		{
			get
			{
				Initialize();
				return m_HasLock;
			}
			protected set { m_HasLock = value; }
		}
		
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
		
		/// <summary>
		/// Sets the inherited m_HasBonus flag for every row.
		/// </summary>
		public IceSnowWishConfig()
		{
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// Already-loaded rows return false and keep their values.
			if (m_Initialized)
			{
				return false;
			}
			// The columns are read in one pass through setters, which avoids re-entering
			// Initialize.
			Group = QueryInt("Group");
			No = QueryInt("No");
			Desc = QueryString("Desc");
			HasLock = QueryBoolean("HasLock");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			return base.Initialize();
		}
	}
}
