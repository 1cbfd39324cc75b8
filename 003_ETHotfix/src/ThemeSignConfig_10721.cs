/*
 * Declares the category for ThemeSignConfig_10721, read from "Theme/ThemeSignConfig_10721" and
 * published to Instance once base.EndInit completes. Rows load lazily: each getter calls
 * Initialize, which fills group, number, condition, description and the single bonus pair by
 * column name unless m_Initialized is already true.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute((int)ETModel.IConfigDecoration.Unique)]
	public class ThemeSignConfig_10721Category : ThemeConfigCategory
	{
		/// <summary>
		/// Holds the most recent category of this type to finish EndInit.
		/// </summary>
		public static ThemeSignConfig_10721Category Instance;

		public override Type ConfigType { get => typeof(ThemeSignConfig_10721); }

		public override string ConfigFile { get => "Theme/ThemeSignConfig_10721"; }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	public class ThemeSignConfig_10721 : ThemeConfig
	{
		protected int m_Group;
		public override int Group
		{
			get
			{
				// Reading Group on a fresh row triggers loading of every column.
				Initialize();
				return m_Group;
			}

			protected set
			{
				m_Group = value;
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

		protected string m_Desc;
		public override string Desc
		{
			get
			{
				Initialize();
				return m_Desc;
			}

			protected set
			{
				m_Desc = value;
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
		/// Sets m_HasBonus before any column is read.
		/// </summary>
		public ThemeSignConfig_10721()
		{
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// With the flag true this returns false and skips all six reads. If the flag is still
			// false after a load, the next getter call reads all six columns again.
			if (m_Initialized) return false;
			Group = QueryInt("Group");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			Desc = QueryString("Desc");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			return base.Initialize();
		}
	}
}
