/*
 * One row of the bubble level table: a Group number, a Score and three bonus id and count pairs,
 * loaded lazily on the first getter access. The category files rows by Group, so one level can
 * list several rows.
 */
using ETModel;
using System;

namespace ETHotfix
{
    public class HalloweenBubbleLevelConfig: IConfig
    {
	    protected Int32 m_Group;
	    protected Int32 m_Score;
	    protected Int32 m_BonusId1;
	    protected Int32 m_BonusNum1;
	    protected Int32 m_BonusId2;
	    protected Int32 m_BonusNum2;
	    protected Int32 m_BonusId3;
	    protected Int32 m_BonusNum3;

        /// <summary>
    	/// 这个类的配置数据必
    	/// </summary>
        public Int32 Group
		{
			get{ Initialize(); return this.m_Group; }
			protected set{ this.m_Group = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 Score
		{
			get{ Initialize(); return this.m_Score; }
			protected set{ this.m_Score = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 BonusId1
		{
			get{ Initialize(); return this.m_BonusId1; }
			protected set{ this.m_BonusId1 = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 BonusNum1
		{
			get{ Initialize(); return this.m_BonusNum1; }
			protected set{ this.m_BonusNum1 = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 BonusId2
		{
			get{ Initialize(); return this.m_BonusId2; }
			protected set{ this.m_BonusId2 = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 BonusNum2
		{
			get{ Initialize(); return this.m_BonusNum2; }
			protected set{ this.m_BonusNum2 = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 BonusId3
		{
			get{ Initialize(); return this.m_BonusId3; }
			protected set{ this.m_BonusId3 = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 BonusNum3
		{
			get{ Initialize(); return this.m_BonusNum3; }
			protected set{ this.m_BonusNum3 = value; }
		}

		public HalloweenBubbleLevelConfig()
		{
			// Sets the base m_HasBonus flag true, as the pool and second handbook rows also do.
			m_HasBonus = true;
		}

        /// <summary>
        /// Reads all eight columns once; after that, m_Initialized makes the call return false
        /// without touching the fields.
        /// </summary>
        public override Boolean Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			this.Group = QueryInt("Group");
			this.Score = QueryInt("Score");
			// Bonus ids and counts are read as three numbered pairs, BonusId1 with BonusNum1 and
			// so on.
			this.BonusId1 = QueryInt("BonusId1");
			this.BonusNum1 = QueryInt("BonusNum1");
			this.BonusId2 = QueryInt("BonusId2");
			this.BonusNum2 = QueryInt("BonusNum2");
			this.BonusId3 = QueryInt("BonusId3");
			this.BonusNum3 = QueryInt("BonusNum3");

			return base.Initialize();
		}
	}
}
