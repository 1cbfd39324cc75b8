/*
 * One row of the gift-pack pool: a pool Type, one bonus item id and count, a minimum player level
 * and an unlock kind, all read by Initialize on first getter access and cached after that.
 */
using ETModel;
using System;

namespace ETHotfix
{
    public class GiftPacksPoolConfig: IConfig
    {
	    protected Int32 m_Type;
	    protected Int32 m_BonusId1;
	    protected Int32 m_BonusNum1;
	    protected Int32 m_LevelLimit;
	    protected Int32 m_UnlockKind;

        /// <summary>
    	/// 这个类的配置数据必
    	/// </summary>
        public Int32 Type
		{
			get{ Initialize(); return this.m_Type; }
			protected set{ this.m_Type = value; }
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
		public Int32 LevelLimit
		{
			get{ Initialize(); return this.m_LevelLimit; }
			protected set{ this.m_LevelLimit = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 UnlockKind
		{
			get{ Initialize(); return this.m_UnlockKind; }
			protected set{ this.m_UnlockKind = value; }
		}

		public GiftPacksPoolConfig()
		{
			// Pool rows set m_HasBonus true, unlike the gift-pack and level rows.
			m_HasBonus = true;
		}

        public override Boolean Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			// Type is the key that GiftPacksPoolConfigCategory groups rows by, and LevelLimit and
			// UnlockKind are the two filters its GetDatas applies.
			this.Type = QueryInt("Type");
			this.BonusId1 = QueryInt("BonusId1");
			this.BonusNum1 = QueryInt("BonusNum1");
			this.LevelLimit = QueryInt("LevelLimit");
			this.UnlockKind = QueryInt("UnlockKind");

			return base.Initialize();
		}
	}
}
