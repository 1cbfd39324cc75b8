/*
 * One rank row: a major and minor rank pair, the score range Min to Max it covers, and reward id
 * and count arrays for reaching the rank and for checkout. GodFallRankConfigCategory groups rows
 * by RankMajor and RankMinor and matches scores against Min and Max. All columns load on the first
 * getter access and are cached after that.
 */
using ETModel;
using System;

namespace ETHotfix
{
    public class GodFallRankConfig: IConfig
    {
	    protected Int32 m_RankMajor;
	    protected Int32 m_RankMinor;
	    /// <summary>
	    /// GodFallRankConfigCategory.GetConfig(score) treats a Max of -1 as having no upper bound,
	    /// so such a row covers every score from Min upward.
	    /// </summary>
	    protected Int32 m_Min;
	    protected Int32 m_Max;
	    /// <summary>
	    /// ReachIds pairs with ReachNums, and CheckoutIds with CheckoutNums, by name only; each is
	    /// read from its own column through QueryIntArrayS.
	    /// </summary>
	    protected Int32[] m_ReachIds;
	    protected Int32[] m_ReachNums;
	    protected Int32[] m_CheckoutIds;
	    protected Int32[] m_CheckoutNums;

        /// <summary>
    	/// 这个类的配置数据必
    	/// </summary>
        public Int32 RankMajor
		{
			get{ Initialize(); return this.m_RankMajor; }
			protected set{ this.m_RankMajor = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 RankMinor
		{
			get{ Initialize(); return this.m_RankMinor; }
			protected set{ this.m_RankMinor = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 Min
		{
			get{ Initialize(); return this.m_Min; }
			protected set{ this.m_Min = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 Max
		{
			get{ Initialize(); return this.m_Max; }
			protected set{ this.m_Max = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32[] ReachIds
		{
			get{ Initialize(); return this.m_ReachIds; }
			protected set{ this.m_ReachIds = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32[] ReachNums
		{
			get{ Initialize(); return this.m_ReachNums; }
			protected set{ this.m_ReachNums = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32[] CheckoutIds
		{
			get{ Initialize(); return this.m_CheckoutIds; }
			protected set{ this.m_CheckoutIds = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32[] CheckoutNums
		{
			get{ Initialize(); return this.m_CheckoutNums; }
			protected set{ this.m_CheckoutNums = value; }
		}

		public GodFallRankConfig()
		{
			m_HasBonus = false;
		}

        /// <summary>
        /// Uses the same lazy pattern as the other rows, so a second call returns false at once.
        /// </summary>
        public override Boolean Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			this.RankMajor = QueryInt("RankMajor");
			this.RankMinor = QueryInt("RankMinor");
			this.Min = QueryInt("Min");
			this.Max = QueryInt("Max");
			this.ReachIds = QueryIntArrayS("ReachIds");
			this.ReachNums = QueryIntArrayS("ReachNums");
			this.CheckoutIds = QueryIntArrayS("CheckoutIds");
			this.CheckoutNums = QueryIntArrayS("CheckoutNums");

			return base.Initialize();
		}
	}
}
