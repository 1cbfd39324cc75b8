/*
 * Holds a role's main profile under the data key "profile": currencies, progress levels,
 * cosmetics, buffs and many feature counters, each stored under its own short key through the base
 * Get and Set accessors. Numbered on/off state and per-id numbers go through static BitFlagValue,
 * BitFlagValue32, FragmentValue and FragmentValue32 descriptors shared by every instance. Each
 * wrapper method passes this, so the data itself stays on the profile. Server achievements pair
 * one shared fragment holding a number per type with one flag descriptor per type, created on
 * demand and cached in a static dictionary. Two members given the same key string would address
 * the same stored entry, so keys must stay unique within this class.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class PlayerProfile : IRoleObject
    {
        public override string DataKey { get { return "profile"; } }

        public long Gold { get { return GetLong("gold"); } set { SetLong("gold", value); } }
        public long UnitExp { get { return GetLong("unitexp"); } set { SetLong("unitexp", value); } }
        public long Diamond { get { return GetLong("diamond"); } set { SetLong("diamond", value); } }

        /// <summary>
        /// Several getters pass 1 rather than 0 as GetInt's second argument: BattleLevel,
        /// BattleChapter, TowerLevel, UnitBagLevel, AssignLevel, TowerOldLevel and ArtisanLevel.
        /// </summary>
        public int BattleLevel { get { return GetInt("blevel", 1); } set { SetInt("blevel", value); } }
        public int BattleChapter { get { return GetInt("chapter", 1); } set { SetInt("chapter", value); } }

        public int FightSpeed { get { return GetInt("speed", 0); } set { SetInt("speed", value); } }

        public int TowerLevel { get { return GetInt("tower", 1); } set { SetInt("tower", value); } }

        public int ChatFrame { get { return GetInt("chat", 37001); } set { SetInt("chat", value); } }

        public string Ip { get { return GetString("Ip"); } set { SetString("Ip", value); } }
        public string Address { get { return GetString("address"); } set { SetString("address", value); } }

        /// <summary>
        /// PresetName has no setter here; it is only read from "_pn".
        /// </summary>
        public int PresetName { get { return GetInt("_pn"); } }

        public int UnitBagLevel { get { return GetInt("bag", 1); } set { SetInt("bag", value); } }

        public int LoginDays { get { return GetInt("days", 0); } set { SetInt("days", value); } }

        /// <summary>
        /// From here on the keys are generic p-numbers, so the property name is the only record of
        /// meaning. A new field needs a number not used anywhere else in this class.
        /// </summary>
        public int CollectValue { get { return GetInt("p1", 0); } set { SetInt("p1", value); } }
        public int AssignLevel { get { return GetInt("p2", 1); } set { SetInt("p2", value); } }
        public int AssignFinish { get { return GetInt("p3", 0); } set { SetInt("p3", value); } }
        public int TowerOldLevel { get { return GetInt("p4", 1); } set { SetInt("p4", value); } }
        public int RaceTowerOldLevel { get { return GetInt("p6", 0); } set { SetInt("p6", value); } }
        public int HandBookLevel { get { return GetInt("p8", 0); } set { SetInt("p8", value); } }
        public int LodeBossLevel { get { return GetInt("p9", 0); } set { SetInt("p9", value); } }
        public int LodeBossType { get { return GetInt("p10", 0); } set { SetInt("p10", value); } }
        public int LodeBossTime { get { return GetInt("p11", 0); } set { SetInt("p11", value); } }
        public int RelicDrawItem { get { return GetInt("p12", 0); } set { SetInt("p12", value); } }
        public int RelicDrawProg { get { return GetInt("p13", 0); } set { SetInt("p13", value); } }
        public int RelicDrawAccuRec { get { return GetInt("p14", 0); } set { SetInt("p14", value); } }
        public int EngineLevel { get { return GetInt("p15", 0); } set { SetInt("p15", value); } }
        public int ArtisanLevel { get { return GetInt("p16", 1); } set { SetInt("p16", value); } }
        public List<int> SkillSlots { get { return GetIntList("p17"); } set { Set("p17", value); } }

        public int SoulCount { get { return GetInt("p18", 0); } set { SetInt("p18", value); } }

        public int BlessLevel { get { return GetInt("p21", 0); } set { SetInt("p21", value); } }

        public DData LimitedHead { get { return GetData("p22"); } set { SetData("p22", value); } }

        public int PictureRewardLevel { get { return GetInt("p23", 0); } set { SetInt("p23", value); } }

        public int ChargeBuffPay { get { return GetInt("p24", 0); } set { SetInt("p24", value); } }
        public int ChargeBuffTimes { get { return GetInt("p25", 0); } set { SetInt("p25", value); } }
        public int ChargeBuffTowerTimes { get { return GetInt("p26", 0); } set { SetInt("p26", value); } }

        public List<int> CollectionSkills { get { return GetIntList("p27"); } set { Set("p27", value); } }

        public DData QuickUpLike { get { return GetData("p28"); } set { SetData("p28", value); } }

        public int EmblemValue { get { return GetInt("p29", 0); } set { SetInt("p29", value); } }

        public int UseFreeRollbackTimes { get { return GetInt("p30", 0); } set { SetInt("p30", value); } }

        public string VipJoinType { get { return GetString("p31"); } set { SetString("p31", value); } }

        public bool IsVipJoined { get { return GetBoolean("p32"); } set { SetBoolean("p32", value); } }

        public int LuckValue { get { return GetInt("p33", 0); } set { SetInt("p33", value); } }

        public int OnlineRewardStartTime { get { return GetInt("p34", 0); } set { SetInt("p34", value); } }
        public int OnlineRewardTotalTime { get { return GetInt("p35", 0); } set { SetInt("p35", value); } }

        public int WishShape { get { return GetInt("p36", 0); } set { SetInt("p36", value); } }

        public DData WorldTreeData { get { return GetData("p37"); } set { SetData("p37", value); } }
        public int WorldTreeLevel { get { return GetInt("p38", 0); } set { SetInt("p38", value); } }
        public int WorldTreeArrears { get { return GetInt("p39", 0); } set { SetInt("p39", value); } }

        public int ShapeGuideLv { get { return GetInt("p40", 0); } set { SetInt("p40", value); } }
        public int ShapeGuideTime { get { return GetInt("p41", 0); } set { SetInt("p41", value); } }

        public string ReplacementGuid { get { return GetString("p42"); } set { SetString("p42", value); } }
        public int ReplacementTarget { get { return GetInt("p43", 0); } set { SetInt("p43", value); } }

        /// <summary>
        /// Each descriptor is static and named by a short key, and every call passes this, so one
        /// descriptor serves every profile. The BitFlag types hold numbered true/false flags; the
        /// Fragment types hold an int per id.
        /// </summary>
        public static readonly BitFlagValue32 StatusFlags = new BitFlagValue32("0a");
        public static readonly BitFlagValue TutorialValue = new BitFlagValue("0b");
        public static readonly BitFlagValue UnlockFlagValue = new BitFlagValue("0c");
        public static readonly BitFlagValue32 TacticsValue = new BitFlagValue32("0d");
        public static readonly BitFlagValue HeadIconFlags = new BitFlagValue("0e");
        public static readonly BitFlagValue HeadFrameFlags = new BitFlagValue("0f");
        public static readonly BitFlagValue ChatFrameFlags = new BitFlagValue("0g");
        public static readonly BitFlagValue HeadIconNewFlags = new BitFlagValue("0h");
        public static readonly BitFlagValue HeadFrameNewFlags = new BitFlagValue("0i");
        public static readonly BitFlagValue ChatFrameNewFlags = new BitFlagValue("0j");
        public static readonly BitFlagValue DressNewFlags = new BitFlagValue("0k");
        public static readonly BitFlagValue HaveDress = new BitFlagValue("0l");
        public static readonly BitFlagValue TowerAchieve = new BitFlagValue("0m");
        public static readonly BitFlagValue ChapterRewardFlag = new BitFlagValue("0n");
        public static readonly BitFlagValue EngineCrystalFlag = new BitFlagValue("0o");
        public static readonly BitFlagValue32 ExerciseFlag = new BitFlagValue32("0p");
        public static readonly BitFlagValue32 ExerciseReward = new BitFlagValue32("0q");
        public static readonly BitFlagValue32 RecommendTeamBonus = new BitFlagValue32("0r");
        public static readonly BitFlagValue32 OnlineRewardBonus = new BitFlagValue32("0s");
        public static readonly FragmentValue RecommendHeroBonus = new FragmentValue("0t", 8);
        public static readonly BitFlagValue32 HandBook2Flags = new BitFlagValue32("0u");
        public static readonly FragmentValue TeamValue = new FragmentValue("1a", 8);
        public static readonly FragmentValue DressValue = new FragmentValue("1b", 4);
        public static readonly FragmentValue32 ShapeFetters = new FragmentValue32("1d", 4);
        public static readonly BitFlagValue32 SlotFlagValue = new BitFlagValue32("1f");

        private static readonly BitFlagValue32 s_HeroAtlasFlags = new BitFlagValue32("1g");

        /// <summary>
        /// Holds one int per achievement type, written by SetServerAchieve. The bonus flags for
        /// that type live in the separate descriptors returned by GetAchieveFlag.
        /// </summary>
        private static readonly FragmentValue s_ServerAchieve = new FragmentValue("sa", 16);
        private static readonly FragmentValue32 s_RaceTowerReward = new FragmentValue32("1h", 10);
        public static readonly FragmentValue32 CollectionGroups = new FragmentValue32("1i", 8);
        public static readonly BitFlagValue32 CollectAttrFlagValue = new BitFlagValue32("1j");
        public static readonly FragmentValue32 ThroneFetters = new FragmentValue32("1k", 4);
        private static readonly BitFlagValue32 s_TitleReward = new BitFlagValue32("1l");

        /// <summary>
        /// Cache of per-type achievement flag descriptors, filled on demand by GetAchieveFlag and
        /// shared by every profile.
        /// </summary>
        private static readonly Dictionary<int, BitFlagValue> s_AchieveFlags = new Dictionary<int, BitFlagValue>();

        /// <summary>
        /// These DData forms use keys p45 and p46, apart from the int lists SkillSlots (p17) and
        /// CollectionSkills (p27), so writing one form does not change the other.
        /// </summary>
        public DData SkillSlotsData { get { return GetData("p45"); } set { Set("p45", value); } }
        public DData CollectionSkillsData { get { return GetData("p46"); } set { Set("p46", value); } }

        public int PushNotificationSave { get { return GetInt("pns", 0); } set { SetInt("pns", value); } }
        public int DuelState { get { return GetInt("p47", 0); } set { SetInt("p47", value); } }
        public int DuelCoolTime { get { return GetInt("p48", 0); } set { SetInt("p48", value); } }
        public int LastActive { get { return GetInt("p49", 0); } set { SetInt("p49", value); } }
        public int ChargeBuff2Times { get { return GetInt("p50", 0); } set { SetInt("p50", value); } }

        public int GetShapeFetterLevel(int id) { return ShapeFetters.Get(this, id); }
        public void SetShapeFetterLevel(int id, int level) { ShapeFetters.Set(this, id, level); }

        public int GetCollectionGroupLevel(int id) { return CollectionGroups.Get(this, id); }
        public void SetCollectionGroupLevel(int id, int level) { CollectionGroups.Set(this, id, level); }

        public bool CheckStatus(int no) { return StatusFlags.Check(this, no); }
        public void SetStatus(int no, bool flag = true) { StatusFlags.Set(this, no, flag); }
        /// <summary>
        /// Sets the status bit only when it was clear and reports whether this call did it, so a
        /// caller can gate a one-time action on it. A second call for the same number returns false
        /// and changes nothing.
        /// </summary>
        public bool TrySetStatus(int no) {
            if (StatusFlags.Check(this, no))
                return false;
            StatusFlags.Set(this, no, true);
            return true;
        }

        public int GetThroneFetterLevel(int id) { return ThroneFetters.Get(this, id); }
        public void SetThroneFetterLevel(int id, int level) { ThroneFetters.Set(this, id, level); }

        public PlayerProfile(DDomain domain, DData db) : base(domain, db, true, true) { }

        /// <summary>
        /// Empty override, so creating a profile adds no setup step of its own here.
        /// </summary>
        protected override void OnCreated() { }

        /// <summary>
        /// Returns the flag descriptor for one achievement type. It is built on first use with the
        /// key "a" + type + "_" (type 7 gives "a7_") and cached, so later calls reuse the same
        /// object.
        /// </summary>
        private static BitFlagValue GetAchieveFlag(int type) {
            BitFlagValue flag;
            if (!s_AchieveFlags.TryGetValue(type, out flag)) {
                flag = new BitFlagValue($"a{type}_");
                s_AchieveFlags[type] = flag;
            }
            return flag;
        }

        public void SetServerAchieve(int type, int max) { s_ServerAchieve.Set(this, type, max); }
        public int GetServerAchieve(int type) { return s_ServerAchieve.Get(this, type); }
        /// <summary>
        /// Bonus flags are per type: no is the bonus number inside that type's own descriptor, so
        /// the same no under two types names two separate flags.
        /// </summary>
        public void SetServerAchieveBonus(int type, int no, bool flag = true) { GetAchieveFlag(type).Set(this, no, flag); }
        public bool CheckServerAchieveBonus(int type, int no) { return GetAchieveFlag(type).Check(this, no); }
        /// <summary>
        /// Returns FirstFalse called with max and 1 on this type's flags. IsServerAchieveAllBonus
        /// makes the same call and counts a result above max as every bonus claimed; for example,
        /// max 5 with result 6 gives true.
        /// </summary>
        public int GetServerAchieveFirstUnBonus(int type, int max) { return GetAchieveFlag(type).FirstFalse(this, max, 1); }
        public bool IsServerAchieveAllBonus(int type, int max) { return GetAchieveFlag(type).FirstFalse(this, max, 1) > max; }

        public void SetTutorials(int tutorial, bool isFinish = true) { TutorialValue.Set(this, tutorial, isFinish); }
        public bool GetTutorialFinish(int id)
        {
            // Ids of zero or below are never reported as finished and are not looked up in the
            // flags.
            if (id <= 0) return false;
            return TutorialValue.Check(this, id);
        }

        public bool IsUnlock(int type) { return UnlockFlagValue.Check(this, type); }
        public void SetUnlock(int type, bool flag = true) { UnlockFlagValue.Set(this, type, flag); }
        public void SetAllUnlock(int max) { UnlockFlagValue.SetAll(this, max); }

        public void SetTactics(int tactics, bool isCheck) { TacticsValue.Set(this, tactics, isCheck); }
        public bool GetTactics(int tactics) { return TacticsValue.Check(this, tactics); }

        /// <summary>
        /// These wrappers only ever set online reward and hero atlas bonuses to true; none of them
        /// clears a flag.
        /// </summary>
        public void SetOnlineRewardBonus(int id) { OnlineRewardBonus.Set(this, id, true); }
        public bool IsOnlineRewardBonusRecived(int id) { return OnlineRewardBonus.Check(this, id); }

        public void SetHeroAtlasBonus(int unitId) { s_HeroAtlasFlags.Set(this, unitId, true); }
        public bool IsHeroAtlasBonusRecived(int unitId) { return s_HeroAtlasFlags.Check(this, unitId); }

        public bool IsSlotUnlock(int slot) { return SlotFlagValue.Check(this, slot); }
        public void SetSlotUnlock(int slot, bool flag = true) { SlotFlagValue.Set(this, slot, flag); }

        public bool IsExercise(int id) { return ExerciseFlag.Check(this, id); }
        public void SetExercise(int id, bool flag = true) { ExerciseFlag.Set(this, id, flag); }

        public bool IsExerciseReward(int id) { return ExerciseReward.Check(this, id); }
        public void SetExerciseReward(int id, bool flag = true) { ExerciseReward.Set(this, id, flag); }

        /// <summary>
        /// This one-argument overload reads TowerAchieve, the flags written by
        /// SetTowerAchieveReward. It does not read the per-type server achievement flags used by
        /// the two-argument overload above.
        /// </summary>
        public bool CheckServerAchieveBonus(int id) { return TowerAchieve.Check(this, id); }
        public void SetTowerAchieveReward(int id, bool flag = true) { TowerAchieve.Set(this, id, flag); }

        public int GetDress(int unitId) { return DressValue.Get(this, unitId); }
        public void SetDress(int unitId, int index) { DressValue.Set(this, unitId, index); }

        /// <summary>
        /// HaveDress is keyed by save id and records ownership only; the per-unit index is the
        /// separate DressValue entry read by GetDress.
        /// </summary>
        public void AddDress(int saveId) { HaveDress.Set(this, saveId, true); }
        public bool GetHaveDress(int saveId) { return HaveDress.Check(this, saveId); }

        public bool IsGotChapterReward(int id) { return ChapterRewardFlag.Check(this, id); }
        public void SetGotChapterReward(int id, bool flag = true) { ChapterRewardFlag.Set(this, id, flag); }
        /// <summary>
        /// Returns the FirstFalse result for chapter rewards, or -1 when it exceeds maxId. For
        /// example, maxId 10 with result 4 gives 4, and with result 11 gives -1.
        /// </summary>
        public int FirstUnBonusChapterReward(int maxId)
        {
            int result = ChapterRewardFlag.FirstFalse(this, maxId, 1);
            return maxId >= result ? result : -1;
        }

        public bool IsGotEngineCrystal(int id) { return EngineCrystalFlag.Check(this, id); }
        public void SetGotEngineCrystal(int id, bool flag = true) { EngineCrystalFlag.Set(this, id, flag); }
        public void ResetEngineCrystal(int id) { EngineCrystalFlag.Reset(this, id); }

        public bool CheckTitleTaskBonused(int id) { return s_TitleReward.Check(this, id); }
        public void SetTitleTaskBonused(int id, bool flag = true) { s_TitleReward.Set(this, id, flag); }

        /// <summary>
        /// Both methods shift the type by one before touching the fragment, so type 0 uses slot 1;
        /// callers pass the unshifted type to each.
        /// </summary>
        public int GetRaceTowerRewardLevel(int type){ return s_RaceTowerReward.Get(this, type + 1); }
        public void SetRaceTowerRewardLevel(int type, int level) { s_RaceTowerReward.Set(this, type + 1, level); }
    }
}
