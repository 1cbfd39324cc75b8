/*
 * Holds one row of a legion boss table: a boss id, a 64-bit hit point value, a level, and integer
 * arrays for player, kill, rank and diamond rewards. The eight rank reward columns are separate
 * properties, and GetRankReward maps a number from 1 to 8 onto them. As in the other rows, each
 * getter calls Initialize, so the first read loads every column and the m_Initialized guard ends
 * later calls.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class LegionBossConfig: IConfig
	{
		protected Int32 m_BossId;
		/// <summary>
		/// Hp is the only Int64 column and is read with QueryLong, so values above Int32.MaxValue
		/// fit.
		/// </summary>
		protected Int64 m_Hp;
		protected Int32 m_Level;
		protected Int32[] m_PlayerReward;
		protected Int32[] m_KillReward;
		protected Int32[] m_RankReward_1;
		protected Int32[] m_RankReward_2;
		protected Int32[] m_RankReward_3;
		protected Int32[] m_RankReward_4;
		protected Int32[] m_RankReward_5;
		protected Int32[] m_RankReward_6;
		protected Int32[] m_RankReward_7;
		protected Int32[] m_RankReward_8;
		protected Int32[] m_RandomDiamond;
		/// <summary>
		/// Goes through the public properties, so calling it on a fresh object triggers loading.
		/// GetRankReward(3) returns RankReward_3, while ids outside 1 to 8, such as 0 or 9, return
		/// null, which callers must handle.
		/// </summary>
		public Int32[] GetRankReward(int id)
        {
            switch (id)
            {
				case 1:
					return RankReward_1;
				case 2:
					return RankReward_2;
				case 3:
					return RankReward_3;
				case 4:
					return RankReward_4;
				case 5:
					return RankReward_5;
				case 6:
					return RankReward_6;
				case 7:
					return RankReward_7;
				case 8:
					return RankReward_8;
				default:
					return null;
            }
        }

		public Int32 BossId
		{
			get
			{
				this.Initialize();
				return this.m_BossId;
			}
			protected set
			{
				this.m_BossId = value;
			}
		}
		public Int64 Hp
		{
			get
			{
				this.Initialize();
				return this.m_Hp;
			}
			protected set
			{
				this.m_Hp = value;
			}
		}
		public Int32 Level
		{
			get
			{
				this.Initialize();
				return this.m_Level;
			}
			protected set
			{
				this.m_Level = value;
			}
		}
		public Int32[] PlayerReward
		{
			get
			{
				this.Initialize();
				return this.m_PlayerReward;
			}
			protected set
			{
				this.m_PlayerReward = value;
			}
		}
		public Int32[] KillReward
		{
			get
			{
				this.Initialize();
				return this.m_KillReward;
			}
			protected set
			{
				this.m_KillReward = value;
			}
		}
		public Int32[] RankReward_1
		{
			get
			{
				this.Initialize();
				return this.m_RankReward_1;
			}
			protected set
			{
				this.m_RankReward_1 = value;
			}
		}
		public Int32[] RankReward_2
		{
			get
			{
				this.Initialize();
				return this.m_RankReward_2;
			}
			protected set
			{
				this.m_RankReward_2 = value;
			}
		}
		public Int32[] RankReward_3
		{
			get
			{
				this.Initialize();
				return this.m_RankReward_3;
			}
			protected set
			{
				this.m_RankReward_3 = value;
			}
		}
		public Int32[] RankReward_4
		{
			get
			{
				this.Initialize();
				return this.m_RankReward_4;
			}
			protected set
			{
				this.m_RankReward_4 = value;
			}
		}
		public Int32[] RankReward_5
		{
			get
			{
				this.Initialize();
				return this.m_RankReward_5;
			}
			protected set
			{
				this.m_RankReward_5 = value;
			}
		}
		public Int32[] RankReward_6
		{
			get
			{
				this.Initialize();
				return this.m_RankReward_6;
			}
			protected set
			{
				this.m_RankReward_6 = value;
			}
		}
		public Int32[] RankReward_7
		{
			get
			{
				this.Initialize();
				return this.m_RankReward_7;
			}
			protected set
			{
				this.m_RankReward_7 = value;
			}
		}
		public Int32[] RankReward_8
		{
			get
			{
				this.Initialize();
				return this.m_RankReward_8;
			}
			protected set
			{
				this.m_RankReward_8 = value;
			}
		}
		public Int32[] RandomDiamond
		{
			get
			{
				this.Initialize();
				return this.m_RandomDiamond;
			}
			protected set
			{
				this.m_RandomDiamond = value;
			}
		}
		public LegionBossConfig()
		{
			this.m_HasBonus = false;
		}
		public override Boolean Initialize()
		{
			if (this.m_Initialized)
				return false;

			BossId = this.QueryInt("BossId");
			Hp = this.QueryLong("Hp");
			Level = this.QueryInt("Level");
			// Each reward column is read as an integer array with QueryIntArrayS; this class does
			// not interpret how the numbers inside an array are laid out.
			PlayerReward = this.QueryIntArrayS("PlayerReward");
			KillReward = this.QueryIntArrayS("KillReward");
			RankReward_1 = this.QueryIntArrayS("RankReward_1");
			RankReward_2 = this.QueryIntArrayS("RankReward_2");
			RankReward_3 = this.QueryIntArrayS("RankReward_3");
			RankReward_4 = this.QueryIntArrayS("RankReward_4");
			RankReward_5 = this.QueryIntArrayS("RankReward_5");
			RankReward_6 = this.QueryIntArrayS("RankReward_6");
			RankReward_7 = this.QueryIntArrayS("RankReward_7");
			RankReward_8 = this.QueryIntArrayS("RankReward_8");
			RandomDiamond = this.QueryIntArrayS("RandomDiamond");

			return base.Initialize();
		}
	}
}
