/*
 * Links a charge category to ThemeChargedConfig_1002 rows. Each row holds a loop count, a number,
 * a condition value and four bonus id/amount pairs. Any getter triggers Initialize, which loads
 * all eleven fields before calling the base Initialize. EndInit keeps the category in the static
 * Instance once the base setup has returned.
 */
using System;
using ETModel;
using Model;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[ConfigAttribute((int)-0x3FFFFF00)]
	public class ThemeChargedConfig_1002Category : ThemeConfigCategory
	{
		public static ThemeChargedConfig_1002Category Instance;
		public override Type ConfigType
		{
			get { return typeof(ThemeChargedConfig_1002); }
		}

		public override string ConfigFile
		{
			get { return "Theme/ThemeChargedConfig_1002"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			// Assigned after base.EndInit, so if that call throws, Instance keeps its earlier
			// value.
			Instance = this;
		}
	}

	public class ThemeChargedConfig_1002 : ThemeConfig
	{
		/// <summary>
		/// Each getter here calls Initialize first, so whichever property is read first loads the
		/// whole row.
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
		/// Four id/amount pairs, where BonusIdN pairs with BonusNumN and each is read from the key
		/// of the same name.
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
		/// Assigns every field through the protected setters, which do not call Initialize, then
		/// returns the base Initialize result. A repeat call returns false.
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
		/// This runs after the base constructor, so m_HasBonus stays true for these rows.
		/// </summary>
		public ThemeChargedConfig_1002() : base()
		{
			m_HasBonus = true;
		}
	}
}
