/*
 * Declares the holy vault debuff table. Each row holds two check codes and two Fix64 values, read
 * from named columns the first time a getter calls Initialize(), and the category publishes itself
 * as Instance after its base EndInit.
 */
using ETModel;
using System;
namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class HolyVaultDebuffConfigCategory : ACategory<HolyVaultDebuffConfig>
	{
		public static HolyVaultDebuffConfigCategory Instance;
		public override Type ConfigType { get { return typeof(HolyVaultDebuffConfig); } }
		public override string ConfigFile { get { return "HolyVault/HolyVaultDebuffConfig"; } }

        public override void EndInit()
        {
			base.EndInit();
            Instance = this;
        }
	}

	public class HolyVaultDebuffConfig : IConfig
	{
				protected int m_Check1;
		/// <summary>
		/// Check1/Value1 and Check2/Value2 are read as numbered pairs, with the values parsed by
		/// QueryFix64 rather than as floats.
		/// </summary>
		protected Fix64 m_Value1;
		protected int m_Check2;
		protected Fix64 m_Value2;
		public int Check1
		{
				get
				{
						Initialize();
						return m_Check1;
				}
				protected set
				{
						m_Check1 = value;
				}
		}
		public Fix64 Value1
		{
				get
				{
						Initialize();
						return m_Value1;
				}
				protected set
				{
						m_Value1 = value;
				}
		}
		public int Check2
		{
				get
				{
						Initialize();
						return m_Check2;
				}
				protected set
				{
						m_Check2 = value;
				}
		}
		public Fix64 Value2
		{
				get
				{
						Initialize();
						return m_Value2;
				}
				protected set
				{
						m_Value2 = value;
				}
		}

		public HolyVaultDebuffConfig()
		{
			// False: this row has no bonus columns.
			m_HasBonus = false;
		}
		public override bool Initialize()
		{
				// Returns false on every call after the first load, once base code has set
				// m_Initialized.
				if (m_Initialized)
				{
						return false;
				}
				Check1 = QueryInt("Check1");
		Value1 = QueryFix64("Value1");
		Check2 = QueryInt("Check2");
		Value2 = QueryFix64("Value2");

				return base.Initialize();
		}
		
	}
}
