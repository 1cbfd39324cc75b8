/*
 * Connects a rank category, derived from RankGroupBonusConfigCategory, to ThemeBossRankConfig
 * rows. Each row carries a group, a Max and a Min value, and five bonus id/amount pairs. As in the
 * other row classes, every getter triggers Initialize, which loads all thirteen values at once
 * before the base Initialize runs. The category publishes itself through the static Instance once
 * the base EndInit has finished.
 */
using System;
using ETModel;
using Model;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	/// <summary>
	/// This attribute value differs from the one on the other categories in these files.
	/// </summary>
	[ConfigAttribute((int)0x40000100)]
	public class ThemeBossRankConfigCategory : RankGroupBonusConfigCategory
	{
		public static ThemeBossRankConfigCategory Instance;
		public override Type ConfigType
		{
			get { return typeof(ThemeBossRankConfig); }
		}

		public override string ConfigFile
		{
			get { return "Theme/ThemeBossRankConfig"; }
		}

		/// <summary>
		/// The base EndInit completes before Instance is assigned, so readers of Instance only see
		/// a category whose base setup returned normally.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ThemeBossRankConfig : RankBonusConfig
	{
		protected int m_Group;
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

		/// <summary>
		/// Initialize stores Max and Min exactly as queried and does not compare them here.
		/// </summary>
		protected int m_Max;
		public override int Max
		{
			get
			{
				Initialize();
				return m_Max;
			}
			protected set
			{
				m_Max = value;
			}
		}

		protected int m_Min;
		public override int Min
		{
			get
			{
				Initialize();
				return m_Min;
			}
			protected set
			{
				m_Min = value;
			}
		}

		/// <summary>
		/// Each BonusIdN pairs with the BonusNumN that has the same N. All five pairs arrive in the
		/// single Initialize pass, so reading BonusId4 also loads Group, Max, Min and the other
		/// pairs.
		/// </summary>
		protected int m_BonusId1;
		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set
			{
				m_BonusId1 = value;
			}
		}

		protected int m_BonusNum1;
		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set
			{
				m_BonusNum1 = value;
			}
		}

		protected int m_BonusId2;
		public int BonusId2
		{
			get
			{
				Initialize();
				return m_BonusId2;
			}
			protected set
			{
				m_BonusId2 = value;
			}
		}

		protected int m_BonusNum2;
		public int BonusNum2
		{
			get
			{
				Initialize();
				return m_BonusNum2;
			}
			protected set
			{
				m_BonusNum2 = value;
			}
		}

		protected int m_BonusId3;
		public int BonusId3
		{
			get
			{
				Initialize();
				return m_BonusId3;
			}
			protected set
			{
				m_BonusId3 = value;
			}
		}

		protected int m_BonusNum3;
		public int BonusNum3
		{
			get
			{
				Initialize();
				return m_BonusNum3;
			}
			protected set
			{
				m_BonusNum3 = value;
			}
		}

		protected int m_BonusId4;
		public int BonusId4
		{
			get
			{
				Initialize();
				return m_BonusId4;
			}
			protected set
			{
				m_BonusId4 = value;
			}
		}

		protected int m_BonusNum4;
		public int BonusNum4
		{
			get
			{
				Initialize();
				return m_BonusNum4;
			}
			protected set
			{
				m_BonusNum4 = value;
			}
		}

		protected int m_BonusId5;
		public int BonusId5
		{
			get
			{
				Initialize();
				return m_BonusId5;
			}
			protected set
			{
				m_BonusId5 = value;
			}
		}

		protected int m_BonusNum5;
		public int BonusNum5
		{
			get
			{
				Initialize();
				return m_BonusNum5;
			}
			protected set
			{
				m_BonusNum5 = value;
			}
		}

		/// <summary>
		/// Reads Group, Max and Min first, then the five pairs in order, and finishes with the base
		/// Initialize. Once m_Initialized is true, it returns false without querying.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized) {
				return false;
			}
			this.Group = this.QueryInt("Group");
			this.Max = this.QueryInt("Max");
			this.Min = this.QueryInt("Min");
			this.BonusId1 = this.QueryInt("BonusId1");
			this.BonusNum1 = this.QueryInt("BonusNum1");
			this.BonusId2 = this.QueryInt("BonusId2");
			this.BonusNum2 = this.QueryInt("BonusNum2");
			this.BonusId3 = this.QueryInt("BonusId3");
			this.BonusNum3 = this.QueryInt("BonusNum3");
			this.BonusId4 = this.QueryInt("BonusId4");
			this.BonusNum4 = this.QueryInt("BonusNum4");
			this.BonusId5 = this.QueryInt("BonusId5");
			this.BonusNum5 = this.QueryInt("BonusNum5");
			return base.Initialize();
		}

		/// <summary>
		/// Runs after the base constructor, so m_HasBonus ends up true for every row of this type.
		/// </summary>
		public ThemeBossRankConfig() : base()
		{
			m_HasBonus = true;
		}
	}
}
