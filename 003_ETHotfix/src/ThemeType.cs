namespace ETHotfix
{
	/// <summary>
	/// Theme type ids; GodFall is the type the god fall code looks up as 177.
	/// </summary>
	public static class ThemeType
	{
		/// <summary>The exercises' theme: its ThemeId, the theme pool's kind ThemePoolConfig.Exercise.</summary>
		public const int ExerciseStart = ThemePoolConfig.Exercise;
		/// <summary>The rift's theme: its ThemeId, the theme pool's kind ThemePoolConfig.Rift.</summary>
		public const int RiftBattle = ThemePoolConfig.Rift;
		public const int ChainGift = 3;
		public const int HeroBoost = 4;
		public const int SevenJoy = 5;
		public const int HeroShop = 6;
		public const int HeroMain = 7;
		public const int HeroMain2 = 8;
		public const int ShapeMain = 9;
		public const int ThroneMain = 10;
		public const int CarnivalMainUI = 11;
		public const int CarnivalPass = 12;
		public const int Rally = 13;
		public const int RallyRush = 14;
		public const int RallyMatch = 16;
		public const int YummyMain = 17;
		public const int MarketMain = 18;
		public const int KRMarketMain = 19;
		public const int IceSnow = 20;
		public const int IceSnowSurprise = 21;
		public const int Spring = 22;
		public const int Halloween = 23;
		public const int VoidClash = 24;
		public const int SpringOuting = 25;
		public const int GodFall = ThemePoolConfig.GodFall;
		/// <summary>The welcome back's main theme: its ThemeId, the theme pool's kind ThemePoolConfig.WelcomeBack.</summary>
		public const int WelcomeBackMain = ThemePoolConfig.WelcomeBack;
		public const int ExploreLimit = 27;
		public const int ExploreLimit2 = 28;
		public const int WishDraw = 29;
		public const int WishDraw2 = 30;
		public const int WishDraw3 = 31;
		public const int ChristmasWish = 32;
		public const int ChristmasWish92 = 92;
		public const int NewYearWish = 33;
		public const int NewYearWish92 = 92;
		public const int DodgeBall = 34;
		public const int PaperKite = 35;
		public const int MarketDraw = 36;
		/// <summary>The void clash's main rank, on which its stage settlement adds the rewards' points: RankConfig.VoidClashMain.</summary>
		public const int VoidClashBattle = RankConfig.VoidClashMain;
		public const int NationalDay = 38;
	}
}
