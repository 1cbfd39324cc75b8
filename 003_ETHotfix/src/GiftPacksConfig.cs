/*
 * Holds one row of the gift-pack table and reads its columns lazily. Every public getter first
 * calls Initialize, which on its first run pulls each column through QueryBoolean, QueryInt or
 * QueryString and stores it through the protected setters, then hands over to base.Initialize.
 * Later calls see m_Initialized and return false at once without re-reading. GetCategory uses the
 * loaded Config text as the name under which ConfigComponent is asked for a
 * GiftPackConfigCategory, so one row points on to a second table.
 */
using ETModel;
using System;

namespace ETHotfix
{
    public class GiftPacksConfig: IConfig
    {
    	/// <summary>
    	/// Plain int codes running from 0 to 25 with no gaps, so a new code needs a value not
    	/// already taken.
    	/// </summary>
    	public const int None = 0;
    	public const int FirstFail = 1;
    	public const int Pass = 2;
    	public const int Level = 3;
    	public const int HeroLevel = 4;
    	public const int HeroQuality = 5;
    	public const int HeroGain = 6;
    	public const int Holy = 7;
    	public const int Artifact = 8;
    	public const int Shape = 9;
    	public const int Zodiac = 10;
    	public const int Active = 11;
    	public const int Date = 12;
    	public const int Artisan = 13;
    	public const int Throne = 14;
    	public const int HeroLevel2 = 15;
    	public const int Part = 16;
    	public const int HeroLevel3 = 17;
    	public const int PartQuality = 18;
    	public const int Awaken = 19;
    	public const int ActiveDate = 20;
    	public const int DateLevel = 21;
    	public const int HeroDate = 22;
    	public const int GloryPass = 23;
    	public const int Drone = 24;
    	public const int HeroSpirit = 25;
	    /// <summary>
	    /// Backing fields filled only by Initialize; reading them before Initialize has run gives
	    /// the C# defaults of false, null and 0.
	    /// </summary>
	    protected Boolean m_Disable;
	    protected String m_LocalName;
	    protected String m_Name;
	    protected Int32 m_ShowUnitId;
	    protected Int32 m_CreateDay;
	    protected Boolean m_Span;
	    protected Int32 m_TriggerSpan;
	    protected Int32 m_ExpireTime;
	    protected Boolean m_NoAmountLimit;
	    protected String m_Desc;
	    protected Int32 m_PopupType;
	    protected String m_Type;
	    protected String m_Config;

        /// <summary>
    	/// 按照Config属性，从ConfigComponent所有配置表里面找需要的配置表类型
    	/// </summary>
        public GiftPackConfigCategory GetCategory()
        {
            // Reading Config here triggers Initialize, so the row is loaded before its Config text
            // is used as the category name.
            return SingleComponent<ConfigComponent>.Instance.GetCategory<GiftPackConfigCategory>(Config);
        }
		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Boolean Disable
		{
			// Every getter in these row classes has this shape: load on first access, then return
			// the cached field.
			get{ Initialize(); return this.m_Disable; }
			protected set{ this.m_Disable = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public String LocalName
		{
			get{ Initialize(); return this.m_LocalName; }
			protected set{ this.m_LocalName = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public String Name
		{
			get{ Initialize(); return this.m_Name; }
			protected set{ this.m_Name = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 ShowUnitId
		{
			get{ Initialize(); return this.m_ShowUnitId; }
			protected set{ this.m_ShowUnitId = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 CreateDay
		{
			get{ Initialize(); return this.m_CreateDay; }
			protected set{ this.m_CreateDay = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Boolean Span
		{
			get{ Initialize(); return this.m_Span; }
			protected set{ this.m_Span = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 TriggerSpan
		{
			get{ Initialize(); return this.m_TriggerSpan; }
			protected set{ this.m_TriggerSpan = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 ExpireTime
		{
			get{ Initialize(); return this.m_ExpireTime; }
			protected set{ this.m_ExpireTime = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Boolean NoAmountLimit
		{
			get{ Initialize(); return this.m_NoAmountLimit; }
			protected set{ this.m_NoAmountLimit = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public String Desc
		{
			get{ Initialize(); return this.m_Desc; }
			protected set{ this.m_Desc = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public Int32 PopupType
		{
			get{ Initialize(); return this.m_PopupType; }
			protected set{ this.m_PopupType = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public String Type
		{
			get{ Initialize(); return this.m_Type; }
			protected set{ this.m_Type = value; }
		}

		/// <summary>
		/// 这个类的配置数据必
		/// </summary>
		public String Config
		{
			get{ Initialize(); return this.m_Config; }
			protected set{ this.m_Config = value; }
		}

		/// <summary>
		/// m_HasBonus is a base-class flag; gift-pack rows leave it false, while the pool rows set
		/// it true.
		/// </summary>
		public GiftPacksConfig()
		{
			m_HasBonus = false;
		}

        /// <summary>
        /// Returns false when the row was already loaded; otherwise the result comes from
        /// base.Initialize.
        /// </summary>
        public override Boolean Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			// Assigns through the setters rather than the getters, so loading never re-enters
			// Initialize; each column is read on its own, so the order of these reads does not
			// matter.
			this.Disable = QueryBoolean("Disable");
			this.LocalName = QueryString("LocalName");
			this.Name = QueryString("Name");
			this.ShowUnitId = QueryInt("ShowUnitId");
			this.CreateDay = QueryInt("CreateDay");
			this.Span = QueryBoolean("Span");
			this.TriggerSpan = QueryInt("TriggerSpan");
			this.ExpireTime = QueryInt("ExpireTime");
			this.NoAmountLimit = QueryBoolean("NoAmountLimit");
			this.Desc = QueryString("Desc");
			this.PopupType = QueryInt("PopupType");
			this.Type = QueryString("Type");
			this.Config = QueryString("Config");

			// Comes last so every column is stored before control passes to the base.
			return base.Initialize();
		}
	}
}
