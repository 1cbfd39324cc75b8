/*
 * One row of the handbook level table: two reward type columns, each paired with an int array,
 * plus an AnimId, an added unit, a tutorial string and an unlock kind, all read lazily on the
 * first getter access. HandBookDataConfigCategory reads the second reward pair to build reward
 * entries and uses AnimId to find slot and leader rows.
 */
using ETModel;
using System;

namespace ETHotfix
{
    public class HandBookDataConfig: IConfig
    {
	    protected Int32 m_RewordType1;
	    /// <summary>
	    /// HandBookDataConfigCategory.GetRewordInfos reads Value2[0] and Value2[1], so a row with a
	    /// non-zero RewordType2 needs at least two entries in Value2.
	    /// </summary>
	    protected Int32[] m_Value1;
	    protected Int32 m_RewordType2;
	    protected Int32[] m_Value2;
	    /// <summary>
	    /// Non-zero AnimId values become slot keys in the category, and 0 keeps the row out of the
	    /// slot map.
	    /// </summary>
	    protected Int32 m_AnimId;
	    protected Int32 m_AddUnit;
	    protected String m_Tutorial;
	    protected Int32 m_UnlockKind;

        public bool IsUnlock(Player player)
        {
           return false;
        }

        /// <summary>
    	/// 这个类的配置数据必
    	/// </summary>
        public Int32 RewordType1
		{
			get{ Initialize(); return this.m_RewordType1; }
			protected set{ this.m_RewordType1 = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32[] Value1
		{
			get{ Initialize(); return this.m_Value1; }
			protected set{ this.m_Value1 = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 RewordType2
		{
			get{ Initialize(); return this.m_RewordType2; }
			protected set{ this.m_RewordType2 = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32[] Value2
		{
			get{ Initialize(); return this.m_Value2; }
			protected set{ this.m_Value2 = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 AnimId
		{
			get{ Initialize(); return this.m_AnimId; }
			protected set{ this.m_AnimId = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 AddUnit
		{
			get{ Initialize(); return this.m_AddUnit; }
			protected set{ this.m_AddUnit = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public String Tutorial
		{
			get{ Initialize(); return this.m_Tutorial; }
			protected set{ this.m_Tutorial = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 UnlockKind
		{
			get{ Initialize(); return this.m_UnlockKind; }
			protected set{ this.m_UnlockKind = value; }
		}

		public HandBookDataConfig()
		{
			m_HasBonus = false;
		}

        public override Boolean Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			// The columns are independent, so their read order only follows the table layout.
			this.RewordType1 = QueryInt("RewordType1");
			this.Value1 = QueryIntArrayS("Value1");
			this.RewordType2 = QueryInt("RewordType2");
			this.Value2 = QueryIntArrayS("Value2");
			this.AnimId = QueryInt("AnimId");
			this.AddUnit = QueryInt("AddUnit");
			this.Tutorial = QueryString("Tutorial");
			this.UnlockKind = QueryInt("UnlockKind");

			return base.Initialize();
		}
	}
}
