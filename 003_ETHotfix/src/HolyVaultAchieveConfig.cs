/*
 * Declares the holy vault achievement table. The category loads HolyVault/HolyVaultAchieveConfig
 * and publishes itself as Instance after base.EndInit. Each row holds three bonus id/count pairs,
 * read from named columns on the first getter call.
 */
using ETModel;
using System;
namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class HolyVaultAchieveConfigCategory : ACategory<HolyVaultAchieveConfig>
	{
		/// <summary>
		/// Stays null until EndInit has run.
		/// </summary>
		public static HolyVaultAchieveConfigCategory Instance;
		public override Type ConfigType { get { return typeof(HolyVaultAchieveConfig); } }
		public override string ConfigFile { get { return "HolyVault/HolyVaultAchieveConfig"; } }

        public override void EndInit()
        {
			base.EndInit();
            Instance = this;
        }
	}

	public class HolyVaultAchieveConfig : IConfig
	{
				/// <summary>
				/// Slots are paired by number: BonusId1 goes with BonusNum1, and so on up to 3.
				/// </summary>
				protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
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

		public HolyVaultAchieveConfig()
		{
			// True for this bonus-carrying row.
			m_HasBonus = true;
		}
		public override bool Initialize()
		{
				// Already loaded: return false without rereading any column.
				if (m_Initialized)
				{
						return false;
				}
				// The setters write the fields directly, so these assignments do not call
				// Initialize again.
				BonusId1 = QueryInt("BonusId1");
		BonusNum1 = QueryInt("BonusNum1");
		BonusId2 = QueryInt("BonusId2");
		BonusNum2 = QueryInt("BonusNum2");
		BonusId3 = QueryInt("BonusId3");
		BonusNum3 = QueryInt("BonusNum3");

				// Its return value becomes this method's result on the first load.
				return base.Initialize();
		}
		
	}
}
