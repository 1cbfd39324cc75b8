/*
 * Holds one battle team's lineup and answers queries about it: which unit instance sits in which
 * slot, how many units of each race, job, quality and attribute are fielded, which guard units
 * share a floor or column, and how much health the defenders have left. RefreshTeam turns the
 * "SlotInfos" list in Data into UnitData objects and passes each through BindUnit, which keeps the
 * slot maps, counters, floor and column lists and the Castle, Army, Leader and CastleTargets
 * references in step. Battle queries then look these units up through BattleField and filter them
 * by death state. Create runs Awake and Initialize to allocate the pooled collections that every
 * other member reads, and OnDisposed returns them to the pool. Static helpers build throwaway
 * teams to measure power and derive randomised robot lineups from saved player data.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Base class for all team variants. Many virtual members return neutral values here (0, -1,
    /// null, false or an empty body), so callers get those values unless a subclass overrides them.
    /// </summary>
    [HideInHierarchy]
    public class TeamData : BattleComponent
    {
        public const int TYPE_COMMON = 0;
        public const int TYPE_DOMAIN = 1;
        public const int TYPE_COMBAT = 2;
        public const int TYPE_HOMEGUARD = 3;
        #region Prop
        /// <summary>
        /// Maps each unit instance id to its slot. RefreshTeam fills it before BindUnit, so GetSlot
        /// can already resolve a new unit, and through it so can GetFloor and GetColumn.
        /// </summary>
        protected Dictionary<long, int> m_IID2Slot;
        /// <summary>
        /// 槽位 - 编辑的时候可能为空
        /// </summary>
        protected Dictionary<int, long> m_Slot2IID;
        // 保证unitId唯一性
        protected Dictionary<int, long> m_ID2Unit;
        /// <summary>
        /// 技能 - 随从
        /// </summary>
        protected Dictionary<int, long> IID2Appoint;
        /// <summary>
        /// For each source slot, the hero indexes that may not receive reinforcements from it.
        /// IsEnableReinforcements reads it, and it may stay null, which allows every positive
        /// index.
        /// </summary>
        protected Dictionary<int, HashSet<int>> Slot2ReinforcementsSet;
        /// <summary>
        /// Instance ids in the order BindUnit added them; GetAllUnit hands out this live list
        /// rather than a copy.
        /// </summary>
        protected List<long> m_UnitIIDs;
        /// <summary>
        /// Race, job, hero-quality and hero-attribute counters, changed by plus or minus one in
        /// BindUnit. Units in reinforcement slots are never counted.
        /// </summary>
        protected Dictionary<int, int> m_RaceDict;
        protected Dictionary<int, int> m_JobDict;
        protected Dictionary<int, int> m_QualityHeroDict;
        protected Dictionary<int, int> m_AttrHeroDict;
        /// <summary>
        /// Floor number to the Ids of guard units on that floor, built by SetFloor. The lists come
        /// from Pools and are released in Reset and OnDisposed.
        /// </summary>
        protected Dictionary<int, List<long>> m_FloorDict;
        protected Dictionary<int, List<long>> m_ColumnDict;
        protected Dictionary<long, UnitData> m_Units;
        /// <summary>
        /// Shape config id. 0 means unset and is turned into 100, which RefreshShape reads as "use
        /// the castle unit's own model".
        /// </summary>
        protected int m_Shape;
        protected int m_TeamNo;
        public AttrGroups Groups;
        public BattleData BattleData;
        /// <summary>
        /// Key in OtherData under which RefreshBehindData keeps its list of ids.
        /// </summary>
        const string BehindKey = "BehindUnits";
        /// <summary>
        /// Sums the Hp stored in UnitData for each castle target found in m_Units. It therefore
        /// reflects lineup data, not live battle health, and an id that resolves to nothing adds 0.
        /// </summary>
        public virtual long MaxHp
        {
            get
            {
                long maxHp = 0;
                int i = 0, count = CastleTargets.Count;
                while (i < count)
                {
                    UnitData unitData = GetUnit(CastleTargets[i]);
                    if (unitData != null)
                        maxHp += unitData.Hp;
                    i++;
                }
                return maxHp;
            }
        }

        /// <summary>
        /// A slot counts as unlocked only when it appears in the "slots" list of the team infos.
        /// When that list is missing, no slot is unlocked.
        /// </summary>
        public virtual bool IsSlotUnlock(int slot)
        {
            List<int> slots = GetSlots();
            return slots != null && slots.Contains(slot);
        }

        /// <summary>
        /// Counts the unlocked slots whose slot config declares a hero unit type, whether or not a
        /// unit currently sits in them.
        /// </summary>
        public virtual int GetHeroSlotCount()
        {
            int Num = 0;
            List<int> slots = GetSlots();
            if (slots != null)
            {
                foreach (int s in slots)
                {
                    // 检查该槽位对应的卡牌类型是否为英雄类型
                    if ((UnitSlotConfigCategory.Instance.Get(s).UnitType).IsHero())
                    {
                        Num++;
                    }
                }
            }
            return Num;
        }

        /// <summary>
        /// 获取替补槽位列表（如果支持的话）
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerable<int> GetBenchList()
        {
            // Null here. Every bench-aware counter below treats null as an empty bench.
            return null;
        }

        /// <summary>
        /// 是否在替补里
        /// </summary>
        /// <param name="unitId"></param>
        /// <returns></returns>
        public virtual bool InBench(int unitId)
        {
            return false;
        }

        /// <summary>
        /// 是否已在队伍里
        /// </summary>
        /// <param name="unitId"></param>
        /// <returns></returns>
        public bool IsInTeam(int unitId, bool bench = true)
        {
            // Fielded units are checked first. The bench is consulted only when bench is true, so
            // IsInTeam(id, false) ignores benched units.
            if (HasUnitId(unitId))
            {
                return true;
            }
            return bench && InBench(unitId);
        }

        /// <summary>
        /// 获取指定种族的数量
        /// </summary>
        /// <param name="race"></param>
        /// <returns></returns>
        public int GetRaceNum(int race, bool bench = false)
        {
            // Starts from the race counter kept by BindUnit. When bench is true, it adds one for
            // each bench entry whose config has that race and skips bench ids without a config.
            // Example: two fielded units of race 3 plus one benched gives 3.
            int count = m_RaceDict.GetValue(race);
            if (bench)
            {
                var benchList = GetBenchList();
                if (benchList != null)
                {
                    foreach (int s in benchList)
                    {
                        UnitConfig config = UnitConfigCategory.Instance.Get(s);
                        if (config != null && (int)config.UnitRace == race)
                        {
                            count++;
                        }
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// 获取种族数量
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, int> CopyRaceNum()
        {
            // Returns a separate dictionary, so callers can change it without touching m_RaceDict.
            Dictionary<int, int> data = new Dictionary<int, int>();
            foreach (var pair in m_RaceDict)
            { 
                data[pair.Key] = pair.Value;
            }
            return data;
        }

        public int GetMaxRaceNum()
        {
            // Only race keys 1 to 6 compete, so counts stored under 0 or above 6 are ignored.
            // Example: {0:5, 2:3, 4:1} returns 3, and an empty dictionary returns 0.
            int num = 0;
            foreach (var pair in m_RaceDict)
            {
                if(pair.Value > num && pair.Key > 0 && pair.Key < 7)
                {
                    num = pair.Value;
                }
            }
            return num;
        }

        /// <summary>
        /// 获取指定职业的数量
        /// </summary>
        /// <param name="unitJob"></param>
        /// <returns></returns>
        public int GetJobNum(UnitJob unitJob, bool bench = false)
        {
            // Same pattern as GetRaceNum, keyed by the integer value of the job enum.
            int j = (int)unitJob;
            int count = m_JobDict.GetValue(j);
            if (bench)
            {
                var benchList = GetBenchList();
                if (benchList != null)
                {
                    foreach (int s in benchList)
                    {
                        UnitConfig config = UnitConfigCategory.Instance.Get(s);
                        if (config != null && (int)config.UnitJob == j)
                        {
                            count++;
                        }
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// 获取职业数量
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, int> CopyJobNum()
        {
            Dictionary<int, int> data = new Dictionary<int, int>();
            foreach (var pair in m_JobDict)
            {
                data[pair.Key] = pair.Value;
            }
            return data;
        }

        /// <summary>
        /// 获取指定品质的英雄数量
        /// </summary>
        /// <param name="quality"></param>
        /// <returns></returns>
        public int GetQualityNum(int quality, bool bench = false)
        {
            // The fielded count comes from m_QualityHeroDict, which only holds heroes. Benched
            // entries, however, match any config with that quality, hero or not.
            int num = m_QualityHeroDict.GetValue(quality);
            if (bench)
            {
                var benchList = GetBenchList();
                if (benchList != null)
                {
                    foreach (int s in benchList)
                    {
                        UnitConfig config = UnitConfigCategory.Instance.Get(s);
                        if (config != null && config.Quality == quality)
                        {
                            num++;
                        }
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// 获取指定属性的英雄数量
        /// </summary>
        /// <param name="attr"></param>
        /// <returns></returns>
        public int GetAttrNum(int attr, bool bench = false)
        {
            // Fielded count covers heroes only, taken from m_AttrHeroDict. Benched entries are
            // matched on the config's UnitAttr.
            int num = m_AttrHeroDict.GetValue(attr);
            if (bench)
            {
                var benchList = GetBenchList();
                if (benchList != null)
                {
                    foreach (int s in benchList)
                    {
                        UnitConfig config = UnitConfigCategory.Instance.Get(s);
                        if (config != null && (int)config.UnitAttr == attr)
                        {
                            num++;
                        }
                    }
                }
            }
            return num;
        }
        #endregion Prop

        #region Shape
        protected void InitShape()
        {
            // With no shape set, it stores 100 and returns without touching CastleModel, leaving
            // the model to BindUnitType. Any other id takes the model from its shape config.
            if (m_Shape == 0)
            {
                m_Shape = 100;
                return;
            }
            ShapesConfig config = ShapesConfigCategory.Instance.Get(m_Shape);
            CastleModel = config.Model;
        }

        public virtual void RefreshShape()
        {
            if (m_Shape == 0)
            {
                m_Shape = 100;
            }
            // Shape 100 takes the model from the Castle unit after asking it to reload its config
            // model, or clears the model when there is no castle. Other shapes read the model from
            // the shape config. Castle and Army then rebuild their models from the new value.
            if (m_Shape == 100)
            {
                if (Castle != null)
                {
                    Castle.RefreshConfigModel();
                    CastleModel = Castle.Model;
                }
                else
                {
                    CastleModel = string.Empty;
                }
            }
            else
            {
                ShapesConfig config = ShapesConfigCategory.Instance.Get(m_Shape);
                CastleModel = config.Model;
            }
            Castle?.RefreshModel();
            Army?.RefreshModel();
        }

        public virtual void GetShapes(List<ShapeEns> list)
        {

        }

        /// <summary>
        /// 获取紫晶宝藏等级（只对玩家队伍有效）
        /// </summary>
        public virtual int GetStartDiskLevel(int id)
        {
            return 0;
        }

        /// <summary>
        /// 获取黄道记忆水晶等级（只对玩家队伍有效）
        /// </summary>
        public virtual int GetZodiacLevel(int id)
        {
            return 0;
        }

        /// <summary>
        /// 玩家蓄能值，只对玩家队伍有效
        /// </summary>
        /// <returns></returns>
        public virtual Fix64 GetChargeValue()
        {
            return Fix64.zero ;
        }

        /// <summary>
        /// 玩家蓄能值，只对玩家队伍有效
        /// </summary>
        /// <returns></returns>
        public virtual Fix64 GetChargeValue2()
        {
            return Fix64.zero;
        }

        /// <summary>
        /// 获取祭神系统核心等级（只对玩家队伍有效）
        /// </summary>
        public virtual int GetHolyItemLevel(int unitId)
        {
            return -1;
        }

        /// <summary>
        /// 获取祭神系统核心信息（只对玩家队伍有效）
        /// </summary>
        /// <param name="unitId"></param>
        /// <returns></returns>
        public virtual (bool, int) GetHolyItemInfo(int unitId)
        {
            return (false, -1);
        }

        /// <summary>
        /// 获取宝藏等级（只对玩家队伍有效）
        /// </summary>
        public virtual int GetHolyCoreLevel(int unitId)
        {
            return -1;
        }
        /// <summary>
        /// 获取宝库技能编号（只对玩家队伍有效）
        /// </summary>
        /// <param name="unitId"></param>
        /// <returns></returns>
        public virtual int GetHolyVaultSkill(int unitId)
        {
            return -1;
        }

        /// <summary>
        /// 获取王座皇冠信息（只对玩家队伍有效）
        /// </summary>
        public virtual ThroneEns GetThroneLevel(long unitId)
        {
            return null;
        }

        /// <summary>
        /// 获取王座宝石信息（只对玩家队伍有效）
        /// </summary>
        public virtual int GetThroneInjectMat(int throneId)
        {
            return 0;
        }

        /// <summary>
        /// 获取王座宝石信息（只对玩家队伍有效）
        /// </summary>
        public virtual ThroneEns GetInjectThrone(int throneId)
        {
            return null;
        }

        /// <summary>
        /// 获取超维引擎信息（只对玩家队伍有效）
        /// </summary>
        public virtual int GetDroneLevel(int id)
        {
            return 0;
        }

        /// <summary>
        /// 获取超维引擎信息（只对玩家队伍有效）
        /// </summary>
        public virtual int GetDroneStarLevel(int id)
        {
            return 0;
        }
        /// <summary>
        /// 获取武将装备共鸣装备信息（只对玩家队伍有效）
        /// </summary>
        public virtual HeroEquipEns GetResonanceEquip(long unitIID, EquipType equipType)
        {
            return null;
        }

        /// <summary>
        /// 刷新单个卡牌的基础属性
        /// </summary>
        /// <param name="unitData"></param>
        public virtual void RefreshBattleUnitBaseAttr(UnitData unitData)
        {

        }
        #endregion Shape

        /// <summary>
        /// 是否拥有和目标完全一样的阵容
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public bool IsSameMembers(TeamData target)
        {
            // Compares the instance-to-slot maps of both teams. target must not be null, because
            // its map is read directly.
            return m_IID2Slot.IsSame(target.m_IID2Slot);
        }

        #region DataType Interface
        //核心区
        public SubUnit SubCastle => Castle?.SubUnit;
        /// <summary>
        /// 当前血量（主城血量不算）
        /// </summary>
        public int GuardHp
        {
            get
            {
                // Adds up the live Hp of castle targets found on the battlefield, leaving out
                // armor units. Unlike GetHp, the leader is not included. Returns 0 once the team
                // or its battlefield has been disposed.
                if (IsDisposed || BattleField.IsDisposed)
                {
                    return 0;
                }
                int hp = 0;
                List<long> list = CastleTargets;
                if (list != null)
                {
                    int i = 0, count = list.Count;
                    while (i < count)
                    {
                        long iid = list[i];
                        SubUnit unit = BattleField.GetUnit(iid, false);
                        if (unit != null && !unit.IsArmor)
                        {
                            hp += unit.Hp;
                        }
                        i++;
                    }
                }
                return hp;
            }
        }
        /// <summary>
        /// 当前血量与总血量
        /// </summary>
        /// <returns></returns>
        public (long hp, long totalHp) GetHp()
        {
            // Current and maximum health of every non-armor castle target plus the leader.
            // Example: targets at 300/500 and 200/500 and a leader at 100/400 give (600, 1400).
            // Returns (0, 0) after disposal.
            long hp = 0;
            long totalHp = 0;
            if (IsDisposed || BattleField.IsDisposed)
            {
                return (hp, totalHp);
            }
            List<long> list = CastleTargets;
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    SubUnit unit = BattleField.GetUnit(list[i], false);
                    if (unit != null && !unit.IsArmor)
                    {
                        hp += unit.Hp;
                        totalHp += unit.MaxHp;
                    }
                }
            }

            if (Leader != null)
            {
                SubUnit leaderUnit = Leader.SubUnit;
                if (leaderUnit != null)
                {
                    hp += leaderUnit.Hp;
                    totalHp += leaderUnit.MaxHp;
                }
            }
            return (hp, totalHp);
        }

        public int FloorHp(int floor)
        {
            // Sums the live Hp of guard units stored for that floor. An unknown floor, or units no
            // longer on the battlefield, add nothing.
            int hp = 0;
            if (m_FloorDict.TryGetValue(floor, out var list))
            {
                int i = 0, count = list.Count;
                while (i < count)
                {
                    long iid = list[i];
                    SubUnit unit = BattleField.GetUnit(iid);
                    if (unit != null)
                    {
                        hp += unit.Hp;
                    }
                    i++;
                }
            }
            return hp;
        }

        public virtual bool IsLose()
        {
            // The team has lost only when no castle target and no leader passes CheckUnitEnable.
            // The scan runs from the end of the list and stops at the first enabled target.
            bool isDie = true;
            List<long> castleTargets = CastleTargets;
            for (int i = castleTargets.Count - 1; i >= 0; i--)
            {
                SubUnit unit = BattleField.GetUnit(castleTargets[i]);
                if (CheckUnitEnable(unit))
                {
                    isDie = false;
                    break;
                }
            }
            if (isDie && Leader != null && CheckUnitEnable(Leader.SubUnit))
            {
                isDie = false;
            }
            return isDie;
        }

        /// <summary>
        /// 检查卡牌是否存活(存活可以延迟判断)
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        private bool CheckUnitEnable(SubUnit unit)
        {
            // Armor units and units without BattleData never count. A dead unit still counts while
            // it is reviving, unless its BattleData carries the "DelayRelive" flag.
            if (unit != null && !unit.IsArmor && unit.BattleData != null)
            {
                //判断卡牌是否没有死亡或...
                //  卡牌没有死亡
                //  延迟复活标记
                if (!unit.IsDie || (unit.InRelive && !unit.BattleData.QueryBoolean("DelayRelive")))
                {
                    return true;
                }
            }
            return false;
        }

        public bool CheckCamp(TeamData teamData, bool isEnemy)
        {
            // A null team never matches. With isEnemy, teamData matches when its camp is the enemy
            // camp of this team. Without it, teamData matches only when it is this very instance.
            if (teamData == null)
            {
                return false;
            }
            if (isEnemy)
            {
                if (BattleHelper.EnemyCamp(BattleCamp) != teamData.BattleCamp)
                {
                    return false;
                }
            }
            else if (teamData != this)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 是否是左边的阵容
        /// </summary>
        public bool IsLeftSide => SideNo / 100 == 1;

        /// <summary>
        /// 是否是右边的阵容
        /// </summary>
        public bool IsRightSide => SideNo / 200 == 1;

        /// <summary>
        /// 阵容编号
        /// </summary>
        public int SideNumber => SideNo % 100;

        /// <summary>
        /// 获取战场的逻辑类
        /// </summary>
        /// <param name="unitId"></param>
        /// <returns></returns>
        public SubUnit GetSubUnitByUnitId(int unitId)
        {
            // Resolves the config id to lineup data first, then fetches the battlefield unit by
            // that data's Id. Returns null when either step finds nothing.
            UnitData unitData = GetUnitByUnitId(unitId);
            return unitData == null ? null : BattleField.GetUnit(unitData.Id);
        }
        /// <summary>
        /// 获取战场的逻辑类
        /// </summary>
        public SubUnit GetSubUnit(long iid)
        {
            UnitData unitData = GetUnit(iid);
            return unitData == null ? null : BattleField.GetUnit(unitData.Id);
        }
        /// <summary>
        /// 判断地堡是否存在
        /// </summary>
        /// <returns></returns>
        public bool ExistBattleBottom()
        {
            return GetBattleBottom() != null;
        }
        /// <summary>
        /// 战斗用的功能方法
        /// </summary>
        /// <returns></returns>
        public SubUnit GetBattleBottom(bool containDead = false)
        {
            // Reads the unit in slot 304. Dead units are returned only when containDead is set,
            // and an empty slot 304 gives null. ExistBattleBottom uses the default, so a dead
            // bottom counts as absent.
            if (BottomIID > 0)
            {
                SubUnit unit = GetSubUnit(BottomIID);
                if (unit != null && (!unit.IsDie || containDead))
                {
                    return unit;
                }
            }
            return null;
        }
        /// <summary>
        /// 战斗用的功能方法
        /// </summary>
        public LongArray GetBattleLeaders(bool isDie = false)
        {
            // Collects the Ids of units in slots 201 and 202, skipping dead ones unless isDie is
            // true. The array is created only when something qualifies, so null means none. Any
            // array returned must be disposed by the caller, as the count helpers do.
            LongArray res = null;
            const int length = 2;
            for (int i = 201; i <= 202; i++)
            {
                if (m_Slot2IID.TryGetValue(i, out long iid))
                {
                    SubUnit unitData = GetSubUnit(iid);
                    if (unitData != null && (isDie || !unitData.IsDie))
                    {
                        res ??= LongArray.Create(length);
                        res.Add(unitData.Id);
                    }
                }
            }
            return res;
        }

        public LongArray GetBattleGuards(int job = 0, bool isDie = false)
        {
            // Same as GetBattleLeaders but over slots 101 to 106. A non-zero job additionally
            // keeps only units whose UnitJob equals it.
            LongArray res = null;
            const int length = 6;
            for (int i = 101; i <= 106; i++)
            {
                if (m_Slot2IID.TryGetValue(i, out long iid))
                {
                    SubUnit unitData = GetSubUnit(iid);
                    if (unitData != null && (isDie || !unitData.IsDie))
                    {
                        if (job == 0)
                        {
                            res ??= LongArray.Create(length);
                            res.Add(unitData.Id);
                        }
                        else
                        {
                            if (unitData.UnitData.UnitJob == (UnitJob)job)
                            {
                                res ??= LongArray.Create(length);
                                res.Add(unitData.Id);
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// 目标是否为存活
        /// </summary>
        public bool ExistBattleCastleTargets()
        {
            // A living bottom unit is enough. Otherwise any living unit in slots 101 to 106
            // counts; leaders are not considered.
            if (ExistBattleBottom())
            {
                return true;
            }
            for (int i = 101; i <= 106; i++)
            {
                if (m_Slot2IID.TryGetValue(i, out long iid))
                {
                    SubUnit unitData = GetSubUnit(iid);
                    if (unitData != null && !unitData.IsDie)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool ExistBattleGuards()
        {
            // Only slots 101 to 106 are checked, and dead units are ignored.
            for (int i = 101; i <= 106; i++)
            {
                if (m_Slot2IID.TryGetValue(i, out long iid))
                {
                    SubUnit unitData = GetSubUnit(iid);
                    if (unitData != null && !unitData.IsDie)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool ExistBattleLeaders()
        {
            for (int i = 201; i <= 202; i++)
            {
                if (m_Slot2IID.TryGetValue(i, out long iid))
                {
                    SubUnit unitData = GetSubUnit(iid);
                    if (unitData != null && !unitData.IsDie)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public int GetBattleGuardsCount(int job = 0, bool isDie = false)
        {
            // Builds the array only to read its size, then disposes it straight away.
            int count = 0;
            LongArray guards = GetBattleGuards(job, isDie);
            if (guards != null)
            {
                count = guards.Count;
                guards.Dispose();
            }
            return count;
        }

        public int GetBattleLeadersCount(bool isDie = false)
        {
            int count = 0;
            LongArray leaders = GetBattleLeaders(isDie);
            if (leaders != null)
            {
                count = leaders.Count;
                leaders.Dispose();
            }
            return count;
        }

        public LongArray GetBattleHeros(bool isDie = false)
        {
            // Unlike the other collectors, this always allocates an array with room for 8. The
            // result is never null and must be disposed even when empty. Guards come before
            // leaders.
            LongArray res = LongArray.Create(6 + 2);
            for (int i = 101; i <= 106; i++)
            {
                if (m_Slot2IID.TryGetValue(i, out long iid))
                {
                    SubUnit unitData = GetSubUnit(iid);
                    if (unitData != null && (isDie || !unitData.IsDie))
                    {
                        res.Add(unitData.Id);
                    }
                }
            }
            for (int i = 201; i <= 202; i++)
            {
                if (m_Slot2IID.TryGetValue(i, out long iid))
                {
                    SubUnit unitData = GetSubUnit(iid);
                    if (unitData != null && (isDie || !unitData.IsDie))
                    {
                        res.Add(unitData.Id);
                    }
                }
            }
            return res;
        }

        public int GetBattleHerosCount(bool isDie = false)
        {
            int count = 0;
            LongArray res = GetBattleHeros(isDie);
            if (res != null)
            {
                count = res.Count;
                res.Dispose();
            }
            return count;
        }

        public LongArray GetBattleCastleTarget(bool isDie = false)
        {
            // The array is sized to all castle targets but created only on the first match.
            // Returns null when the list is missing or no target qualifies.
            if (CastleTargets == null)
                return null;
            LongArray res = null;
            var count = CastleTargets.Count;
            for (int i = 0; i < count; i++)
            {
                SubUnit unitData = BattleField.GetUnit(CastleTargets[i]);
                if (unitData != null && (isDie || !unitData.IsDie))
                {
                    res ??= LongArray.Create(count);
                    res.Add(unitData.Id);
                }
            }
            return res;
        }

        public LongArray GetBattleFloorUnits(int floor, bool isDie = false, LongArray array = null)
        {
            // Appends into array when one is passed, which lets a caller gather several floors
            // into one array. A new array sized to the floor is created only when the floor has
            // members and none was given. An unknown or empty floor returns array unchanged, which
            // may be null.
            if (m_FloorDict.TryGetValue(floor, out var list))
            {
                if (list.Count <= 0)
                {
                    return array;
                }
                array ??= LongArray.Create(list.Count);
                int i = 0, count = list.Count;
                while (i < count)
                {
                    SubUnit unitData = BattleField.GetUnit(list[i]);
                    if (unitData != null && (isDie || !unitData.IsDie))
                    {
                        array.Add(unitData.Id);
                    }
                    i++;
                }
            }
            return array;
        }

        public int GetBattleFloorUnitsNum(int floor, bool isDie = false)
        {
            // Counts exactly what GetBattleFloorUnits would add, without allocating an array.
            int num = 0;
            if (m_FloorDict.TryGetValue(floor, out var list))
            {
                if (list.Count <= 0)
                {
                    return num;
                }
                int i = 0, count = list.Count;
                while (i < count)
                {
                    SubUnit unitData = BattleField.GetUnit(list[i]);
                    if (unitData != null && (isDie || !unitData.IsDie))
                    {
                        num++;
                    }
                    i++;
                }
            }
            return num;
        }

        public LongArray GetBattleColumnUnits(int column, bool isDie = false, LongArray array = null)
        {
            // Column counterpart of GetBattleFloorUnits, with the same rules for the passed-in
            // array and for empty or unknown columns.
            if (m_ColumnDict.TryGetValue(column, out var list))
            {
                if (list.Count <= 0)
                {
                    return array;
                }
                array ??= LongArray.Create(list.Count);
                int i = 0, count = list.Count;
                while (i < count)
                {
                    SubUnit unitData = BattleField.GetUnit(list[i]);
                    if (unitData != null && (isDie || !unitData.IsDie))
                    {
                        array.Add(unitData.Id);
                    }
                    i++;
                }
            }
            return array;
        }

        public int GetBattleColumnUnitsNum(int column, bool isDie = false)
        {
            // Column counterpart of GetBattleFloorUnitsNum.
            int num = 0;
            if (m_ColumnDict.TryGetValue(column, out var list))
            {
                if (list.Count <= 0)
                {
                    return num;
                }
                int i = 0, count = list.Count;
                while (i < count)
                {
                    SubUnit unitData = BattleField.GetUnit(list[i]);
                    if (unitData != null && (isDie || !unitData.IsDie))
                    {
                        num++;
                    }
                    i++;
                }
            }
            return num;
        }

        public LongArray GetBattleRelativeUnit(SubUnit fromUnit, string type, bool isDie = false)
        {
            if (fromUnit == null || fromUnit.UnitData == null)
            {
                return null;
            }
            // Scans only slots 101 to 106, so leaders and castle parts are never returned. The
            // result array is allocated even when nothing matches, and the caller owns it. A null
            // source or source data gives null instead.
            LongArray array = LongArray.Create(6);
            int f = fromUnit.UnitData.Floor;
            int c = fromUnit.UnitData.Column;
            SubUnit oppositeUnit = null;
            bool includeFrom = false;
            // These five types return at most one unit, tracked in oppositeUnit and added after
            // the loop. Every other type adds all of its matches directly.
            if (type == "Front" || type == "Rear" || type == "Opposite" 
                || type == "FrontNear" || type == "RearNear")
            {
                includeFrom = true;
            }
            for (int i = 101; i <= 106; i++)
            {
                if (!m_Slot2IID.TryGetValue(i, out long iid))
                {
                    continue;
                }
                // For the multi-result types, the source is skipped here by instance id. For the
                // single-result types, the reference check below and the check after the loop keep
                // it out.
                if (!includeFrom && fromUnit.Id == iid)
                {
                    continue;
                }
                SubUnit other = GetSubUnit(iid);
                if (other == fromUnit || other == null)
                {
                    continue;
                }
                // Dead neighbours are skipped unless isDie is true.
                if (!isDie && other.IsDie)
                {
                    continue;
                }
                switch (type)
                {
                    case "Around":
                        // Matches units on the same floor at column distance 0 or 1, or in the
                        // same column at floor distance 0 or 1. Example: a source at floor 2,
                        // column 2 matches (2,1), (2,3), (1,2) and (3,2), but not (1,1).
                        if ((f == other.UnitData.Floor && Mathf.Abs(c - other.UnitData.Column) <= 1) || (c == other.UnitData.Column && Mathf.Abs(f - other.UnitData.Floor) <= 1))
                        {
                            array.Add(other.Id);
                        }
                        break;
                    case "Cross":
                        // Matches the whole floor and the whole column of the source.
                        if (f == other.UnitData.Floor || c == other.UnitData.Column)
                        {
                            array.Add(other.Id);
                        }
                        break;
                    case "Neighbor":
                        // Neighbor is the horizontal half of Around, and ColNeighbor below is the
                        // vertical half.
                        if (f == other.UnitData.Floor && Mathf.Abs(c - other.UnitData.Column) <= 1)
                        {
                            array.Add(other.Id);
                        }
                        break;
                    case "ColNeighbor":
                        if (c == other.UnitData.Column && Mathf.Abs(f - other.UnitData.Floor) <= 1)
                        {
                            array.Add(other.Id);
                        }
                        break;
                    case "Floor":
                        if (f == other.UnitData.Floor)
                        {
                            array.Add(other.Id);
                        }
                        break;
                    case "Column":
                        if (c == other.UnitData.Column)
                        {
                            array.Add(other.Id);
                        }
                        break;
                    //同层中取列差最小的一个
                    case "Opposite":
                        // Keeps the same-floor unit with the smallest column distance. The strict
                        // comparison keeps the earlier slot on ties, so of two units at columns
                        // c-1 and c+1, the one in the lower slot wins.
                        if (f == other.UnitData.Floor && (oppositeUnit == null || Mathf.Abs(c - oppositeUnit.UnitData.Column) > Mathf.Abs(c - other.UnitData.Column)))
                        {
                            oppositeUnit = other;
                        }
                        break;
                    case "FrontAll":
                        // FrontAll takes same-floor units with a lower column than the source;
                        // RearAll takes those with a higher column.
                        if (f == other.UnitData.Floor && c > other.UnitData.Column)
                        {
                            array.Add(other.Id);
                        }
                        break;
                    case "RearAll":
                        if (f == other.UnitData.Floor && c < other.UnitData.Column)
                        {
                            array.Add(other.Id);
                        }
                        break;
                    case "Front":
                        // Picks the same-floor unit with the lowest column, whichever side of the
                        // source it is on. Rear below picks the highest.
                        if (f == other.UnitData.Floor && (oppositeUnit == null || oppositeUnit.UnitData.Column > other.UnitData.Column))
                        {
                            oppositeUnit = other;
                        }
                        break;
                    case "Rear":
                        if (f == other.UnitData.Floor && (oppositeUnit == null || oppositeUnit.UnitData.Column < other.UnitData.Column))
                        {
                            oppositeUnit = other;
                        }
                        break;
                    case "FrontNear":
                        // FrontNear needs exactly column c-1, and RearNear exactly column c+1. If
                        // several slots match, the later slot overwrites the earlier one.
                        if (f == other.UnitData.Floor && c == other.UnitData.Column + 1)
                        {
                            oppositeUnit = other;
                        }
                        break;
                    case "RearNear":
                        if (f == other.UnitData.Floor && c == other.UnitData.Column - 1)
                        {
                            oppositeUnit = other;
                        }
                        break;
                    default:
                        break;
                }
            }
            // 只返回一个查找到的单位的处理
            if (includeFrom && oppositeUnit != null && oppositeUnit != fromUnit)
            {
                // Only reached by the single-result types, and the source itself is never added.
                array.Add(oppositeUnit.Id);
            }
            return array;
        }
        
        public void RefreshBehindData(long id, bool isAdd)
        {
            // Ids pile up in a list stored in OtherData. Adding the same id twice stores it twice,
            // and List.Remove takes out one occurrence. With no OtherData, both directions do
            // nothing.
            DData data = OtherData;
            if (data == null)
            {
                return;
            }
            if (isAdd)
            {
                if (!data.ContainsKey(BehindKey))
                {
                    data[BehindKey] = new List<long>();
                }
                data.QueryLongList(BehindKey).Add(id);
            }
            else
            {
                data.QueryLongList(BehindKey)?.Remove(id);
            }
        }

        public List<long> GetBehindUnits()
        {
            // Returns the live stored list, or null when nothing has been stored yet.
            DData data = OtherData;
            if (data == null || !data.ContainsKey(BehindKey))
            {
                return null;
            }
            return data.QueryLongList(BehindKey);
        }
        #endregion DataType Interface

        #region Static Functions
        public static ETHotfix.BattleTeamData CreateTempTeam(DData teamDb)
        {
            // Builds a detached enemy team in BattleMgr.TempBattle with no parent, loads teamDb
            // and runs Refresh before returning it. The caller owns the team and must dispose it,
            // as both power helpers below do. Null input gives null.
            if (teamDb == null)
            {
                return null;
            }
            BattleTeamData test = Create<BattleTeamData>(null, BattleMgr.TempBattle, BattleCamp.Enemy);
            test.SetData(teamDb);
            test.Refresh();
            return test;
        }

        public static long GetTempTeamPower(DData teamDb)
        {
            // Returns 0 for null input. The temporary team is disposed once its TotalPower has
            // been read.
            long totalPower = 0;
            BattleTeamData test = CreateTempTeam(teamDb);
            if (test != null)
            {
                totalPower = test.TotalPower;
                test.Dispose();
            }
            return totalPower;
        }

        public static long GetTempTeamPower2Target(DData teamDb, long targetPower)
        {
            // Scales a saved team towards a target power. The ratio target/current is added to the
            // "TeamPlus" field of teamDb, and a fresh team is built to read the new power.
            // Example: current 1000 and target 1500 add 1.5. teamDb is changed in place, so each
            // call adds the ratio again.
            long totalPower = 0;
            BattleTeamData test = CreateTempTeam(teamDb);
            if (test != null)
            {
                totalPower = test.TotalPower;
                Fix64 percent = (Fix64)((float)targetPower / (float)totalPower);
                if (percent > Fix64.zero)
                {
                    DDataHelper.PlusFix64(teamDb, "TeamPlus", percent);
                    test.Dispose();
                    test = CreateTempTeam(teamDb);
                    totalPower = test.TotalPower;
                }
                test.Dispose();
            }
            return totalPower;
        }

        /// <summary>
        /// 构建异步机器人队伍
        /// </summary>
        /// <param name="randomId"></param>
        /// <param name="demoDb"></param>
        /// <param name="percent"></param>
        /// <returns></returns>
        public static DData CreateRefRobotTeam(long randomId, DData demoDb, Fix64 percent = default)
        {
            // Null demo data gives null. Everything else works on a new DData filled from demoDb
            // by DDataHelper.CopyEx, with the name, icon, frame and title keys removed.
            if (demoDb == null)
            {
                return null;
            }
            RandomX randomX = RandomX.Get(randomId);
            DData res = new DData();
            DDataHelper.CopyEx(res, demoDb);
            res.Remove("Name");
            res.Remove("Icon");
            res.Remove("Frame");
            res.Remove("Title");
            #region 简化玩家的队伍
            DData team = res.QueryData("team");
            // Reinforcement restrictions from the source lineup are dropped from the robot copy.
            team.Remove("ReinforcementsSet");
            //随机外观
            IConfig[] ic = ShapesConfigCategory.Instance.GetAll();
            List<ShapesConfig> shapes = new List<ShapesConfig>();
            // Only shape configs that are not disabled are candidates, and the chosen one is
            // written as "Shape". The same filtered list is reused below for mastery skills.
            for (int i = 0; i < ic.Length; i++)
            {
                ShapesConfig item = ic[i] as ShapesConfig;
                if (item != null && !item.IsDisable())
                {
                    shapes.Add(item);
                }
            }
            int shapeIndex = randomX.Next(shapes.Count);
            ShapesConfig shapeConfig = shapes[shapeIndex];
            team.SetInt("Shape", shapeConfig.Id);
            //判断阵容中是否有冲锋
            UnitCheckType unitCheckType = UnitCheckType.Disable;
            List<DData> infos = team.QueryDataList("SlotInfos");
            // One shuffled pool of replacement guard ids, shared by every guard slot. A picked id
            // is removed from it, so two slots never receive the same replacement.
            List<int> guardIds = UnitConfigCategory.Instance.GetCheckUnitIdList(UnitType.Guard, unitCheckType);
            ListHelper.SortRandom(guardIds, randomX);
            List<int> exRandIndexs = new List<int>();
            HashSet<int> finalUnitIds = new HashSet<int>();
            bool existCharger = false;
            // existCharger records whether any original slot holds a Charger unit. It decides how
            // reinforcement slots are treated in the next loop.
            for (int i = 0; i < infos.Count; i++)
            {
                DData slotDb = infos[i];
                int unitId = slotDb.QueryInt("UnitId", 0);
                UnitConfig unitConfig = UnitConfigCategory.Instance.Get(unitId);
                if (unitConfig != null && unitConfig.UnitType == UnitType.Charger)
                {
                    existCharger = true;
                    break;
                }
            }
            for (int i = 0; i < infos.Count; i++)
            {
                DData slotDb = infos[i];
                int slot = slotDb.QueryInt("Slot", 0);
                int oriUnitId = slotDb.QueryInt("UnitId", 0);
                switch (slot)
                {
                    // Slot 10000 is left as it is. Slots 301, 302 and 304 get a random part of the
                    // matching UIPartOpenType and skip all hero handling.
                    case 10000:
                        continue;
                    case 301:
                        int unitId = GetRandPart(UIPartOpenType.Army, randomX);
                        slotDb.SetInt("UnitId", unitId);
                        continue;
                    case 302:
                        int turretId = GetRandPart(UIPartOpenType.Turret, randomX);
                        slotDb.SetInt("UnitId", turretId);
                        continue;
                    case 304:
                        int castleId = GetRandPart(UIPartOpenType.Armor, randomX);
                        slotDb.SetInt("UnitId", castleId);
                        continue;
                    default:
                        break;
                }
                bool isGuard = slot >= 101 && slot <= 106;
                bool isLeader = slot >= 201 && slot <= 202;
                //特殊槽位
                if (UnitSlotConfigCategory.Instance.IsReinforcements(slot))
                {
                    // In a lineup that has a charger, a reinforcement slot is handled as a leader
                    // about half the time; otherwise it is always handled as a guard.
                    if (existCharger && randomX.Next(2) != 0)
                    {
                        isLeader = true;
                    }
                    else
                    {
                        isGuard = true;
                    }
                }
                if (isLeader)
                {
                    // Leader replacement. The level is jittered first, then shuffled chargers of
                    // the original's quality are scanned from the end of the list. Disabled ids
                    // are removed from the list, ids already placed are skipped, and ids with a
                    // lower draw type than the original are rejected.
                    ExDrawType exType = UnitConfigCategory.Instance.Get(oriUnitId)?.GetUnitExDrawType() ?? ExDrawType.None;
                    int quality = UnitConfigCategory.Instance.GetUnitQuality(oriUnitId);
                    RandUnitLv(oriUnitId, slotDb, randomX);
                    List<int> chargers = UnitConfigCategory.Instance.GetCheckUnitIdList(UnitType.Charger, (Quality)quality, unitCheckType);
                    ListHelper.SortRandom(chargers, randomX);
                    int finalId = 0, standbyId = 0;
                    if (chargers != null && chargers.Count > 0)
                    {
                        for (int k = chargers.Count - 1; k >= 0; k--)
                        {
                            int unitChargerId = chargers[k];
                            if (UnitConfigCategory.Instance.IsUnitDisable(unitChargerId))
                            {
                                chargers.RemoveAt(k);
                                continue;
                            }
                            if (finalUnitIds.Contains(unitChargerId))
                            {
                                continue;
                            }
                            ExDrawType exType2 = UnitConfigCategory.Instance.Get(unitChargerId)?.GetUnitExDrawType() ?? ExDrawType.None;
                            //抽奖类型判断
                            if (exType > exType2)
                            {
                                continue;
                            }
                            // The first acceptable id is kept as standbyId. finalId also needs an
                            // exact quality match, and standbyId is used when none matches. If no
                            // candidate survives, the slot keeps its original unit.
                            if (standbyId == 0)
                            {
                                standbyId = unitChargerId;
                            }
                            //品质判断
                            if (UnitConfigCategory.Instance.GetUnitQuality(unitChargerId) != quality)
                            {
                                continue;
                            }
                            finalId = unitChargerId;
                            break;
                        }
                        if (finalId == 0)
                        {
                            finalId = standbyId;
                        }
                        if (finalId > 0)
                        {
                            finalUnitIds.Add(finalId);
                            slotDb.SetInt("UnitId", finalId);
                            continue;
                        }
                    }
                }
                else if (isGuard)
                {
                    UnitConfig config = UnitConfigCategory.Instance.Get(oriUnitId);
                    // Only a limited-draw unit of Guard type counts as limited. Such a slot keeps
                    // its unit, but the loop below still purges disabled ids from the end of the
                    // pool until it reaches an enabled one.
                    bool isLimitDraw = config?.IsLimitDraw ?? false;
                    if (config != null)
                    {
                        isLimitDraw = config.IsLimitDraw && config.UnitType == UnitType.Guard;
                    }
                    ExDrawType exType = UnitConfigCategory.Instance.Get(oriUnitId)?.GetUnitExDrawType() ?? ExDrawType.None;
                    int quality = UnitConfigCategory.Instance.GetUnitQuality(oriUnitId);
                    RandUnitLv(oriUnitId, slotDb, randomX);
                    for (int k = guardIds.Count - 1; k >= 0; k--)
                    {
                        int guardId = guardIds[k];
                        if (UnitConfigCategory.Instance.IsUnitDisable(guardId))
                        {
                            guardIds.RemoveAt(k);
                            continue;
                        }
                        //限定抽取的卡牌不替换
                        if (isLimitDraw)
                        {
                            break;
                        }
                        // A candidate must not have a lower draw type than the original, and must
                        // share its limited-draw flag and its quality.
                        UnitConfig config2 = UnitConfigCategory.Instance.Get(guardId);
                        ExDrawType exType2 = config2?.GetUnitExDrawType() ?? ExDrawType.None;
                        //抽奖类型判断
                        if (exType > exType2)
                        {
                            continue;
                        }
                        //优先选择同品质的替身单位
                        if (config2?.IsLimitDraw != null && config2.IsLimitDraw != isLimitDraw)
                        {
                            continue;
                        }
                        if (UnitConfigCategory.Instance.GetUnitQuality(guardId) != quality)
                        {
                            continue;
                        }
                        slotDb.SetInt("UnitId", guardId);
                        // The chosen id leaves the shared pool, so no later slot can receive it.
                        guardIds.RemoveAt(k);
                        break;
                    }
                    // Every slot handled as a guard is recorded for the position shuffle below,
                    // whether it was replaced or not.
                    exRandIndexs.Add(i);
                }
            }
            // 需要筛选随机的小兵有次序限定需求，类型随机过阵容
            if (exRandIndexs.Count > 0)
            {
                // randIndexs is a shuffled copy of the recorded indexes. Each step swaps two
                // entries in infos and then swaps their Slot values back. Slot numbers therefore
                // stay with their list positions while the unit id, level and quality move, so
                // units are spread across the same set of slots. Example: swapping the entries for
                // slot 101 and slot 104 leaves slot 101 holding what was in 104.
                List<int> randIndexs = new List<int>(exRandIndexs);
                ListHelper.SortRandom(randIndexs);
                for (int i = 0; i < exRandIndexs.Count; i++)
                {
                    DData originDb = infos[exRandIndexs[i]];
                    DData targetDb = infos[randIndexs[i]];
                    infos[exRandIndexs[i]] = targetDb;
                    infos[randIndexs[i]] = originDb;
                    int tmp = originDb.QueryInt("Slot");
                    originDb.SetInt("Slot", targetDb.QueryInt("Slot"));
                    targetDb.SetInt("Slot", tmp);
                }
            }
            #endregion
            #region 天赋技能
            DData skillDb = res.QueryData("Skills");
            //職業精通
            List<int> skillSlots = res.QueryIntList("SkillSlots");
            if (skillSlots != null && skillSlots.Count > 0)
            {
                // Mastery skill slots are refilled from the filtered shapes list, with indices
                // offset by one so its first entry is never drawn. Each chosen skill is also added
                // to Skills with value 1 when absent.
                int[] ids = randomX.SelectNFromM(shapes.Count - 1, skillSlots.Count);
                for (int i = 0; i < skillSlots.Count; i++)
                {
                    ShapesConfig targetId = shapes[ids[i] + 1];
                    skillSlots[i] = targetId.Skill;
                    string skillId = targetId.Skill.UID();
                    if (!skillDb.ContainsKey(skillId))
                    {
                        skillDb.Add(skillId, 1);
                    }
                }
            }
            skillSlots = res.QueryIntList("CollectionSkills");
            //收集技能
            if (skillSlots != null && skillSlots.Count > 0)
            {
                // Collection skill slots draw from every collection group config, without the
                // offset used for shapes.
                IConfig[] cfg = CollectionGroupConfigCategory.Instance.GetAll();
                int[] ids = randomX.SelectNFromM(cfg.Length, skillSlots.Count);
                for (int i = 0; i < skillSlots.Count; i++)
                {
                    CollectionGroupConfig targetId = cfg[ids[i]] as CollectionGroupConfig;
                    skillSlots[i] = targetId.Skill;
                    string skillId = targetId.Skill.UID();
                    if (!skillDb.ContainsKey(skillId))
                    {
                        skillDb.Add(skillId, 1);
                    }
                }
            }
            #endregion
            // A positive percent is added to "TeamPlus", the same field GetTempTeamPower2Target
            // raises.
            if (percent > Fix64.zero)
            {
                DDataHelper.PlusFix64(res, "TeamPlus", percent);
            }
            #region 引擎随机组合
            DData engine = res.QueryData("Drones");
            int count = engine?.Count ?? 0;
            if (count > 0)
            {
                // Drones are replaced only when the source had some. Their count selects the range
                // for how many are sampled, and each sampled index id becomes the key id+1.
                engine.Clear();
                int all = DroneConfigCategory.Instance.Count;
                // Example with 10 drone configs and 12 owned drones: count >= all, so the sample
                // size is 1 plus a draw between 3 and 10. With fewer owned drones, the draw starts
                // at 0 instead.
                int sampleNum = count >= all ? (1 + randomX.Next(3, all)) : (1 + randomX.Next(0, all));

                int maxLevel = DroneLevelConfigCategory.Instance.GetMaxLevel();
                int maxStarLevel = DroneStarConfigCategory.Instance.GetMaxLevel();
                int[] ids = randomX.SelectNFromM(all, sampleNum);
                foreach (int id in ids)
                {
                    string uniId = (id + 1).ToString();
                    DroneEns drone = DroneEns.Create(null, uniId);
                    // Level is one above a random draw from 0 up to the maximum level, and star
                    // level is drawn the same way.
                    drone.Level = randomX.Next(0, maxLevel) + 1;
                    // Break level follows level in steps of ten. Level 27 gives 2, and level 41 or
                    // higher gives 4.
                    drone.BreakLevel = drone.Level >= 41 ? 4 : drone.Level / 10;
                    drone.StarLevel = randomX.Next(0, maxStarLevel) + 1;
                    engine.Set(uniId, drone.GetDData());
                }
            }
            #endregion
            return res;
        }

        /// <summary>
        /// Jitters a slot's level within what its quality allows. The slot's own "Quality" is
        /// raised to the unit's base quality when lower, and the level cap comes from that quality.
        /// Only levels below the cap change: an offset from RandomX.Next(-12, 13) is added and the
        /// result is clamped to 1..cap. Example: level 50, cap 55 and offset +9 give 59, clamped to
        /// 55; level 5 with offset -10 gives 1.
        /// </summary>
        static void RandUnitLv(int unitId, DData slotInfo, RandomX randomX)
        {
            //限制等级
            int oriQuality = UnitConfigCategory.Instance.GetUnitQuality(unitId);
            int randQuality = slotInfo.QueryInt("Quality");
            //对比设置品质，取高限制
            if (randQuality.IsQualitySmaller(oriQuality))
            {
                randQuality = oriQuality;
            }
            //随机等级
            int levelLimit = UnitQualityConfigCategory.Instance.GetMaxLevelByQuality(unitId, randQuality);
            int originLv = slotInfo.QueryInt("Level");
            if (originLv < levelLimit)
            {
                originLv += randomX.Next(-12, 13);
                if (originLv > levelLimit)
                {
                    originLv = levelLimit;
                }
                if (originLv < 1)
                {
                    originLv = 1;
                }
                slotInfo.SetInt("Level", originLv);
            }
        }

        public static int GetRandPart(UIPartOpenType type, RandomX randomX)
        {
            // Picks one entry at random from the synthesis-cell units listed for that part type.
            List<int> validUnitIds = PartSyntgesisConfigCategory.Instance.GetPartSynthesisCellUnits(type);
            int index = randomX.Next(validUnitIds.Count);
            return validUnitIds[index];
        }
        #endregion

        #region Castle
        public int GuardCount
        {
            get
            {
                // Number of castle targets, minus one when slot 304 is occupied.
                int count = CastleTargets.Count;
                if (BottomIID > 0)
                {
                    count--;
                }
                return count;
            }
        }

        public long BottomIID
        {
            get
            {
                // Instance id in slot 304, or 0 when that slot is empty. TurretIID and ArmyIID
                // below follow the same pattern for slots 302 and 301.
                if (m_Slot2IID.TryGetValue(304, out long iid))
                {
                    return iid;
                }
                return 0;
            }
        }

        public long TurretIID
        {
            get
            {
                if (m_Slot2IID.TryGetValue(302, out long iid))
                {
                    return iid;
                }
                return 0;
            }
        }

        public long ArmyIID
        {
            get
            {
                if (m_Slot2IID.TryGetValue(301, out long iid))
                {
                    return iid;
                }
                return 0;
            }
        }

        ///<summary>
        /// 判断卡牌是否存在
        /// </summary>
        /// <param name="unitId"></param>
        /// <returns></returns>
        public bool HasUnitId(int unitId)
        {
            // Looks up by unit config id, not by instance id.
            return m_ID2Unit.ContainsKey(unitId);
        }

        public IEnumerable<int> GetUnitIds()
        {
            // Live key collection of m_ID2Unit, so it changes as units are bound.
            return m_ID2Unit.Keys;
        }

        public bool HasUnit(long unitIId)
        {
            // Checks instance ids through the slot map, so an instance counts only when
            // RefreshTeam gave it a slot entry.
            return m_IID2Slot.ContainsKey(unitIId);
        }

        public UnitData GetUnit(long iid)
        {
            return m_Units.GetValue(iid);
        }

        public UnitData GetUnitByUnitId(int unitId)
        {
            if (m_ID2Unit.TryGetValue(unitId, out long iid))
            {
                return GetUnit(iid);
            }
            return null;
        }

        public UnitData GetUnitBySlot(int slot)
        {
            if (m_Slot2IID.TryGetValue(slot, out long iid))
            {
                return GetUnit(iid);
            }
            return null;
        }

        public long GetIIDBySlot(int slot)
        {
            if (m_Slot2IID.TryGetValue(slot, out long iid))
            {
                return iid;
            }
            return 0;
        }

        public int GetSlot(UnitData unitData)
        {
            // A null unit gives slot 0, which every caller here treats as "no slot".
            return unitData != null ? GetSlot(unitData.UnitIID) : 0;
        }

        public int GetSlot(long iid)
        {
            // Also returns 0 when m_IID2Slot is already null after disposal.
            if (m_IID2Slot != null && m_IID2Slot.TryGetValue(iid, out int slot))
            {
                return slot;
            }
            return 0;
        }

        public int GetSlotByUnitId(int unitId)
        {
            // Goes from config id to instance id to slot, and returns 0 when either step fails.
            if (m_ID2Unit.TryGetValue(unitId, out long iid) && m_IID2Slot.ContainsKey(iid))
            {
                return m_IID2Slot[iid];
            }
            return 0;
        }

        /// <summary>
        /// 获取最小槽位上的卡牌
        /// </summary>
        /// <returns></returns>
        public UnitData GetFirstForPreview()
        {
            // With no slots, the search stays at int.MaxValue, which has no entry, so the result
            // is null.
            int resultSlot = int.MaxValue;
            foreach (int slot in m_Slot2IID.Keys)
            {
                if (slot < resultSlot)
                {
                    resultSlot = slot;
                }
            }
            return GetUnitBySlot(resultSlot);
        }

        public int GetAvailableSlot(UnitType unitType, Player player)
        {
            // Walks slot configs of the requested type in catalogue order. For Amplifier, Armor,
            // Army and Turret, an occupied slot is returned so the new unit replaces what is
            // there. For other types, occupied slots are skipped. In both cases a free slot the
            // player has unlocked is returned when reached first. Returns 0 when nothing
            // qualifies.
            foreach (UnitSlotConfig unitSlotConfig in UnitSlotConfigCategory.Instance.Values)
            {
                if (unitSlotConfig.UnitType != unitType)
                {
                    continue;
                }
                if (m_Slot2IID.ContainsKey(unitSlotConfig.Id))
                {
                    //神装等多部件情况
                    if (unitType == UnitType.Amplifier)
                    {
                        return unitSlotConfig.Id;
                    }
                    else if (unitType == UnitType.Armor)
                    {
                        return unitSlotConfig.Id;
                    }
                    else if (unitType == UnitType.Army)
                    {
                        return unitSlotConfig.Id;
                    }
                    else if (unitType == UnitType.Turret)
                    {
                        return unitSlotConfig.Id;
                    }
                    continue;
                }
                if (player.IsSlotUnlock(unitSlotConfig.Id))
                {
                    return unitSlotConfig.Id;
                }
            }
            return 0;
        }

        public List<long> GetAllUnit()
        {
            // The live list, not a copy; changing it changes the team's records.
            return m_UnitIIDs;
        }
        public List<UnitData> GetUnitDatas()
        {
            // A new list snapshot of all bound UnitData.
            return m_Units.Values.ToList();
        }
        public List<UnitData> GetUnitHeroList()
        {
            // Slots 101 to 106 come first, then 201 to 202, so the result follows slot order.
            List<UnitData> unitDatas = new List<UnitData>();
            for (int i = 101; i <= 106; i++)
            {
                UnitData unitData = GetUnitBySlot(i);
                if (unitData != null)
                {
                    unitDatas.Add(unitData);
                }
            }
            for (int i = 201; i <= 202; i++)
            {
                UnitData unitData = GetUnitBySlot(i);
                if (unitData != null)
                {
                    unitDatas.Add(unitData);
                }
            }
            return unitDatas;
        }

        public List<UnitData> GetUnitPartList()
        {
            // Fixed order: army (301), turret (302), then bottom (304).
            List<UnitData> unitDatas = new List<UnitData>(3);
            UnitData unitData = GetUnitBySlot(301);
            if (unitData != null)
            {
                unitDatas.Add(unitData);
            }
            unitData = GetUnitBySlot(302);
            if (unitData != null)
            {
                unitDatas.Add(unitData);
            }
            unitData = GetUnitBySlot(304);
            if (unitData != null)
            {
                unitDatas.Add(unitData);
            }
            return unitDatas;
        }

        /// <summary>
        /// 获取当前楼层单位
        /// </summary>
        /// <param name="floor"></param>
        /// <returns></returns>
        public List<long> GetFloorUnits(int floor)
        {
            // Missing floors return the shared GlobalConstant.DefaultList. Because that list is
            // shared, callers must not add to it.
            if (m_FloorDict.TryGetValue(floor, out var res))
            {
                return res;
            }
            return GlobalConstant.DefaultList;
        }

        /// <summary>
        /// 获取当前列的楼层单位
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        public List<long> GetColumnUnits(int column)
        {
            if (m_ColumnDict.TryGetValue(column, out var res))
            {
                return res;
            }
            return GlobalConstant.DefaultList;
        }

        public int GetFloor(UnitData unitData)
        {
            // 0 when the unit has no slot. Otherwise the castle layout for CastleModel maps the
            // slot to a floor, so the result depends on the model in place at that moment.
            int slot = GetSlot(unitData);
            if (slot > 0)
            {
                return CastleHelper.Instance.GetCastleFloor(CastleModel, slot);
            }
            return 0;
        }

        public int GetColumn(UnitData unitData)
        {
            // Column counterpart of GetFloor, with the same dependence on CastleModel.
            int slot = GetSlot(unitData);
            if (slot > 0)
            {
                return CastleHelper.Instance.GetCastleColumn(CastleModel, slot);
            }
            return 0;
        }
        #endregion Castle

        #region Skill
        /// <summary>
        /// 判断技能是否指派过
        /// </summary>
        /// <param name="skillId"></param>
        /// <returns></returns>
        public bool IsHaveSkillAppoint(int skillId)
        {
            return IID2Appoint.ContainsKey(skillId);
        }

        /// <summary>
        /// 获取指定技能的指派卡牌
        /// </summary>
        /// <param name="skillId"></param>
        /// <returns></returns>
        public long GetSkillAppointUnit(int skillId)
        {
            // Returns 0 when no unit is appointed to that skill.
            if (IsHaveSkillAppoint(skillId))
            {
                return IID2Appoint[skillId];
            }
            return 0;
        }
        #endregion Skill

        #region Reinforcements
        /// <summary>
        /// 判断支援位是否解锁
        /// </summary>
        /// <returns></returns>
        public bool IsUnlockReinforcements()
        {
            // Both conditions must hold: the team config allows reinforcements for RealDomainNo,
            // and slot 501 is in the unlocked slot list.
            if (!TeamConfig.EnableReinforcement(RealDomainNo))
            {
                return false;
            }
            return IsSlotUnlock(501);
        }

        public bool ExistReinforcements()
        {
            // Slot 501 is the reinforcement slot checked by the unlock test above.
            int slot = 501;
            return GetUnitBySlot(slot) != null;
        }

        public bool IsEnableReinforcements(int slot, int fromSlot, bool checkSlot = true)
        {
            // A slot with no positive hero index can never be reinforced. With checkSlot set, a
            // slot is refused only if its index is in the set stored for fromSlot. With no set
            // stored, or checkSlot false, it is allowed.
            int heroIndex = UnitSlotConfigCategory.Instance.GetHeroIndex(slot);
            if (heroIndex <= 0)
            {
                return false;
            }
            if (checkSlot && Slot2ReinforcementsSet != null && Slot2ReinforcementsSet.TryGetValue(fromSlot, out var set))
            {
                return !set.Contains(heroIndex);
            }
            return true;
        }
        #endregion Reinforcements

        #region DataType Interface
        public LongArray GetLeaders()
        {
            // Unlike GetBattleLeaders, this reads instance ids straight from the slot map and
            // ignores battle state. Returns null when neither 201 nor 202 is occupied.
            LongArray res = null;
            const int count = 2;
            for (int i = 201; i <= 202; i++)
            {
                if (m_Slot2IID.TryGetValue(i, out long iid))
                {
                    res ??= LongArray.Create(count);
                    res.Add(iid);
                }
            }
            return res;
        }

        public LongArray GetGuards(int job = 0, bool isDebug = true)
        {
            // Without a job filter, every occupied slot from 101 to 106 is returned. With a
            // filter, the UnitData must exist and its job must match.
            LongArray res = null;
            const int count = 6;
            for (int i = 101; i <= 106; i++)
            {
                if (m_Slot2IID.TryGetValue(i, out long iid))
                {
                    if (job == 0)
                    {
                        res ??= LongArray.Create(count, isDebug);
                        res.Add(iid);
                    }
                    else
                    {
                        UnitData unitData = GetUnit(iid);
                        if (unitData != null)
                        {
                            if (unitData.UnitJob == (UnitJob)job)
                            {
                                res ??= LongArray.Create(count, isDebug);
                                res.Add(iid);
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// 获取所有英雄
        /// </summary>
        /// <returns></returns>
        public LongArray GetHeroes()
        {
            // Guards then leaders, in one array. The leaders array is merged and disposed. When
            // there are no guards, the leaders array itself is returned, which may be null.
            LongArray res = GetGuards();
            LongArray res2 = GetLeaders();
            if (res == null)
            {
                res = res2;
            }
            else
            {
                res.AddRange(res2);
                res2?.Dispose();
            }
            return res;
        }
        /// <summary>
        /// 获取所有英雄数量
        /// </summary>
        /// <returns></returns>
        public int GetHeroesCount()
        {
            // Builds the combined array only to read its length, then disposes it.
            int count = 0;
            LongArray res = GetHeroes();
            if (res != null)
            {
                count = res.Length;
                res.Dispose();
            }
            return count;
        }

        public int GetGuardCount()
        {
            int count = 0;
            LongArray res = GetGuards();
            if (res != null)
            {
                count = res.Length;
                res.Dispose();
            }
            return count;
        }

        public int GetLeaderCount()
        {
            int count = 0;
            LongArray res = GetLeaders();
            if (res != null)
            {
                count = res.Length;
                res.Dispose();
            }
            return count;
        }

        /// <summary>
        /// 获取所有英雄指定属性
        /// </summary>
        /// <param name="attr"></param>
        /// <returns></returns>
        public int GetHeroAverageData(UnitAttribute attr, int remainder = 1)
        {
            // Averages one stat over heroes and then divides by remainder as well; 0 is treated as
            // 1. Atn and Int both read Attack. Example: heroes with Hp 100, 200 and 300 give 200
            // with remainder 1, and 100 with remainder 2.
            if (remainder == 0) remainder = 1;
            long res = 0;
            int heroNum = 0;
            if (m_Units != null)
            {
                foreach (UnitData unit in m_Units.Values)
                {
                    if (unit.IsHero)
                    {
                        switch (attr)
                        {
                            case UnitAttribute.Hp:
                                res += unit.Hp;
                                heroNum++;
                                break;
                            case UnitAttribute.Def:
                                res += unit.Def;
                                heroNum++;
                                break;
                            case UnitAttribute.Res:
                                res += unit.Res;
                                heroNum++;
                                break;
                            case UnitAttribute.Atn:
                            case UnitAttribute.Int:
                                res += unit.Attack;
                                heroNum++;
                                break;
                            default:
                                break;
                        }
                    }
                }
                if (res == 0 || heroNum == 0)
                {
                    // A zero sum or no matching hero returns the sum undivided, which avoids
                    // dividing by zero.
                    return res.Long2Int();
                }
                res /= heroNum * remainder;
            }
            return res.Long2Int();
        }

        /// <summary>
        /// 获取玩家装备（只对编辑队伍有效）
        /// </summary>
        public virtual HeroEquipEns GetHeroEquip(long iid, int unitId, EquipType type)
        {
            return null;
        }

        /// <summary>
        /// 是否触发了共鸣
        /// </summary>
        public virtual bool CheckResonance(long iid)
        {
            return false;
        }
        /// <summary>
        /// Type markers that default to none or zero and can be overridden per team kind.
        /// </summary>
        public virtual int DataType => 0;
        public virtual bool IsDomainData => false;
        public virtual BattleType BattleType => BattleType.None;
        /// <summary>
        /// 内容编号
        /// </summary>
        public virtual int DomainNo => 0;

        /// <summary>
        /// 实际内容编号
        /// </summary>
        public virtual int RealDomainNo => 0;
        /// <summary>
        /// 关联阵容id，只可能为0和1
        /// </summary>
        public int LinkTeam => RealOwner?.LinkTeam ?? 0;
        public string Name { get; protected set; }
        public FightCamp FightCamp { get; protected set; }
        public int CampNo { get; protected set; }
        /// <summary>
        /// Encodes side and position. Three-digit values such as 101 or 203 put the side in the
        /// hundreds and the number in the last two digits, read by IsLeftSide, IsRightSide and
        /// SideNumber.
        /// </summary>
        public int SideNo { get; set; }
        public BattleCamp BattleCamp { get; set; }
        public TeamEns Owner { get; protected set; }
        /// <summary>
        /// 原始关联的阵容数据
        /// </summary>
        public TeamEns RealOwner { get; protected set; }
        public DData Data { get; protected set; }
        public DData OtherData { get; protected set; }
        /// <summary>
        /// Castle, Army and Leader are set and cleared by BindUnitType, and reset to null in Reset.
        /// </summary>
        public UnitData Castle { get; protected set; }
        public UnitData Army { get; protected set; }
        public UnitData Leader { get; protected set; }
        public List<TeamData> TeamList { get; protected set; }
        /// <summary>
        /// Exposes the live slot map, not a copy.
        /// </summary>
        public Dictionary<int, long> Slots => m_Slot2IID;
        public Dictionary<int, int> RaceDict => m_RaceDict;
        /// <summary>
        /// Holds the Ids of Guard and Armor units in binding order; BindUnitType adds and removes
        /// them.
        /// </summary>
        public List<long> CastleTargets { get; protected set; }
        public bool IsPlayer { get; protected set; }
        /// <summary>
        /// 是否为主城
        /// </summary>
        public bool IsCastle { get; protected set; }
        public bool IsEnemy => BattleCamp == BattleCamp.Enemy;
        public string CastleModel { get; protected set; }
        public virtual int Shape => m_Shape;
        public int TeamNo => m_TeamNo;
        /// <summary>
        /// Derived from the team number through TeamConfig each time it is read.
        /// </summary>
        public TeamType TeamType => TeamConfig.GetTeamType(m_TeamNo);
        public virtual long TotalPower => 0;
        public virtual void Awake(BattleCamp camp)
        {
            // The camp is set before Initialize, so an overriding Initialize can already read it.
            BattleCamp = camp;
            Initialize();
        }
        protected virtual void Initialize()
        {
            // Creates every collection the queries rely on. Most come from Pools and go back in
            // OnDisposed, while m_FloorDict, m_ColumnDict and OtherData are plain allocations.
            // Groups reports changes through OnGroupChange and is bound to BattleData.
            TeamList = new List<TeamData>() { this };
            OtherData = new DData();
            m_UnitIIDs = Pools.GetList<long>();
            m_IID2Slot = Pools.GetDict<long, int>();
            m_Slot2IID = Pools.GetDict<int, long>();
            m_ID2Unit = Pools.GetDict<int, long>();
            IID2Appoint = Pools.GetDict<int, long>();
            m_RaceDict = Pools.GetDict<int, int>();
            m_JobDict = Pools.GetDict<int, int>();
            m_QualityHeroDict = Pools.GetDict<int, int>();
            m_AttrHeroDict = Pools.GetDict<int, int>();
            m_FloorDict = new Dictionary<int, List<long>>();
            m_ColumnDict = new Dictionary<int, List<long>>();
            CastleTargets = Pools.GetList<long>();
            m_Units = Pools.GetDict<long, UnitData>();
            Groups = AttrGroups.Create(OnGroupChange, true);
            BattleData = BattleData.Create(true);
            BattleData.BindAttribGroup(Groups);
        }
        public Action<string, PropertyValue> OnGroupChgAction;
        protected virtual void OnGroupChange(string attr, PropertyValue value)
        {
            // Forwards attribute group changes to whoever has set OnGroupChgAction; Reset and
            // OnDisposed clear that listener.
            OnGroupChgAction?.Invoke(attr, value);
        }
        protected virtual void Reset(bool clearUnit = true)
        {
            // Empties the lineup so it can be rebuilt on the same pooled containers. The floor and
            // column lists stored under keys 1 to 3 go back to the pool before their dictionaries
            // are cleared.
            OtherData.Clear();
            m_UnitIIDs.Clear();
            m_IID2Slot.Clear();
            m_Slot2IID.Clear();
            m_ID2Unit.Clear();
            IID2Appoint.Clear();
            Slot2ReinforcementsSet?.Clear();
            m_RaceDict.Clear();
            m_JobDict.Clear();
            m_QualityHeroDict.Clear();
            m_AttrHeroDict.Clear();
            CastleTargets.Clear();
            OnGroupChgAction = null;
            for (int i = 1; i <= 3; i++)
            {
                if (m_FloorDict.TryGetValue(i, out var list))
                {
                    Pools.Release(list);
                }
            }
            m_FloorDict.Clear();
            for (int i = 1; i <= 3; i++)
            {
                if (m_ColumnDict.TryGetValue(i, out var list))
                {
                    Pools.Release(list);
                }
            }
            m_ColumnDict.Clear();
            // With clearUnit false, m_Units and its UnitData objects are kept as they are. Castle,
            // Army and Leader are cleared either way, while CastleModel and m_Shape are left
            // untouched.
            if (m_Units != null & clearUnit)
            {
                foreach (KeyValuePair<long, UnitData> pair in m_Units)
                {
                    pair.Value.Dispose();
                }
                m_Units.Clear();
            }
            Castle = null;
            Army = null;
            Leader = null;
        }

        protected override void OnDisposed()
        {
            // Returns each pooled container and nulls its reference. UnitData objects are disposed
            // through ClearAndDispose before their dictionary is released. The team also leaves
            // its FightCamp, and BattleData and Groups are disposed.
            Pools.Release(m_UnitIIDs);
            m_UnitIIDs = null;
            Pools.Release(m_IID2Slot);
            m_IID2Slot = null;
            Pools.Release(m_Slot2IID);
            m_Slot2IID = null;
            Pools.Release(m_ID2Unit);
            m_ID2Unit = null;
            Pools.Release(IID2Appoint);
            IID2Appoint = null;
            Slot2ReinforcementsSet = null;
            Pools.Release(m_RaceDict);
            m_RaceDict = null;
            Pools.Release(m_JobDict);
            m_JobDict = null;
            Pools.Release(m_QualityHeroDict);
            m_QualityHeroDict = null;
            Pools.Release(m_AttrHeroDict);
            m_AttrHeroDict = null;
            for (int i = 1; i <= 3; i++)
            {
                if (m_FloorDict.TryGetValue(i, out var list))
                {
                    Pools.Release(list);
                }
            }
            m_FloorDict = null;
            for (int i = 1; i <= 3; i++)
            {
                if (m_ColumnDict.TryGetValue(i, out var list))
                {
                    Pools.Release(list);
                }
            }
            m_ColumnDict = null;
            Pools.Release(CastleTargets);
            CastleTargets = null;
            if (m_Units != null)
            {
                m_Units.ClearAndDispose();
                Pools.Release<long, UnitData>(m_Units);
                m_Units = null;
            }
            RemoveFightCamp();
            SideNo = 0;
            OtherData = null;
            m_Shape = 0;
            IsPlayer = false;
            IsCastle = false;
            Owner = null;
            Data = null;
            Castle = null;
            Army = null;
            Leader = null;
            TeamList = null;
            BattleData?.Dispose();
            BattleData = null;
            Groups?.Dispose();
            Groups = null;
            OnGroupChgAction = null;
            CastleModel = string.Empty;
        }

        protected void BindUnit(int slot, UnitData unit, bool isAdd = true)
        {
            // Adds or removes one unit in every index. On add, slot 0 is not written to the slot
            // map, but the instance id is still listed.
            if (isAdd)
            {
                if (slot != 0)
                {
                    m_Slot2IID[slot] = unit.UnitIID;
                }
                m_UnitIIDs.Add(unit.UnitIID);
            }
            else
            {
                m_Slot2IID.Remove(slot);
                m_UnitIIDs.Remove(unit.UnitIID);
            }
            // Units in reinforcement slots stop here. They stay out of the counters, floors,
            // columns, CastleTargets and the Castle, Army and Leader references.
            if (unit.IsReinforcementsSlot)
            {
                return;
            }
            // The same code path adds or removes: +1 on add and -1 on removal for every counter.
            int i = isAdd ? 1 : -1;
            m_RaceDict.AddValue((int)unit.Race, i);
            m_JobDict.AddValue((int)unit.UnitJob, i);
            if (unit.IsHero)
            {
                m_QualityHeroDict.AddValue(unit.Quality, i);
                m_AttrHeroDict.AddValue((int)unit.Attr, i);
            }
            // Floor and column placement need the unit's entry in m_IID2Slot already, because
            // GetFloor and GetColumn resolve the slot through it.
            SetFloor(unit, isAdd);
            SetColumn(unit, isAdd);
            BindUnitType(unit, isAdd);
            // A BattleUnitData gets AfterCreate on removal as well as on add.
            if (unit is BattleUnitData bUnit) { bUnit.AfterCreate(); };
        }

        protected void BindUnitType(UnitData unit, bool isAdd = true)
        {
            // Removing an Army, Castle or Charger clears the reference, whichever unit was bound.
            // Guard and Armor units go into or out of CastleTargets.
            switch (unit.RefData.UnitType)
            {
                case UnitType.Army:
                    Army = isAdd ? unit : null;
                    break;
                case UnitType.Castle:
                    Castle = isAdd ? unit : null;
                    if (isAdd)
                    {
                        IsCastle = unit.IsBattleCastle;
                    }
                    else
                    {
                        IsCastle = false;
                    }
                    // CastleModel is taken from the castle only while it is still empty, so a
                    // model already set by InitShape or RefreshShape is kept.
                    if (string.IsNullOrEmpty(CastleModel))
                    {
                        CastleModel = Castle?.Model ?? string.Empty;
                    }
                    break;
                case UnitType.Guard:
                case UnitType.Armor:
                    if (isAdd)
                    {
                        CastleTargets.Add(unit.Id);
                    }
                    else
                    {
                        CastleTargets.Remove(unit.Id);
                    }
                    break;
                case UnitType.Charger:
                    Leader = isAdd ? unit : null;
                    break;
            }
        }

        protected void SetFloor(UnitData unit, bool isAdd = true)
        {
            // Only guard units are placed on floors. A list for the floor is created if missing,
            // even on removal.
            if (unit.IsGuard)
            {
                int floor = GetFloor(unit);
                if (!m_FloorDict.TryGetValue(floor, out var members))
                {
                    members = Pools.GetList<long>();
                    m_FloorDict[floor] = members;
                }
                if (isAdd)
                {
                    members.Add(unit.Id);
                }
                else
                {
                    members.Remove(unit.Id);
                }
            }
        }

        protected void SetColumn(UnitData unit, bool isAdd = true)
        {
            // Mirrors SetFloor for columns, again for guard units only.
            if (unit.IsGuard)
            {
                int column = GetColumn(unit);
                if (!m_ColumnDict.TryGetValue(column, out var members))
                {
                    members = Pools.GetList<long>();
                    m_ColumnDict[column] = members;
                }
                if (isAdd)
                {
                    members.Add(unit.Id);
                }
                else
                {
                    members.Remove(unit.Id);
                }
            }
        }

        public void SetOwner(TeamEns entity)
        {
            // RealOwner keeps the entity passed in. When that entity links to another team, Owner
            // becomes the linked team from the same TeamContainer, if one is found. LinkTeam reads
            // RealOwner, so it keeps reporting the original link.
            RealOwner = Owner = entity;
            if (entity != null && entity.LinkTeam > 0)
            {
                TeamEns newEntity = (entity.Container as TeamContainer)?.Get(entity.LinkTeam);
                if (newEntity != null)
                {
                    Owner = newEntity;
                }
            }
        }

        public void SetData(DData data)
        {
            // Only stores the reference. Nothing is read from it until Refresh or RefreshTeam
            // runs.
            Data = data;
        }

        public virtual void Refresh()
        {

        }

        public void SetFightCamp(FightCamp fightCamp, int no)
        {
            // Changing camp detaches the team from the old camp first. Setting the same camp only
            // updates CampNo. Passing null leaves the team without a camp but with CampNo set to
            // no.
            if (FightCamp != fightCamp)
            {
                RemoveFightCamp();
                FightCamp = fightCamp;
                FightCamp?.AddTeam(this);
            }
            CampNo = no;
        }

        public void RemoveFightCamp()
        {
            // Does nothing when no camp is set; otherwise it detaches the team and resets CampNo
            // to 0.
            if (FightCamp == null)
            {
                return;
            }
            FightCamp.RemoveTeam(this);
            FightCamp = null;
            CampNo = 0;
        }

        protected virtual void RefreshTeam()
        {
            // Reads team/SlotInfos from Data and sorts that list in place before creating units,
            // so the stored order changes too.
            List<DData> slotDbs = Data.QueryData("team").QueryDataList("SlotInfos");
            if (slotDbs != null)
            {
                slotDbs.SortQ(slotDb =>
                {
                    // The slot number fills the low bits, and the Army and Castle flags sit at
                    // bits 21 and 22. Unit type therefore outranks slot: plain entries order by
                    // slot among themselves, and Army and Castle entries form separate groups.
                    ulong sortSlot = 0;
                    int slot = slotDb.QueryInt("Slot");
                    sortSlot.SetSortValueBits(0, 20, slot);
                    int unitId = slotDb.QueryInt("UnitId");
                    var config = UnitConfigCategory.Instance.Get(unitId);
                    if (config != null)
                    {
                        //卡牌类型权重1：部队
                        sortSlot.SetSortValueBits(21, config.UnitType == UnitType.Army);
                        //卡牌类型权重2：主城
                        sortSlot.SetSortValueBits(22, config.UnitType == UnitType.Castle);
                    }
                    return sortSlot;
                });
                //优先排序特殊部件
                for (int i = 0, count = slotDbs.Count; i < count; i++)
                {
                    DData slotDb = slotDbs[i];
                    int slot = slotDb.QueryInt("Slot");
                    int unitId = slotDb.QueryInt("UnitId");
                    long iid = slotDb.QueryLong("IID");
                    long tempIID = iid;

                    // Reinforcement slots in any typed battle keep a copy of their stored data;
                    // see below.
                    bool isExerciseConfig = BattleType > BattleType.None 
                        && UnitSlotConfigCategory.Instance.IsReinforcements(slot);
                    // A missing instance id is generated by the battlefield and written back into
                    // the slot data.
                    if (iid <= 0)
                    {
                        iid = BattleField.IDGenerater.Get();
                        slotDb.SetLong("IID", iid);
                    }
                    // These maps are filled before BindUnit, because floor and column placement
                    // look up the slot through the instance id. For a repeated unit id, the later
                    // entry wins in m_ID2Unit.
                    m_IID2Slot[iid] = slot;
                    m_ID2Unit[unitId] = iid;
                    BattleUnitData unit = UnitData.Create<BattleUnitData>(this, this, slotDb);
                    m_Units[iid] = unit;
                    BindUnit(slot, unit);
                    // For reinforcement slots in typed battles, the stored IID is put back to its
                    // value before generation. A copy of the slot data is then saved as
                    // "OriginData" on the unit's BattleData.
                    if (isExerciseConfig)
                    {
                        slotDb.SetLong("IID", tempIID);
                        DData originDb = new DData();
                        originDb.Copy(slotDb);
                        unit.BattleData?.SetOther("OriginData", originDb);
                    }
                }
            }
        }

        public virtual List<int> GetSlots()
        {
            // Null when the team infos carry no "slots" list, which IsSlotUnlock treats as nothing
            // unlocked.
            return GetTeamInfos()?.QueryIntList("slots");
        }
        public virtual ShapeEns GetCurShapeEns()
        {
            return null;
        }
        public object Get(string key)
        {
            // Raw lookup in Data by key, with no type conversion.
            return Data.Query(key);
        }
        #endregion DataType Interface

        /// <summary>
        /// 加载种族羁绊
        /// </summary>
        public void RefreshRaceBonus()
        {
            // Home guard battles get no race bonus.
            if (BattleType == BattleType.HomeGuard)
            {
                return;
            }
            // Values from all matching bonus configs are summed per attribute name and divided by
            // 100. A Value1 of 15 becomes 0.15, and two configs granting 15 and 10 to the same
            // attribute give 0.25. The totals go into attribute group 23 of BattleData, and when
            // nothing applies that group is left untouched.
            Dictionary<string, Fix64> attrs = Pools.GetDict<string, Fix64>();
            List<UnitRaceBonusConfig> configs = UnitRaceBonusConfigCategory.Instance.GetSuitableId(this);
            for (int i = 0, count = configs.Count; i < count; i++)
            {
                UnitRaceBonusConfig bonusConfig = configs[i];
                if (bonusConfig == null)
                    return;
                if (!string.IsNullOrEmpty(bonusConfig.AttrType1))
                {
                    attrs.AddValue(bonusConfig.AttrType1, bonusConfig.Value1 / Fix64.hundred);
                }
                if (!string.IsNullOrEmpty(bonusConfig.AttrType2))
                {
                    attrs.AddValue(bonusConfig.AttrType2, bonusConfig.Value2 / Fix64.hundred);
                }
            }
            if (attrs.Count > 0)
            {
                BattleData.Groups.Refresh(23L, group =>
                {
                    foreach (KeyValuePair<string, Fix64> pair in attrs)
                    {
                        group.SetAttr(pair.Key, pair.Value);
                    }
                });
            }
            Pools.Release(attrs);
        }

        public virtual long GetPower()
        {
            // Army, armor and turret units are valued from the power table by unit id and quality.
            // Every other unit contributes its own PowerValue.
            long powerValue = 0;
            foreach (UnitData unit in m_Units.Values)
            {
                long num = 0L;
                if (unit.IsArmy || unit.IsArmor || unit.IsTurret)
                {
                    num = UnitPowerConfigCategory.Instance.GetPower(unit.UnitId, unit.Quality);
                }
                else
                {
                    num = unit.PowerValue;
                }
                powerValue += num;
            }
            return powerValue;
        }

        /// <summary>
        /// 是否由玩家设置阵容
        /// </summary>
        /// <returns></returns>
        public bool IsExerciseTeam()
        {
            // Decided by Name alone, matching the Pve or Pvp names of ExerciseType.
            return Name == ExerciseType.Pve.ToString() || Name == ExerciseType.Pvp.ToString();
        }

        /// <summary>
        /// 是否是机器人(玩家数据)
        /// </summary>
        public bool IsRobot => Data?.QueryBoolean("IsRobot") ?? false;
        public long ActorId => Data?.QueryLong("ActorId") ?? 0;

        public DData GetTeamInfos()
        {
            return Data.QueryData("team");
        }

        public string GetPlayerName()
        {
            return Data?.QueryString("Name");
        }

        private bool IsConfigTeam()
        {
            // Never true for player teams; otherwise true only for the listed battle types.
            if (IsPlayer)
            {
                return false;
            }
            return BattleType == BattleType.Tower || BattleType == BattleType.RaceTower || BattleType == BattleType.Trial || BattleType == BattleType.ExercisePvp || BattleType == BattleType.GloryJourney;
        }

        public int GetPlayerIcon()
        {
            //配置数据
            if (IsConfigTeam())
            {
                // Config teams use the model of their strongest hero. Otherwise the stored "Icon"
                // is used, with 0 treated as missing and replaced for robots by a value derived
                // from ActorId.
                return GetPlayerIconEx();
            }
            long actorId = ActorId;
            int res = Data?.QueryInt("Icon") ?? 0;
            if (res == 0 && IsRobot)
            {
                res = BattleHelper.GetRobotIcon(actorId);
            }
            return res;
        }

        public int GetPlayerIconEx()
        {
            // Picks the model of the highest-level hero, keeping the first one on ties. With no
            // heroes, the fixed default model id is returned.
            int modelId = 12002;
            LongArray blist = GetHeroes();
            if (blist != null)
            {
                int unitlevel = 0;
                for (int i = 0; i < blist.Length; i++)
                {
                    var skillUnit = GetUnit(blist[i]);
                    if (unitlevel < skillUnit.Level)
                    {
                        unitlevel = skillUnit.Level;
                        modelId = skillUnit.ModelId;
                    }
                }
                blist.Dispose();
            }
            return modelId;
        }

        public int GetPlayerFrame()
        {
            // Config teams get 0. For robots, a frame is generated only when the "Frame" key is
            // absent, so a stored 0 is kept, unlike with the icon.
            if (IsConfigTeam())
            {
                return 0;
            }
            long actorId = ActorId;
            int res = Data?.QueryInt("Frame") ?? 0;
            if (Data != null && !Data.ContainsKey("Frame") && IsRobot)
            {
                res = BattleHelper.GetRobotFrame(actorId);
            }
            return res;
        }

        /// <summary>
        /// Calls to this method are compiled in only when GAMEDEBUG is defined, and the body is
        /// empty.
        /// </summary>
        [System.Diagnostics.Conditional("GAMEDEBUG")]
        protected void RefreshAttrLog(string tag, bool isStart, int unitId, bool isEnemy = false)
        {
        }

        /// <summary>
        /// Creates the component and runs Awake, which allocates the pooled collections that every
        /// other member expects. The team starts as BattleCamp.Player unless another camp is given.
        /// </summary>
        public static K Create<K>(ETModel.Component parent, BaseBattleField battleField, BattleCamp camp = BattleCamp.Player) where K : TeamData, new()
        {
            K team = BattleComponent.Create<K>(battleField, parent);
            team.Awake(camp);
            return team;
        }
    }
}
