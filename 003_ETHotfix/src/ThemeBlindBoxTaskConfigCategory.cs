/*
 * Couples a task category, whose ConfigType is ThemeBlindBoxTaskConfig, with that row class. Each
 * row lazily holds a number, a condition value and one bonus id/amount pair. EndInit publishes the
 * category in the static Instance only after the base setup completes.
 */
using System;
using ETModel;
using Model;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[ConfigAttribute((int)-0x3FFFFF00)]
	public class ThemeBlindBoxTaskConfigCategory : ThemeTaskConfigCategory
	{
		public static ThemeBlindBoxTaskConfigCategory Instance;
		public override Type ConfigType
		{
			get { return typeof(ThemeBlindBoxTaskConfig); }
		}

		public override string ConfigFile
		{
			get { return "Theme/ThemeBlindBoxTaskConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			// Assigned after base.EndInit, so Instance never points at a category whose base setup
			// failed.
			Instance = this;
		}
	}

	public class ThemeBlindBoxTaskConfig : ThemeTaskConfig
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

		protected int m_Cond;
		public override int Cond
		{
			get
			{
				Initialize();
				return m_Cond;
			}
			protected set
			{
				m_Cond = value;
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
		/// Fills all four fields before calling the base Initialize. Once m_Initialized is set, it
		/// returns false with no queries.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized) {
				return false;
			}
			this.No = this.QueryInt("No");
			this.Cond = this.QueryInt("Cond");
			this.BonusId1 = this.QueryInt("BonusId1");
			this.BonusNum1 = this.QueryInt("BonusNum1");
			return base.Initialize();
		}

		public ThemeBlindBoxTaskConfig() : base()
		{
			m_HasBonus = true;
		}
	}
}
