/*
 * One row of the custom gift pool. Each getter calls Initialize, so the first read of any property
 * loads all five columns.
 */
using ETModel;

namespace ETHotfix
{
	public class ThemeGiftCustomPoolConfig : IConfig
	{
		protected int m_Type;

		public int Type
		{
			get { Initialize(); return m_Type; }
			protected set { m_Type = value; }
		}

		protected int m_BonusId1;

		public int BonusId1
		{
			get { Initialize(); return m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}

		protected int m_BonusNum1;

		public int BonusNum1
		{
			get { Initialize(); return m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}


		protected int m_LevelLimit;

		public int LevelLimit
		{
			get { Initialize(); return m_LevelLimit; }
			protected set { m_LevelLimit = value; }
		}

		protected int m_UnlockKind;

		public int UnlockKind
		{
			get { Initialize(); return m_UnlockKind; }
			protected set { m_UnlockKind = value; }
		}

		/// <summary>
		/// Marks rows as carrying a bonus.
		/// </summary>
		public ThemeGiftCustomPoolConfig()
		{
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Skips the column queries once initialized. Otherwise it reads the five columns and
			// defers to the base.
			if (m_Initialized) return false;
			Type = QueryInt("Type");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			LevelLimit = QueryInt("LevelLimit");
			UnlockKind = QueryInt("UnlockKind");
			return base.Initialize();
		}
	}
}
