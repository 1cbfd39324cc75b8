/*
 * Pairs a category with its row class. The category's ConfigType points at ThemeBlindBoxConfig,
 * and ConfigFile returns that table's path string. The row lazily reads a number, a worth value
 * and one bonus id/amount pair. After the base EndInit finishes, the category stores itself in the
 * static Instance.
 */
using System;
using ETModel;
using Model;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[ConfigAttribute((int)-0x3FFFFF00)]
	public class ThemeBlindBoxConfigCategory : ThemeConfigCategory
	{
		public static ThemeBlindBoxConfigCategory Instance;
		public override Type ConfigType
		{
			get { return typeof(ThemeBlindBoxConfig); }
		}

		public override string ConfigFile
		{
			get { return "Theme/ThemeBlindBoxConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			// Instance is set only after base.EndInit returns, so if that call throws, the old
			// value stays. A later category object that reaches this line replaces it.
			Instance = this;
		}
	}

	public class ThemeBlindBoxConfig : ThemeConfig
	{
		protected int m_No;
		public override int No
		{
			get
			{
				Initialize();
				return m_No;
			}
			protected set
			{
				m_No = value;
			}
		}

		protected int m_Worth;
		public override int Worth
		{
			get
			{
				Initialize();
				return m_Worth;
			}
			protected set
			{
				m_Worth = value;
			}
		}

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

		/// <summary>
		/// Reads No, Worth, BonusId1 and BonusNum1, then defers to the base. A repeat call returns
		/// false.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized) {
				return false;
			}
			this.No = this.QueryInt("No");
			this.Worth = this.QueryInt("Worth");
			this.BonusId1 = this.QueryInt("BonusId1");
			this.BonusNum1 = this.QueryInt("BonusNum1");
			return base.Initialize();
		}

		public ThemeBlindBoxConfig() : base()
		{
			m_HasBonus = true;
		}
	}
}
