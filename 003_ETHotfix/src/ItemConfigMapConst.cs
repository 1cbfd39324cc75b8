/*
 * Groups the game's fixed codes into classes of named constants; LogRecordType and ActivityUnlock
 * are the two classes that also hold logic. LogRecordType gives each record kind a short string
 * code. Three hash sets mark which codes are server, zone-server or area-server records, and a
 * dictionary gives list-style codes their capacity; five static lookups read these tables.
 * ActivityUnlock.IsUnlock takes one of its own condition constants and a threshold, and checks
 * them against a Role, the game clock or a caller-supplied argument. The other classes hold no
 * state: they are plain int or string values that callers compare against.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Each code is the letter p followed by a number. No constant uses p5, so the numbers have a
    /// gap. All, the three sets and the capacity table are written out by hand rather than built
    /// from the constants, so a new code must be added to each table that should know about it.
    /// </summary>
    public class LogRecordType
    {
        public const string Ladder = "p1";
        public const string Tower = "p2";
        public const string RaceTower = "p3";
        public const string Normal = "p4";
        public const string RemnantDraw = "p6";
        public const string WishDraw = "p7";
        public const string WishDraw2 = "p8";
        public const string WishDraw3 = "p9";
        public const string CastlePeak = "p10";
        public const string ZoneDan = "p11";
        public const string RallyMatch = "p12";
        public const string CastleTrainCamp = "p13";
        public const string CastleTrainCampLow = "p14";
        public const string CastleTrainCampHight = "p15";
        public const string GodRegion = "p16";
        public const string TrialTowerSingle = "p17";
        public const string TrialTowerAll = "p18";
        public const string ZoneCup = "p19";
        /// <summary>
        /// ZoneLegionCup is declared but is in neither All nor s_ListRecords. A loop over All
        /// therefore never sees it, and GetListCapacity returns 0 for it.
        /// </summary>
        public const string ZoneLegionCup = "p20"; ///军团争霸
        public const string HolyVaultDraw = "p21"; ///圣物宝库
        public const string AreaGodFall = "p22"; ///神之陨落
        public const string ShapeDraw = "p23"; ///形态卡池
        public const string ThroneDraw = "p24"; ///契物祭典
        
        /// <summary>
        /// Holds 22 codes, and its order differs from the order of the declarations above:
        /// RaceTower comes eighth, after WishDraw3. Code that indexes All by position has to follow
        /// this order.
        /// </summary>
        public static readonly string[] All = new[] {Ladder, Tower, Normal, RemnantDraw, WishDraw, WishDraw2, WishDraw3, RaceTower, CastlePeak, ZoneDan ,RallyMatch,CastleTrainCamp, CastleTrainCampLow, CastleTrainCampHight,GodRegion,TrialTowerSingle,TrialTowerAll,ZoneCup,HolyVaultDraw,AreaGodFall,ShapeDraw,ThroneDraw};

        /// <summary>
        /// Codes for which IsServerRecord returns true. Every code in s_ZoneServerRecords and in
        /// s_AreaServerRecords is also here, so any zone or area code also tests true as a server
        /// code.
        /// </summary>
        private static readonly HashSet<string> s_ServerRecords = new HashSet<string>
        {
            WishDraw,
            WishDraw2,
            WishDraw3,
            CastleTrainCampLow,
            CastleTrainCampHight,
            RemnantDraw,
            HolyVaultDraw,
            ShapeDraw,
            ThroneDraw,

        };
        
        /// <summary>
        /// A subset of s_ServerRecords. WishDraw2, RemnantDraw and HolyVaultDraw are server records
        /// but not zone records. This set shares no code with s_AreaServerRecords, so no code is
        /// both a zone and an area record.
        /// </summary>
        private static readonly HashSet<string> s_ZoneServerRecords = new HashSet<string>
        {
            WishDraw,
            WishDraw3,
            ShapeDraw,
            ThroneDraw,

        };
        
        /// <summary>
        /// Holds only p14 and p15. The plain CastleTrainCamp code, p13, is in none of the three
        /// sets.
        /// </summary>
        private static readonly HashSet<string> s_AreaServerRecords = new HashSet<string>
        {
            CastleTrainCampLow,
            CastleTrainCampHight,
        };

        /// <summary>
        /// Maps each list-style code to its capacity. Most codes get 20. Tower, Normal, RaceTower,
        /// TrialTowerSingle and TrialTowerAll get 1, ZoneCup gets 12, AreaGodFall 40 and
        /// HolyVaultDraw 50. The keys are the same 22 codes as in All.
        /// </summary>
        private static readonly Dictionary<string, int> s_ListRecords = new Dictionary<string, int>
        {
            {LogRecordType.Ladder, 20},
            {LogRecordType.Tower, 1},
            {LogRecordType.Normal, 1},
            {LogRecordType.RaceTower, 1},
            {LogRecordType.RemnantDraw, 20},
            {LogRecordType.WishDraw, 20},
            {LogRecordType.WishDraw2, 20},
            {LogRecordType.WishDraw3, 20},
            {LogRecordType.CastlePeak, 20},
            {LogRecordType.ZoneDan, 20},
            {LogRecordType.RallyMatch, 20},
            {LogRecordType.CastleTrainCamp, 20},
            {LogRecordType.CastleTrainCampLow, 20},
            {LogRecordType.CastleTrainCampHight, 20},
            {LogRecordType.GodRegion, 20},
            {LogRecordType.TrialTowerSingle, 1},
            {LogRecordType.TrialTowerAll, 1},
            {LogRecordType.ZoneCup, 12},
            {LogRecordType.HolyVaultDraw, 50},
            {LogRecordType.AreaGodFall, 40},
            {LogRecordType.ShapeDraw, 20}, ///形态卡池
            {LogRecordType.ThroneDraw, 20}, ///契物祭典
        };

        /// <summary>
        /// The match is exact and case-sensitive, so "P6" or " p6" is not a server record.
        /// HashSet&lt;string&gt; accepts null as a lookup value, so a null type returns false
        /// instead of throwing.
        /// </summary>
        public static bool IsServerRecord(string type)
        {
            return s_ServerRecords.Contains(type);
        }
        
        /// <summary>
        /// Uses the same exact-match lookup against the zone set. For example, p7 (WishDraw) gives
        /// true and p8 (WishDraw2) gives false, although both are server records.
        /// </summary>
        public static bool IsZoneServerRecord(string type)
        {
            return s_ZoneServerRecords.Contains(type);
        }
        
        /// <summary>
        /// Returns true only for p14 and p15.
        /// </summary>
        public static bool IsAreaServerRecord(string type)
        {
            return s_AreaServerRecords.Contains(type);
        }

        /// <summary>
        /// Unlike the set lookups, Dictionary.ContainsKey throws ArgumentNullException when type is
        /// null, so callers must pass a non-null code.
        /// </summary>
        public static bool IsListRecord(string type)
        {
            return s_ListRecords.ContainsKey(type);
        }

        /// <summary>
        /// Reads the capacity with a single lookup. For example, p21 gives 50, p19 gives 12 and p2
        /// gives 1. A null type throws here, just as in IsListRecord.
        /// </summary>
        public static int GetListCapacity(string type)
        {
            if (s_ListRecords.TryGetValue(type, out var capacity))
            {
                return capacity;
            }

            // An unknown code such as p5 or p20 yields 0 rather than an error, so a result of 0
            // also means the code is not a list record.
            return 0;
        }
    }

    /// <summary>
    /// The state values have gaps (0, 1, 2, 6, 7, 9), so they cannot be used directly as array
    /// indexes or as loop bounds.
    /// </summary>
    public class SecretMapNodeState
    {
        public const int None = 0; //未到达
        public const int Running = 1; //进行中
        public const int Finish = 2; //完成
        public const int Init = 6; //初始
        public const int Light = 7; //点亮(选路)
        public const int Done = 9; //选择过了
    }

    public class UnitSortType 
    {
        public const int Level = 0;

        public const int Quality = 1;

        public const int Power = 2;
    }

    public class UnitUpgradeType
    {
        public const int None = 0;
        public const int Step = 1;
        public const int Quality = 2;
        public const int Resonate = 3;
        /// <summary>
        /// Max is one above the highest real upgrade type (Resonate = 3), so it can serve as an
        /// exclusive upper bound when looping over 0 to 3.
        /// </summary>
        public const int Max = 4;
    }

    /// <summary>
    /// No constant here is 0, so an int that was never assigned matches none of the positions.
    /// </summary>
    public class CatlePosType
    {
        public const int Land = 1;

        public const int Air = 2;

        public const int Middle = 3;
    }

    public class ActivityUnlock
    {
        public const int None = 0;

        public const int System = 1;

        public const int Pass = 2;

        public const int Level = 3;

        public const int Slot = 4;

        public const int HeroQuality = 5;

        public const int Delay = 6;

        public const int Grade = 7;

        public const int Chapter = 8;

        public const int Days = 9;

        public const int FrontGift = 10;

        public const int FrontAndLevelGift = 11;

        public const int Charge = 12;
        
        public const int Vip = 13;

        /// <summary>
        /// Returns whether a condition of the given type and threshold is met. A threshold of zero
        /// or less counts as unlocked. So does any type that has no case in the switch, such as
        /// None, FrontGift, FrontAndLevelGift or any number outside the list. Delay, Grade and Days
        /// compare against arg. The other handled types read from role.
        /// </summary>
        public static bool IsUnlock(Role role, int type, int value, long arg = 0)
        {
            // This check comes before the switch, so a value of 0 or less skips every condition
            // and reaches the final return true. A required level of 0, for example, is met even
            // by a role at level 0.
            if (value > 0)
            {
                switch (type)
                {
                    case Pass:
                        // Pass, Chapter and Level are inclusive checks: a requirement of 10 is met
                        // once the role's number reaches exactly 10.
                        return value <= role.TotalPassLevel;
                    case System:
                        return role.IsUnlock(value);
                    case Chapter:
                        return value <= role.Profile.BattleChapter;
                    case Level:
                        return value <= role.Level;
                    case Slot:
                        return role.IsSlotUnlock(value);
                    case HeroQuality:
                        // Reads the role's record stored under key 1046 and truncates it to int.
                        // That number is then the quality tested against value.
                        return ((int) (role.GetRecord(1046)))
                            .IsQualityGreaterOrEqual(value);
                    case Delay:
                        // The sum of arg and value is compared with the game clock. With arg 1000
                        // and value 300, the condition holds once Now reaches 1300, and it stays
                        // true after that.
                        return arg + value <= DateMgr.Game.Now;
                    case Grade:
                        // Uses the caller's arg, cast to int, as the quality to test. Nothing on
                        // role is read for this case.
                        return ((int) arg).IsQualityGreaterOrEqual(value);
                    case ActivityUnlock.Days:
                        // arg must already be the count to compare. With value 5, an arg of 3
                        // gives false, and an arg of 5 or more gives true.
                        return arg >= value;
                    case Charge:
                        // Charge compares value with role.Charge.TotalCharged, and Vip compares it
                        // with role.Charge.Level. Both checks are inclusive.
                        return role.Charge.TotalCharged >= value;
                    case Vip:
                        return role.Charge.Level >= value;
                }
            }

            // Reached when value is not positive or when type matched no case.
            return true;
        }
    }

    public class ThemeOpenType
    {
        public const int None = 0;
        public const int Server = 1;
        public const int Role = 2;
    }

    public class ThemeResetType
    {
        /// <summary>
        /// Forever is 0, so an int field that was never set reads as Forever.
        /// </summary>
        public const int Forever = 0;
        public const int Daily = 1;
        public const int Weekly = 2;
        public const int Monthly = 3;
    }

    public class PopupType
    {
        /// <summary>
        /// Unknow is the only negative value, so a test such as type &gt; None excludes both Unknow
        /// and None.
        /// </summary>
        public const int Unknow = -1;
        public const int None = 0;
        public const int Main = 1;
        public const int Home = 2; //家园
        public const int Artifact = 3; //圣物
        public const int Shape = 4; //堡垒组装
        public const int UnitLevel = 5; //英雄宿舍-升级
        public const int UnitQuality = 6; //英雄宿舍-升品
        public const int Zodiac = 7; //星座
        public const int Holy = 8; //圣物
        public const int Reward = 9; //天赋奖励
        public const int Artisan = 10; //工匠
        public const int Throne = 11; //契物
        public const int Part = 12; //组件
        public const int Awaken = 13; //觉醒
        public const int GloryJourney = 14; //荣耀征途
        public const int Drone = 15; //无人机
        public const int HeroSpirit = 16; //英魂
    }

    /// <summary>
    /// 装扮类型
    /// </summary>
    public class FigureItemType
    {
        public const int Icon = 1; //头像
        public const int Head = 2; //头像框
        public const int Chat = 3; //聊天框
        public const int Legion = 4; //军团标志
        public const int Dress = 5; //皮肤
        public const int Appellation = 6; //称号
        public const int Time = 7;
        public const int Limit = 8;
    }

    /// <summary>
    /// Each value equals its member's name. Renaming a member leaves the stored key unchanged, but
    /// editing a string changes the key.
    /// </summary>
    public class ItemConfigField
    {
        public const string BlueProp = "BlueProp";
        public const string SSProp = "SSProp";
        public const string SSSProp = "SSSProp";
        public const string DimmingProp = "DimmingProp"; //红色，背景虚化
        public const string TipWindow = "TipWindow"; //通用的
        public const string SecretMapMat = "SecretMapMat";
        public const string SecretMapCp = "SecretMapCp";
        public const string BoxShowStar = "BoxShowStar"; //宝箱界面不显示星数
        public const string BoxShowStarValue = "BoxShowStarValue";
        public const string ShowQualityEff = "ShowQualityEff";
    }

    public class AppellationType
    {
        public const int NotActive = 0; //Order的值，未激活
        public const int Active = 1; //Order的值，激活
    }

    public class KuroshioAdditionType
    {
        public const int Unit = 0;
        public const int Race = 1;
    }

    public class MysticalShopLockType
    {
        public const int None = 0;
        public const int Chapter = 1;
        public const int IsLockAwaken = 2;
        public const int IsLockCharger = 3;
    }

    public class FigureItemTimeLimitType
    {
        public const int None = 0; //永久
        public const int GetTime = 1; //获得后的时间
        public const int Activity = 2; //活动截止时间
    }

    public class TutorialDealType
    {
        public const int ExploreRewards = 1; //探索领取奖励时的特殊指引
        public const int ArkLabShape = 2;//形态组装
        public const int CastleStudy = 3;//王城研究
        public const int HeroSpirit = 4;//英魂
    }

    public class LegionAidType
    {
        public const int None = 0;
        public const int Normal = 1; //普通互助
        public const int Advance = 2; //稀有互助
        public const int Speed = 3; 
    }

    public class DiamondAdventureType
    {
        public const int Start = 0; //入口
        public const int Battle = 1; //战斗
        public const int Roulette = 2; //转盘
        public const int Box = 3; //宝箱
        public const int Boss = 4; //boss
    }

    public class DiamondAdvTaskType
    {
        public const int Clearance = 1;
        public const int Roulette = 2;
        public const int LotteryMachine = 3;
        public const int Guess = 4;
        public const int Level = 5;
    }

    public class DiamondAdvState
    {
        public const int Start = 0;
        public const int End = 1;
    }

    public class ZoneDanRewardType
    {
        public const int Daily = 0;
        public const int Reach = 1;
        public const int RankSetting = 2;
        public const int CrossSetting = 3;
        public const int ServerSetting = 4;
    }

    public class ZoneDanDailyType
    {
        public const int Battle = 0; //每天参加挑战次数
        public const int Win = 1; //每天获胜次数
    }

    public class CastleTrainCampLv
    {
        public const int Top = 1; //盘古
        public const int Senior1 = 2; //高级1
        public const int Senior2 = 3; //高级2
        public const int Lower1 = 4; //低级1
        public const int Lower2 = 5; //低级2
        public const int Lower3 = 6; //低级3
        public const int Lower4 = 7; //低级4
    }

    public class CastleTrainCampSeek
    {
        public const int Seek = 0;
        public const int Rob = 1;
        public const int Revenge = 2;
    }
    
    public class RaceTowerRewardType
    {
        public const int Task = 0;
        public const int Schedule = 1;
    }

    /// <summary>
    /// These flags are sequential numbers from 1 to 11, not bit masks. OR-ing them mixes them up:
    /// MaxPower | ZoneHeroPower is 1 | 2 = 3, which is the same value as HeroPower.
    /// </summary>
    public class DirtyFlag
    {
        public const int MaxPower = 1;
        public const int ZoneHeroPower = 2;
        public const int HeroPower = 3;
        public const int HeroPower1 = 4;
        public const int HeroPower2 = 5;
        public const int HeroPower3 = 6;
        public const int HeroPower4 = 7;
        public const int HeroPower5 = 8;
        public const int HeroPower6 = 9;
        public const int PvpPower = 10; // pvp竞技场战力数值

        public const int MailDeleted = 11; //有邮件被删除

        /// <summary>
        /// Max is 0x3F, which is 63, well above the highest listed flag, 11.
        /// </summary>
        public const int Max = 0x3F;
    }

    public class CastlePeakType
    {
        public const int Region1 = 1; //战神盆地
        public const int Region2 = 2; //狩神遗迹
        public const int Region3 = 3; //魔都废墟
        public const int Region4 = 4; //死亡沼泽
        public const int Region5 = 5; //远古战场
        public const int Region6 = 6; //永恒传送门
        public const int Region7 = 7; //时光迷宫
        /// <summary>
        /// ZoneRegion has the same value as Region7. The two cannot both be case labels in one
        /// switch, since that is a compile error, and a stored 7 does not say which one was meant.
        /// </summary>
        public const int ZoneRegion = 7; //跨服数量
    }

    public class SkillIndex
    {
        public const int Skill1 = 1;
        public const int Skill2 = 2;
        public const int Skill3 = 3;
        public const int Skill4 = 4;
    }

    public class HomeGuardIconType
    {
        public const int HomeGuard = 1;
        public const int Holy = 2;
        public const int Throne = 3;
    }

    public class TrialTowerType
    {
        public const int Single = 0;
        public const int All = 1;
    }

    public class BoxRateType
    {
        public const int No = 0;
        public const int Calculate = 1;
        public const int Rate = 2;
    }

    /// <summary>
    /// Unlike FoodSynthesisLevel, these values start at 0, so they can index a three-element array
    /// directly.
    /// </summary>
    public class GoldPresentIndex
    {
        public const int One = 0;
        public const int Two = 1;
        public const int Three = 2;
    }

    public class FoodSynthesisLevel
    {
        public const int One = 1;
        public const int Two = 2;
        public const int Three = 3;
    }

    public class ZoneCupCompetitionType
    {
        public const int None = 0;
        public const int Score = 1;
        public const int Finals = 2;
    }

    public class ZoneCupIndex
    {
        public const int Hall = 0;
        public const int Guess = 1;
        public const int Competition = 2;
        public const int Course = 3;
    }

    /// <summary>
    /// The numbers do not follow the order that the comments describe. STATUS_BONUSED (claimed) is
    /// 1, while STATUS_FINISH (reached but not claimed) is 4. Compare states with equality, not
    /// with &lt; or &gt;.
    /// </summary>
    public class BonusState
    {
        public const int STATUS_NORMAL = 0;
        public const int STATUS_BONUSED = 1;//领取了
        public const int STATUS_UNFINISH = 2;
        public const int STATUS_LOCKED = 3;//条件未达到
        public const int STATUS_FINISH = 4;//条件达到，未领取
    }

    public class ChallengeState
    {
        public const int CLOSE = 0;
        public const int REST = 1;
        public const int WAITOPEN = 2;
        public const int OPEN = 3;
        public const int SETTLED = 4;
    }

    public class PlayerCompareType
    {
        public const int Hero = 0;
        public const int ArkLab = 1;
        public const int Collections = 2;
        public const int Equip = 3;
        public const int Throne = 4;
        public const int Emblem = 5;
        public const int HolyItem = 6;
        public const int WorldTree = 7;
        public const int Zodiac = 8;
        public const int Drone = 9;
        public const int HeroSpirit = 10;
        /// <summary>
        /// Max equals the number of compare types, 0 through 10. It fits as an array length or an
        /// exclusive loop bound.
        /// </summary>
        public const int Max = 11;
    }

    public class UIBossCommingType
    {
        public const int Boss = 0;
        public const int Zob = 1;
    }

    public class HammerType
    {
        public const int Shape = 0;
        public const int Throne = 1;
        public const int Seal = 2;
        public const int Awaken = 3; // 觉醒
    }

    public class CollectionValueType
    {
        public const int CollectionValue = 0;
        public const int EngineTalent = 1;
    }

    public class BagWeekCardType
    {
        public const int WeekCard = 0;
        public const int LevelLimit = 1;
    }

    /// <summary>
    /// Level is the only limit type and is 0, so an unset int also reads as Level.
    /// </summary>
    public class LimitBoxType
    {
        public const int Level = 0;
    }

    public class BubbleDragonLevel
    {
        public const int One = 1;
        public const int Two = 2;
        public const int Three = 3;
    }

    /// <summary>
    /// The positions run from 1 to 6 and none is 0, so an unset value matches no position.
    /// </summary>
    public class BubbleDragonType 
    {
        public const int LeftFront = 1;
        public const int UpperLeft = 2;
        public const int UpperRight = 3;
        public const int RightRight = 4;
        public const int LowerRight = 5;
        public const int LowerLeft = 6;
    }

    public class GodFallRewardType
    {
        public const int Daily = 0;
        public const int Reach = 1;
        public const int RankSetting = 2;
    }

    public class GodFallDailyType
    {
        public const int Battle = 0; //每天参加挑战次数
        public const int Win = 1; //每天获胜次数
    }

    public class MazeInfoNodeType
    {
        public const int NullPoint = 0;//空
        public const int StartPoint = 1;//起点
        public const int BattlePoint = 2;//战斗
        public const int RewardPoint = 3;//奖励
        public const int HospitalPoint = 4;//医院
        public const int PubPoint = 5;//酒馆
        public const int ShopPoint = 6;//交易所
        public const int BossPoint = 7;//boss
    }

    public class MazeInfoNodeState
    {
        public const int NoActive = 0;//不能前往
        public const int Start = 1;//可以前往
        public const int Buff = 2;//没有进行预言
        public const int FreeBuff = 3;//进行免费预言
        public const int End = 4;//节点结束
    }

    public class MazeInfoRewardType
    {
        public const int Box = 1;//宝箱
        public const int Battle1 = 2;//连战1
        public const int Battle2 = 3;//连战2
        public const int Last = 4;//boss连战
        public const int Boss = 5;//boss战
    }

    public class MazeInfoHospitalType
    {
        public const int Base = 1;//精力+血量
        public const int Hp = 2;//仅血量
        public const int Enemy = 3;//下回合对手+100
    }

    public class UICollectInfoEventType 
    {
        public const int None = 0;
        public const int Unit = 1;
        public const int Trial = 2;
    }

    public class JobTrialBattleType  
    {
        public const int None = 0;
        public const int Type1 = 1;
        public const int Type2 = 2;
        public const int Type3 = 3;
        public const int Type4 = 4;
    }

    public class VoidClashBattleType 
    {
        public const int None = 0;
        public const int Type1 = 1;
        public const int Type2 = 2;
        public const int Type3 = 3;
        public const int Type4 = 4;
        public const int Type5 = 5;
        public const int Type6 = 6;
        public const int Type7 = 7;
        public const int Type8 = 8;
        public const int Type9 = 9;
    }

    public class VoidClashBuyLimit 
    {
        public const int None = 0;
        public const int Rank = 1;
        public const int Score = 2;
    }
}
