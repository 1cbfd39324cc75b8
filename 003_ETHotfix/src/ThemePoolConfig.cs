/*
 * Holds one row of theme pool settings, plus a table of integer identifiers for theme kinds that
 * can be read without loading any row. Every public getter calls Initialize before returning its
 * backing field. The first read of any property therefore fills all seventeen fields at once from
 * the row through the inherited Query helpers, and later reads skip loading once m_Initialized is
 * true. Values are stored only through the protected setters, which never call Initialize, so
 * loading cannot re-enter itself. The constructor clears the inherited m_HasBonus flag.
 */
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// The constants below belong to the class rather than to a row, so code can use
	/// ThemePoolConfig.Main without creating or loading anything.
	/// </summary>
	public class ThemePoolConfig : IConfig
	{
		/// <summary>
		/// These are compile-time constants, so any assembly that uses one has the number built
		/// into it; renumbering a kind means rebuilding every user. No two constants share a value,
		/// but the values are not contiguous: nothing is defined for 5 through 9, 11, 12 and later
		/// gaps such as 88, 171 and 182. A loop over a numeric range would therefore pass through
		/// undefined kinds.
		/// </summary>
		public const int Main = 1;
		public const int WeekCard = 2;
		public const int Charged = 3;
		public const int DailyCharged = 4;
		public const int TimeTask = 10;
		public const int Rush = 13;
		public const int HeroDraw = 14;
		public const int HeroPlay = 15;
		public const int HeroShop = 16;
		public const int HeroSign = 17;
		public const int HeroGrade = 18;
		public const int SevenJoy = 19;
		public const int Train = 20;
		public const int Explore = 22;
		public const int HeroGain = 23;
		public const int FreeHero = 24;
		public const int Explore2 = 26;
		public const int RankPower = 29;
		public const int WishDraw = 30;
		public const int WishDraw2 = 31;
		public const int KuroshioJoy = 32;
		public const int Kuroshio = 33;
		public const int CarnivalSign = 35;
		public const int CarnivalGift = 36;
		public const int CarnivalPass = 37;
		public const int CarnivalShop = 38;
		public const int CarnivalDraw = 39;
		public const int CarnivalDisplay = 40;
		public const int CarnivalCard = 41;
		public const int CarnivalDungeon = 42;
		public const int CarnivalMain = 43;
		public const int HeroMain = 44;
		public const int WishDraw3 = 47;
		public const int Display = 48;
		public const int DailyGift = 49;
		public const int Rally = 52;
		public const int RallySign = 53;
		public const int RallyGift = 54;
		public const int RallyPass = 55;
		public const int RallyShop = 56;
		public const int RallyAssign = 57;
		public const int RallyPuzzle = 58;
		public const int RallyDraw = 59;
		public const int RallyRush = 60;
		public const int RallyMatch = 61;
		public const int RallySingleMatch = 62;
		public const int ThemeCoupon = 66;
		public const int StepCharge = 68;
		public const int BlindBox = 69;
		public const int CarnivalHero = 70;
		public const int CarnivalDraw2 = 71;
		public const int CarnivalCard2 = 72;
		public const int ThemePresent = 73;
		public const int TimeTask3 = 74;
		public const int Exercise = 75;
		public const int Yummy = 76;
		public const int YummySign = 77;
		public const int YummyGift = 78;
		public const int YummyPass = 79;
		public const int YummyShop = 80;
		public const int YummyPuzzle = 81;
		public const int YummyDraw = 82;
		public const int YummyChef = 83;
		public const int YummyFlappy = 84;
		public const int YummyDungeon = 85;
		public const int TohnoTower = 86;
		public const int RedPacket = 87;
		public const int YummySynthesis = 89;
		public const int PlayShop = 90;
		public const int MarketMain = 91;
		public const int MarketSign = 92;
		public const int MarketGift = 93;
		public const int MarketPass = 94;
		public const int MarketShop = 95;
		public const int MarketDraw = 96;
		public const int MarketDisplay = 97;
		public const int MarketCard = 98;
		public const int MarketGame = 99;
		public const int MarketPuzzle = 100;
		public const int MarketStarDraw = 101;
		public const int YummyDisplay = 102;
		public const int HeroMain2 = 103;
		public const int Rift = 104;
		public const int IceSnow = 105;
		public const int IceSnowSign = 106;
		public const int IceSnowGift = 107;
		public const int IceSnowPass = 108;
		public const int IceSnowShop = 109;
		public const int IceSnowPuzzle = 110;
		public const int IceSnowDraw = 111;
		public const int IceSnowWish = 112;
		public const int IceSnowBattle = 113;
		public const int IceSnowGame = 114;
		public const int IceSnowHouse = 115;
		public const int IceSnowSurprise = 116;
		public const int IceSnowVip = 117;
		public const int Spring = 120;
		public const int SpringSign = 121;
		public const int SpringGift = 122;
		public const int SpringPass = 123;
		public const int SpringShop = 124;
		public const int SpringDraw = 125;
		public const int SpringDisplay = 126;
		public const int SpringHero = 127;
		public const int ChainGift = 128;
		public const int HeroBoostGift = 129;
		public const int SpringOuting = 130;
		public const int SpringOutingSign = 131;
		public const int SpringOutingGift = 132;
		public const int SpringOutingPass = 133;
		public const int SpringOutingShop = 134;
		public const int SpringOutingPuzzle = 135;
		public const int SpringOutingDraw = 136;
		public const int SpringOutingWish = 137;
		public const int SpringOutingHouse = 138;
		public const int SpringOutingSurprise = 139;
		public const int SpringOutingVip = 140;
		public const int SpringOutingBattle = 141;
		public const int TowerCompetition = 142;
		public const int RedPacketRain = 143;
		public const int ValentineQuestion = 144;
		public const int ValentineSign = 145;
		public const int ThemeCustomGift = 146;
		public const int NewHeroSupply = 147;
		/// <summary>
		/// The KRMarket block from 148 to 158 lists the same suffixes in the same order as the
		/// Market block from 91 to 101, each value 57 higher; for example, MarketDraw 96 pairs with
		/// KRMarketDraw 153.
		/// </summary>
		public const int KRMarketMain = 148;
		public const int KRMarketSign = 149;
		public const int KRMarketGift = 150;
		public const int KRMarketPass = 151;
		public const int KRMarketShop = 152;
		public const int KRMarketDraw = 153;
		public const int KRMarketDisplay = 154;
		public const int KRMarketCard = 155;
		public const int KRMarketGame = 156;
		public const int KRMarketPuzzle = 157;
		public const int KRMarketStarDraw = 158;
		public const int NationalDaySupply = 159;
		public const int NationalDayScore = 160;
		public const int NationalDayRedPacket = 161;
		public const int Halloween = 162;
		public const int HalloweenSign = 163;
		public const int HalloweenGift = 164;
		public const int HalloweenPass = 165;
		public const int HalloweenShop = 166;
		public const int HalloweenDraw = 167;
		public const int HalloweenDisplay = 168;
		public const int HalloweenPuzzle = 169;
		public const int HalloweenBattle = 170;
		public const int HalloweenWish = 172;
		public const int HalloweenBubble = 173;
		public const int LimitedPass = 174;
		public const int LimitedPassTask = 175;
		public const int LimitedPassShop = 176;
		public const int GodFall = 177;
		public const int FavorPass = 178;
		public const int FavorLoginPass = 179;
		public const int ShapeMain = 180;
		public const int ShapeDraw = 181;
		public const int ShapeForge = 183;
		public const int ShapeTrial = 184;
		public const int ShapeShop = 185;
		public const int WelcomeBack = 187;
		public const int WelcomeBackSign = 188;
		public const int WelcomeBackOnlyGift = 189;
		public const int WelcomeBackVip = 190;
		public const int WelcomeBackShop = 191;
		public const int WelcomeBackGift = 192;
		public const int WelcomeBackCharged = 193;
		public const int WelcomeBackDaily = 194;
		public const int ThroneMain = 195;
		public const int ThroneDraw = 196;
		public const int ThroneForge = 198;
		public const int ThroneTrial = 199;
		public const int ThroneShop = 200;
		public const int BossRelayBattle = 201;
		public const int SpringLevelPass = 202;
		public const int JumpMapGame = 203;
		public const int SpringLamp = 204;
		public const int LuckyCode = 205;
		public const int SpringAppointment = 206;
		public const int SpringPuzzle = 207;
		public const int SpringExchange = 208;
		public const int NewSpringSign = 209;
		public const int SpringShopLevel = 210;
		public const int SpringVip = 211;
		public const int PaperKite = 212;
		public const int VoidClash = 213;

		/// <summary>
		/// Each backing field keeps its default (null string, zero, false or null array) until
		/// Initialize runs. Subclasses can read these fields directly, but only the properties
		/// trigger loading.
		/// </summary>
		protected string m_Name;

		protected string m_Desc;

		protected string m_Config;

		protected string m_Task;

		protected string m_Config2;

		protected string m_Config3;

		protected string m_Entity;

		protected string m_Handler;

		protected string m_ZoneHandler;

		protected string m_AreaHandler;

		protected int m_RankType;

		protected bool m_NoRankTime;

		protected int m_RankThreshold;

		protected int m_ZoneDays;

		/// <summary>
		/// Step and StepUnit come from separate columns and are never combined here; any caller
		/// that needs a duration must pair them itself.
		/// </summary>
		protected int m_Step;

		protected TimeUnitType m_StepUnit;

		/// <summary>
		/// The Items getter returns this same array rather than a copy, so changing an element
		/// through Items changes it for every later reader of the row.
		/// </summary>
		protected int[] m_Items;

		/// <summary>
		/// Every getter below calls Initialize and then returns its field. After the first load,
		/// Initialize returns at once, so the call costs little. Without it, whichever getter
		/// happened to be read first would return a default value instead of the loaded one.
		/// </summary>
		public string Name 
		{
			get
			{
				Initialize();
				return m_Name;
			}
			// The setters only store the value. Because they are protected, only this class, its
			// subclasses and the loading code can change a row.
			protected set
			{
				m_Name = value;
			}
		}

		public string Desc 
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

		public string Config 
		{
			get
			{
				Initialize();
				return m_Config;
			}
			protected set
			{
				m_Config = value;
			}
		}

		public string Task 
		{
			get
			{
				Initialize();
				return m_Task;
			}
			protected set
			{
				m_Task = value;
			}
		}

		public string Config2 
		{
			get
			{
				Initialize();
				return m_Config2;
			}
			protected set
			{
				m_Config2 = value;
			}
		}

		public string Config3 
		{
			get
			{
				Initialize();
				return m_Config3;
			}
			protected set
			{
				m_Config3 = value;
			}
		}

		public string Entity 
		{
			get
			{
				Initialize();
				return m_Entity;
			}
			protected set
			{
				m_Entity = value;
			}
		}

		public string Handler 
		{
			get
			{
				Initialize();
				return m_Handler;
			}
			protected set
			{
				m_Handler = value;
			}
		}

		public string ZoneHandler 
		{
			get
			{
				Initialize();
				return m_ZoneHandler;
			}
			protected set
			{
				m_ZoneHandler = value;
			}
		}

		public string AreaHandler 
		{
			get
			{
				Initialize();
				return m_AreaHandler;
			}
			protected set
			{
				m_AreaHandler = value;
			}
		}

		public int RankType 
		{
			get
			{
				Initialize();
				return m_RankType;
			}
			protected set
			{
				m_RankType = value;
			}
		}

		public bool NoRankTime 
		{
			get
			{
				Initialize();
				return m_NoRankTime;
			}
			protected set
			{
				m_NoRankTime = value;
			}
		}

		public int RankThreshold 
		{
			get
			{
				Initialize();
				return m_RankThreshold;
			}
			protected set
			{
				m_RankThreshold = value;
			}
		}

		public int ZoneDays 
		{
			get
			{
				Initialize();
				return m_ZoneDays;
			}
			protected set
			{
				m_ZoneDays = value;
			}
		}

		public int Step 
		{
			get
			{
				Initialize();
				return m_Step;
			}
			protected set
			{
				m_Step = value;
			}
		}

		public TimeUnitType StepUnit 
		{
			get
			{
				Initialize();
				return m_StepUnit;
			}
			protected set
			{
				m_StepUnit = value;
			}
		}

		public int[] Items 
		{
			get
			{
				Initialize();
				return m_Items;
			}
			protected set
			{
				m_Items = value;
			}
		}

		/// <summary>
		/// The base constructor runs first, so clearing m_HasBonus here overrides whatever value
		/// the base set.
		/// </summary>
		public ThemePoolConfig()
			: base()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// If m_Initialized is already true, this returns false without reading anything. Otherwise
		/// it reads each column by name into its field and returns whatever base.Initialize
		/// reports.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			// Each value is assigned through its setter rather than read through a getter. A
			// getter here would call Initialize again while this method has not changed
			// m_Initialized.
			Name = QueryString("Name");
			Desc = QueryString("Desc");
			Config = QueryString("Config");
			Task = QueryString("Task");
			Config2 = QueryString("Config2");
			Config3 = QueryString("Config3");
			Entity = QueryString("Entity");
			Handler = QueryString("Handler");
			ZoneHandler = QueryString("ZoneHandler");
			AreaHandler = QueryString("AreaHandler");
			RankType = QueryInt("RankType");
			NoRankTime = QueryBoolean("NoRankTime");
			RankThreshold = QueryInt("RankThreshold");
			ZoneDays = QueryInt("ZoneDays");
			Step = QueryInt("Step");
			// QueryEnum turns the StepUnit column into a TimeUnitType, and QueryIntArrayS produces
			// the Items array. How those helpers treat an empty cell is decided by them, not here.
			StepUnit = QueryEnum<TimeUnitType>("StepUnit");
			Items = QueryIntArrayS("Items");
			// base.Initialize runs last, after every field of this class is set, and its result
			// becomes the result of this call.
			return base.Initialize();
		}
	}
}
