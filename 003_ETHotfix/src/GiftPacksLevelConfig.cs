/*
 * One row of the gift-pack level table, holding a Score threshold and a Limit that Initialize
 * reads on the first getter access and then caches.
 */
using ETModel;
using System;

namespace ETHotfix
{
    public class GiftPacksLevelConfig: IConfig
    {
		/// <summary>
		/// BALANCE_DAYS and the two popup level codes are fixed values exposed with the row data.
		/// </summary>
		public const int BALANCE_DAYS = 7;
		public const int POPUP_LEVEL_1 = 0;
		public const int POPUP_LEVEL_2 = 1;
	    protected Int32 m_Score;
	    protected Int32 m_Limit;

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
		public Int32 Limit
		{
			get{ Initialize(); return this.m_Limit; }
			protected set{ this.m_Limit = value; }
		}

		public GiftPacksLevelConfig()
		{
			m_HasBonus = false;
		}

        public override Boolean Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			this.Score = QueryInt("Score");
			this.Limit = QueryInt("Limit");

			return base.Initialize();
		}
	}
}
