/*
 * Maps a boss category to ThemeBossConfig rows. Each row holds a group, hit points, a reward int
 * array and two Fix64 attack values, all loaded by the first getter call. The category becomes the
 * static Instance after the base EndInit runs.
 */
using System;
using ETModel;
using Model;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[ConfigAttribute((int)-0x3FFFFF00)]
	public class ThemeBossConfigCategory : ADailyBossConfigCategory
	{
		public static ThemeBossConfigCategory Instance;
		public override Type ConfigType
		{
			get { return typeof(ThemeBossConfig); }
		}

		public override string ConfigFile
		{
			get { return "Theme/ThemeBossConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ThemeBossConfig : ADailyBossConfig
	{
		protected int m_Group;
		public override int Group
		{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set
			{
				m_Group = value;
			}
		}

		protected int m_Hp;
		public override int Hp
		{
			get
			{
				Initialize();
				return m_Hp;
			}
			protected set
			{
				m_Hp = value;
			}
		}

		/// <summary>
		/// Filled by QueryIntArrayS. The getter returns the stored array object itself, so a caller
		/// that edits its elements changes them for every later reader.
		/// </summary>
		protected int[] m_Reward;
		public override int[] Reward
		{
			get
			{
				Initialize();
				return m_Reward;
			}
			protected set
			{
				m_Reward = value;
			}
		}

		/// <summary>
		/// AtkUp and AtkSpeedUp are read through QueryFix64 and kept as Fix64, not int.
		/// </summary>
		protected Fix64 m_AtkUp;
		public override Fix64 AtkUp
		{
			get
			{
				Initialize();
				return m_AtkUp;
			}
			protected set
			{
				m_AtkUp = value;
			}
		}

		protected Fix64 m_AtkSpeedUp;
		public override Fix64 AtkSpeedUp
		{
			get
			{
				Initialize();
				return m_AtkSpeedUp;
			}
			protected set
			{
				m_AtkSpeedUp = value;
			}
		}

		/// <summary>
		/// Reads the five values in one pass, then returns the base Initialize result. A repeat
		/// call returns false.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized) {
				return false;
			}
			this.Group = this.QueryInt("Group");
			this.Hp = this.QueryInt("Hp");
			this.Reward = this.QueryIntArrayS("Reward");
			this.AtkUp = this.QueryFix64("AtkUp");
			this.AtkSpeedUp = this.QueryFix64("AtkSpeedUp");
			return base.Initialize();
		}

		public ThemeBossConfig() : base()
		{
			m_HasBonus = false;
		}
	}
}
