/*
 * Declares the ice and snow draw table as a theme table. The category derives from
 * ThemeConfigCategory and publishes itself as Instance after base.EndInit. Each row overrides
 * ThemeConfig's Loops, No and Name and adds Quality and one bonus id/count pair, all read on the
 * first getter call through Initialize().
 */
using ETModel;
using System;
namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class IceSnowDrawConfigCategory : ThemeConfigCategory
	{
		/// <summary>
		/// Null until EndInit runs.
		/// </summary>
		public static IceSnowDrawConfigCategory Instance;
		public override Type ConfigType { get { return typeof(IceSnowDrawConfig); } }
		public override string ConfigFile { get { return "Theme/IceSnowDrawConfig"; } }

        public override void EndInit()
        {
			base.EndInit();
            Instance = this;
        }
	}

	public class IceSnowDrawConfig : ThemeConfig
	{
				protected int m_Loops;
		protected int m_No;
		protected int m_Quality;
		protected string m_Name;
		protected int m_BonusId1;
		protected int m_BonusNum1;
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
		/// <summary>
		/// Quality is not an override here, so only code holding an IceSnowDrawConfig can read it.
		/// </summary>
		public int Quality
		{
				get
				{
						Initialize();
						return m_Quality;
				}
				protected set
				{
						m_Quality = value;
				}
		}
		public override string Name
		{
				get
				{
						Initialize();
						return m_Name;
				}
				protected set
				{
						m_Name = value;
				}
		}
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

		public IceSnowDrawConfig()
		{
			// True: the row carries the BonusId1/BonusNum1 pair.
			m_HasBonus = true;
		}
		public override bool Initialize()
		{
				// Returns false once loaded; this class never sets m_Initialized.
				if (m_Initialized)
				{
						return false;
				}
				Loops = QueryInt("Loops");
		No = QueryInt("No");
		Quality = QueryInt("Quality");
		Name = QueryString("Name");
		BonusId1 = QueryInt("BonusId1");
		BonusNum1 = QueryInt("BonusNum1");

				return base.Initialize();
		}
		
	}
}
