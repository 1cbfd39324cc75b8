/*
 * Declares the integer and string codes the game's logic shares: one bit-flag enum, plain enums,
 * and static classes of constants, with no methods or state. What matters is each member's number,
 * not the order it is listed in. Several enums list members out of numeric order, and some give
 * two names the same number. Many numbering schemes line up across types, such as SkillSite and
 * SkillReleaseType members sitting at fixed offsets from UnitRace, UnitJob and UnitFloor numbers,
 * so renumbering one type can break the match with another.
 */
namespace ETHotfix
{
    /// <summary>
    /// Each member is a single bit, so several combine into one value with |. For example, 数值 | 概率
    /// is 4 | 8 = 12, and (12 &amp; 概率) != 0 tests for 概率. Bit 2 is not used by any member. The
    /// Flags attribute makes ToString list the set names separated by commas instead of printing
    /// the number.
    /// </summary>
    [System.Flags]
    public enum MultiBuffFlags {
		/// <summary>
		/// 无 is zero, so HasFlag(无) returns true for every value; testing for "no flags" needs an
		/// equality check against 无.
		/// </summary>
		无 = 0,
		间隔 = 1,
		数值 = 4,
		概率 = 8,
		区域 = 16,
		伤害比例 = 32,
		持续时间 = 64,
		最大次数 = 128,
		特效 = 256,
		界限值 = 512,
		其它 = 1024,
		死亡绑定 = 2048,
		前提增益 = 4096,
		检测时间 = 8192,
}
	/// <summary>
	/// These tags are numbered 0 to 10 in a row, unlike ShopTag's bit values. TagDaily is 0 while
	/// ShopTag.Daily is 2, so a cast between the two enums does not carry a tag to its same-named
	/// member.
	/// </summary>
	public enum NewShopTag {
		TagDaily = 0,
		TagMystical = 1,
		TagEmblem = 2,
		TagLegion = 3,
		TagPart = 4,
		TagHero = 5,
		TagChallenge = 6,
		TagBest = 7,
		TagCampaign = 8,
		TagFishing = 9,
		TagGodFall = 10,
}
	/// <summary>
	/// Sorted by value the members run Castle -14, Player -10, Component -1, Unit 0, which is not
	/// the order listed; default(OrderLayer) is Unit.
	/// </summary>
	public enum OrderLayer {
		Unit = 0,
		Component = -1,
		Castle = -14,
		Player = -10,
}
	public enum PictureValueType {
		Attack = 0,
		Hp = 1,
		Defend = 2,
		Score = 3,
}
	public enum PowerChipAttrType {
		Common = 0,
		Condition = 1,
		Reward = 2,
}
	public enum PowerChipConditionType {
		None = 0,
		Chapter = 1,
}
	/// <summary>
	/// No member is 0, so default(PowerUpPath) or an unset field holds a number that names no
	/// member. By value the members run Team 1, Draw 2, ExploreBonus 6, TeamReset 7, Equip 21.
	/// </summary>
	public enum PowerUpPath {
		Team = 1,
		Equip = 21,
		TeamReset = 7,
		ExploreBonus = 6,
		Draw = 2,
}
	public enum PrevieType {
		MaxReform = 1,
		OtherCommon = 2,
		OtherLadder = 3,
}
	public enum PriorityAtkType {
		None = 0,
		BindTarget = 1,
}
	/// <summary>
	/// The numbers have gaps (5, 11, 13, 16 and 17 are unused), so they cannot serve as dense array
	/// indexes, and Enum.IsDefined is false for the gaps. CUSTOM 98 and AUTO 99 sit far above the
	/// rest.
	/// </summary>
	public enum ProviderType{
		GUEST = 0,
		HIVE = 1,
		FACEBOOK = 2,
		GOOGLE = 3,
		QQ = 4,
		VK = 6,
		WECHAT = 7,
		APPLE = 8,
		SIGNIN_APPLE = 9,
		LINE = 10,
		WEVERSE = 12,
		GOOGLE_PLAY_GAMES = 14,
		HUAWEI = 15,
		STEAM = 18,
		X = 19,
		TELEGRAM = 20,
		CUSTOM = 98,
		AUTO = 99,
	}
	/// <summary>
	/// Constants in a static class compare with plain int fields without a cast. C# copies const
	/// values into each compiled caller, so changing a number here needs every user rebuilt.
	/// </summary>
	public static class PushNotificationType {
		public const int Type_CastleTrainCamp = 1; 
		public const int Type_Relic = 2; 
		public const int Type_ZoneDan = 3; 
		public const int Type_LegionCup = 4; 
		public const int Type_LegionWar = 5; 
		public const int Type_Fishing = 6; 
		public const int Type_DiamondAdv = 7; 
		public const int Type_Dice = 8; 
		public const int Type_Explore = 9; 
	}
	public enum Quality {
		/// <summary>
		/// White is -1, below Green 0, so default(Quality) and an unset field read as Green, not
		/// White.
		/// </summary>
		White = -1,
		Green = 0,
		Blue = 1,
		Purple = 2,
		Orange = 3,
		Red = 4,
		Gold = 5,
		Myth = 6,
		/// <summary>
		/// From BluePlus up, each number is the base tier times ten plus a step. For example, Gold3
		/// is 53: 53 / 10 gives 5, which is Gold, and 53 % 10 gives step 3. Myth5 is 65, which
		/// gives Myth 6, step 5.
		/// </summary>
		BluePlus = 11,
		Blue2 = 12,
		PurplePlus = 21,
		Purple2 = 22,
		Purple3 = 23,
		OrangePlus = 31,
		Orange2 = 32,
		Orange3 = 33,
		RedPlus = 41,
		Red2 = 42,
		Red3 = 43,
		Red4 = 44,
		GoldPlus = 51,
		Gold2 = 52,
		Gold3 = 53,
		Gold4 = 54,
		Myth1 = 61,
		Myth2 = 62,
		Myth3 = 63,
		Myth4 = 64,
		Myth5 = 65,
		// Pink to ShapePink are not fixed by any file: they take the next free numbers below Max
		// (Max separates qualities from card ids). None of them but Pink, Anchor and InfernalGold
		// is in CollectionUtil.Qualities, so the ranking checks (IsQualityGreaterOrEqual and the
		// like) throw for them. Anchor and InfernalGold, from which a removed unit returns its holy
		// items and awakening, are ranked against every removed hero's quality: they take Gold.
		// Pink, against which every throne gained is ranked, takes the top tier, Myth.
		Pink = Myth,
		Azure = 8,
		Anchor = Gold,
		InfernalGold = Gold,
		ShapeGold = 13,
		ShapePink = 14,
		// UpRedCan, the least quality a unit rolls back from, is RedPlus, as CMD_UNIT_ROLLBACK checks.
		UpRedCan = RedPlus,
		// UnlockColor, the quality a resonance holy fragment must reach, is Red4, the quality at
		// which CMD_HOLY_ITEM_ACTIVE unlocks a unit's holy item.
		UnlockColor = Red4,
		/// <summary>
		/// Myth5 65 is the highest tiered member, one below Max, so value &lt; Max holds for every
		/// tier listed above.
		/// </summary>
		Max = 66,
}
	public enum QuickComplete {
		Assign = 1,
		SecretMapAssign = 4,
		PowerChip = 5,
		Universal = 99,
}
	public enum RChipType {
		None = 0,
		RUnitChip = 1,
		RArtifactChip = 2,
		RAArtifactChip = 3,
		RBoxChip = 4,
		RShapeChip = 5,
}
	public enum REquip {
		None = 0,
		All = 28,
		RAEquip = 29,
		RDEquip = 30,
}
	public enum RaceBonusType {
		Normal = 1,
		DemigodDarkin = 2,
		First = 3,
}
	/// <summary>
	/// The calendar periods are 0 to 3 in a row; Limited 98 and Forever 99 stand apart, so a range
	/// test over 0..3 excludes them.
	/// </summary>
	public static class RankingPeriodType {
		public const int Day = 0; 
		public const int Week = 1; 
		public const int Month = 2; 
		public const int Year = 3; 
		public const int Limited = 98; 
		public const int Forever = 99; 
	}
	public enum RecommendType {
		Team = 0,
		Hero = 1,
}
	/// <summary>
	/// ZoneAll and ZoneFriend are All and Friend plus 3 (1 + 3 = 4, 2 + 3 = 5).
	/// </summary>
	public enum RedPacketRangeType {
		None = 0,
		All = 1,
		Friend = 2,
		Leigon = 3,
		ZoneAll = 4,
		ZoneFriend = 5,
}
	public enum RefSubTriggerType {
		None = 0,
		LockTargetHitedPos = 1,
		CureDamage = 2,
		LockTargets = 3,
}
	/// <summary>
	/// Numbers fall in three runs: 0–5, 10–19 and 100–120. The values 6 to 9 and 20 to 99 name no
	/// member.
	/// </summary>
	public enum RefTriggerType {
		None = 0,
		Start = 1,
		After = 2,
		LastAfter = 3,
		Final = 4,
		Init = 5,
		Target = 10,
		TargetNoLock = 11,
		SkillDamage = 12,
		ShootTarget = 13,
		UpdateTarget = 14,
		Buff = 15,
		Kill = 16,
		KillAny = 17,
		HitTarget = 18,
		SkillTarget = 19,
		Special = 100,
		Update = 101,
		SummonSkill = 102,
		AfterMutiny = 103,
		TargetPos = 104,
		BeforeAttack = 105,
		OnAttack = 106,
		BeforeDead = 107,
		MutinyChange = 108,
		ShieldChange = 109,
		BeforeAtkReady = 110,
		AfterMainSkill = 111,
		StartMainSkill = 112,
		Hit = 113,
		Hited = 114,
		AnyHited = 115,
		Damage = 116,
		AfterSummon = 117,
		AnySkillHited = 118,
		AtkAndSkill = 119,
		Crit = 120,
}
	public enum ReformConditionType {
		None = 0,
		AllTech = 1,
}
	/// <summary>
	/// The states run 0 to 3 in a row; an int field starts at 0, which is None.
	/// </summary>
	public static class RewardBoardState {
		public const int None = 0; 
		public const int Working = 1; 
		public const int Complete = 2; 
		public const int Finish = 3; 
	}
	public enum RewardType {
		Item = 0,
		Buff = 1,
		Unit = 2,
		Artifact = 3,
		REquip = 4,
}
	public enum SGamePointType {
		None = 0,
		Line = 1,
		Circle = 2,
}
	/// <summary>
	/// No member is 0, so a default value names none of the four.
	/// </summary>
	public enum SecretMapAssignType {
		Artifact = 1,
		Unit = 2,
		Mat = 3,
		Res = 4,
}
	public enum SecretMapCaseType {
		None = 0,
		Unit = 1,
		Mat = 2,
		MultiMat = 3,
		Power = 4,
		FinishEvent = 5,
		PassLv = 6,
		PassChapter = 7,
}
	public enum SecretMapEventTag {
		UnFinish = 1,
		Running = 2,
}
	public enum SecretMapEventType {
		None = 0,
		Assign = 1,
		Monster = 2,
		Nest = 3,
		Res = 4,
		Dialog = 5,
		Case = 6,
		Move = 7,
		Option = 8,
		Special = 9,
		GamePoint = 10,
		Toggle = 11,
		Turret = 12,
		EnterLayer = 13,
		EndCondition = 14,
		GoldRes = 15,
}
	public enum SecretMapMoveType {
		None = 0,
		Self = 1,
		Teleport = 2,
}
	/// <summary>
	/// None is -1 and Road is 0, so default(SecretMapNodeType) and an unset field read as Road, not
	/// None. The values 6 to 8 are unused between Exit 5 and Event 9.
	/// </summary>
	public enum SecretMapNodeType {
		Road = 0,
		Obstacle = 1,
		Birth = 2,
		TransmitEnter = 3,
		TransmitExit = 4,
		Exit = 5,
		Event = 9,
		None = -1,
		ObstacleEvent = 10,
}
	public enum SecretMapOptionType {
		None = 0,
		Dialog = 1,
}
	public enum SecretMapSpecialType {
		None = 0,
		Resist = 1,
		SubResist = 2,
		Buff = 3,
		Hero = 4,
		ChangeEvent = 5,
		FloatTip = 6,
		AlertTip = 7,
		LightFog = 8,
		TriggerNode = 9,
		PreTrigger = 10,
		ChangeEffect = 11,
		Exit = 12,
		Out = 13,
		Over = 14,
		KillBoss = 15,
		KillBossMulti = 16,
		Stop = 17,
		Empty = 18,
		BattleLevelNext = 19,
		BattleLevelCancelNext = 20,
		PortalAround = 21,
}
	public enum SecretMapToggleType {
		None = 0,
		Switch = 1,
		Open = 2,
		Move = 3,
}
	public enum SecretMapTurretType {
		None = 0,
		Turret = 1,
		FixedTurret = 2,
		OnceTurret = 3,
		ActiveTurret = 4,
		TowerTurret = 5,
}
	/// <summary>
	/// No member is 0, so a default value names no member.
	/// </summary>
	public enum ShapeAttrType {
		Common = 1,
		Equip = 2,
		SkillSite = 3,
}
	/// <summary>
	/// The shapes run 100 to 115 in a row, so subtracting 100 gives an index from 0 to 15. For
	/// example, ShapeDragon 114 gives 14. No member is 0.
	/// </summary>
	public enum ShapeType {
		ShapeWarfare = 100,
		ShapeShip = 101,
		ShapeLion = 102,
		ShapeTank = 103,
		ShapeDream = 104,
		ShapeElephant = 105,
		ShapeTooth = 106,
		ShapeDemon = 107,
		ShapeMachinery = 108,
		ShapeElf = 109,
		ShapeHuman = 110,
		ShapeDarkin = 111,
		ShapeViolence = 112,
		ShapeSanctuary = 113,
		ShapeDragon = 114,
		ShapeFrozen = 115,
}
	public enum ShopStrategy {
		None = 0,
		MustBuy = 1,
		Discount = 2,
		Worth = 3,
}
	/// <summary>
	/// Each member is one bit, from 2 (bit 1) up to 8388608 (bit 23); bit 0 (1) and bit 19 (524288)
	/// are unused. Without the Flags attribute, a combination such as Daily | Ladder = 10 prints as
	/// "10" from ToString. Test membership with (tag &amp; ShopTag.Ladder) != 0.
	/// </summary>
	public enum ShopTag {
		None = 0,
		Daily = 2,
		Dismiss = 4,
		Ladder = 8,
		Legion = 16,
		RaceDraw = 32,
		Mystical = 64,
		CastlePeak = 128,
		ZoneDan = 256,
		DiceMap = 512,
		TrialTower = 1024,
		Part = 2048,
		ZoneCup = 4096,
		Emblem = 8192,
		GloryJourney = 16384,
		Abyss = 32768,
		Remnant = 65536,
		GodRegion = 131072,
		Fishing = 262144,
		HolyVault = 1048576,
		HeroSpirit = 2097152,
		GodFall = 4194304,
		Maze = 8388608,
}
	public enum SkillDescType {
		None = 0,
		Promotion = 1,
		Quality = 2,
}
	public enum SkillNodeCondition {
		None = 0,
		ExistDamage = 1,
}
	/// <summary>
	/// Positions fall in runs 0–17, 21–23 and 31–32; the values in between name no member.
	/// </summary>
	public enum SkillReleasePos {
		None = 0,
		Castle = 1,
		EnemyCastle = 2,
		SiteMore = 3,
		LandMore = 4,
		AireMore = 5,
		UnitMore = 6,
		Self = 7,
		Center = 8,
		Near = 9,
		Far = 10,
		AirNear = 11,
		AirFar = 12,
		LandNear = 13,
		LandFar = 14,
		UnitMoreLand = 15,
		NearLand = 16,
		FightEdge = 17,
		Target = 21,
		WorldCenter = 22,
		CacheTargets = 23,
		Custom = 31,
		FixRelease = 32,
}
	/// <summary>
	/// Passive to NormalAtk are 0–2 and 9–11. CastleSkill 100 opens the 100s, where ReleaseSummoner
	/// 101 to ReleaseAll 106 are 100 plus the UnitJob number. For example, ReleaseMage 102 = 100 +
	/// UnitJob.Mage 2, and ReleaseAll 106 = 100 + UnitJob.All 6.
	/// </summary>
	public enum SkillReleaseType {
		Passive = 0,
		Active = 1,
		MainPassive = 2,
		Special = 9,
		ReleaseCastle = 10,
		NormalAtk = 11,
		CastleSkill = 100,
		ReleaseSummoner = 101,
		ReleaseMage = 102,
		ReleaseArcher = 103,
		ReleaseGuardian = 104,
		ReleaseCharge = 105,
		ReleaseAll = 106,
		ShapeSkill = 120,
		// Not fixed by any file: GapEquipSkill lies at or below ShapeSkill (ATrigger excludes
		// ShapeSkill from the range from GapEquipSkill up), NewGuardSkill above it.
		GapEquipSkill = 107,
		NewGuardSkill = 121,
}
	/// <summary>
	/// The requirements run 0 to 40 with no gap, so Enum.IsDefined holds exactly for 0..40.
	/// </summary>
	public enum SkillRequire {
		None = 0,
		LRMage = 1,
		LRStarSpirit = 2,
		LRArcher = 3,
		AllFire = 4,
		ExcludeSelf = 5,
		Mutiny = 6,
		Summon = 7,
		Monster = 8,
		LowHpPercent = 9,
		ExcludeBossAndCastle = 10,
		ExistActive = 11,
		ExcludeElectric = 12,
		ExcludeClose = 13,
		ForceRange = 14,
		InMove = 15,
		Front = 16,
		SelfSummon = 17,
		HasMainSkill = 18,
		Physics = 19,
		Magic = 20,
		ExcludeArmor = 21,
		ContainBuffFirst = 22,
		ContainBuff = 23,
		ExcludeGuard = 24,
		InFloor3 = 25,
		Orchin = 26,
		AttractBoss = 27,
		ExcludeComp = 28,
		AdvanceMutiny = 29,
		NoRace = 30,
		CanRelive = 31,
		AdvanceMutinyEx = 32,
		ExcludeAdvMonster = 33,
		ExcludeAllComp = 34,
		CanInRelive = 35,
		All = 36,
		WithBuff = 37,
		LowCContainBuff = 38,
		HighCContainBuff = 39,
		EnoughIsRequire = 40,
}
	public enum SkillScope {
		None = 0,
		Single = 1,
		Area = 2,
		Row = 3,
		Col = 4,
		BottomCol = 5,
		LandCol = 6,
		ObliqueLine2X = 7,
		AreaPoint = 8,
		All = 9,
		OvalPoint = 10,
		HalfArea = 52,
		HalfRow = 53,
		HalfCol = 54,
		ForwardArea = 55,
		ForwardCol = 56,
		ForwardLandCol = 57,
		ForwardSector = 58,
		ForwardRect = 59,
		// Choices: All_Jump beside All (both narrowed for single skills); DefaultValue between the
		// halved area scopes (below it) and the Half/Forward ones; DeadUnit and AllEnemy above all,
		// so single skills keep them (NPGetSkillTarget, ASelector).
		All_Jump = 11,
		DefaultValue = 50,
		DeadUnit = 100,
		AllEnemy = 101,
}
	/// <summary>
	/// None to All, 0 to 3, have the same numbers as UnitSite's None, Land, Air and All constants.
	/// </summary>
	public enum SkillSite {
		None = 0,
		Land = 1,
		Air = 2,
		All = 3,
		Target = 4,
		Self = 11,
		Castle = 12,
		Army = 13,
		Comp = 14,
		Hero = 15,
		Guard = 16,
		Leader = 17,
		MainArmy = 18,
		ChildArmy = 19,
		CastleTarget = 20,
		BottomPart = 21,
		PhysicsHero = 22,
		MagicHero = 23,
		Summon = 24,
		LandTarget = 25,
		FrontGuard = 26,
		RailGuard = 27,
		PhysicsGuard = 28,
		MagicGuard = 29,
		/// <summary>
		/// FloorNone to FloorMachinery are 30 plus the UnitRace number. For example, FloorElf 34 =
		/// 30 + UnitRace.Elf 4. FloorOtherWorld 37 does not follow this, since UnitRace.OtherWorld
		/// is 30.
		/// </summary>
		FloorNone = 30,
		FloorDemigod = 31,
		FloorHuman = 32,
		FloorDemon = 33,
		FloorElf = 34,
		FloorDarkin = 35,
		FloorMachinery = 36,
		FloorOtherWorld = 37,
		/// <summary>
		/// Demigod to Machinery are 40 plus the UnitRace number. For example, Machinery 46 = 40 +
		/// 6. OtherWorld 47 is not 40 + UnitRace.OtherWorld 30.
		/// </summary>
		Demigod = 41,
		Human = 42,
		Demon = 43,
		Elf = 44,
		Darkin = 45,
		Machinery = 46,
		OtherWorld = 47,
		/// <summary>
		/// Summoner to Guardian are 50 plus the UnitJob number. For example, Archer 53 = 50 +
		/// UnitJob.Archer 3.
		/// </summary>
		Summoner = 51,
		Mage = 52,
		Archer = 53,
		Guardian = 54,
		/// <summary>
		/// FloorOne to FloorThree are 60 plus the UnitFloor number, ColumnOne to ColumnThree are 65
		/// plus the UnitColumn number, and RealFloor1 to RealFloor3 are 70 plus the UnitFloor
		/// number.
		/// </summary>
		FloorOne = 61,
		FloorTwo = 62,
		FloorThree = 63,
		ColumnOne = 66,
		ColumnTwo = 67,
		ColumnThree = 68,
		RealFloor1 = 71,
		RealFloor2 = 72,
		RealFloor3 = 73,
		DeadHero = 74,
		HeroAndArmor = 75,
		/// <summary>
		/// Sites 201 to 212 form a separate run, well above DeadHero and HeroAndArmor at 74 and 75.
		/// </summary>
		AllSameUnit = 201,
		Master = 202,
		FightUnits = 203,
		SameSlot = 204,
		MasterTarget = 205,
		SelfSummons = 206,
		MathSiteEnemy = 207,
		SelfAndSummon = 208,
		BindUnit = 209,
		SelfAndBindUnit = 210,
		SkillBindUnit = 211,
		Friend = 212,
}
	public enum SkillSort {
		None = 0,
		HeroFirst = 1,
		GuardFirst = 2,
		SelfFirst = 3,
		BindFirst = 4,
		ChargerFirst = 5,
}
	/// <summary>
	/// From 100 to 599, the hundreds digit equals the SkillType of the matching prefix. For
	/// example, Magic_Shoot 101 / 100 gives 1, which is Magic; Summon_Config 202 gives 2, Summon;
	/// Move_Back 400 gives 4, MoveMagic; Shoot_Single 500 gives 5, Shoot. From 1000 up, numbers run
	/// as one sequence across prefixes (1000–1005, then 1020–1034).
	/// </summary>
	public enum SkillSubType {
		None = 0,
		Once = 1,
		Magic_Buff = 100,
		Magic_Shoot = 101,
		Magic_Defer = 102,
		Magic_Scene = 103,
		Magic_Area = 104,
		Summon_Invincible = 200,
		Summon_Item = 201,
		Summon_Config = 202,
		Move_Back = 400,
		Move_Stay = 401,
		Shoot_Single = 500,
		Shoot_AreaRandom = 501,
		Shoot_RandomInteval = 502,
		Cure_SkillDamage = 1000,
		Cure_SelfHpPercent = 1001,
		Cure_TargetHpPercent = 1002,
		Cure_TargetCostHpPercent = 1003,
		Cure_TargetDamage = 1004,
		Cure_TargetAtk = 1005,
		Damage_HpPercent = 1020,
		Damage_SelfHpPercent = 1021,
		ResetCd_HeroBack = 1022,
		ShootTarget_Pos = 1023,
		Damage_Value = 1024,
		Damage_CostHp = 1025,
		Damage_Record = 1026,
		Damage_CostHpPercent = 1027,
		Damage_Average = 1028,
		Damage_Cure = 1029,
		Damage_LastHurt = 1030,
		Damage_IgnoreDef = 1031,
		Damage_Behead = 1032,
		Damage_TriggerUnit = 1033,
		Summon_Invincible2 = 1034,
}
	/// <summary>
	/// Each constant's text equals its name. String == is ordinal and case-sensitive, so a value
	/// such as "lowhp" does not match LowHp. Because they are const, these strings can be used as
	/// switch case labels.
	/// </summary>
	public static class SkillTriggerType {
		public const string Common = "Common"; 
		public const string LowHp = "LowHp"; 
		public const string HighHp = "HighHp"; 
		public const string CastleLowHp = "CastleLowHp"; 
		public const string CastleHighHp = "CastleHighHp"; 
		public const string LandEnemyDist = "LandEnemyDist"; 
		public const string IronWall = "IronWall"; 
		public const string ExistSummoner = "ExistSummoner"; 
		public const string Forward = "Forward"; 
		public const string ExistLeader = "ExistLeader"; 
		public const string HeroDie = "HeroDie"; 
		public const string HeroLowEnergy = "HeroLowEnergy"; 
		public const string SkillTarget = "SkillTarget"; 
		public const string BehindGuard = "BehindGuard"; 
		public const string Dead = "Dead"; 
		public const string No = "No"; 
		public const string TargetLowHp = "TargetLowHp"; 
		public const string TargetHighHp = "TargetHighHp"; 
		public const string FightTarget = "FightTarget"; 
		public const string EnemyHeroDie = "EnemyHeroDie"; 
		public const string EnemyCure = "EnemyCure"; 
		public const string MachineDie = "MachineDie"; 
		public const string EnemySummonDie = "EnemySummonDie"; 
		public const string EnemyDie = "EnemyDie"; 
		public const string UnitDie = "UnitDie"; 
		public const string LowHpLimit = "LowHpLimit"; 
		public const string SpiderSacrifice = "SpiderSacrifice"; 
		public const string JobBeforeSkill = "JobBeforeSkill"; 
		public const string MsgListener = "MsgListener"; 
		public const string TargetPos = "TargetPos"; 
		public const string ArmyBase = "ArmyBase"; 
		public const string AtkCount = "AtkCount"; 
		public const string ExistEnemy = "ExistEnemy"; 
		public const string ExistLandEnemy = "ExistLandEnemy"; 
		public const string AfterSummon = "AfterSummon"; 
		public const string AfterUnitInit = "AfterUnitInit"; 
		public const string ExistPhysicsHero = "ExistPhysicsHero"; 
		public const string SummonDie = "SummonDie"; 
		public const string RaceSkill = "RaceSkill"; 
		public const string BeforeHeroHurt = "BeforeHeroHurt"; 
		public const string BattleCheck = "BattleCheck"; 
		public const string TotalHpLimit = "TotalHpLimit"; 
	}
	/// <summary>
	/// Numbers fall in runs 0–7 and 51–57, with Desc 98 and Custom 99 above both.
	/// </summary>
	public enum SkillType {
		None = 0,
		Magic = 1,
		Summon = 2,
		Buff = 3,
		MoveMagic = 4,
		Shoot = 5,
		Halo = 6,
		Link = 7,
		Damage = 51,
		Cure = 52,
		PresetTaget = 53,
		Desc = 98,
		Custom = 99,
		// Values chosen here: Normal is the untyped plain skill (as None); the four damage-dealing
		// kinds that IsDamageSkill lists beside Damage follow it in the 51+ band.
		Normal = 0,
		/// <summary>
		/// Normal and None share 0, so comparisons cannot tell them apart, a switch can carry only
		/// one case label for 0, and Enum.ToString(0) may return either name.
		/// </summary>
		NormalAtk = 54,
		NormalSkill = 55,
		TimeSkill = 56,
		BuffSkill = 57,
}
	public enum SlotUnlockType {
		Castle = 0,
		Event = 1,
		Front = 2,
		Unlock = 3,
		Level = 4,
}
	/// <summary>
	/// Spawn kinds fall in runs 0–6 and 11–14, then GameObject 49 and Game 50; the values in
	/// between name no member.
	/// </summary>
	public enum SpawnType {
		None = 0,
		Unit = 1,
		UIUnit = 2,
		Effect = 3,
		Model = 4,
		Resident = 5,
		Battle = 6,
		SecretMap = 11,
		FlappyBird = 12,
		DodgeBall = 13,
		PaperKite = 14,
		GameObject = 49,
		Game = 50,
}
	public enum SummonPos {
		None = 0,
		Center = 1,
		Assign = 2,
		SkillPos = 3,
		Summoner = 4,
		RowOffset = 5,
		SummonerRandRow = 6,
		Custom = 9,
}
	public enum SwitchUnitType {
		None = 0,
		Reinforcements = 1,
}
	public enum TacticsSet {
		UnitSkill = 0,
		AmplifierSkill = 1,
		Empty = 2,
		AutoBattle = 3,
		DamageInfo = 4,
		SkillRelease = 5,
		DamageFloat = 6,
		AI_FSM = 7,
		BestEfficiency = 8,
}
	public enum TaskDescType {
		None = 0,
		FormatNum = 1,
}
	/// <summary>
	/// Task kinds run 0 to 18 in a row; All 99 and Complete 100 stand apart, so a range test over
	/// the kinds excludes them.
	/// </summary>
	public enum TaskMainType {
		None = 0,
		CastleLv = 1,
		Challenge = 2,
		Recruit = 3,
		Hero = 4,
		Collection = 5,
		Research = 6,
		Shape = 7,
		Lode = 8,
		Ladder = 9,
		Resonate = 10,
		Achieve = 11,
		Equip = 12,
		Part = 13,
		PowerChip = 14,
		Zodiac = 15,
		Legion = 16,
		Throne = 17,
		RewardBoard = 18,
		All = 99,
		Complete = 100,
}
	public enum TaskTag {
		Daily = 1,
		Main = 2,
		Weekly = 3,
}
	public enum TohnoMapType {
		Type1 = 1,
		Type2 = 2,
		Type3 = 3,
}
	public enum TohnoStarType {
		Win = 1,
		DieHeroLessthan = 2,
		NoDieHero = 3,
		NoDieHeroHpLine = 4,
		WinTime = 5,
		WinTimeSameRace = 6,
		WinTimeNoJob = 7,
		WinTimeHaveRace = 8,
		WinTimeSpaceRace = 9,
		/// <summary>
		/// HpLine to SpaceRace, 104 to 109, are each 100 above the member with the same ending. For
		/// example, HpLine 104 pairs with NoDieHeroHpLine 4, and SameRace 106 with WinTimeSameRace
		/// 6. 105 is unused.
		/// </summary>
		HpLine = 104,
		SameRace = 106,
		NoJob = 107,
		HaveRace = 108,
		SpaceRace = 109,
		HaveJob = 110,
		/// <summary>
		/// These four take 10 to 14 after WinTimeSpaceRace 9, though they are listed after the
		/// 100s; every number in this enum is distinct.
		/// </summary>
		SfDieHeroLessthan = 10,
		WinTimeHaveAtkType = 11,
		WinTimeSameRaceAll = 12,
		WinTimeOneJob = 13,
		WinTimeHaveRaceDiff = 14,
}
	public enum TohnoWindowType {
		Menu = 0,
		Battle = 1,
}
	public enum TrackerMessage {
		PushRole = 1,
		SendMail = 2,
}
	public enum TrialEventType {
		Start = 0,
		Ordinary = 1,
		Elite = 2,
		Boss = 3,
		Shop = 4,
		Pub = 5,
		Camp = 6,
		Altar = 7,
		OnlyRandom = 8,
		AllRandom = 9,
		Next = 10,
		Over = 11,
}
	public enum TrialRemainsType {
		BassAttr = 1,
		WinAttr = 2,
		RaceNumAttr = 3,
		PlayerBuff = 4,
		EnemyBuff = 5,
		EnterSkill = 6,
		WinAfter = 7,
}
	public enum TutorialConditionType {
		NoOpenWindow = 0,
		ThemeDailyBoss = 1,
		NoAdvance = 2,
		WildRoarSignUp = 3,
		WildRoarPlay = 4,
		CheckData = 5,
}
	public enum TutorialScene {
		Adventure = 0,
		Battle = 1,
		Home = 2,
		Other = 3,
		AfterBattle = 4,
		TowerBattle = 5,
		MainScene = 6,
		Wild = 7,
}
	public enum TutorialState {
		Start = 0,
		Runing = 1,
		End = 2,
		Cancel = 3,
}
	/// <summary>
	/// Currency views run 0 to 36 with no gap.
	/// </summary>
	public enum UICurrencyType {
		None = 0,
		Draw = 1,
		RaceDraw = 2,
		FriendDraw = 3,
		Diamond = 4,
		Main = 5,
		Remnant = 6,
		RemnantShop = 7,
		Supply = 8,
		ZodiacMap = 9,
		ZodiacStele = 10,
		Throne = 11,
		Part1 = 12,
		Part2 = 13,
		Ladder = 14,
		Arena = 15,
		NormalDraw = 16,
		CastleTrainCamp = 17,
		CastleTrainCampLow = 18,
		CastleTrainCampHight = 19,
		RallyMatch = 20,
		GodRegion = 21,
		DiceMap = 22,
		SevenJoy = 23,
		DressShop = 24,
		DailyChargeShop = 25,
		ShapeGuide = 26,
		Abyss = 27,
		DroneUpgrade = 28,
		DroneSkill = 29,
		Resonance = 30,
		ResonanceOther = 31,
		GodFall = 32,
		Maze = 33,
		HeroSpirit = 34,
		HeroSpiritDraw = 35,
		JobTrial = 36,
}
	public enum UIPartOpenType {
		/// <summary>
		/// Start is -1, so default(UIPartOpenType) reads as Component, 0.
		/// </summary>
		Start = -1,
		Component = 0,
		Army = 1,
		Turret = 2,
		Armor = 3,
}
	/// <summary>
	/// Targeting rules fall in two runs: 0–12 (9 is unused) and 101–114.
	/// </summary>
	public enum UnitAI {
		None = 0,
		Near = 1,
		Flying = 2,
		LowHp = 3,
		Boss = 4,
		HighHp = 5,
		HighAtk = 6,
		HighMaxHp = 7,
		Castle = 8,
		Random = 10,
		HighPhysicsAtk = 11,
		HighMagicAtk = 12,
		LowHpPercent = 101,
		LastSelf = 102,
		LowMaxHp = 103,
		LeaderLowHp = 104,
		Far = 105,
		DieTime = 106,
		FloorAI = 107,
		NearCompleteCoolDown = 108,
		FarLowHp = 109,
		LowRes = 110,
		Mage = 111,
		NearSkillPos = 112,
		SmallSkillCd = 113,
		FarCompleteCoolDown = 114,
}
	public enum UnitAtkKind {
		Close = 0,
		Remote = 1,
		/// <summary>
		/// Long is a second name for Remote's value 1, so the two compare equal and cannot both be
		/// switch case labels.
		/// </summary>
		Long = Remote,
}
	/// <summary>
	/// Kinds 6 to 8 are unused, so Skill 9 stands apart from the attack kinds 1–5.
	/// </summary>
	public static class UnitAtkType {
		public const int None = 0; 
		public const int MeleeAttack = 1; 
		public const int RangedAttack = 2; 
		public const int MagicAttack = 3; 
		public const int ChainLightning = 4; 
		public const int ShootBounce = 5; 
		public const int Skill = 9; 
	}
	public enum UnitAttr {
		None = 0,
		Fire = 1,
		Frozen = 2,
		Electric = 3,
		Poison = 4,
}
	public enum UnitAttrKind {
		None = 0,
		Summon = 1,
		Ext = 2,
		BySummoner = 3,
}
	/// <summary>
	/// Attributes fall in bands: 0–8, then 49–137 with gaps, then the skill values 200–227 in a
	/// row, and Armor 228.
	/// </summary>
	public enum UnitAttribute{
		None = 0,
		Hp = 1,
		Atk = 2,
		Num = 3,
		Atn = 4,
		Int = 5,
		Def = 6,
		Res = 7,
		Catapult = 8,
		Power = 49,
		FloatValue = 50,
		HpPercent = 53,
		AtkPercent = 54,
		DodgeValue = 55,
		Damage = 56,
		DamageAppend = 57,
		DamageReduce = 58,
		Speed = 59,
		AtkSpeed = 60,
		AtkArea = 61,
		AtkCount = 62,
		SputArea = 63,
		SputDamage = 64,
		AtnReduce = 65,
		IntReduce = 66,
		CritDamage = 67,
		SkillCD = 68,
		Resilient = 73,
		/// <summary>
		/// FireResistValue to PoisonResistValue are 74 plus the UnitAttr number, and FireThrough to
		/// PoisonThrough are 78 plus it. For example, FrozenResistValue 76 = 74 + UnitAttr.Frozen
		/// 2, and PoisonThrough 82 = 78 + 4.
		/// </summary>
		FireResistValue = 75,
		FrozenResistValue = 76,
		ElectricResistValue = 77,
		PoisonResistValue = 78,
		FireThrough = 79,
		FrozenThrough = 80,
		ElectricThrough = 81,
		PoisonThrough = 82,
		Crit = 83,
		CritResist = 84,
		LifeTime = 85,
		Block = 86,
		BreakBlock = 87,
		ToLandDamage = 94,
		ToAirDamage = 95,
		BossDamage = 96,
		LadderDamageValue = 97,
		LadderDamage = 98,
		HitValue = 99,
		DefThrough = 100,
		ResThrough = 101,
		CureTarget = 102,
		ShieldPercent = 103,
		SummonStrengthen = 104,
		BossDamageDec = 105,
		ToLandDamageReduce = 106,
		ToAirDamageReduce = 107,
		Cure = 108,
		BlockReduce = 109,
		PlayerDamage = 110,
		PlayerDamageDec = 111,
		ToAbnormalDamage = 112,
		AbnormalDamageReduce = 113,
		FinalDamageEx = 114,
		FinalDamageReduceEx = 115,
		/// <summary>
		/// Each ToDamage member is 4 below its FromReduce partner. For example, MageToDamage 131 +
		/// 4 = MageFromReduce 135. The order Summoner, Mage, Archer, Supply is 130 plus 0 to 3, not
		/// the UnitJob numbers (UnitJob.Supply is 7).
		/// </summary>
		SummonerToDamage = 130,
		MageToDamage = 131,
		ArcherToDamage = 132,
		SupplyToDamage = 133,
		SummonerFromReduce = 134,
		MageFromReduce = 135,
		ArcherFromReduce = 136,
		SupplyFromReduce = 137,
		SkillValue = 200,
		SkillDamagePercent = 201,
		SkillSummonNum = 202,
		SkillSummonTime = 203,
		SkillLastTime = 204,
		SkillArea = 205,
		SkillWave = 206,
		SkillHitBack = 207,
		SkillCoolTime = 208,
		SkillCount = 209,
		SkillOtherValue = 210,
		SkillSummonUpper = 211,
		SkillCheckTime = 212,
		SkillCheckCount = 213,
		SkillCheckDamage = 214,
		SkillStartTime = 215,
		SkillShootCount = 216,
		SkillMaxDamage = 217,
		SkillDeepToLowHp = 218,
		SkillDeepToLowHpValue = 219,
		SkillTriggerValue = 220,
		SkillMaxCountValue = 221,
		SkillId = 222,
		SkillInterruptCD = 223,
		SkillSummonTargetDamage = 224,
		SkillMaxCount = 225,
		SkillSummonHpPercent = 226,
		SkillMaxValue = 227,
		Armor = 228,
}
	public enum UnitBattleState {
		/// <summary>
		/// States come in adjacent pairs, such as Enter 0 and Leave 1, CustomAI 2 and NoCustomAI 3,
		/// up to ChangeAir 8 and ChangeLand 9. OnceSkill 10 is single, and HideUnitDetail 11 pairs
		/// with ShowUnitDetail 12.
		/// </summary>
		Enter = 0,
		Leave = 1,
		CustomAI = 2,
		NoCustomAI = 3,
		CantSkill = 4,
		NoCantSkill = 5,
		HideOtherBar = 6,
		ShowOtherBar = 7,
		ChangeAir = 8,
		ChangeLand = 9,
		OnceSkill = 10,
		HideUnitDetail = 11,
		ShowUnitDetail = 12,
		InRelive = 13,
		DelayRelive = 14,
}
	public enum UnitCheckType {
		Disable = 0,
		Robot = 1,
}
	public enum UnitColumn {
		None = 0,
		Column1 = 1,
		Column2 = 2,
		Column3 = 3,
		/// <summary>
		/// Other is 9, apart from the three columns 1 to 3.
		/// </summary>
		Other = 9,
}
	public enum UnitEnsType {
		None = 0,
		Tutorial = 1,
		Atlas = 2,
		Trial = 3,
		Exercise = 4,
		SecretMap = 5,
		ExeprciseUnlock = 6,
		HomeGuard = 7,
		ThemeHero = 8,
		RecommendHero = 9,
		HeroPoetry = 10,
		GodFall = 11,
		Maze = 12,
}
	public enum UnitFloor {
		None = 0,
		Floor1 = 1,
		Floor2 = 2,
		Floor3 = 3,
}
	public enum UnitForce {
		Common = 1,
		Dimming = 2,
		Otherworld = 3,
		CommonSS = 4,
		CommonSSS = 5,
}
	public enum UnitInfoType {
		None = 0,
		Unlock = 1,
		View = 2,
}
	public enum UnitItemTag {
		None = 0,
		Common = 1,
		Quality = 2,
		Resonate = 3,
		Rebirth = 4,
		ResonateSL = 5,
		Dismiss = 6,
		Link = 7,
		ThroneSL = 8,
		ThroneLV = 9,
		LowRollback = 10,
		HighRollback = 11,
		Displace = 12,
		Awaken = 13,
		TrialTowerArmor = 14,
		UnitReplacement = 15,
		ResonanceHoly = 16,
		ResonanceEquip = 17,
}
	public enum UnitJob {
		None = 0,
		Summoner = 1,
		Mage = 2,
		Archer = 3,
		Guardian = 4,
		Vanguard = 5,
		All = 6,
		Supply = 7,
}
	public enum UnitListSortType {
		Level = 0,
		Quality = 1,
}
	/// <summary>
	/// Unlike Quality, these tiers are contiguous from 0 to 5, and OrangeSS and OrangeSSS take the
	/// next plain numbers rather than a *10 encoding. Values cannot be cast directly to Quality
	/// beyond 3. PurpleSS and PurpleSSS, which HornHelper compares against, have no value in any
	/// file; they take the next free numbers.
	/// </summary>
	public enum UnitQuality {
		Green = 0,
		Blue = 1,
		Purple = 2,
		Orange = 3,
		/// <summary>
		/// Cast to Quality, OrangeSS 4 reads as Quality.Red, and PurpleSS 6 reads as Quality.Myth.
		/// </summary>
		OrangeSS = 4,
		OrangeSSS = 5,
		PurpleSS = 6,
		PurpleSSS = 7,
}
	public enum UnitRace {
		None = 0,
		Demigod = 1,
		Human = 2,
		Demon = 3,
		Elf = 4,
		Darkin = 5,
		Machinery = 6,
		/// <summary>
		/// MaxHero 7 sits one above Machinery 6, so the races 1 to 6 all lie below it; the summon
		/// races 50 to 112 all lie below MaxSummon 199.
		/// </summary>
		MaxHero = 7,
		OtherWorld = 30,
		Common = 40,
		Dimming = 41,
		// Swordsman and Necromancer are the two dimming races the dimming draw pool joins
		// (Demigod and Darkin, as IsDimmingRace has them). Choices for the races the battle code
		// names: Magic after the 50s, Ghost/Rakshasa/Gandara among the 100s (as Orc),
		// OtherEnemy between the unit races and Wall (UnitBarComponent shows bars below it).
		Swordsman = 1,
		Necromancer = 5,
		Summon = 50,
		Giant = 51,
		Angel = 52,
		Duster = 53,
		Magic = 54,
		Warcraft = 101,
		Orc = 102,
		Goblin = 103,
		Fairy = 104,
		Element = 105,
		Devil = 106,
		Dragon = 107,
		Machine = 108,
		Spider = 109,
		Ghost = 110,
		Rakshasa = 111,
		Gandara = 112,
		MaxSummon = 199,
		AbyssTotems = 200,
		/// <summary>
		/// OtherEnemy 600, Wall 700, and Random, Prefab and Item at 997 to 999 lie above every race
		/// listed before them.
		/// </summary>
		OtherEnemy = 600,
		Wall = 700,
		Random = 997,
		Prefab = 998,
		Item = 999,
}
	public enum UnitSelectSubType {
		None = 0,
		Hero = 1,
		Part = 2,
		Guard = 3,
		Charger = 4,
		Armor = 5,
}
	public enum UnitSelectType {
		None = 0,
		Resonate = 1,
		Throne = 2,
		RollbackLow = 3,
		RollbackHigh = 4,
		TrialTowerArmor = 5,
		ResonateHoly = 6,
		CollectionLink = 7,
}
	/// <summary>
	/// The constants 0 to 3 match SkillSite's None, Land, Air and All. Castle 4 does not match
	/// SkillSite.Castle, which is 12; SkillSite's 4 is Target.
	/// </summary>
	public static class UnitSite {
		public const int None = 0; 
		public const int Land = 1; 
		public const int Air = 2; 
		public const int All = 3; 
		public const int Castle = 4; 
	}
	public enum UnitSkillState {
		None = 0,
		Normal = 1,
		Loop = 2,
		Disable = 3,
}
	public enum UnitState {
		None = 0,
		Idle = 1,
		Run = 2,
		Attack = 3,
		Skill = 4,
		Die = 5,
		/// <summary>
		/// Other 100 starts the extra states; Skill4 is 104, and 103 is unused.
		/// </summary>
		Other = 100,
		Skill2 = 101,
		Skill3 = 102,
		Skill4 = 104,
}
	public enum UnitType {
		/// <summary>
		/// Members are not listed in numeric order. By value, 0 to 7 and 9 to 14 are used with 8
		/// free, 21 to 26 form one run, 51 to 58 another, and 98 to 100 the last.
		/// </summary>
		Monster = 0,
		Charger = 1,
		Guard = 2,
		Castle = 3,
		Summon = 4,
		Army = 5,
		/// <summary>
		/// ArmyBase to ArmyGoblin, 52 to 55, sit between Hero 51 and Spirit 56, apart from Army 5.
		/// </summary>
		ArmyBase = 52,
		ArmyWarc = 53,
		ArmyMach = 54,
		ArmyGoblin = 55,
		Single = 6,
		Turret = 21,
		Armor = 22,
		Amplifier = 23,
		Reinforcements = 24,
		Hero = 51,
		Flag = 98,
		Part = 99,
		// Values chosen here: Normal is a unit entity's default type 0 (UnitEns.Type), set against
		// Guard for slots and special units; Spirit grows like Hero and sits after the 51+ band;
		// HomeGuard is a special unit type above Part.
		Normal = 0,
		Spirit = 56,
		HomeGuard = 100,
		// Fixed by no file: the next free values. Person is set against a unit entity's type
		// (UnitEns.Type) by the trial's pub, which stores its hero as a trial unit (UnitEnsType.Trial 3).
		Trap = 7,
		Person = 3,
		// Not fixed by any file: the unit types a new role is given take the next free values.
		Player = 9,
		Partner = 10,
		HeroPartner = 11,
		HeroActor = 12,
		HeroAssist = 13,
		// Not fixed by any file either: Summoned and Suming count as heroes (GroupBind), so they
		// follow Spirit in the hero band; Engine and EngineSkill count as parts, after Reinforcements.
		Summoned = 57,
		Suming = 58,
		Engine = 25,
		EngineSkill = 26,
		HolyFragment = 14,
}
}
