/*
 * Binds a charge category to ThemeChargedConfig_1001 rows. Each row has a loop count, a number, a
 * condition value and four bonus id/amount pairs, all loaded by the first getter call. Initialize
 * fills the eleven fields before the base Initialize runs. The category becomes the static
 * Instance after the base EndInit finishes.
 */
using System;
using ETModel;
using Model;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[ConfigAttribute((int)-0x3FFFFF00)]
	public class ThemeChargedConfig_1001Category : ThemeConfigCategory
	{
		public static ThemeChargedConfig_1001Category Instance;
		public override Type ConfigType
		{
			get { return typeof(ThemeChargedConfig_1001); }
		}

		public override string ConfigFile
		{
			get { return "Theme/ThemeChargedConfig_1001"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			// Set after base.EndInit, so readers never see this category before its base setup
			// returns.
			Instance = this;
		}
	}

	public class ThemeChargedConfig_1001 : ThemeConfig
	{
		/// <summary>
		/// Loops, No and Cond override base members. Base code reading them triggers the same lazy
		/// load as these getters.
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
		/// BonusIdN goes with BonusNumN. Reading BonusNum4 first still loads Loops, No, Cond and
		/// the other pairs in the same pass.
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
		/// Reads the eleven values in order and then returns the base Initialize result. Once
		/// m_Initialized is true, a call returns false without querying.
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
		/// The base constructor runs first, so this assignment decides that these rows carry a
		/// bonus.
		/// </summary>
		public ThemeChargedConfig_1001() : base()
		{
			m_HasBonus = true;
		}
	}
}
