/*
 * Defines the category and row type for the Theme/ThemeChargedConfig_4 table. After base EndInit,
 * the category stores itself in the static Instance. Each row lazily reads a loop count, a number,
 * a condition and four bonus id/amount pairs through QueryInt when any getter first calls
 * Initialize, and base.Initialize runs last.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class ThemeChargedConfig_4Category : ThemeConfigCategory
	{
		/// <summary>
		/// Null until EndInit finishes; if EndInit runs more than once, the last instance to finish
		/// wins.
		/// </summary>
		public static ThemeChargedConfig_4Category Instance;
		public override Type ConfigType
		{
			get { return typeof(ThemeChargedConfig_4); }
		}

		public override string ConfigFile
		{
			get { return "Theme/ThemeChargedConfig_4"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			// Runs only if base.EndInit returned normally.
			Instance = this;
		}
	}
	public class ThemeChargedConfig_4 : ThemeConfig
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
		protected int m_BonusId4;
		protected int m_BonusNum4;
		public override int Loops
		{
			// Initialize runs before the field is returned, so a value is never handed out before
			// the row has been queried.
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
		public int BonusId4
		{
			get { Initialize(); return m_BonusId4; }
			protected set { m_BonusId4 = value; }
		}
		public int BonusNum4
		{
			get { Initialize(); return m_BonusNum4; }
			protected set { m_BonusNum4 = value; }
		}
		public ThemeChargedConfig_4()
		{
			// Every instance starts with the inherited m_HasBonus flag set to true.
			m_HasBonus = true;
		}
		public override bool Initialize()
		{
			// Once m_Initialized is set, each getter's call to Initialize returns false at this
			// point.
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
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			// All eleven columns are stored first, and base.Initialize's result is returned.
			return base.Initialize();
		}
	}
}
