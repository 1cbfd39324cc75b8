/*
 * Defines the category and lazily loaded row type for the Theme/ThemeDailyChargedConfig table.
 * Each row holds a loop count, a number, a condition and three bonus id/amount pairs. The first
 * getter call triggers Initialize, which reads nine integer columns through QueryInt and then
 * returns base.Initialize's result.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class ThemeDailyChargedConfigCategory : ThemeConfigCategory
	{
		/// <summary>
		/// Set at the end of EndInit, so it stays null until a category has finished loading.
		/// </summary>
		public static ThemeDailyChargedConfigCategory Instance;
		public override Type ConfigType
		{
			get { return typeof(ThemeDailyChargedConfig); }
		}

		public override string ConfigFile
		{
			get { return "Theme/ThemeDailyChargedConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			// Base work goes first, so an exception there leaves Instance unchanged.
			Instance = this;
		}
	}
	public class ThemeDailyChargedConfig : ThemeConfig
	{
		protected int m_Loops;
		protected int m_No;
		protected int m_Cond;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		public override int Loops
		{
			// Every getter loads the whole row on first use.
			get { Initialize(); return m_Loops; }
			protected set { m_Loops = value; }
		}
		public override int No
		{
			get { Initialize(); return m_No; }
			protected set { m_No = value; }
		}
		public override int Cond
		{
			get { Initialize(); return m_Cond; }
			protected set { m_Cond = value; }
		}
		public int BonusId1
		{
			get { Initialize(); return m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}
		public int BonusNum1
		{
			get { Initialize(); return m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}
		public int BonusId2
		{
			get { Initialize(); return m_BonusId2; }
			protected set { m_BonusId2 = value; }
		}
		public int BonusNum2
		{
			get { Initialize(); return m_BonusNum2; }
			protected set { m_BonusNum2 = value; }
		}
		public int BonusId3
		{
			get { Initialize(); return m_BonusId3; }
			protected set { m_BonusId3 = value; }
		}
		public int BonusNum3
		{
			get { Initialize(); return m_BonusNum3; }
			protected set { m_BonusNum3 = value; }
		}
		public ThemeDailyChargedConfig()
		{
			m_HasBonus = true;
		}
		public override bool Initialize()
		{
			// Later calls return false and skip the nine queries.
			if (m_Initialized)
			{
				return false;
			}
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			// All nine fields are filled before this call, and its result is returned.
			return base.Initialize();
		}
	}
}
