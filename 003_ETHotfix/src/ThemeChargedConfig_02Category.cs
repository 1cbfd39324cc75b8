/*
 * Couples a second charge category with ThemeChargedConfig_02 rows. Each row has a loop count, a
 * number, a condition value and four bonus id/amount pairs. The first getter call on a row runs
 * Initialize, which loads all eleven fields and then calls the base Initialize. EndInit records
 * the category in the static Instance after the base setup.
 */
using System;
using ETModel;
using Model;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[ConfigAttribute((int)-0x3FFFFF00)]
	public class ThemeChargedConfig_02Category : ThemeConfigCategory
	{
		public static ThemeChargedConfig_02Category Instance;
		public override Type ConfigType
		{
			get { return typeof(ThemeChargedConfig_02); }
		}

		public override string ConfigFile
		{
			get { return "Theme/ThemeChargedConfig_02"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			// Instance is assigned only after base.EndInit returns. A later category object that
			// reaches this line replaces it.
			Instance = this;
		}
	}

	public class ThemeChargedConfig_02 : ThemeConfig
	{
		/// <summary>
		/// Like the properties below, this getter calls Initialize before returning the field, so
		/// the first read of any of them loads the whole row.
		/// </summary>
		protected int m_Loops;
		public override int Loops
		{
			get
			{
				Initialize();
				return m_Loops;
			}
			protected set
			{
				m_Loops = value;
			}
		}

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

		/// <summary>
		/// Four id/amount pairs: BonusIdN pairs with the BonusNumN that has the same N, each read
		/// from the matching key.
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

		/// <summary>
		/// Assigns all eleven fields through the protected setters, which only write the field and
		/// do not call Initialize. The base runs last, and a repeat call returns false.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized) {
				return false;
			}
			this.Loops = this.QueryInt("Loops");
			this.No = this.QueryInt("No");
			this.Cond = this.QueryInt("Cond");
			this.BonusId1 = this.QueryInt("BonusId1");
			this.BonusNum1 = this.QueryInt("BonusNum1");
			this.BonusId2 = this.QueryInt("BonusId2");
			this.BonusNum2 = this.QueryInt("BonusNum2");
			this.BonusId3 = this.QueryInt("BonusId3");
			this.BonusNum3 = this.QueryInt("BonusNum3");
			this.BonusId4 = this.QueryInt("BonusId4");
			this.BonusNum4 = this.QueryInt("BonusNum4");
			return base.Initialize();
		}

		/// <summary>
		/// Runs after the base constructor, so these rows keep m_HasBonus set to true.
		/// </summary>
		public ThemeChargedConfig_02() : base()
		{
			m_HasBonus = true;
		}
	}
}
