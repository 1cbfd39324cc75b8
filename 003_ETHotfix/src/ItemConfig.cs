/*
 * Describes one row of the item config table and decodes the long values that carry items with an
 * expiry time. A packed value holds a class id in its upper 32 bits and an expiry time in its low
 * 31 bits. Any value up to 0x7FFFFFFF is a plain class id with no expiry. BuildExpireItem makes
 * packed values, and IsExpired, GetValidItem, GetExpireItem and GetExpireInfo read them, the first
 * two against DateMgr.Game.Now. Instance properties are lazy: each getter calls Initialize, which
 * on its first run fills every backing field from the row at once.
 */
using System;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public class ItemConfig : IConfig
    {
        /// <summary>
        /// True only for a packed value whose expiry lies before now, so a plain class id never
        /// expires. Example: (1001L &lt;&lt; 32) | 500 with Now at 600 gives 500 &lt; 600, so it is
        /// expired; with Now at 500 it is not, because the comparison is strict.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsExpired(in long value) => value > 0x7FFFFFFF && (value & 0x7FFFFFFF) < DateMgr.Game.Now;

        /// <summary>
        /// Yields the class id that a value still grants. A plain value is returned as is; a packed
        /// one yields its upper 32 bits while unexpired and 0 once expired. Example: (1002L
        /// &lt;&lt; 32) | 900 gives 1002 at Now 900 and 0 at Now 901.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetValidItem(in long value)
        {
            if (value > 0x7FFFFFFF)
            {
                // The >= here is the exact complement of the < in IsExpired, so an item stays
                // valid up to and including its expiry instant.
                return (value & 0x7FFFFFFF) >= DateMgr.Game.Now ? (int) (value >> 32) : 0;
            }
            else return (int) value;
        }

        /// <summary>
        /// Unlike GetValidItem this never reads the clock: a packed value yields its upper 32 bits
        /// even after it has expired.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetExpireItem(in long value) => value <= 0x7FFFFFFF ? (int) value : (int) (value >> 32);

        /// <summary>
        /// Splits a value into class id and expiry, and a plain value comes back with an expiry of
        /// 0. Example: (1001L &lt;&lt; 32) | 500 gives (1001, 500), and 1001 gives (1001, 0).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static (int ClassId, long ExpireTime) GetExpireInfo(in long value) =>
            value >= 0x7FFFFFFF ? ((int) (value >> 32), value & 0x7FFFFFFF) : ((int) value, 0);

        /// <summary>
        /// Inverse of the readers above. An expiry of zero or less leaves the plain class id;
        /// otherwise the class id is shifted into the upper 32 bits and the expiry is ORed into the
        /// low bits. The readers mask the low part with 0x7FFFFFFF, so only expiries up to that
        /// bound read back unchanged. Example: classId 1001 with expireTime 500 gives 4299262263296
        /// + 500 = 4299262263796.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long BuildExpireItem(int classId, long expireTime = 0) =>
            expireTime <= 0 ? classId : (long) classId << 32 | expireTime;

        /// <summary>
        /// Finds the unit config behind this item. Unit items use their own Id. Dress ids carry the
        /// unit id above three more digits and throne ids above two, so integer division recovers
        /// it. Example: a dress with Id 101005 maps to unit 101, and a throne with Id 10102 also
        /// maps to unit 101. Every other item type returns null.
        /// </summary>
        public UnitConfig GetUnitConfig()
        {
            switch (ItemType)
            {
                case ItemType.Unit: return UnitConfigCategory.Instance.Get(Id);
                case ItemType.UnitDress: return UnitConfigCategory.Instance.Get(Id / 1000);
                case ItemType.Throne: return UnitConfigCategory.Instance.Get(Id / 100);
                default: return null;
            }
        }

        /// <summary>
        /// Any amount of zero or less is rejected first. Diamond, Gold, Voucher, Exp, UnitExp and
        /// Crystal accept only class id 0 or their own constant, so (Gold, 1002, 5) is false
        /// because 1002 is Diamond. Unit, Collection and Figure ids must exist in their own config
        /// category, and any other type must exist in ItemConfigCategory.
        /// </summary>
        public static bool Validate(ItemType type, int classId, int amount)
        {
            if (amount <= 0) return false;
            switch (type)
            {
                case ItemType.Diamond:
                    return classId == 0 || classId == Diamond;
                case ItemType.Gold:
                    return classId == 0 || classId == Gold;
                case ItemType.Voucher:
                    return classId == 0 || classId == Voucher;
                case ItemType.Exp:
                    return classId == 0 || classId == Exp;
                case ItemType.UnitExp:
                    return classId == 0 || classId == UnitExp;
                case ItemType.Crystal:
                    return classId == 0 || classId == Crystal;
                case ItemType.Unit:
                    return UnitConfigCategory.Instance.Contains(classId);
                case ItemType.Collection:
                    return CollectionConfigCategory.Instance.Contains(classId);
                case ItemType.Figure:
                    return FigureItemConfigCategory.Instance.Contains(classId);
                default: return ItemConfigCategory.Instance.Contains(classId);
            }
        }
        
        /// <summary>
        /// Gold, Diamond, Exp, Voucher, UnitExp and Crystal are the ids that Validate accepts for
        /// the matching ItemType.
        /// </summary>
        public const int Gold = 1001;

        public const int Diamond = 1002;

        public const int Exp = 1003;

        public const int LadderGold = 1006;

        public const int MineWorker = 1009;

        public const int Voucher = 1010;

        public const int PassFightScore = 1011;

        public const int UnitExp = 1012;

        public const int Crystal = 1013;

        public const int Essence = 1014;

        public const int RemnantPass = 1015;

        public const int AdsTicket = 1016;

        public const int DismissCoin = 1017;

        public const int FortressCore = 1018;

        public const int AdventurerExp = 1019;

        public const int TrainPointI = 1020;

        public const int TrainPointII = 1021;

        public const int LuckyEgg = 1022;

        public const int ArmorCore = 1023;

        public const int TurretCore = 1024;

        public const int ArmyCore = 1025;

        public const int PictureScore = 1026;

        public const int ArenaGold = 1027;

        public const int ThemeRush = 1028;

        public const int LegionCoin = 1032;

        public const int RelicKey = 1033;

        public const int RelicCore = 1034;

        public const int TrainPointIII = 1035;

        public const int TrainPointⅣ = 1036;

        public const int RelicEnergy = 1037;

        public const int FriendPoint = 1038;

        public const int PassTrialScore = 1039;

        public const int TrialPrint = 1042;

        public const int RebirthStone = 1043;

        public const int RaceDrawCoin = 1048;

        public const int StarStone = 1050;

        public const int StarCore = 1051;

        public const int EnginePiston = 1052;

        public const int ArmyPiece = 1053;

        public const int TurretPiece = 1054;

        public const int ArmorPiece = 1055;

        public const int PartEssence = 1056;

        public const int ZoneCupCoin = 1058;

        public const int ZoneCupVote = 1059;

        public const int RewardPoints = 1066;

        public const int CarnivalPass = 1067;

        public const int AccuRace = 1070;

        public const int NormalDrawToken = 1071;

        public const int RallyPuzzle = 1074;

        public const int CarnivalPass02 = 1076;

        public const int TrainPointV = 1078;

        public const int TrainPointVI = 1079;

        public const int ArtisanExp = 1080;

        public const int ShapeDraw = 1081;

        public const int ShapeScore = 1082;

        public const int ThroneCore = 1085;

        public const int RemnantScore = 1086;

        public const int Sycee = 1109;

        public const int FirstCharge = 1098;

        public const int HeroBless = 1100;

        public const int BlackIron = 1101;

        public const int SourceStone = 1103;

        public const int SecretStone = 1114;

        public const int RemnantCoin = 1130;

        public const int FortressEssence = 1131;

        public const int PeakCurrency = 1132;

        public const int HonorEssence = 1133;

        public const int CompetitionPoints = 1134;

        public const int CastleTrainCampScore = 1135;

        public const int CastleTrainCampFruit = 1136;

        public const int RaceTowerGlod = 1137;

        public const int GodRegionGlod = 1138;

        public const int Dice = 1139;

        public const int DiceCoin = 1140;

        public const int DiceScore = 1141;
        
        public const int TrialTowerGold = 1142;

        public const int NewPartPiece = 1143;

        public const int MarketTreeScore = 1163;

        public const int WorldTreeCoin = 1166;

        public const int IceSnowDrawToken = 1169;

        public const int DressGold = 1173;

        public const int DailyChargeCoin = 1174;

        public const int ReplacementCoin = 1179;

        public const int DroneSlot = 1180;

        public const int DroneUpgrade = 1181;

        public const int DroneStar = 1182;

        public const int Snowstorm = 1183;

        public const int ReaperMissile = 1184;

        public const int CollisionEx = 1185;

        public const int Tornado = 1186;

        public const int AccelerationOfTime = 1187;

        public const int DrawToken = 1201;

        public const int RaceDrawToken = 1203;

        public const int WishToken = 1205;

        public const int RareSML = 1214;

        public const int RareMID = 1215;

        public const int LadderChallenge = 1217;

        public const int ArenaChallenge = 1218;

        public const int AwakeStone = 1223;

        public const int HeroDust = 1239;

        public const int WishDrawToken = 1240;

        public const int ForgetPotion = 1241;

        public const int WishDrawToken01 = 1242;

        public const int HighForgetPotion = 1243;

        public const int WishDrawToken02 = 1244;

        public const int WishDrawScore02 = 1245;

        public const int IronSheet = 1250;

        public const int HeavyOil = 1251;
        // The trial revives with the rebirth stone, which its unlock (73) gives.
        public const int Trial_Revive = RebirthStone;
        // The ids below are named by command files but fixed by no file: the next free values.
        public const int MazeRevive = 1253;
        public const int ResonanceSlotUnlockItem = 1254;
        public const int Remnant = 1255;
        public const int Dungeon = 1256;
        public const int WorldTreeArrears = 1257;

        public const int AwakenRefresh = 1263;

        public const int RewardBoardPoints = 1271;

        public const int RewardBoardRefresh = 1272;

        public const int GJChallenge = 1273;

        public const int GJCoin = 1274;

        public const int GJScore = 1275;
        
        public const int AbyssCoin = 1276;

        public const int AbyssStone = 1277;

        public const int ShapeGuidePoint = 1278;

        public const int CoreWheel = 1279;

        public const int FishCoin = 1280;

        public const int FishLine = 1281;

        public const int FishBait = 1282;

        public const int FScore = 1283;

        public const int CDScore = 1284;

        public const int LimitedPassCold1 = 1286;

        public const int LimitedPassCold2 = 1287;

        public const int LimitedPassCold3 = 1288;

        public const int LimitedPassCold4 = 1289;

        public const int HeroSpiritCoin = 1294;

        public const int HeroSpiritStone = 1295;

        public const int CollectionCore = 1296;

        public const int MazeCoin = 1297;

        public const int RebirthWater = 1298;

        public const int EquipAwakeStone = 1306;

        public const int Boost = 1308;

        public const int EquipChip = 1319;

        public const int HeroSpiritDrawKey = 1320;

        public const int HeroSpiritDrawShow = 1325;

        public const int VoidClashGold1 = 1334;

        public const int VoidClashGold2 = 1335;

        public const int VoidClashScore = 1336;

        public const int SkyShape = 1351;

        public const int GreenStardust = 1406;

        public const int BlueStardust = 1407;

        public const int PurpleStardust = 1408;

        public const int OrangeStardust = 1409;

        public const int UnitSeal = 1420;

        public const int UnitSeal2 = 1421;

        public const int UnitSeal6 = 1923;

        public const int UnitSeal3 = 1422;

        public const int UnitSeal4 = 1423;

        public const int UnitSeal5 = 1424;

        public const int UnitSeal7 = 1426;

        public const int UnitSeal8 = 1427;

        public const int UnitSeal9 = 1428;

        public const int RallyWeaken = 1430;

        public const int EmblemCoin = 1431;

        public const int EmblemRefine = 1434;

        public const int GreenEmblem = 1450;

        public const int BlueEmblem = 1451;

        public const int PurpleEmblem = 1452;

        public const int OrangeEmblem = 1453;

        public const int RedEmblem = 1454;

        public const int GoldEmblem = 1455;

        public const int DimmingMat = 1520;

        public const int ExploreBox = 1600;

        public const int LowBox = 1601;

        public const int HighBox = 1603;

        public const int ArtifactPieceWhite = 1736;

        public const int ArtifactPieceGreen = 1737;

        public const int ArtifactPieceBlue = 1738;

        public const int ArtifactPiecePurple = 1739;

        public const int ArtifactPieceOrange = 1740;

        public const int ArtifactPieceRed = 1741;

        public const int GreenStone = 1742;

        public const int BlueStone = 1743;

        public const int PurpleStone = 1744;

        public const int SpecialSoulStone = 1790;

        public const int PurpleSoulStone = 1810;

        public const int SecretMapItem = 1826;

        public const int WorldTreeSeed = 1884;

        public const int DiamondBox = 1929;

        public const int HeroUpgradeBox = 1930;

        public const int CommonRaceChipBox = 1947;

        public const int ShapeDrawRate = 2500;

        public const int ShapeBox = 2501;

        public const int NewExploreBox = 6632;

        public const int NewLowBox = 6633;

        public const int NewHighBox = 6634;

        public const int CollectionCommon = 6702;

        public const int RemnantAwc1 = 6760;

        public const int RemnantAwc2 = 6761;

        public const int ReturnGiftPack1 = 6801;

        public const int ReturnGiftPack2 = 6802;

        public const int ReturnGiftPack3 = 6803;

        public const int ReturnGiftPack4 = 6804;

        public const int ReturnGiftPack5 = 6805;

        public const int LegionExp = 7000;

        public const int LegionMemberBox = 7001;

        public const int LegionCupCoin = 7002;

        public const int LegionCupVote = 7003;
        
        public const int GodRegionBox = 8031;

        public const int Unit = 9900;

        public const int UnitChip = 9901;

        public const int Artifact = 9902;

        public const int ArtifactChip = 9903;

        public const int Throne = 9904;

        public const int ThroneChip = 9905;

        public const int UnitDress = 9906;

        public const int Emblem = 9907;

        public const int Fish = 9908;

        /// <summary>
        /// HeroSpirit and HeroSpiritAdv equal the literals 9909 and 9910 that
        /// ItemSourceConfigCategory.GetConfig falls back to for Fish items of child type 1 and 2.
        /// That method uses the literals, not these constants, so changing the constants does not
        /// change it.
        /// </summary>
        public const int HeroSpirit = 9909;

        public const int HeroSpiritAdv = 9910;

        /// <summary>
        /// Backing fields for the lazy properties below. In this file only the setters called from
        /// Initialize write them, so they hold default values until Initialize runs.
        /// </summary>
        protected string m_Name;

        protected ItemType m_ItemType;

        protected int m_weight;

        protected int m_ChildType;

        protected UnitType m_UnitType;

        protected int m_Quality;

        protected int m_Limit;

        protected int m_Icon;

        protected int m_Time;

        protected int m_Compound;

        protected int m_CompoundNum;

        protected bool m_IsUse;

        protected bool m_NoSpace;

        protected bool m_NoShow;

        protected bool m_IsLock;

        protected bool m_HideInReview;

        protected DData m_Other;

        /// <summary>
        /// Each getter calls Initialize before returning its field, while each setter writes the
        /// field directly, so the assignments inside Initialize do not re-enter it.
        /// </summary>
        public string Name
        {
            get { Initialize(); return m_Name; }
            protected set { m_Name = value; } 
        }

        public ItemType ItemType
        {
            get { Initialize(); return m_ItemType; }
            protected set { m_ItemType = value; } 
        }

        public int weight
        {
            get { Initialize(); return m_weight; }
            protected set { m_weight = value; } 
        }

        public int ChildType
        {
            get { Initialize(); return m_ChildType; }
            protected set { m_ChildType = value; } 
        }

        public UnitType UnitType
        {
            get { Initialize(); return m_UnitType; }
            protected set { m_UnitType = value; } 
        }

        public int Quality
        {
            get { Initialize(); return m_Quality; }
            protected set { m_Quality = value; } 
        }

        public int Limit
        {
            get { Initialize(); return m_Limit; }
            protected set { m_Limit = value; } 
        }

        public int Icon
        {
            get { Initialize(); return m_Icon; }
            protected set { m_Icon = value; } 
        }

        public int Time
        {
            get { Initialize(); return m_Time; }
            protected set { m_Time = value; } 
        }

        public int Compound
        {
            get { Initialize(); return m_Compound; }
            protected set { m_Compound = value; } 
        }

        public int CompoundNum
        {
            get { Initialize(); return m_CompoundNum; }
            protected set { m_CompoundNum = value; } 
        }

        public bool IsUse
        {
            get { Initialize(); return m_IsUse; }
            protected set { m_IsUse = value; } 
        }

        public bool NoSpace
        {
            get { Initialize(); return m_NoSpace; }
            protected set { m_NoSpace = value; } 
        }

        public bool NoShow
        {
            get { Initialize(); return m_NoShow; }
            protected set { m_NoShow = value; } 
        }

        public bool IsLock
        {
            get { Initialize(); return m_IsLock; }
            protected set { m_IsLock = value; } 
        }

        public bool HideInReview
        {
            get { Initialize(); return m_HideInReview; }
            protected set { m_HideInReview = value; } 
        }

        public DData Other
        {
            get { Initialize(); return m_Other; }
            protected set { m_Other = value; } 
        }

        /// <summary>
        /// Returns a new DData instance filled from DB through CopyDeeply, so the caller gets its
        /// own object rather than the config's DB.
        /// </summary>
        public DData CopyDB()
        {
            var data = new DData();
            data.CopyDeeply(DB, true);
            return data;
        }
        
        /// <summary>
        /// Writes the CheckLockValue entry of the Other column into value and reports whether that
        /// value is positive. value is overwritten even when the result is false, for example with
        /// 0 or a negative entry.
        /// </summary>
        public bool IsCheckLock(ref int value)
        {
            value = Other.QueryEnum<int>("CheckLockValue", false);
            return value > 0;
        }

        /// <summary>
        /// Reads ChildType as a UnitRace. The item type is not checked, so for any item the cast
        /// simply reinterprets its child type number.
        /// </summary>
        public UnitRace GetUnitQualityUpItemRace()
        {
            return (UnitRace) ChildType;
        }

        /// <summary>
        /// Returns ChildType only for Fish items and 0 for every other item type.
        /// </summary>
        public int GetChildType()
        {
            return ItemType != ItemType.Fish ? 0 : ChildType;
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this means ChildType 1, or ChildType 2 only when
        /// containAdv is set. Example: a Fish item with ChildType 2 gives false when containAdv is
        /// false and true when it is true.
        /// </summary>
        public bool IsHeroSpirit(bool containAdv)
        {
            return ItemType == ItemType.Fish && (ChildType == 1 || containAdv && ChildType == 2);
        }

        /// <summary>
        /// Item rows clear the inherited m_HasBonus flag.
        /// </summary>
        public ItemConfig()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// Returns false at once when m_Initialized is already set. Otherwise it reads every column
        /// through the protected setters and returns the result of base.Initialize. Other is the
        /// only column kept as a DData and is read with QueryDataS.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized) return false;
            Name = QueryString("Name");
            ItemType = QueryEnum<ItemType>("ItemType");
            weight = QueryInt("weight");
            ChildType = QueryInt("ChildType");
            UnitType = QueryEnum<UnitType>("UnitType");
            Quality = QueryInt("Quality");
            Limit = QueryInt("Limit");
            Icon = QueryInt("Icon");
            Time = QueryInt("Time");
            Compound = QueryInt("Compound");
            CompoundNum = QueryInt("CompoundNum");
            IsUse = QueryBoolean("IsUse");
            NoSpace = QueryBoolean("NoSpace");
            NoShow = QueryBoolean("NoShow");
            IsLock = QueryBoolean("IsLock");
            HideInReview = QueryBoolean("HideInReview");
            Other = QueryDataS("Other");
            return base.Initialize();
        }
    }
}
