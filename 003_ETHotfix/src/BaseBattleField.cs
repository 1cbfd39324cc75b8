/*
 * Runs one battle: it owns the teams of each camp, their castles and unit caches, the battlefield
 * bounds, the time scale and the battle's state machine. A field is built by Create, which sets
 * IsLogic before OnAwake so that OnAwake can attach its child components and subscribe to the
 * frame timer. From there the flow goes EnterBattle, then DoReadyBattleTask, then frame updates,
 * then OverBattle or CloseBattle, then FinishBattle. Teams are held at the same time in
 * BattleTeams, BattleTeamDict, the per-camp FightCamp objects and the side map. CreateTeam,
 * RemoveTeam and ClearAllTeam therefore update all of them together, and AfterTeamReady re-sorts
 * teams and re-assigns their sides.
 */
using ETModel;
using NPBehave;
using Action = System.Action;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
    public class BaseBattleField : BattleComponent
    {
        public BattleInfo BattleInfo;
        public FightComponent FightComponent;
        public BattleUnitComponent BattleUnit;
        public BattleFrameTimerComponent FrameTimer;
        public BattleTweenComponent TweenComponent;
        public BattleCoolDownComponent BattleCoolDown;
        public DamageCountComponent DamageCount;
        public BattleMultipleTaskComponent MultiTask;
        public BattleCancellationTokenSource LoadToken;
        public IDGeneraterComponent IDGenerater;
        public MsgManager MsgManager;
        public SkillRelease SkillRelease;
        public Clock Clock;

        /// <summary>
        /// The battle's seeded random, the one BattleInfo keeps for the fight.
        /// </summary>
        public RandomX FrameRandom => BattleInfo.FightRandom;

        /// <summary>
        /// Time counters for the battle. BattleTime is the time limit that OnUpdateTime checks
        /// against FrameTimer.FixedTime, and 0 means no limit is running. CostTime is set by
        /// OverBattle as Now minus BeginTime.
        /// </summary>
        public int CreateTime, BeginTime, CostTime, BattleTime;

        /// <summary>
        /// Holds one FightCamp per camp, created on demand by GetFightCamp. BattleCamps keeps the
        /// same keys in the order they were first requested, so loops over camps follow that order.
        /// </summary>
        public Dictionary<BattleCamp, FightCamp> BattleCampDict;
        public List<BattleCamp> BattleCamps;

        /// <summary>
        /// Maps team InstanceId to team. It is updated together with BattleTeams, which holds the
        /// same ids in sorted order.
        /// </summary>
        public Dictionary<long, TeamData> BattleTeamDict;
        /// <summary>
        /// Maps a side number to a team InstanceId. Player teams get 101, 102, … and enemy teams
        /// get 201, 202, … in SideAllTeam, and GetLeftTeam and GetRightTeam read these keys back.
        /// </summary>
        public Dictionary<int, long> BattleTeamSideDict;
        public List<DData> WaveTeamDbDict;
        public List<long> BattleTeams;
        /// <summary>
        /// Team ids in the order used for shape-skill checks. RefreshShapeSkill builds it once from
        /// BattleTeams, and ClearAllTeam resets it to null so that it is rebuilt.
        /// </summary>
        public List<long> ShapeTeamList;
        /// <summary>
        /// The campNo 1 team of each camp, assigned in CreateTeam. Many helpers read these directly
        /// and assume they are non-null.
        /// </summary>
        public BattleTeamData PlayerTeam;
        public BattleTeamData EnemyTeam;

        public long DamageUnit;
        public SubUnit Boss;

        /// <summary>
        /// Unit ids queued by AddPreloadUnit. The set is created lazily and is never filled on a
        /// logic-only field.
        /// </summary>
        protected HashSet<int> m_PreloadUnitIdSet;

        /// <summary>
        /// The runtime trees refreshed every battle frame in OnBattleUpdate. ClearRuntimeTrees
        /// disposes them, and OnDisposed also disposes each pooled tree in RuntimeTreePools.
        /// </summary>
        public ArrayX<ETRuntimeTree> RuntimeTrees;
        public Dictionary<string, ArrayX<ETRuntimeTree>> RuntimeTreePools;
        public BattleType TempBattleType;

        /// <summary>
        /// Returns the camp's FightCamp, creating and registering it on first use. Because of this,
        /// every getter that goes through here can add an empty camp as a side effect.
        /// </summary>
        public FightCamp GetFightCamp(BattleCamp camp)
        {
            if (!BattleCampDict.ContainsKey(camp))
            {
                FightCamp item = FightCamp.Create(this, this, camp);
                BattleCampDict[camp] = item;
                BattleCamps.Add(camp);
            }
            return BattleCampDict[camp];
        }

        public List<TeamData> GetCampTeams(BattleCamp camp)
        {
            return GetFightCamp(camp).GetTeamList();
        }

        /// <summary>
        /// When the unit belongs to the requested camp, its own team's TeamList is returned.
        /// Otherwise, including when unit is null, the result falls back to every team in that
        /// camp.
        /// </summary>
        public List<TeamData> GetCampTeamsByUnit(BattleCamp camp, SubUnit unit)
        {
            if (unit == null || unit.BattleCamp != camp)
                return GetCampTeams(camp);
            return unit.TeamData.TeamList;
        }
        /// <summary>
        /// Unlike the BattleCamp overload this one needs a non-null unit. It reads EnemyCamp for
        /// enemies and the unit's own TeamList for allies.
        /// </summary>
        public List<TeamData> GetCampTeamsByUnit(bool isEnemy, SubUnit unit)
        {
            if (isEnemy)
                return GetCampTeams(unit.EnemyCamp);
            return unit.TeamData.TeamList;
        }
        public int GetCampTeamCount(BattleCamp camp)
        {
            return GetFightCamp(camp).TeamCount;
        }

        
        /// <summary>
        /// The camp counts as over when no team has a living castle unit. Teams without a castle
        /// unit are ignored, so an empty camp, or one whose teams have no castles, returns true.
        /// </summary>
        public bool CheckCampOver(BattleCamp camp)
        {
            var result = true;
            var campTeams = GetCampTeams(camp);
            for (int i = 0; i < campTeams.Count; i++)
            {
                var teamData = campTeams[i];
                if (teamData?.Castle?.SubUnit != null && !teamData.Castle.SubUnit.IsDie)
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

       
        /// <summary>
        /// Sorts the teams inside each known camp. Camps that were never requested through
        /// GetFightCamp are not touched.
        /// </summary>
        protected void SortCampTeam()
        {
            if (BattleCamps == null) return;

            for (int i = 0; i < BattleCamps.Count; i++)
            {
                BattleCamp camp = BattleCamps[i];
                if (BattleCampDict.TryGetValue(camp, out var value))
                    value.SortTeam();
            }
        }

      
        protected void ClearCampTeam()
        {
            if (BattleCamps == null) return;

            for (int i = 0; i < BattleCamps.Count; i++)
            {
                BattleCamp camp = BattleCamps[i];
                if (BattleCampDict.TryGetValue(camp, out var value))
                    value.ClearTeams();
            }
        }

        /// <summary>
        /// True when no non-null team of the camp reports IsLose. An empty camp returns true.
        /// </summary>
        public bool IsCampLose(BattleCamp battleCamp)
        {
            var result = true;
            var campTeams = GetCampTeams(battleCamp);
            for (int i = 0; i < campTeams.Count; i++)
            {
                TeamData teamData = campTeams[i];
                if (teamData != null && !teamData.IsLose())
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// For the enemy camp's first wave this returns a fresh team node with only TeamType set to
        /// Level. Every other case reads the stored wave node from the FightCamp and returns its
        /// "team" child, or null.
        /// </summary>
        public virtual DData GetTeamDb(BattleCamp battleCamp, int wave = 1)
        {
            if (wave == 1 && battleCamp == BattleCamp.Enemy)
            {
                return new DData("team", new DData("TeamType", TeamType.Level));
            }
            var result = GetFightCamp(battleCamp).GetTeamDb(wave)?.QueryData("team");
            if (result == null) result = null;
            return result;
        }

        /// <summary>
        /// Returns the whole wave node rather than its "team" child. On wave 1 it wraps either a
        /// Level-type enemy team or the current player team's data under "team". Later waves come
        /// from the FightCamp's stored list.
        /// </summary>
        public virtual DData GetFullTeamDb(BattleCamp battleCamp, int wave = 1)
        {
            if (wave == 1)
            {
                DData teamDb;
                if (battleCamp == BattleCamp.Enemy)
                {
                    teamDb = new DData("team", new DData("TeamType", TeamType.Level));
                    return new DData("team", teamDb);
                }
                var data = BattleField.PlayerTeam?.Data;
                if (data == null) return null;
                return new DData("team", data);
            }

            return GetFightCamp(battleCamp).GetTeamDb(wave);
        }

        public virtual void AddTeamDb(BattleCamp battleCamp, DData data)
        {
            GetFightCamp(battleCamp).AddTeamDb(data);
        }

        /// <summary>
        /// Tears a team down in the field's structures: its non-castle, non-child-army units are
        /// cleared and removed from the dead-unit list, its castle unit is cleared, it leaves its
        /// FightCamp, and its id leaves BattleTeams and BattleTeamDict before Dispose. Arrows are
        /// cleared first for every team, not only this one.
        /// </summary>
        public void RemoveTeam(TeamData team)
        {
            if (team == null)
                return;
            long id = team.InstanceId;
            BattleUnit.ClearArrows();

            List<SubUnit> unitList = BattleUnit.GetAll();
            if (unitList != null)
            {
                for (int i = 0; i < unitList.Count; i++)
                {
                    // Castles are skipped here because they are cleared once, through team.Castle,
                    // after the loop. Child armies are left out of this per-unit clear.
                    if (unitList[i] == null || unitList[i].UnitData == null || unitList[i].TeamData != team || unitList[i].IsCastle || unitList[i].UnitData.IsChildArmy)
                        continue;
                    long uid = unitList[i].Id;
                    unitList[i].Clear(true);
                    BattleUnit.RemoveDieUnits(uid);
                }
            }
            team.Castle?.SubUnit?.Clear(true);
            team.RemoveFightCamp();

            // Scans from the end and stops at the first match, because an id appears in
            // BattleTeams at most once.
            for (int i = BattleTeams.Count - 1; i >= 0; i--)
            {
                if (id == BattleTeams[i])
                {
                    BattleTeams.RemoveAt(i); break;
                }
            }
            BattleTeamDict.Remove(id);
            team.Dispose();
        }

        /// <summary>
        /// 直接在战场上创建一个队伍
        /// </summary>
        public virtual TeamData CreateTeam(DData data, bool isEnemy)
        {
            BattleCamp battleCamp = isEnemy ? BattleCamp.Enemy : BattleCamp.Player;
            return CreateTeam(data, battleCamp);
        }

        /// <summary>
        /// Builds the team from the "team" child of a full record and then reads any additional
        /// teams ("team2", "team3", …) of the same camp from that record.
        /// </summary>
        public virtual void CreateFullTeam(DData data, bool isEnemy)
        {
            BattleCamp battleCamp = isEnemy ? BattleCamp.Enemy : BattleCamp.Player;
            DData db = new DData(data.QueryData("team"));
            CreateTeam(db, battleCamp);
            ReadFullTeamData(data, battleCamp);
        }

        /// <summary>
        /// Creates or replaces a team. campNo comes from the data and is raised to at least 1; any
        /// existing team with that campNo in the camp is removed first. The new team is registered
        /// in the FightCamp, BattleTeams and BattleTeamDict. Empty or null data returns null and
        /// changes nothing.
        /// </summary>
        public TeamData CreateTeam(DData data, BattleCamp battleCamp)
        {
            if (data == null || data.Count <= 0)
                return null;
            int campNo = Math.Max(1, data.QueryInt("campNo"));

            var fightCamp = GetFightCamp(battleCamp);
            var old = GetTeam(battleCamp, campNo);
            RemoveTeam(old);

            var teamData = TeamData.Create<BattleTeamData>(this, this, battleCamp);
            teamData.SetFightCamp(fightCamp, campNo);
            teamData.SetData(data);
            teamData.Refresh();
            DamageCount?.RefreshTeam(teamData);

            long instId = teamData.InstanceId;
            BattleTeams.Add(instId);
            BattleTeamDict[instId] = teamData;

            // Only campNo 1 becomes PlayerTeam or EnemyTeam. Extra teams (campNo 2 and above) are
            // reachable only through GetTeam or the camp lists.
            if (campNo == 1)
            {
                if (battleCamp == BattleCamp.Enemy)
                {
                    EnemyTeam = teamData as BattleTeamData;
                }
                else if (battleCamp == BattleCamp.Player)
                {
                    PlayerTeam = teamData as BattleTeamData;
                }
            }

            // An empty side map means AfterTeamReady has not run yet. Once sides exist, a team
            // added mid-battle triggers a full re-sort and re-side so that its side number is
            // assigned.
            if (BattleTeamSideDict != null && BattleTeamSideDict.Count > 0)
                AfterTeamReady();
            return teamData;
        }

        /// <summary>
        /// Builds an enemy Level team from a TeamConfig, spawns its castle unit at the wall
        /// position for Wall-race castles and at the enemy position otherwise, and returns the
        /// castle's Hp. LoadLevel adds that value to the level's total HP.
        /// </summary>
        protected long CreateTeamByConfig(TeamConfig teamConfig, int level)
        {
            DData db = new DData();
            db.Set("TeamType", TeamType.Level);
            db.Set("SlotInfos", BattleHelper.ExchangeDb(teamConfig, level));

            var teamData = CreateTeam(new DData("team", db), true);

            UnitData castle = teamData.Castle;
            Vector3 pos = castle.Race == UnitRace.Wall ? SingleComponent<MapComponent>.Instance.GetWallPosition(BattleType) : SingleComponent<MapComponent>.Instance.GetEnemyPosition(BattleType);
            SubUnit subUnit = UnitFactory.Create<SubUnit>(this, teamData.Castle, UnitType.Castle, pos);
            // For Wall and AbyssTotems battles the castle counts as a monster appearing, so a
            // MonsterAppear message is published with its unit id and level.
            if (BattleKind == BattleKind.Wall || BattleKind == BattleKind.AbyssTotems)
                this.MsgManager.Publish<int, int>("MonsterAppear", subUnit.UnitId, subUnit.Level);
            if (castle.Race == UnitRace.AbyssTotems)
            {
                BattleInfo.Other.SetInt("Totem", castle.UnitId);
                Boss = subUnit;
            }
            // The bounds are recomputed because a new castle now exists on the right side.
            UpdateLimit();
            return castle.Hp;
        }

        /// <summary>
        /// Reads "wave" from the side's main team data. A missing team, missing data or a value
        /// below 1 all give wave 1.
        /// </summary>
        public int GetTeamWave(bool isEnemy)
        {
            var teamData = isEnemy ? EnemyTeam : PlayerTeam;
            int wave = teamData?.Data?.QueryInt("wave") ?? 1;
            if (wave < 1) wave = 1;
            return wave;
        }

        public TeamData GetTeam(bool isEnemy)
        {
            return isEnemy ? EnemyTeam : PlayerTeam;
        }

        public TeamData GetTeam(long instId)
        {
            if (BattleTeamDict.TryGetValue(instId, out var team))
                return team;
            return null;
        }

        public TeamData GetTeam(BattleCamp battleCamp, int campNo)
        {
            return GetFightCamp(battleCamp).GetTeam(campNo);
        }

        public TeamData GetTeam(bool isEnemy, int campNo)
        {
            return GetFightCamp(isEnemy ? BattleCamp.Enemy : BattleCamp.Player).GetTeam(campNo);
        }

        /// <summary>
        /// Walks the camp's teams in list order and stops at the first live one: for castle teams
        /// the first value from GetHp must be above 0, and for other teams BattleHp must be above
        /// 0. If none qualifies, the result is whatever the last entry cast to, which may be null.
        /// </summary>
        public TeamData GetFirstTeam(BattleCamp battleCamp)
        {
            BattleTeamData teamData = null;
            var campTeams = GetCampTeams(battleCamp);
            for (int i = 0; i < campTeams.Count; i++)
            {
                teamData = campTeams[i] as BattleTeamData;
                if (teamData == null)
                    continue;
                if (teamData.IsCastle)
                {
                    var (total, _) = teamData.GetHp();
                    if (total > 0) break;
                }
                else if (teamData.BattleHp > 0)
                    break;
            }

            return teamData;
        }

        public TeamData GetFirstTeam(bool isEnemy)
        {
            return GetFirstTeam(isEnemy ? BattleCamp.Enemy : BattleCamp.Player);
        }

        /// <summary>
        /// A unit of the requested camp resolves to its own team, so a secondary team's units see
        /// their own team first.
        /// </summary>
        public TeamData GetFirstTeamByUnit(BattleCamp battleCamp, SubUnit unit)
        {
            if (unit != null && unit.BattleCamp == battleCamp)
                return unit.TeamData;
            return GetFirstTeam(battleCamp);
        }

        public TeamData GetFirstTeamByUnit(bool isEnemy, SubUnit unit)
        {
            if (unit == null)
                return null;
            return GetFirstTeamByUnit(unit.GetBattleCamp(isEnemy), unit);
        }

        /// <summary>
        /// Side keys are 100 + campNo for the left (player) side. For example, campNo 2 looks up
        /// key 102, which SideAllTeam gives to the second team in the sorted player list.
        /// </summary>
        public TeamData GetLeftTeam(int campNo = 1)
        {
            int side = 100 + campNo;
            if (BattleTeamSideDict.TryGetValue(side, out var instId))
                return GetTeam(instId);
            return null;
        }

        /// <summary>
        /// Right (enemy) side keys are 200 + campNo, matching the 201, 202, … numbering in
        /// SideAllTeam.
        /// </summary>
        public TeamData GetRightTeam(int campNo = 1)
        {
            int side = 200 + campNo;
            if (BattleTeamSideDict.TryGetValue(side, out var instId))
                return GetTeam(instId);
            return null;
        }

        public TeamData GetSideTeam(bool isRight, int campNo = 1)
        {
            return isRight ? GetRightTeam(campNo) : GetLeftTeam(campNo);
        }

        public void RefreshTeamHp(TeamData teamData, int value = 0, bool isInit = false)
        {
            this.MsgManager.Publish<TeamData, int, bool>("RefreshTeamHp", teamData, value, isInit);
        }

        /// <summary>
        /// Writes the main teams under "team" and "eteam", then the extra waves and teams. Both
        /// PlayerTeam and EnemyTeam must exist at this point.
        /// </summary>
        public void RecordTeamData(DData data)
        {
            data.SetData("team", PlayerTeam.Data);
            data.SetData("eteam", EnemyTeam.Data);
            RecordMultiTeamData(data);
        }

        /// <summary>
        /// Writes later waves and extra teams per camp. With two stored player waves, campWave is
        /// 3: "maxwave"=3, "wteam2"=waves[0] and "wteam3"=waves[1]. Extra teams go under
        /// "team{CampNo}" with "maxteam" set to the team count, and enemy keys use the prefixes
        /// "e"/"we". ReadMultiTeamData reads the same keys back.
        /// </summary>
        public void RecordMultiTeamData(DData data)
        {
            var campType = BattleCamp.Player;
            var campNum = 1;
            var waveList = GetFightCamp(campType).GetWaveTeamDbList();
            var campWave = 1 + (waveList?.Count ?? 0);
            if (campWave > 1)
            {
                data.SetInt($"maxwave", campWave);
                for (int i = 2; i <= campWave; i++)
                {
                    var index = i - 2;
                    var db = waveList[index];
                    data.SetData($"wteam{i}", db);
                }
            }
            var campTeams = GetCampTeams(campType);
            if (campTeams != null && campTeams.Count > 1)
            {
                for (int i = 0; i < campTeams.Count; i++)
                {
                    var tdata = campTeams[i];
                    if (tdata != null && tdata != PlayerTeam)
                        data.SetData($"team{tdata.CampNo}", tdata.Data);
                }
                data.SetInt($"maxteam", campTeams.Count);
            }
            campType = BattleCamp.Enemy;
            waveList = GetFightCamp(campType).GetWaveTeamDbList();
            campWave = 1 + (waveList?.Count ?? 0);
            if (campWave > 1)
            {
                data.SetInt($"maxewave", campWave);
                for (int i = 2; i <= campWave; i++)
                {
                    var index = i - 2;
                    var db = waveList[index];
                    data.SetData($"weteam{i}", db);
                }
            }
            campTeams = GetCampTeams(campType);
            if (campTeams != null && campTeams.Count > 1)
            {
                for (int i = 0; i < campTeams.Count; i++)
                {
                    var tdata = campTeams[i];
                    if (tdata != null && tdata != EnemyTeam)
                        data.SetData($"eteam{tdata.CampNo}", tdata.Data);
                }
                data.SetInt($"maxeteam", campTeams.Count);
            }
        }

        /// <summary>
        /// The inverse of RecordMultiTeamData. Extra teams are created only when the matching wave
        /// argument is 1, each getting campNo equal to its key index. Stored later waves are always
        /// queued into the FightCamp through AddTeamDb.
        /// </summary>
        public void ReadMultiTeamData(DData data, int playerWave = 1, int enemyWave = 1)
        {
            var campType = BattleCamp.Player;
            var maxTeam = data.QueryInt("maxteam");
            if (playerWave == 1 && maxTeam > 1)
            {
                for (int i = 2; i <= maxTeam; i++)
                {
                    // Copying into a new DData lets campNo be set without changing the source
                    // record's node.
                    DData team = new DData(data.QueryData($"team{i}"));
                    team.SetInt("campNo", i);
                    CreateTeam(team, campType);
                }
            }
            var maxWave = data.QueryInt("maxwave");
            if (maxWave > 1)
            {
                for (int i = 2; i <= maxWave; i++)
                {
                    DData wteam = new DData(data.QueryData($"wteam{i}"));
                    AddTeamDb(campType, wteam);
                }
            }
            campType = BattleCamp.Enemy;
            maxTeam = data.QueryInt("maxeteam");
            if (enemyWave == 1 && maxTeam > 1)
            {
                for (int i = 2; i <= maxTeam; i++)
                {
                    DData team = new DData(data.QueryData($"eteam{i}"));
                    team.SetInt("campNo", i);
                    CreateTeam(team, campType);
                }
            }
            maxWave = data.QueryInt("maxewave");
            if (maxWave > 1)
            {
                for (int i = 2; i <= maxWave; i++)
                {
                    DData weteam = new DData(data.QueryData($"weteam{i}"));
                    AddTeamDb(campType, weteam);
                }
            }
        }

        /// <summary>
        /// Reads "team2".."team{maxteam}" for one camp. Battle types that do not report IsMultiple
        /// log an error and create nothing, and a maxteam of 1 or less returns at once.
        /// </summary>
        public void ReadFullTeamData(DData data, BattleCamp camp)
        {
            int maxTeam = data.QueryInt("maxteam");
            if (maxTeam <= 1)
                return;
            if (!IsMultiple)
            {
                $"非多队伍的尝试读取多队数据: {this.BattleType}  {maxTeam}\n{data}".Error();
                return;
            }
            for (int i = 2; i <= maxTeam; i++)
            {
                DData team = new DData(data.QueryData($"team{i}"));
                team.SetInt("campNo", i);
                CreateTeam(team, camp);
            }
        }

        /// <summary>
        /// The enemy-first flag is decided before sorting because TeamScoreSort reads it.
        /// </summary>
        protected virtual void SortAllTeam()
        {
            RefreshIsEnemyFirst();
            // 排序
            SortHelper.SortQ(BattleTeams, TeamScoreSort);
        }
        /// <summary>
        /// Builds a ulong sort key from three fields: campNo in the low bits (with the flag set to
        /// true), the team's power shortened by ShortLong from bit 10, and from bit 35 a bit set
        /// when the team's side matches IsEnemyFirst. The higher field therefore groups the side
        /// that moves first before power and campNo are compared. Unknown ids score 0.
        /// </summary>
        protected virtual ulong TeamScoreSort(long teamId)
        {
            if (!BattleTeamDict.TryGetValue(teamId, out var teamData))
                return 0;
            ulong score = 0;
            SortHelper.SetSortValueBits(ref score, 0, 8, teamData.CampNo, true); //大bit低位
            SortHelper.SetSortValueBits(ref score, 10, 25, teamData.TotalPower.ShortLong()); //大bit低位
            score.SetSortValueBits(35, IsEnemyFirst == teamData.IsEnemy);

            return score;
        }

        /// <summary>
        /// Numbers teams in each camp's current list order, starting at 101 for players and 201 for
        /// enemies, and writes the numbers both to each team and to BattleTeamSideDict. Earlier
        /// side keys are not removed, so a camp that shrank keeps stale higher keys.
        /// </summary>
        protected virtual void SideAllTeam()
        {
            var playerTeams = GetCampTeams(BattleCamp.Player);
            for (int i = 0; i < playerTeams.Count; i++)
            {
                int no = 101 + i;
                playerTeams[i].SideNo = no;
                BattleTeamSideDict[no] = playerTeams[i].InstanceId;
            }
            var enemyTeams = GetCampTeams(BattleCamp.Enemy);
            for (int i = 0; i < enemyTeams.Count; i++)
            {
                int no = 201 + i;
                enemyTeams[i].SideNo = no;
                BattleTeamSideDict[no] = enemyTeams[i].InstanceId;
            }
        }

        protected void ReadyAllTeam()
        {
            for (int i = 0; i < BattleTeams.Count; i++)
            {
                if (BattleTeamDict.TryGetValue(BattleTeams[i], out var teamData))
                {
                    (teamData as BattleTeamData)?.OnReadyBattle();
                }
            }
        }

        /// <summary>
        /// Clears the camps' teams before dropping the camp objects and every team index.
        /// PlayerTeam and EnemyTeam are reset, and the shape order is rebuilt on next use.
        /// </summary>
        protected void ClearAllTeam()
        {
            ClearCampTeam();
            BattleCamps.Clear();
            BattleCampDict.Clear();
            
            BattleTeams.Clear();
            BattleTeamDict.Clear();
            BattleTeamSideDict.Clear();
            ShapeTeamList = null;
            PlayerTeam = default;
            EnemyTeam = default;
        }

        /// <summary>
        /// Ids at or below 0 and a field without a BattleUnit component give null. The assert flag
        /// is passed through to the lookup.
        /// </summary>
        public SubUnit GetUnit(long id, bool assert = true)
        {
            if (id <= 0 || BattleUnit == null)
                return null;
            return BattleUnit.Get(id, assert);
        }

        public virtual int GetFirstEnemy()
        {
            return default;
        }

        /// <summary>
        /// Spawns castles in BattleTeams order, which is the sorted order once AfterTeamReady has
        /// run.
        /// </summary>
        protected virtual void CreateCastles()
        {
            for (int i = 0; i < BattleTeams.Count; i++)
            {
                long teamInstId = BattleTeams[i];
                if (BattleTeamDict.TryGetValue(teamInstId, out var teamData))
                {
                    CreateCastle(teamData);
                }
            }
        }

        /// <summary>
        /// The facing is set on the castle data before the unit is created from it, so the spawned
        /// unit starts with the right direction.
        /// </summary>
        protected virtual void CreateCastle(TeamData teamData)
        {
            UnitData castle = teamData?.Castle;
            if (castle == null)
                return;
            castle.Direct = GetCastleDirect(teamData);
            Vector3 castlePos = GetCastlePos(teamData);
            UnitFactory.Create<SubUnit>(this, castle, UnitType.Castle, castlePos);
        }

        public SubUnit GetCastle(BattleCamp camp)
        {
            return GetFirstTeam(camp)?.Castle?.SubUnit;
        }

        public SubUnit GetCastle(bool isEnemy)
        {
            return GetFirstTeam(isEnemy)?.Castle?.SubUnit;
        }

        public SubUnit GetCastle(BattleCamp camp, int campNo)
        {
            return GetTeam(camp, campNo)?.Castle?.SubUnit;
        }

        public SubUnit GetCastle(bool isEnemy, int campNo)
        {
            return GetTeam(isEnemy, campNo)?.Castle?.SubUnit;
        }

        /// <summary>
        /// Enemy castles face -1 and player castles face 1, so the two sides face each other.
        /// </summary>
        public virtual int GetCastleDirect(TeamData teamData)
        {
            return teamData.IsEnemy ? -1 : 1;
        }


        protected virtual Vector3 GetCastlePos(TeamData teamData)
        {
            Vector3 pos;
            if (teamData.IsEnemy)
                pos = SingleComponent<MapComponent>.Instance.GetEnemyPosition(BattleType);
            else
                pos = SingleComponent<MapComponent>.Instance.GetCastlePosition(BattleType);
            return pos;
        }

        /// <summary>
        /// Spawns or counts the units of a level and returns their combined HP. levelDict groups
        /// configs; within each group the latest spawn time becomes maxTotalTime, and totalTime is
        /// the sum of these group maxima. The random stream is seeded from the chapter and level
        /// key, so the same level always draws the same birth times. Team configs add their castle
        /// HP; other units are built only in Wall battles.
        /// </summary>
        protected virtual long LoadLevel(int extMonsterLv, Dictionary<int, List<LevelDetailConfig>> levelDict, Dictionary<LevelDetailConfig, IntArray> randomTime, out Fix64 totalTime)
        {
            totalTime = Fix64.zero;
            long tempHp = 0;
            int maxTime = 41;
            RandomX random = new RandomX(SingleComponent<LevelHelper>.Instance.GetLevelKey(BattleInfo.Chapter, BattleInfo.Level));

            foreach (var list in levelDict.Values)
            {
                Fix64 maxTotalTime = Fix64.zero;
                for (int i = 0; i < list.Count; i++)
                {
                    LevelDetailConfig config = list[i];
                    // Runs once per unit in config.Num, so j indexes that unit's birth time and
                    // delay.
                    for (int j = 0; j < config.Num; j++)
                    {
                        long hp = 0;
                        if (config.IsTeam)
                        {
                            tempHp += CreateTeamByConfig(TeamConfigCategory.Instance.Get(config.UnitID), config.Level);
                        }
                        else
                        {
                            Fix64 curTime = Fix64.zero;
                            // Random birth times are drawn only when there is at most one delay
                            // entry and BirthType is 0. They are stored in randomTime so that the
                            // caller keeps the schedule.
                            if (config.Delay.Length <= 1 && config.BirthType == 0)
                            {
                                if (!randomTime.ContainsKey(config))
                                {
                                    randomTime[config] = IntArray.Create(config.Num);
                                }
                                int birthTime;
                                // The first unit is born at 0. The others get either a value from
                                // RandomLength through MicroSec, or a multiple of 200 from
                                // random.Next(1, 41); for example a draw of 20 gives 4000, which
                                // becomes 4 after the division by 1000 below.
                                if (j == 0) birthTime = 0;
                                else if (config.RandomLength > 0) birthTime = random.Next(0, config.RandomLength, 10000).MicroSec();
                                else birthTime = random.Next(1, maxTime) * 200;
                                randomTime[config].Add(birthTime);
                                curTime = Fix64.New(randomTime[config][j]) / 1000;
                            }
                            // Delays cycle by unit index. With Delay {1, 3} and Num 3, the units
                            // get extra delays 1, 3 and 1.
                            if (config.Delay.Length != 0) curTime += config.Delay[j % config.Delay.Length];
                            if (maxTotalTime < curTime) maxTotalTime = curTime;
                            DamageCount.SaveShowLv(config.UnitID, config.ShowLv);
                            if (BattleKind == BattleKind.Wall)
                            {
                                int lv = config.Level + extMonsterLv;
                                BattleUnitData unitData = BattleUnit.CreateEnemyUnitData(config.UnitID, lv, 0);
                                if (unitData != null)
                                {
                                    unitData.SetSpecialValue(config.Other);
                                    hp = unitData.Hp;
                                    // Only preload units, meaning abyss totems and units with an
                                    // appear motion, are spawned now, in the middle row of their
                                    // site. Other unit data is disposed, and its HP still counts
                                    // toward the total.
                                    if (IsPreLoadUnit(unitData.UnitId))
                                    {
                                        int row = SingleComponent<MapComponent>.Instance.GetMaxRow(unitData.Site) / 2;
                                        Fix64 offsetX = config.Other.QueryFix64("BirthOffsetX");
                                        var subUnit = BattleUnit.LoadEnemy(row, unitData, LevelBirthDirect.None, offsetX);
                                        if (subUnit.IsBoss)
                                            Boss = subUnit;
                                        this.MsgManager.Publish<int, int>("MonsterAppear", unitData.UnitId, lv);
                                        BattleInfo.Other.Set("BossUnit", subUnit);
                                    }
                                    else
                                        unitData.Dispose();
                                    tempHp += hp;
                                }
                            }
                        }
                    }
                }
                totalTime += maxTotalTime;
            }
            return tempHp;
        }

        /// <summary>
        /// A unit is preloaded when its race is AbyssTotems or its config's Other data has a
        /// non-empty "Motion_Appear" string.
        /// </summary>
        protected virtual bool IsPreLoadUnit(int unitId)
        {
            var config = UnitConfigCategory.Instance.Get(unitId);
            return config.UnitRace == UnitRace.AbyssTotems || !string.IsNullOrEmpty(config.Other.QueryString("Motion_Appear", null));
        }

        /// <summary>
        /// Picks a spawn row. An explicit BirthPos entry for this index wins. A single unit of site
        /// 2 uses row 0, and any other single unit uses the middle row (max / 2, so 7 rows give row
        /// 3). Several units get a random row from the given generator.
        /// </summary>
        protected virtual int GetRow(RandomX randomHelper, int index, LevelDetailConfig config)
        {
            int row;
            if (config.BirthPos.Length > index)
                row = config.BirthPos[index];
            else
            {
                if (config.Site == 2 && config.Num == 1)
                    row = 0;
                else
                {
                    int max = SingleComponent<MapComponent>.Instance.GetMaxRow(config.Site);
                    if (config.Num == 1) row = max / 2;
                    else row = randomHelper.Next(0, max);
                }
            }
            return row;
        }

        /// <summary>
        /// Builds a sort key from the load index in the lowest field, the detail index next, and
        /// the time in the highest field, so time is compared first.
        /// </summary>
        protected virtual ulong BattleLoadSort(BattleLoadInfo info)
        {
            ulong sortValue = 0;
            SortHelper.SetSortValueBits(ref sortValue, 0, 10, info.Index);
            SortHelper.SetSortValueBits(ref sortValue, 10, 20, info.DetailIndex);
            SortHelper.SetSortValueBits(ref sortValue, 20, 51, info.Time);
            return sortValue;
        }

        /// <summary>
        /// Maps a birth direction to a team number: Left and MiddleRight give 2, Right and
        /// MiddleLeft give 1, and every other direction gives 0.
        /// </summary>
        public virtual int GetPriorityTeamNo(LevelBirthDirect direct)
        {
            switch (direct)
            {
                case LevelBirthDirect.Left:
                case LevelBirthDirect.MiddleRight:
                    return 2;
                case LevelBirthDirect.Right:
                case LevelBirthDirect.MiddleLeft:
                    return 1;
                default: return 0;
            }
        }

        /// <summary>
        /// 战斗缓存恢复
        /// </summary>
        protected void RefreshTeamCache()
        {
            RefreshTeamCache(BattleCamp.Player);
            RefreshTeamCache(BattleCamp.Enemy);
        }
        /// <summary>
        /// Cache keys follow the pattern "teamcache" or "eteamcache" for campNo 1 and the same
        /// prefix plus the number for later teams, matching the key built in RefreshUnitCache.
        /// </summary>
        private void RefreshTeamCache(BattleCamp camp)
        {
            string key = camp == BattleCamp.Player ? "teamcache" : "eteamcache";
            var teamCount = GetCampTeamCount(camp);
            DData data = FillLogDb.QueryData(key);
            OnRefreshTeamCache(data, camp);
            if (teamCount > 1)
            {
                for (int i = 2; i <= teamCount; i++)
                {
                    DData team = FillLogDb.QueryData(key + i);
                    OnRefreshTeamCache(team, camp);
                }
            }
        }

        /// <summary>
        /// Applies a saved team cache to the live team that has the cache's campNo. It applies
        /// per-unit state for battle heroes and the assisted-slot unit, restores shape-skill timing
        /// onto the castle, and during Fighting also sends an HP refresh and may trigger
        /// reinforcements. Empty data or a missing team does nothing.
        /// </summary>
        protected virtual void OnRefreshTeamCache(DData data, BattleCamp battleCamp)
        {
            if (data == null || data.Count <= 0)
                return;
            int campNo = Math.Max(1, data.QueryInt("campNo"));
            var teamData = GetTeam(battleCamp, campNo);
            if (teamData == null) return;
            bool isEnemy = battleCamp == BattleCamp.Enemy;
            bool refreshHp = State == BattleState.Fighting;
            var heroIids = teamData.GetBattleHeros();
            if (heroIids != null)
            {
                bool isUnitState = false;
                for (int i = 0; i < heroIids.Count; i++)
                {
                    var unit = GetUnit(heroIids[i]);
                    if (unit == null) continue;
                    var unitNode = data.QueryData(GetCacheUnitKey(unit.UnitData));
                    if (unitNode != null && unitNode.Count > 0)
                        isUnitState = OnRefreshTeamUnitCache(unit, unitNode);
                }
                // The hero id list is disposed here after use, so it must not be kept past this
                // point.
                heroIids.Dispose();
                var subUnit = teamData.GetUnitBySlot((int)SlotType.Assisted)?.SubUnit;
                if (subUnit != null)
                {
                    var unitNode = data.QueryData(GetCacheUnitKey(subUnit.UnitData));
                    if (unitNode != null && unitNode.Count > 0)
                        isUnitState = OnRefreshTeamUnitCache(subUnit, unitNode);
                }
                // The HP bar is refreshed only in Fighting, when HP was actually fixed from the
                // cache. This call comes from the ready step, so during Ready the HP is set
                // without a refresh message.
                if (isUnitState && refreshHp)
                    RefreshTeamHp(teamData, 0, true);
            }
            var record = data.QueryData("ShapeSkillRecord");
            if (record != null && record.Count > 0)
            {
                teamData.Castle?.SubUnit?.SkillComponent?.SetShapeSkillCache(record);
                BattleInfo.AddLog($"读取形态技能缓存: {record}", isEnemy);
            }
            if (refreshHp)
            {
                OnRefreshReinforcements(teamData, data);
            }
        }

        /// <summary>
        /// Slot 501 marks the reinforcement. Its cache node stores the slot it is meant to replace,
        /// and if the unit in that slot is missing or dead, the reinforcement is started as a
        /// fire-and-forget coroutine.
        /// </summary>
        protected void OnRefreshReinforcements(TeamData teamData, DData data)
        {
            int slot = 501;
            UnitData unit  = teamData.GetUnitBySlot(slot);
            if (unit != null)
            {
                var unitNode = data.QueryData(GetCacheUnitKey(unit));
                if (unitNode != null)
                {
                    int preSlot = unitNode.QueryInt("Slot");
                    var subUnit = teamData.GetUnitBySlot(preSlot)?.SubUnit;
                    if (subUnit == null || subUnit.IsDie)
                    {
                        (teamData as BattleTeamData).TryReinforcements(preSlot, subUnit).Coroutine();
                    }
                }
            }
        }

        /// <summary>
        /// Reapplies one unit's cached state, for example after it is recreated. The key adds
        /// campNo only when it is above 1, matching RefreshTeamCache's naming. The isRefresh path
        /// applies HP and cooldowns whatever the state, and the team HP bar is refreshed only
        /// during Fighting.
        /// </summary>
        public virtual void RefreshUnitCache(SubUnit unit)
        {
            if (unit == null) return;
            string key = unit.IsEnemy ? "eteamcache" : "teamcache";
            int no = unit.TeamData.Data.QueryInt("campNo");
            if (no > 1)
                key += no.ToString();
            DData data = FillLogDb.QueryData(key);
            if (data == null || data.Count <= 0)
                return;
            var refreshHp = false;
            var unitNode = data.QueryData(GetCacheUnitKey(unit.UnitData));
            if (unitNode != null && unitNode.Count > 0)
                refreshHp = OnRefreshTeamUnitCache(unit, unitNode, true);
            if (refreshHp && State == BattleState.Fighting)
                RefreshTeamHp(unit.TeamData);
        }

        /// <summary>
        /// HP is restored only on explicit refresh or during Ready, and cooldowns only on refresh
        /// or during Fighting, so the ready and start steps each apply their own half. The return
        /// value says whether HP was fixed. Log lines are collected into the battle log buffer and
        /// written once at the end.
        /// </summary>
        protected virtual bool OnRefreshTeamUnitCache(SubUnit unit, DData data, bool isRefresh = false)
        {
            bool ischeck = false;
            BattleInfo.BLog_Clear();
            if (isRefresh || State == BattleState.Ready)
            {
                if (data.ContainsKey("Hp"))
                {
                    var hp = data.QueryInt("Hp");
                    // When the cached HP is 0 on refresh, CantRelive is set around FixHp so that
                    // setting HP to zero does not trigger a revive, and then it is cleared again.
                    if (isRefresh && hp == 0)
                        unit.BattleData?.SetBoolean("CantRelive", true);
                    unit.LifeComponent?.FixHp(hp);
                    if (isRefresh && hp == 0)
                        unit.BattleData?.SetBoolean("CantRelive", false);
                    ischeck = true;
                    BattleInfo.BLog_Add($" 固定血量|{hp}");
                }
            }
            if (isRefresh || State == BattleState.Fighting)
            {
                if (data.ContainsKey("SkillP"))
                {
                    var skill = data.QueryInt("SkillP");
                    unit.SkillComponent?.MainSkill?.ResetTimePercent(skill);
                    BattleInfo.BLog_Add($" 技能冷却|{skill}%");
                }
                //主动圣物
                if (data.ContainsKey("HolyP") && unit.TeamData.GetHolyItemLevel(unit.UnitId) != -1)
                {
                    var oldValue = unit.SkillComponent?.GetHolyCoolTime().int_value ?? 0;
                    var newValue = data.QueryInt("HolyP");
                    if (oldValue != 0 && newValue != -1)
                    {
                        unit.SkillComponent?.HolyItemSkill?.ResetTimePercent(newValue);
                        BattleInfo.BLog_Add($" 圣物技能冷却|{newValue}%");
                    }
                }
            }
            BattleInfo.AddBLog(unit.GetName() + " 缓存: ");
            return ischeck;
        }

        public virtual DData GetTeamCache(bool isEnemy = false)
        {
            return GetTeamCache(isEnemy ? BattleCamp.Enemy : BattleCamp.Player, 1);
        }

        /// <summary>
        /// Builds a cache node for one team, with entries keyed by GetCacheUnitKey. It holds every
        /// counted unit of the side that belongs to this team, the reinforcement's target slot, the
        /// assisted-slot unit and the castle's shape-skill record. The result is the input format
        /// that OnRefreshTeamCache reads.
        /// </summary>
        public virtual DData GetTeamCache(BattleCamp battleCamp, int campNo)
        {
            TeamData teamData = GetTeam(battleCamp, campNo);
            if (teamData == null)
                return null;
            DData root = new DData();

            bool isEnemy = battleCamp == BattleCamp.Enemy;
            var unitList = DamageCount?.GetUnitList(isEnemy);
            if (unitList != null && unitList.Count > 0)
            {
                for (int i = 0; i < unitList.Count; i++)
                {
                    SubUnit subUnit = GetUnit(unitList[i], false);
                    // DamageCount lists units for the whole side, so units of other teams in the
                    // same camp, or ids no longer alive, are filtered out here.
                    if (teamData != subUnit?.TeamData)
                        continue;
                    DData unitCache = GetTeamUnitCache(subUnit);
                    if (unitCache != null)
                    {
                        string key = GetCacheUnitKey(subUnit.UnitData);
                        root.Add(key, unitCache);
                    }
                }
            }
            #region 支援
            int slot = 501;//支援兵位置

            // The slot that the reinforcement replaced is read from the team's OtherData under
            // slot 501's string key. The stored entry only carries "Slot"; an existing full unit
            // entry with the same key is kept instead.
            int preSlot = teamData.OtherData?.QueryInt(SingleComponent<BattleValueComponent>.Instance.Int2Str(slot)) ?? 0;
            if (preSlot > 0)
            {
                var unit = teamData.GetUnitBySlot(slot);
                if (unit != null)
                {
                    DData cache = new DData("Slot", preSlot);
                    string key = GetCacheUnitKey(unit);
                    if (!root.ContainsKey(key))
                        root.Add(key, cache);
                }
            }
            var subUnit1 = teamData.GetUnitBySlot((int)SlotType.Assisted)?.SubUnit;
            if (subUnit1 != null)
            {
                var unitCache = GetTeamUnitCache(subUnit1);
                if (unitCache != null)
                {
                    var key = GetCacheUnitKey(subUnit1.UnitData);
                    root.Add(key, unitCache);
                }
            }
            #endregion
            var record = teamData.Castle?.SubUnit?.SkillComponent?.GetShapeSkillCache();
            if (record != null && record.Count > 0)
                root.Set("ShapeSkillRecord", record);
            return root;
        }

        /// <summary>
        /// Stores HP, HP percent and max HP, the slot for reinforcements, and the main and
        /// holy-item cooldown percents. A component that is missing gives -1, and -1 values are
        /// left out.
        /// </summary>
        protected virtual DData GetTeamUnitCache(SubUnit unit)
        {
            if (unit == null)
                return null;
            DData cache = new DData();
            cache.SetInt("Hp", unit.Hp);
            cache.SetFix64("HpP", unit.HpPercent);
            cache.SetInt("MaxHp", unit.MaxHp);
            if (unit.UnitData.IsReinforcements)
                cache.SetInt("Slot", unit.UnitData.Slot);
            int skillP = unit.SkillComponent?.MainSkill?.GetPercent() ?? -1;
            int holyP = unit.SkillComponent?.HolyItemSkill?.GetPercent() ?? -1;
            if (skillP >= 0)
                cache.SetInt("SkillP", skillP);
            if (holyP >= 0)
                cache.SetInt("HolyP", holyP);

            return cache;
        }

        /// <summary>
        /// 注意： 这里的key必须唯一能代表单位的
        /// </summary>
        protected virtual string GetCacheUnitKey(UnitData unitData)
        {
            return SingleComponent<BattleValueComponent>.Instance.Int2Str(unitData.UnitId);
        }

        /// <summary>
        /// These enemy HP helpers work only on a non-castle main enemy team. A castle team or a
        /// missing team makes the setters do nothing and the getters return 0.
        /// </summary>
        public void SetEnemyMaxHp(long value)
        {
            var temaData = EnemyTeam;
            if (temaData == null)
                return;
            if (temaData.IsCastle) return;
            temaData.BattleMaxHp = value;
        }

        public void AddEnemyMaxHp(long value)
        {
            var temaData = EnemyTeam;
            if (temaData == null)
                return;
            if (temaData.IsCastle) return;
            temaData.BattleMaxHp += value;
        }

        public long GetEnemyMaxHp()
        {
            var temaData = EnemyTeam;
            if (temaData == null)
                return 0;
            if (temaData.IsCastle) return 0;
            return temaData.BattleMaxHp;
        }

        public void SetEnemyCostHp(long value)
        {
            var temaData = EnemyTeam;
            if (temaData == null)
                return;
            if (temaData.IsCastle) return;
            temaData.BattleCostHp = value;
        }

        public long GetEnemyCostHp()
        {
            var temaData = EnemyTeam;
            if (temaData == null)
                return 0;
            if (temaData.IsCastle) return 0;
            return temaData.BattleCostHp;
        }

        /// <summary>
        /// Runs every battle frame. The shape order is fixed the first time it runs, so teams
        /// created later are not included until ClearAllTeam resets the list. While the battle
        /// timer is 0, checks run only for BattleType GoPower and above, and the loop stops as soon
        /// as the battle is over.
        /// </summary>
        private void RefreshShapeSkill()
        {
            if (ShapeTeamList == null)
            {
                ShapeTeamList = new List<long>();
                ShapeTeamList.AddRange(BattleTeams);
                SortHelper.SortQ(ShapeTeamList, ShapeTeamSort, true);
            }
            if (BattleTime == 0 && BattleType < BattleType.GoPower)
                return;
            for (int i = 0; i < ShapeTeamList.Count; i++)
            {
                if (IsOver) return;
                if (BattleTeamDict.TryGetValue(ShapeTeamList[i], out var teamData) && teamData != null)
                {
                    if (teamData.IsCastle)
                    {
                        var skillCom = teamData.Castle?.SubUnit?.SkillComponent;
                        if (skillCom != null)
                        {
                            //第一段计时刷新
                            skillCom.RefreshShapeSkillTime();
                            //形态技能检查
                            skillCom.CheckShapeSkill(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ranks teams by power in the low field and shape level from bit 25. Every id in the list
        /// is expected to be a BattleTeamData, because bTeam is used without a null check.
        /// </summary>
        protected virtual ulong ShapeTeamSort(long teamId)
        {
            if (!BattleTeamDict.TryGetValue(teamId, out var temaData))
                return 0;
            var bTeam = temaData as BattleTeamData;
            ulong score = 0;
            SortHelper.SetSortValueBits(ref score, 0, 25, temaData.TotalPower.ShortLong());
            SortHelper.SetSortValueBits(ref score, 25, 10, bTeam.GetShapeLevel());

            return score;
        }

        /// <summary>
        /// Compares the total power of the two camps and gives the stronger one a final-damage
        /// multiplier through the attribute group keyed by EUnitType.Top. A diff of 0 gives bufPlus
        /// 0, so nothing is applied.
        /// </summary>
        protected virtual void CampPowerSuppress()
        {
            long power = GetFightCamp(BattleCamp.Player).GetPower();
            long enemyPower = GetFightCamp(BattleCamp.Enemy).GetPower();
            long diff = power - enemyPower;
            // Suppression applies only when both camps have at least 50000 power. The stronger
            // camp receives a final damage multiplier. For example, with player 100000 and enemy
            // 60000: diff = 40000, bufPlus = 40000 / 100000 * 100 / 0.1 / 100 = 4, plusValue = 4 / (50 +
            // 4) ≈ 0.074, so the player camp gets about 1.074. The bonus approaches but never
            // reaches +1, however large the gap.
            if (power > 0 && power >= 50000L && enemyPower >= 50000L)
            {
                //战力差转换为百分比，再压制0.1%
                Fix64 bufPlus = Fix64.New(1f * Mathf.Abs(diff) / power * 100f / 0.1f / 100f);
                //大于50%的加成计算公式
                Fix64 plusValue = bufPlus / (50 + bufPlus);
                if (plusValue != Fix64.zero)
                {
                    //加1
                    plusValue = Fix64.one + plusValue;
                    // On an exact tie the player camp would be picked, but the zero bonus has
                    // already been skipped above.
                    var camp = diff >= 0 ? BattleCamp.Player : BattleCamp.Enemy;
                    RefreshCampAttrGroup(camp, (long)EUnitType.Top, Constant.FinalDamagePlus, plusValue);
                }
            }
        }

        /// <summary>
        /// The RefreshCamp… and ClearCamp… helpers below apply one attribute change to every
        /// non-null team of a camp. This one writes to each team's BattleData through
        /// GlobalAttrHelper.
        /// </summary>
        public void RefreshCampAttr(BattleCamp battleCamp, string key, Fix64 value, long attribType)
        {
            var teams = GetCampTeams(battleCamp);
            if (teams == null)
                return;
            for (int i = 0; i < teams.Count; i++)
            {
                var team = teams[i];
                if (team == null) continue;
                SingleComponent<GlobalAttrHelper>.Instance.Invoke(team.BattleData, key, value, attribType);
            }
        }

        /// <summary>
        /// Applies the attribute to every unit of every team instead of to the team-level data.
        /// </summary>
        public void RefreshCampUnitAttr(BattleCamp battleCamp, string key, Fix64 value, long attribType)
        {
            var teams = GetCampTeams(battleCamp);
            if (teams == null)
                return;
            for (int i = 0; i < teams.Count; i++)
            {
                var team = teams[i];
                if (team == null) continue;
                var units = team.GetUnitDatas();
                if (units == null)
                    continue;
                for (int j = 0; j < units.Count; j++)
                {
                    var unit = units[j];
                    SingleComponent<GlobalAttrHelper>.Instance.Invoke(unit.BattleData, key, value, attribType);
                }
            }
        }

        public void RefreshCampBasePlus(BattleCamp battleCamp, Fix64 value, long attribType)
        {
            var teams = GetCampTeams(battleCamp);
            if (teams == null)
                return;
            for (int i = 0; i < teams.Count; i++)
            {
                var team = teams[i];
                if (team == null) continue;
                SingleComponent<GlobalAttrHelper>.Instance.BasePlus(team.BattleData, value, attribType);
            }
        }

        /// <summary>
        /// Refreshes a named attribute group on each team, so calling again with the same type
        /// replaces the value instead of stacking it.
        /// </summary>
        public void RefreshCampAttrGroup(BattleCamp battleCamp, long type, string attr, Fix64 value)
        {
            var teams = GetCampTeams(battleCamp);
            if (teams == null)
                return;
            for (int i = 0; i < teams.Count; i++)
            {
                var team = teams[i];
                if (team == null) continue;
                team.Groups.Refresh(type, attr, value);
            }
        }

        public void ClearCampAttrGroup(BattleCamp battleCamp, long attribType)
        {
            var teams = GetCampTeams(battleCamp);
            if (teams == null)
                return;
            for (int i = 0; i < teams.Count; i++)
            {
                var team = teams[i];
                if (team == null) continue;
                team.Groups.Clear(attribType);
            }
        }

        public void AddCampBuff(BattleCamp battleCamp, Fix64 value, bool isTemp, int buffId)
        {
            var teams = GetCampTeams(battleCamp);
            if (teams == null)
                return;
            for (int i = 0; i < teams.Count; i++)
            {
                var team = teams[i];
                if (team == null) continue;
                SingleComponent<GlobalAttrHelper>.Instance.AddAllBuff(team.BattleData, value, isTemp, buffId);
            }
        }

        /// <summary>
        /// By default the battle type is whatever was stored in TempBattleType. Subclasses may
        /// override it.
        /// </summary>
        public virtual BattleType BattleType => TempBattleType;
        public BattleMgr BattleMgr { get; private set; }
        public long BattleId { get; private set; }
        public bool IsLoadDone { get; private set; }
        public bool IsLogic { get; private set; }
        public bool IsEnemyFirst { get; protected set; }
        public virtual TeamType TeamType => TeamType.None;
        public virtual LevelType LevelType => LevelType.Other;
        public BattleState State { get; private set; }
        public BattleKind BattleKind { get; set; }
        public LevelConfig LevelConfig { get; protected set; }

        public virtual bool AutoPlayerTeam => true;
        public virtual bool IsMoveEnter => false;
        public virtual bool IsCastleMove => false;

        /// <summary>
        /// 关闭战术技能设置
        /// </summary>
        public virtual bool CloseTacticsSet => false;

        /// <summary>
        /// 技能动画是否锁住
        /// </summary>
        public virtual bool LockSkillAnim => false;

        public virtual bool ExitJump => false;
        public virtual bool EnableLog => true;
        public virtual bool AlwaysWin => false;
        public virtual bool IsPvP => MapComponent.IsPlayerBattle(BattleType);
        public virtual bool EnableCustomContinue => MapComponent.IsPlayerBattle(BattleType);
        public virtual bool OpenDebug => BattleType != BattleType.Normal;
        public virtual bool IsRealPvp => false;
        public virtual bool IsMultiple => false;
        public virtual bool IsIndependentContinue => false;
        public virtual bool IsMultiTeamDamage => false;
        public virtual bool OverIfAnyFail => false;
        public virtual bool BeforeBattleResult => false;
        public virtual bool ShowJump => true;
        public virtual bool PreJumpOnReady => false;
        public virtual bool PreJumpBeforeFight => false;
        public virtual bool IsWaitJump => false;
        public virtual bool IsBossDamage => false;
        public virtual bool CantExit => false;
        public virtual bool NoOuterAttrs => false;
        public Fix64 Progress { get; protected set; }
        public int CurWave { get; protected set; }
        public bool IsGoPower { get; set; }
        public Action FinishAction { get; set; }

        public float TimeScale { get; private set; }
        public float RecordTimeScale { get; set; }

        public Fix64 MoveX { get; set; }
        public RefCounter SlowRefCounter { get; private set; }

        public virtual bool IgnoreDistance => BattleKind != BattleKind.Wall;

        /// <summary>
        /// Only Normal and Test battles count as the main battle.
        /// </summary>
        public bool IsMainBattle
        {
            get
            {
                var t = BattleType;
                if (t == BattleType.Normal || t == BattleType.Test)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Display work is turned off for logic-only fields, when there is no BattleInfo data, or
        /// while "InSpeedUp" is set. The Ex variant checks "InSpeedUpEx" instead.
        /// </summary>
        public bool DisableDisplay => IsLogic || BattleInfo?.Other == null || BattleInfo.Other.QueryBoolean("InSpeedUp");
        public bool DisableDisplayEx => IsLogic || BattleInfo?.Other == null || BattleInfo.Other.QueryBoolean("InSpeedUpEx");
        public bool InUIView => UIViewScale < 1;
        /// <summary>
        /// The view scale is 1 unless a client field stores a smaller "UIViewScale". InUIView is
        /// true only when the scale is below 1.
        /// </summary>
        public float UIViewScale => IsLogic || BattleInfo?.Other == null ? 1f : BattleInfo.Other.QueryFloat("UIViewScale", 1);
        /// <summary>
        /// InBattle and IsOver depend on the order of BattleState values: states after Ready and
        /// before LoseOver count as running, and LoseOver and later count as over.
        /// </summary>
        public bool InBattle => State > BattleState.Ready && State < BattleState.LoseOver;
        public bool IsOver => State >= BattleState.LoseOver;
        public bool IsOverEx => IsOver || BattleInfo != null && BattleInfo.FinalState == BattleState.Finish;
        public bool IsWin => State == BattleState.WinOver;

        public virtual bool IsBossLv => false;
        public virtual bool IsLastLv => false;
        /// <summary>
        /// Holds data filled in before the battle: "cacheDay", "teamcache" and "eteamcache". The
        /// cache and weakness steps read from it, and OnDisposed sets it to null.
        /// </summary>
        public DData FillLogDb = new DData();

        public virtual bool IsReplay => false;
        public BaseBattleField() { }

        public void SetChapter(int chapter)
        {
            BattleInfo.Chapter = chapter;
        }

        public void SetLevel(int level)
        {
            BattleInfo.Level = level;
        }

        /// <summary>
        /// Sets the id and seed before OnConfig so that subclass configuration can already rely on
        /// them.
        /// </summary>
        public void SetBattleInfo(long uuid, long seed, object args = null)
        {
            BattleId = uuid;
            BattleInfo.SetSeed(seed);
            OnConfig(args);
        }

        /// <summary>
        /// Decides which side moves first; outside real PvP it is always the player. Rate is the
        /// power gap in thousandths of the weaker side: player 100000 and enemy 90000 give
        /// 10000*1000/90000 = 111. minRate is Percent*1000 from the last config row whose
        /// Power*10000 is below minPower, with the walk stopping at the first row that is not. When
        /// rate is at or below minRate the first move is a coin flip from FightRandom; otherwise
        /// the stronger side moves first.
        /// </summary>
        protected virtual void RefreshIsEnemyFirst()
        {
            IsEnemyFirst = false;
            if (!IsRealPvp) return;
            long schoolPower = PlayerTeam.TotalPower;
            long enemyPower = EnemyTeam.TotalPower;
            //优先先手规则处理
            long minPower = Math.Min(schoolPower, enemyPower);
            // A side with no power makes the ratio impossible to compute, so an error is logged
            // and the player keeps the first move.
            if (minPower <= 0)
            {
                $"判断先手时，最小战力为: {minPower}   {schoolPower} | {enemyPower}".Error();
                return;
            }
            long minRate = 0;
            foreach (BattleFirstConfig item in BattleFirstConfigCategory.Instance.GetAll())
            {
                if (minPower <= item.Power * 10000)
                    break;
                minRate = (item.Percent * 1000).int_value;
            }
            var rate = Math.Abs(schoolPower - enemyPower) * 1000L / minPower;
            if (rate <= minRate)
            {
                IsEnemyFirst = BattleInfo.FightRandom.Next(2) == 0;
            }
            else
            {
                IsEnemyFirst = enemyPower > schoolPower;
            }
            BattleInfo.AddLog($"{(IsEnemyFirst ? "敌方" : "己方")}先手:"
                + $"  己方战力|{schoolPower} 敌方战力|{enemyPower} 相近比例|{minRate / 1000f}% 当前比例|{rate / 1000f}%");
        }

        /// <summary>
        /// Replaces the main enemy team's level buff group with the config's pairs. Values are
        /// percents divided by 100, so 25 becomes 0.25, and pairs are read only while both arrays
        /// have an entry at that index. EnemyTeam must exist when a usable config is given.
        /// </summary>
        protected void RefreshBattleBuff(LevelBuffConfig buffConfig)
        {
            if (buffConfig != null && !buffConfig.Disable && buffConfig.Buff.Length != 0)
            {
                TeamData enemy = EnemyTeam;
                enemy.Groups.Clear((long)LevelBuffType.Max);
                for (int i = 0; i < buffConfig.Buff.Length; ++i)
                {
                    if (buffConfig.Value.Length <= i) break;
                    LevelBuffType type = (LevelBuffType)buffConfig.Buff[i];
                    Fix64 value = Fix64.New(buffConfig.Value[i] / 100f);
                    string key = type.ToString();
                    SingleComponent<GlobalAttrHelper>.Instance.Invoke(enemy.BattleData, key, value, (long)LevelBuffType.Max);
                }
            }
        }

        /// <summary>
        /// The door sits at a fixed x, at a fixed offset below the map's battle height for this
        /// type. The direction argument is not used here.
        /// </summary>
        public virtual Fix3 GetDoorPos(LevelBirthDirect direct)
        {
            float y = SingleComponent<MapComponent>.Instance.GetBattleHeight((int)BattleType) - 3.6f;
            return Fix3.New(6.4f, y, 0);
        }

        protected virtual Fix64 GetBattleFieldDist()
        {
            return CommonConfig.BattleFieldDist;
        }

        protected virtual SubUnit GetLeftLimitUnit()
        {
            return PlayerTeam?.SubCastle;
        }

        protected virtual SubUnit GetRightLimitUnit()
        {
            return EnemyTeam?.SubCastle;
        }

        /// <summary>
        /// Recomputes movement bounds. The defaults are ±BattleFieldLimit shifted by MoveX. A left
        /// castle moves the left limits to its x plus body width, the armor width is taken off the
        /// origin limit, and the right field limit is set a fixed distance further on. A right
        /// castle does the same from the other side; wall castles are measured from the map's wall
        /// position less the castle's Office node offset.
        /// </summary>
        public virtual void UpdateLimit()
        {
            var limit = BattleInfo;
            var component = SingleComponent<MapComponent>.Instance;
            limit.LandLimit = Fix3.New(component.GetLoadY(0, true, this), component.GetLoadY(9, true, this) + GlobalConstant.RandomBirthOffsetY);
            limit.AirLimit = Fix3.New(component.GetLoadY(0, false, this), component.GetLoadY(7, false, this) + GlobalConstant.RandomBirthOffsetY);
            limit.MiddleLimit = Fix3.New(limit.LandLimit.y, limit.AirLimit.x);
            limit.OriginLeftLimit = limit.LeftFieldLimit = limit.LeftLimit = -CommonConfig.BattleFieldLimit + MoveX;
            limit.OriginRightLimit = limit.RightFieldLimit = limit.RightLimit = CommonConfig.BattleFieldLimit + MoveX;
            var leftCastle = GetLeftLimitUnit();
            var rightCastle = GetRightLimitUnit();
            var leftExist = leftCastle?.UnitData != null;
            var rightExist = rightCastle?.UnitData != null;
            if (leftExist)
            {
                Fix64 leftPos = leftCastle.Position.x + leftCastle.UnitData.DisplayCfg.BodyWidth;
                limit.OriginLeftLimit = limit.LeftFieldLimit = limit.LeftLimit = leftPos;
                limit.OriginLeftLimit -= leftCastle.UnitData.DisplayCfg.ArmorWidth;
                limit.RightFieldLimit = limit.OriginLeftLimit + GetBattleFieldDist();
            }
            if (rightExist)
            {
                Fix64 rightPos;
                if (rightCastle.UnitData.Race == UnitRace.Wall)
                {
                    rightPos = component.GetWallPosition(BattleType).x;
                    Fix64 castleOff = SingleComponent<CastleHelper>.Instance.GetCastleNodeOffset(rightCastle.UnitData.CastleModel, (int)CastleSlot.Office).x;
                    rightPos -= castleOff;
                }
                else
                {
                    rightPos = rightCastle.Position.x + rightCastle.UnitData.DisplayCfg.BodyWidth;
                }
                limit.OriginRightLimit = limit.RightFieldLimit = limit.RightLimit = rightPos;
                limit.OriginRightLimit -= rightCastle.UnitData.DisplayCfg.ArmorWidth;
                // With only a right castle, the left field limit is derived from the right side,
                // so the field keeps its fixed width.
                if (!leftExist)
                {
                    limit.LeftFieldLimit = limit.OriginRightLimit - GetBattleFieldDist();
                }
            }
        }

        /// <summary>
        /// 超出移动范围
        /// </summary>
        public bool OutBattleField(Fix3 pos, Fix64 bodyWidth)
        {
            // A unit is outside when its x, pulled in by its body width, passes either field
            // limit.
            return pos.x < BattleInfo.LeftFieldLimit + bodyWidth || pos.x > BattleInfo.RightFieldLimit - bodyWidth;
        }

        /// <summary>
        /// 修正位置，不超边界
        /// </summary>
        public Fix3 CheckBattleFieldPos(Fix3 pos, UnitConfig unitConfig)
        {
            // The side is chosen by the sign of x, and the position is clamped only on that outer
            // side. For example, x = -20 with a left limit of -15 becomes -15. The close flag is
            // set only for close units on site 1.
            bool left = pos.x < 0;
            Fix64 bodyWidth = unitConfig.BodyWidth + GlobalConstant.DefaultBody;
            bool close = unitConfig.IsClose && unitConfig.UnitSite == 1;
            var limit = GetBattleLimit(left, true, pos.y, bodyWidth, close);
            if (left)
            {
                if (pos.x < limit)
                    pos.x = limit;
            }
            else
            {
                if (pos.x > limit)
                    pos.x = limit;
            }
            return pos;
        }

        /// <summary>
        /// 获取当前条件下允许move的前后点
        /// </summary>
        public Fix64 GetBattleLimit(bool isLeft, bool isBattleField, Fix64 posY, Fix64 bodyWidth = new Fix64(), bool isClose = true)
        {
            Fix64 pox;
            Fix64 offsetX = Fix64.zero;
            int site = 0;
            Fix64 relativeY = posY - SingleComponent<MapComponent>.Instance.GetBattleHeight((int)BattleType);
            if (MapComponent.IsPlayerBattle(BattleType))
                relativeY -= GlobalConstant.PlayerBattleOffsetY;
            if (relativeY >= GlobalConstant.AirStart.flt_value)
            {
                //空中起始寛
                pox = -GlobalConstant.AirStart;
                site = 2;
            }
            else if (relativeY >= GlobalConstant.MiddleStart.flt_value)
            {
                //中间起始寛
                pox = -GlobalConstant.MiddleStart;
                site = 1;
            }
            else
            {
                //地面起始寛
                pox = -GlobalConstant.LandStart;
            }
            //敌方城墙位置
            var subUnit = GetSideTeam(!isLeft);
            // If no team holds the opposite side key yet, this falls back to the main team: the
            // player team for a left limit, the enemy team otherwise.
            if (subUnit == null)
                subUnit = isLeft ? PlayerTeam : EnemyTeam;
            //判断是否城墙存在
            UnitData castle = subUnit?.Castle;
            if (isClose)
            {
                // The row index is the height above the band's start divided by RowInteval,
                // floored at 0. Rows higher up the slope then stand further out by offsetX.
                int row = ((pox + relativeY) / GlobalConstant.RowInteval).int_value;
                if (row < 0) row = 0;
                offsetX = (SingleComponent<CastleHelper>.Instance.GetCastleConfig(subUnit.CastleModel, 2)?.Offset.x ?? GlobalConstant.ColInteval) * row;
            }
            // pox is reused from here on: the band start value is no longer needed once the row
            // has been computed.
            pox = bodyWidth;
            if (isLeft)
            {
                pox = (isBattleField ? BattleInfo.LeftFieldLimit : BattleInfo.LeftLimit) + pox;
            }
            else
            {
                pox = (isBattleField ? BattleInfo.RightFieldLimit : BattleInfo.RightLimit) - pox;
                offsetX = -offsetX;
            }
            if (castle != null)
            {
                // TempWidth records the castle offset plus the width used, for the caller to read
                // after this call.
                BattleInfo.TempWidth = offsetX;
                Fix64 uWidth = Fix64.zero;
                switch (site)
                {
                    case 0:
                        uWidth = castle.DisplayCfg.BodyWidth;
                        break;
                    case 1:
                        uWidth = castle.DisplayCfg.MiddleWidth;
                        break;
                    case 2:
                        uWidth = castle.DisplayCfg.HeadWidth;
                        break;
                }
                if (site != 0)
                {
                    if (Fix64.Abs(uWidth) > Fix64.Abs(castle.DisplayCfg.BodyWidth))
                    {
                        offsetX += uWidth - castle.DisplayCfg.BodyWidth;
                    }
                    else
                    {
                        uWidth = castle.DisplayCfg.BodyWidth;
                    }
                }
                BattleInfo.TempWidth += uWidth;
                pox += offsetX;
            }
            return pox;
        }

        /// <summary>
        /// For every team, the bottom, turret, army and castle units get special attack attributes
        /// that follow the team's hero averages. The stat type depends on attack type (physical
        /// uses Atn, magic uses Int). Bottom and castle also get Hp, Def and Res, and the army's
        /// attack average is computed with its unit count.
        /// </summary>
        protected void SetSpecialAttr()
        {
            for (int i = 0; i < BattleTeams.Count; i++)
            {
                if (BattleTeamDict.TryGetValue(BattleTeams[i], out var teamData))
                {
                    SetSpecialAttr(teamData);
                }
            }
        }

        private void SetSpecialAttr(TeamData teamData)
        {
            if (teamData == null)
                return;
            UnitData unit = teamData.GetUnit(teamData.BottomIID);
            if (unit != null)
            {
                if (unit.AtkType == AtkType.Physics)
                    unit.BattleData.SetSpecialAttr(Constant.Atn, teamData.GetHeroAverageData(UnitAttribute.Atn));
                else if (unit.AtkType == AtkType.Magic)
                    unit.BattleData.SetSpecialAttr(Constant.Int, teamData.GetHeroAverageData(UnitAttribute.Int));
                unit.BattleData.SetSpecialAttr(Constant.Hp, teamData.GetHeroAverageData(UnitAttribute.Hp));
                unit.BattleData.SetSpecialAttr(Constant.Def, teamData.GetHeroAverageData(UnitAttribute.Def));
                unit.BattleData.SetSpecialAttr(Constant.Res, teamData.GetHeroAverageData(UnitAttribute.Res));
            }
            unit = teamData.GetUnit(teamData.TurretIID);
            if (unit != null)
            {
                if (unit.AtkType == AtkType.Physics)
                    unit.BattleData.SetSpecialAttr(Constant.Atn, teamData.GetHeroAverageData(UnitAttribute.Atn));
                else if (unit.AtkType == AtkType.Magic)
                    unit.BattleData.SetSpecialAttr(Constant.Int, teamData.GetHeroAverageData(UnitAttribute.Int));
            }
            BattleUnitData armyUnit = teamData.GetUnit(teamData.ArmyIID) as BattleUnitData;
            if (armyUnit != null)
            {
                if (armyUnit.AtkType == AtkType.Physics)
                    armyUnit.BattleData.SetSpecialAttr(Constant.Atn, teamData.GetHeroAverageData(UnitAttribute.Atn, armyUnit.Num));
                else if (armyUnit.AtkType == AtkType.Magic)
                    armyUnit.BattleData.SetSpecialAttr(Constant.Int, teamData.GetHeroAverageData(UnitAttribute.Int, armyUnit.Num));
            }
            unit = teamData.Castle;
            if (unit != null)
            {
                if (unit.AtkType == AtkType.Physics)
                    unit.BattleData.SetSpecialAttr(Constant.Atn, teamData.GetHeroAverageData(UnitAttribute.Atn));
                else if (unit.AtkType == AtkType.Magic)
                    unit.BattleData.SetSpecialAttr(Constant.Int, teamData.GetHeroAverageData(UnitAttribute.Int));
                unit.BattleData.SetSpecialAttr(Constant.Hp, teamData.GetHeroAverageData(UnitAttribute.Hp));
                unit.BattleData.SetSpecialAttr(Constant.Def, teamData.GetHeroAverageData(UnitAttribute.Def));
                unit.BattleData.SetSpecialAttr(Constant.Res, teamData.GetHeroAverageData(UnitAttribute.Res));
            }
        }

        /// <summary>
        /// Adds the player team's charge value as a team Damage attribute, only when it is
        /// positive.
        /// </summary>
        protected void RefreshChargeBuff()
        {
            if (PlayerTeam != null)
            {
                Fix64 value = PlayerTeam.GetChargeValue();
                if (value > Fix64.zero)
                {
                    SingleComponent<GlobalAttrHelper>.Instance.Invoke(PlayerTeam.BattleData, Constant.Damage, value);
                }
            }
        }

        /// <summary>
        /// The second charge value is applied to every player-camp team as FinalDamageEx, under the
        /// LevelBuffType.Max group key.
        /// </summary>
        protected void RefreshChargeBuff2()
        {
            if (PlayerTeam != null)
            {
                Fix64 value = PlayerTeam.GetChargeValue2();
                if (value > Fix64.zero)
                {
                    RefreshCampAttr(BattleCamp.Player, Constant.FinalDamageEx, value, (long)LevelBuffType.Max);
                }
            }
        }

        /// <summary>
        /// Weakens the enemy based on how many days the level has been cached. The day count
        /// indexes the weakness table and is clamped to its last entry: with cacheDay 5 and a
        /// 3-entry table, entry [2] is used. Outside PvP the boss HP bonus is 100*100 divided by
        /// that percent, so 50 gives 200. EnemyTeam must exist when cacheDay is positive.
        /// </summary>
        protected void RefreshCacheWeak()
        {
            int auto = FillLogDb.QueryInt("cacheDay");
            if (auto <= 0) return;
            int n = Math.Min(auto, CommonConfig.BattleLevelWeakHpPercent.Length);
            Fix64 weakPercent = CommonConfig.BattleLevelWeakHpPercent[n - 1];
            if (weakPercent > Fix64.zero)
            {
                TeamData enemy = EnemyTeam;
                SingleComponent<GlobalAttrHelper>.Instance.Invoke(enemy.BattleData, Constant.HpPercentPlus, weakPercent);
                if (!IsPvP)
                {
                    SingleComponent<GlobalAttrHelper>.Instance.Invoke(enemy.BattleData, Constant.BossHpPercentPlus, Fix64.hundred * Fix64.hundred / weakPercent);
                }
            }
            BattleInfo.AddLog($"关卡停留{auto}天： 血量衰减|{weakPercent}%,");
        }

        /// <summary>
        /// 设置变异英雄的buff
        /// </summary>
        protected void RefreshAwakenBuff()
        {
            for (int i = 0; i < BattleTeams.Count; i++)
            {
                if (BattleTeamDict.TryGetValue(BattleTeams[i], out var teamData))
                {
                    SetAwakenBuff(teamData);
                }
            }
        }

        /// <summary>
        /// Applies each awakening buff for the hero's awaken level. Heroes without awaken data and
        /// non-hero units are skipped.
        /// </summary>
        private void SetAwakenBuff(TeamData teamData)
        {
            if (teamData == null)
                return;

            var units = teamData.GetUnitDatas();
            foreach (var unitData in units)
            {
                if (!unitData.IsHero)
                    continue;
                if (!UnitAwakenHeroConfigCategory.Instance.HaveAwakenData(unitData.UnitId))
                    continue;
                var buffLists = UnitAwakenHeroConfigCategory.Instance.GetAwakenBuffs(unitData.UnitId, unitData.Awaken);
                for (int k = 0; k < buffLists.Count; k++)
                {
                    SingleComponent<BuffHelper>.Instance.InvokeAwaken(buffLists[k], unitData);
                }
            }
        }

        public bool IsLoopType(BattleKind battleKind)
        {
            return battleKind == BattleKind.Wall;
        }

        /// <summary>
        /// 设置战斗类型
        /// </summary>
        public BattleKind GetBattleKind(UnitConfig castleConfig)
        {
            BattleKind battleKind;
            switch (castleConfig.UnitRace)
            {
                case UnitRace.AbyssTotems: battleKind = BattleKind.AbyssTotems; break;
                case UnitRace.Warcraft: battleKind = BattleKind.Boss; break;
                case UnitRace.Wall: battleKind = BattleKind.Wall; break;
                default: battleKind = BattleKind.Against; break;
            }
            return battleKind;
        }

        /// <summary>
        /// A field without a SkillRelease component treats every release as unavailable.
        /// </summary>
        public bool UnAvailableSkill(long releaseID)
        {
            return SkillRelease == null || SkillRelease.UnAvailable(releaseID);
        }

        public void ClearRuntimeTrees()
        {
            if (RuntimeTrees != null)
            {
                for (int i = 0; i < RuntimeTrees.Length; i++)
                {
                    RuntimeTrees[i]?.Dispose();
                }
                RuntimeTrees.Clear();
            }
        }

        /// <summary>
        /// Slow-motion requests are reference counted. RefreshTimeScale is registered as the
        /// counter's first-add and zero actions, so the effective scale is recomputed when the
        /// first request starts and when the last one ends. Each true call needs a matching false
        /// call.
        /// </summary>
        public void SlowTimeScale(bool isSlow)
        {
            if (SlowRefCounter == null)
            {
                SlowRefCounter = new RefCounter();
                SlowRefCounter.SetFistAddAction(RefreshTimeScale);
                SlowRefCounter.SetZeroAction(RefreshTimeScale);
            }
            if (isSlow)
                SlowRefCounter.Retain();
            else
                SlowRefCounter.Release(1);
        }

        public void RefreshTimeScale()
        {
            RefreshTimeScale(TimeScale, true);
        }

        /// <summary>
        /// TimeScale keeps the requested scale, while the frame timer gets it multiplied by 0.3
        /// while any slow request is held. For example, 2 becomes 0.6. With no frame timer only the
        /// stored value changes.
        /// </summary>
        public void RefreshTimeScale(float timeScale, bool isSend = false)
        {
            TimeScale = timeScale;
            if (FrameTimer == null)
                return;
            if (SlowRefCounter != null && SlowRefCounter.RefCount > 0)
            {
                timeScale *= 0.3f;
            }
            FrameTimer.TimeScale = timeScale;
        }

        public void AddPreloadUnit(int unitId)
        {
            if (IsLogic)
            {
                return;
            }
            if (m_PreloadUnitIdSet == null) m_PreloadUnitIdSet = new HashSet<int>();
            m_PreloadUnitIdSet.Add(unitId);
        }

        /// <summary>
        /// Creates the team containers, the message manager and the child components.
        /// BattleCoolDown is awakened with FrameTimer, so the timer must be created first.
        /// BattleInfo is created here only for logic fields. The frame timer's update events are
        /// then wired to this field's update handlers. Clock is given a time source that always
        /// returns 0, and OnBattleUpdate advances it by 0.2 per frame.
        /// </summary>
        protected override void OnAwake()
        {
            this.MsgManager = new MsgManager();
            BattleCampDict = new Dictionary<BattleCamp, FightCamp>();
            BattleCamps = new List<BattleCamp>();
            BattleTeamDict = new Dictionary<long, TeamData>();
            BattleTeamSideDict = new Dictionary<int, long>();
            BattleTeams = new List<long>();
            this.FightComponent = this.AddComponent<FightComponent>();
            BattleUnit = this.AddComponent<BattleUnitComponent>();
            FrameTimer = this.AddComponent<BattleFrameTimerComponent>();
            TweenComponent = this.AddComponent<BattleTweenComponent>();
            DamageCount = this.AddComponent<DamageCountComponent>();
            this.MultiTask = this.AddComponent<BattleMultipleTaskComponent>();
            this.SkillRelease = this.AddComponent<SkillRelease>();
            Clock = new NPBehave.Clock(() => 0f);
            RuntimeTrees = ArrayX<ETRuntimeTree>.Create(10);
            RuntimeTreePools = new Dictionary<string, ArrayX<ETRuntimeTree>>();
            if (IsLogic)
                BattleInfo = this.AddComponent<ServerBattleInfo>();
            BattleCoolDown = this.AddComponent<BattleCoolDownComponent>();
            BattleCoolDown.Awake(FrameTimer);
            FrameTimer.BattleFrameUpdate += OnBattleUpdate;
            FrameTimer.FixedBattleFrameUpdate += OnFixedBattleFrameUpdate;
        }

        /// <summary>
        /// Unhooks the frame-timer handlers before anything is cleared, disposes the active and
        /// pooled behaviour trees, then clears the child components and resets fields. MsgManager
        /// and IDGenerater are disposed last and must still be non-null at that point.
        /// </summary>
        protected override void OnDisposed()
        {
            FrameTimer.BattleFrameUpdate -= OnBattleUpdate;
            FrameTimer.FixedBattleFrameUpdate -= OnFixedBattleFrameUpdate;

            ClearRuntimeTrees();
            RuntimeTrees?.Dispose();
            RuntimeTrees = null;
            if (RuntimeTreePools != null)
            {
                RuntimeTreePools.Foreach((key, value) =>
                {
                    for (int i = 0; i < value.Length; i++)
                        value[i]?.Dispose();
                    value.Dispose();
                });
                RuntimeTreePools = null;
            }

            base.ClearComponents();
            BattleMgr = null;
            BattleId = 0;
            BattleTime = 0;
            BeginTime = 0;
            IsGoPower = false;
            BattleKind = BattleKind.None;
            IsLoadDone = false;
            FillLogDb = null;
            DamageUnit = 0;
            Boss = null;
            MultiTask = null;
            FightComponent = null;
            BattleUnit = null;
            BattleInfo = null;
            DamageCount = null;
            FrameTimer = null;
            TweenComponent = null;
            SkillRelease = null;
            MoveX = Fix64.zero;
            LoadToken?.Dispose();
            LoadToken = null;
            SkillRelease = null;
            MsgManager.Dispose();
            MsgManager = null;

            IDGenerater.Dispose();
            IDGenerater = null;
        }

        /// <summary>
        /// Left empty so that base.ClearComponents in OnDisposed is the only place components are
        /// cleared.
        /// </summary>
        protected override void ClearComponents()
        {
        }

        public async ETTask EnterBattle(int level, bool isAuto = false)
        {
            this.BattleInfo.Level = level;
            await EnterBattle(isAuto);
        }

        /// <summary>
        /// Records the create time, builds the main enemy team from GetTeamDb if none exists yet,
        /// and then runs BattleInfo's before and after hooks around OnEnterBattle. With isAuto the
        /// ready step follows right away.
        /// </summary>
        public async ETTask EnterBattle(bool isAuto = false)
        {
            CreateTime = DateMgr.Game.Now;
            if (EnemyTeam == null)
            {
                DData eTeamDb = GetTeamDb(BattleCamp.Enemy);
                CreateTeam(eTeamDb, true);
            }

            await BattleInfo.BeforeEnterBattle();
            OnEnterBattle();
            await BattleInfo.AfterEnterBattle();

            if (isAuto)
                await DoReadyBattleTask();
        }

        public virtual async ETTask OnCustomContinue()
        {
            await ETTask.CompletedTask;
        }

        public void ReadyBattle()
        {
            DoReadyBattleTask().Coroutine();
        }

        /// <summary>
        /// Stops if the field is disposed or the result is already final. Otherwise castles are
        /// spawned, then bounds are computed from them, then the pre-ready message and hook run,
        /// then the state becomes Ready, then the team caches are applied. Only after BattleInfo's
        /// ready hook is a new load token made and OnLoad called.
        /// </summary>
        protected async ETTask DoReadyBattleTask()
        {
            if (IsDisposed || BattleInfo.FinalState == BattleState.Finish) return;
            CreateCastles();
            UpdateLimit();
            MsgManager.Publish("BeforeReadyBattle");
            BeforeReadyBattle();
            SetBattleState(BattleState.Ready);
            OnReadyBattle();
            await BattleInfo.AfterReadyBattle();
            LoadToken = BattleComponent.Create<BattleCancellationTokenSource>(this, null);
            OnLoad();
        }

        /// <summary>
        /// Stops the frame timer and records the elapsed time.
        /// </summary>
        public virtual void OverBattle()
        {
            CostTime = DateMgr.Game.Now - BeginTime;
            FrameTimer.Close();
            BattleInfo.OnOverBattle();
        }

        /// <summary>
        /// Clears units before teams so that teams are released after their units. FinishAction
        /// runs last, when the field is already empty.
        /// </summary>
        public virtual void FinishBattle()
        {
            BattleUnit.ClearUnits();
            ClearAllTeam();
            SkillRelease.Clear();
            BattleInfo.OnFinishBattle();
            FinishAction?.Invoke();
        }

        /// <summary>
        /// Forces a LoseOver state unless the battle is already over, then ends the battle and asks
        /// the parent manager to finish this battle id.
        /// </summary>
        public virtual void CloseBattle()
        {
            if (State < BattleState.LoseOver)
                SetBattleState(BattleState.LoseOver);
            OverBattle();
            GetParent<BattleMgr>()?.FinishBattle(BattleId);
        }

        /// <summary>
        /// Setting the same state again while at or before Fighting logs an error and still applies
        /// it. Once the final state lies between Finish and FakeWin, any other state is ignored.
        /// Every accepted change notifies BattleInfo with the previous state.
        /// </summary>
        public void SetBattleState(BattleState state)
        {
            if (state == State && State <= BattleState.Fighting)
                $"重复设置状态: {state}".Error();
            else if (BattleInfo.FinalState >= BattleState.Finish && BattleInfo.FinalState <= BattleState.FakeWin && state != BattleInfo.FinalState)
                return;
            BattleState lastState = State;
            State = state;
            BattleInfo?.OnStateChange(lastState).Coroutine();
        }

        /// <summary>
        /// Runs only while InBattle: it executes queued inputs, ticks the behaviour clock and
        /// trees, and checks shape skills. The time limit is checked only when BattleTime is
        /// non-zero.
        /// </summary>
        protected virtual void OnBattleUpdate()
        {
            if (!InBattle)
                return;
            BattleInfo.ExecuteInputs();
            Clock.Update(0.2f);
            RuntimeTrees.Refresh();
            RefreshShapeSkill();

            if (BattleTime == 0 || IsOver) return;
            OnUpdateTime();
        }

        protected void OnFixedBattleFrameUpdate()
        {
            BattleInfo?.OnFixedBattleFrameUpdate();
            RefreshBattleOver();
        }

        /// <summary>
        /// When FixedTime reaches BattleTime, the limit is cleared and the battle ends, either by
        /// the custom balance or by a BattleOverEvent carrying false. Before that a
        /// BattleTimeUpdate message is sent each frame.
        /// </summary>
        protected virtual void OnUpdateTime()
        {
            if (BattleTime - FrameTimer.FixedTime <= 0)
            {
                BattleTime = 0;
                if (IsCustomTimeBalance)
                {
                    DoCustomTimeBalance();
                }
                else
                {
                    MsgManager.Publish("BattleOverEvent", false, false);
                }
            }
            else
                MsgManager.Publish("BattleTimeUpdate");
        }

        protected virtual bool IsCustomTimeBalance => false;

        /// <summary>
        /// Decides a timeout by the first HP value of each camp, with the higher side winning. On
        /// an exact tie, power decides. The message argument is true when the player side wins.
        /// </summary>
        protected virtual void DoCustomTimeBalance()
        {
            var teamMgr = GetFightCamp(BattleCamp.Player);
            var (total, cur) = teamMgr.GetHp();
            var power = teamMgr.GetPower();
            var eTeamMgr = GetFightCamp(BattleCamp.Enemy);
            var (eTotal, eCur) = eTeamMgr.GetHp();
            var ePower = eTeamMgr.GetPower();

            if (total == eTotal)
            {
                MsgManager.Publish("BattleOverEvent", power > ePower, false);
            }
            else
            {
                MsgManager.Publish("BattleOverEvent", total > eTotal, false);
            }
        }

        /// <summary>
        /// Applies the final state that BattleInfo has recorded, but only outside the timer's
        /// update step and while the timer is running. A result that is not final, or that is
        /// already Finish, does nothing. If the battle is already over in a different state, the
        /// result is not applied.
        /// </summary>
        public void RefreshBattleOver()
        {
            if (BattleInfo == null || BattleInfo.FinalState == BattleState.None || BattleInfo.FinalState == BattleState.Finish)
                return;
            if (FrameTimer == null || FrameTimer.InBattleUpdate || !FrameTimer.IsRunning)
                return;
            BattleState state = State;
            if (state < BattleState.LoseOver)
                SetBattleState(BattleInfo.FinalState);
            else if (BattleInfo.FinalState != state)
                return;
            OverBattle();
        }

        protected virtual void OnConfig(object args)
        {
        }

        public virtual void PreFillOtherData(DData data)
        {

        }

        /// <summary>
        /// Copies only the cache day and the two main team caches into FillLogDb, then passes the
        /// full data to FillData.
        /// </summary>
        public void FillOtherData(DData data)
        {
            if (data == null)
                return;
            string key = "cacheDay";
            var day = data.QueryInt(key);
            if (day > 0)
                FillLogDb.SetInt(key, day);

            key = "teamcache";
            DData cache = data.QueryData(key);
            if (cache != null)
                FillLogDb.SetData(key, cache);
            key = "eteamcache";
            cache = data.QueryData(key);
            if (cache != null)
                FillLogDb.SetData(key, cache);
            FillData(data);
        }

        public virtual void FillData(DData data)
        {

        }

        /// <summary>
        /// Exports the state and damage counts. The full export adds the frame count, final seed,
        /// enemy deaths, player power, and the wave when it is above 1. It needs PlayerTeam when
        /// isFull is set.
        /// </summary>
        public virtual DData ExportQuickData(bool isFull = true)
        {
            DData node = new DData();
            node.SetInt("state", (int)State);
            node.SetData("damageCount", DamageCount.Export());
            if (isFull)
            {
                node.SetInt("frame", FrameTimer.FrameCount);
                node.SetLong("fseed", BattleInfo.FinalSeed);
                node.SetInt("enemyDieNum", BattleInfo.EnemyDieNum);
                node.SetLong("power", PlayerTeam.TotalPower);
                if (BattleInfo.Wave > 1)
                    node.SetInt("fwave", BattleInfo.Wave);
            }
            return node;
        }

        /// <summary>
        /// Restores the frame count and damage counts from an exported node before passing the node
        /// on to BattleInfo.
        /// </summary>
        public virtual void CopyBattleResult(DData db)
        {
            if (db == null)
                return;
            FrameTimer.FrameCount = db.QueryInt("frame");
            var damageDb = db.QueryData("damageCount");
            if (DamageCount != null && damageDb != null)
                DamageCount.Import(damageDb);
            BattleInfo.CopyBattleResult(db);
        }

        /// <summary>
        /// Attributes and buffs are applied before AfterTeamReady sorts and sides the teams.
        /// </summary>
        protected void BaseEnterBattle()
        {
            SetSpecialAttr();
            RefreshChargeBuff();
            RefreshChargeBuff2();
            RefreshCacheWeak();
            RefreshAwakenBuff();
            AfterTeamReady();
        }

        /// <summary>
        /// Sorting all teams, then each camp's teams, must come before SideAllTeam, because side
        /// numbers follow the sorted camp lists.
        /// </summary>
        public void AfterTeamReady()
        {
            SortAllTeam();
            SortCampTeam();
            SideAllTeam();
            MsgManager.Publish("AfterTeamReady");
        }

        protected virtual void OnEnterBattle()
        {
            BaseEnterBattle();
        }

        public virtual async ETTask LoadAfterEnterBattle()
        {
            await ETTask.CompletedTask;
        }

        public virtual async ETTask LoadBeforeStartBattle()
        {
            await ETTask.CompletedTask;
        }

        protected virtual void BeforeReadyBattle()
        {
            ReadyAllTeam();
        }

        /// <summary>
        /// The ready step restores HP from the caches, and OnStartBattle calls the same routine
        /// again so that cooldowns are restored once the state is Fighting.
        /// </summary>
        protected virtual void OnReadyBattle()
        {
            RefreshTeamCache();
        }

        protected virtual void OnLoad()
        {
        }

        public virtual void OnStartBattle()
        {
            RefreshTeamCache();
        }

        protected void RefreshLoadState()
        {
            IsLoadDone = true;
            BattleUnit.CheckEnemy(true);
        }

        /// <summary>
        /// The field is cleared before Cancel so that any code reached during cancellation sees no
        /// active token.
        /// </summary>
        protected void StopLoad()
        {
            if (LoadToken != null)
            {
                var tk = LoadToken;
                LoadToken = null;
                tk.Cancel();
            }
            IsLoadDone = true;
        }

        /// <summary>
        /// Builds a field of the given subtype, or the base type when none is given. A type that
        /// cannot be cast returns null. The ID generator is set up before OnInit, and IsLogic must
        /// be set before OnAwake because OnAwake reads it.
        /// </summary>
        public static BaseBattleField Create(BattleMgr battleMgr, bool isLogic = false, Type type = null)
        {
            BaseBattleField battleField = type == null ? new BaseBattleField() : Activator.CreateInstance(type) as BaseBattleField;
            if (battleField == null)
                return null;
            battleField.SetBattle(battleField);
            battleField.BattleMgr = battleMgr;
            battleField.IDGenerater = new IDGeneraterComponent();
            battleField.IDGenerater.InitStart(int.MaxValue);
            battleField.OnInit();
            battleField.Parent = battleMgr;
            battleField.IsLogic = isLogic;
            battleField.OnAwake();
            return battleField;
        }
    }
}
