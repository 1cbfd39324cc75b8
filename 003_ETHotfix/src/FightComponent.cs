/*
 * Keeps a FightDistance child for each battle unit id, holding its candidate enemies, its chosen
 * target, any forced or taunt target and the units attacking it. AddUnit works in both directions.
 * First the new unit learns its enemies: skill-site matches, castle targets and team leaders. Then
 * it is offered as a candidate to enemies and to same-camp units with a live mutiny time, all
 * through the filters in UpdateUnitEnemyInfo. Whenever a target may change, the code reads the old
 * TargetId and lets FightDistance recompute it. On a change it moves the attacked link, shifts
 * HatredCount from the old target to the new one unless the attacker has Defy, and fires the
 * ChgAtkTarget buff trigger.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{

    public class FightComponent : BattleComponent
    {
        /// <summary>
        /// Maps a unit id to its FightDistance. An entry can exist with a null value, so lookups
        /// here check both ContainsKey and null.
        /// </summary>
        private Dictionary<long, FightDistance> m_AllUnits;
        /// <summary>
        /// Scratch array owned by this component and disposed in OnDisposed.
        /// </summary>
        public LongArray TempArray;//临时保存数据的地方
        protected override void OnAwake()
        {
            m_AllUnits = new Dictionary<long, FightDistance>();
            TempArray = LongArray.Create(1);//基本是一个或两个
        }

        protected override void OnDisposed()
        {
            m_AllUnits = null;
            if (TempArray != null)
            {
                TempArray.Dispose();
                TempArray = null;
            }
        }
        public void AddUnit(SubUnit unit)
        {
            // Covers both a missing key and a key left at null; an existing FightDistance keeps
            // its state and is not initialised again.
            if (!m_AllUnits.ContainsKey(unit.Id))
                m_AllUnits.Add(unit.Id, null);
            if (m_AllUnits[unit.Id] == null)
            {
                // Each FightDistance is created as a multi-component child of this component.
                m_AllUnits[unit.Id] = this.AddMultiComponent<FightDistance>();
                m_AllUnits[unit.Id].Init(unit.Id, unit.UnitData.UnitAi);
                m_AllUnits[unit.Id].RandomAtk = unit.RefData.RandomAtk;
            }
            // A unit that cannot attack builds no candidate list of its own, but it is still
            // offered to other units below.
            if (unit.UnitData.CanAttack)
            {
                //可以作为战士单位 --> 更新 对方的 特化、攻击距离最近的单位，更新后 特化-->通用--->单位无 （均不可以作为战士单位）
                LongArray endUnits = unit.BattleField.BattleUnit.GetUnitBySkillSite(unit.UnitData.EnemyCamp, unit.UnitData.SkillSite, unit, false);
                for (int i = 0; i < endUnits.Length; i++)
                {
                    SubUnit subUnit = BattleField.GetUnit(endUnits[i]);
                    if (subUnit != null && !subUnit.IsDie && !subUnit.IsCastleTarget && !subUnit.UnitData.IsCharger)
                    {//活的单位，如果不是城堡目标或者充电器,或者是其专属目标(加速器),且不是隐身的单位.隐身的单位除非是自己找到,否则要么选择射程外距离最近的目标,要么没目标不攻城
                        UpdateUnitEnemyInfo(unit, subUnit);
                    }
                }
                // The LongArray returned by GetUnitBySkillSite is disposed here, once it has been
                // read.
                endUnits.Dispose();
                endUnits = null;
                BattleCamp enemyCamp = unit.UnitData.EnemyCamp;
                var targets = BattleField.GetCampTeams(enemyCamp);
                // Castle targets and the leader of each live enemy team are added without the
                // castle-target and charger exclusions used on the skill-site list above.
                for (int i = 0; i < targets.Count; ++i)
                {
                    var target = targets[i];
                    if (target == null || target.IsDisposed)
                    {
                        continue;
                    }
                    
                    var castleTargets = target.CastleTargets;
                    for (int j = 0; j < castleTargets.Count; j++)
                    {
                        SubUnit subUnit = BattleField.GetUnit(castleTargets[j], false);
                        if (subUnit != null && !subUnit.IsDie)
                        {
                            UpdateUnitEnemyInfo(unit, subUnit);
                        }
                    }

                    var leader = target.Leader?.SubUnit;
                    if (leader != null && !leader.IsDie)
                    {
                        UpdateUnitEnemyInfo(unit, leader);
                    }
                }
                // The target is chosen only after every candidate has been added, so the choice
                // sees all of them.
                UpdateSelfTarget(unit);
                if (unit.UnitData.IsClose && !unit.IsSummon)
                {//独占目标,召唤物不做独占
                    // With update false this reads the current target without forcing a recompute.
                    // A live target that is neither a castle nor a castle target is then locked in
                    // as the forced target.
                    SubUnit target = GetEnemyUnit(unit.Id, false);
                    if (target != null)
                    {
                        if (!target.IsDie && !target.IsCastle && !target.IsCastleTarget)
                        {
                            ForceUpdateUnitEnemy(unit, target.Id);
                        }
                    }
                }
            }
            //把自己加入到所有的考虑范围。攻击集合中。（考虑是否可以攻城--依赖于可以攻城范围内的单位）。攻击与被攻击集合独立
            UpdateEnemyTarget(unit, unit.UnitData.EnemyCamp);
            UpdateMutinyTarget(unit, unit.UnitData.BattleCamp);
        }
        

        /// <summary>
        /// Works in the reverse direction: each live enemy unit, across every site group and then
        /// the invalid-unit list, gets the given unit as a candidate. An invincible unit returns at
        /// once and is added to no one's list.
        /// </summary>
        private void UpdateEnemyTarget(SubUnit unit, BattleCamp enemyCamp)
        {
            if (unit.UnitData.IsInvincible) return;
            var endUnits = BattleField.BattleUnit.GetUnitsByCamp(enemyCamp);
            for (int i = 0; i < BattleUnitComponent.UnitSites.Length; i++)
            {
                var sites = BattleUnitComponent.UnitSites[i];
                var ends = endUnits[sites];
                for (int j = 0; j < ends.Length; j++)
                {
                    SubUnit subUnit = BattleField.GetUnit(ends[j]);
                    if (subUnit != null && !subUnit.IsDie)
                    {
                        UpdateUnitEnemyInfo(subUnit, unit);
                    }
                }
            }
            //被攻击给自己的信息
            LongArray invalidTargets = BattleField.BattleUnit.GetInvalidUnitsByCamp(enemyCamp);
            for (int i = 0; i < invalidTargets.Length; i++) 
            {
                // A null result from GetUnit is rejected by the first check in
                // UpdateUnitEnemyInfo.
                UpdateUnitEnemyInfo(BattleField.GetUnit(invalidTargets[i]), unit);//能攻击到的都是在无效列表中的
            }
        }

        /// <summary>
        /// 更新每个自己阵营的反叛目标
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="selfCamp"></param>
        private void UpdateMutinyTarget(SubUnit unit, BattleCamp selfCamp)
        {
            if (unit.UnitData.IsInvincible) return;
            // Nothing is done for a camp without mutiny entries.
            if (BattleField.BattleUnit.GetMutinyCount(selfCamp) <= 0) return;//没有反叛目标
            var selfUnits = BattleField.BattleUnit.GetUnitsByCamp(selfCamp);
            for (int i = 0; i < BattleUnitComponent.UnitSites.Length; i++)
            {
                var sites = BattleUnitComponent.UnitSites[i];
                var selfs = selfUnits[sites];
                for (int j = 0; j < selfs.Length; j++)
                {
                    SubUnit subUnit = BattleField.GetUnit(selfs[j]);
                    // !(time < 0) admits a mutiny time of zero or more; a unit with a negative
                    // time is skipped.
                    if (subUnit != null && !subUnit.IsDie && !(BattleField.BattleUnit.GetMutinyTime(subUnit.Id) < 0))//有设置反抗目标且时间未过（不鉴别反叛者是否反叛技能者）
                    {
                        UpdateUnitEnemyInfo(subUnit, unit);
                    }
                }
            }
        }

        /// <summary>
        /// 设置单位最近的攻击目标
        /// </summary>
        /// <param name="unit"></param>
        public void UpdateSelfTarget(SubUnit unit)
        {//获取最近的攻击目标
            // A null unit, or one without a FightDistance, is left unchanged.
            if (unit != null && m_AllUnits.ContainsKey(unit.Id) && m_AllUnits[unit.Id] != null)
            {
                long preTarget = m_AllUnits[unit.Id].TargetId;
                m_AllUnits[unit.Id].UpdateBlockTarget();
                long curTarget = m_AllUnits[unit.Id].TargetId;//返回最近的
                // Example: the target moves from A to B. A drops this attacker from its attacked
                // set and B gains it. A's HatredCount falls by one and B's rises by one, which is
                // skipped for Defy or null BattleData. Then ChgAtkTarget fires with B.
                if(preTarget != curTarget)
                {
                    if (m_AllUnits.ContainsKey(preTarget))
                        m_AllUnits[preTarget]?.UpdateAttacked(unit.Id, false);
                    if (m_AllUnits.ContainsKey(curTarget))
                        m_AllUnits[curTarget]?.UpdateAttacked(unit.Id, true);
                    if (unit.BattleData != null && !unit.BattleData.Defy)
                    {
                        UpdateHatredCount(preTarget, false);
                        UpdateHatredCount(curTarget, true);
                    }
                    SingleComponent<BuffHelper>.Instance.ReleaseBuff(BattleField, unit.Id, curTarget, MethodTriggerType.ChgAtkTarget);
                }
            }
        }

        /// <summary>
        /// Only live units are adjusted; a missing or dead target leaves every count unchanged.
        /// </summary>
        private void UpdateHatredCount(long targetId, bool isAdd)
        {
            var target = BattleField.GetUnit(targetId, false);
            if (target != null && !target.IsDie)
            {
                if (isAdd) target.HatredCount++;
                else target.HatredCount--;
            }
        }

        /// <summary>
        /// 寻找附近拥有影响范围的单位
        /// </summary>
        public void FindEnemy(SubUnit unit)
        {
            UpdateSelfTarget(unit);
        }

        /// <summary>
        /// 强制刷新单位身上敌人状态
        /// </summary>
        /// <param name="battleId"></param>
        /// <param name="camp"></param>
        public void ForceUpdateCampTarget(long battleId, BattleCamp camp)
        {
            // The battle is looked up by id only to list the camp's units; each unit is then
            // resolved through this component's BattleField.
            var battle = SingleEntity<BattleMgr>.Instance.GetBattle(battleId);
            if (battle == null) return;
            var units = battle.BattleUnit.GetUnitsByCamp(camp);
            for (int i = 0; i < BattleUnitComponent.UnitSites.Length; i++)
            {
                var sites = BattleUnitComponent.UnitSites[i];
                var units2 = units[sites];
                for (int j = 0; j < units2.Length; j++)
                {
                    SubUnit subUnit = BattleField.GetUnit(units2[j]);
                    if (subUnit != null && !subUnit.IsDie)
                    {
                        // m_AllUnits is indexed directly here, so every live unit of the camp, in
                        // the site groups and in the invalid list, is expected to have an entry.
                        // Its current attack is reset and its forced target is cleared.
                        m_AllUnits[units2[j]].UpdateCurAttack(true);
                        m_AllUnits[units2[j]].ForceTargetId = 0;//强制停止嘲讽
                    }
                }
            }
            var units3 = battle.BattleUnit.GetInvalidUnitsByCamp(camp);
            for (int j = 0; j < units3.Length; j++)
            {
                SubUnit subUnit = BattleField.GetUnit(units3[j]);
                if (subUnit != null && !subUnit.IsDie)
                {
                    m_AllUnits[units3[j]].UpdateCurAttack(true);
                    m_AllUnits[units3[j]].ForceTargetId = 0;//强制停止嘲讽
                }
            }
        }

        public void UpdateCurAttack(SubUnit unit, bool isReset = false)
        {
            if (m_AllUnits.ContainsKey(unit.Id) && m_AllUnits[unit.Id] != null)
            {
                if (isReset)
                {
                    long preTarget = m_AllUnits[unit.Id].TargetId;
                    // Releases the old target's attacked link and hatred before the reset. Hatred
                    // is skipped for Defy units, as in the target-change paths.
                    if (preTarget > 0)
                    {
                        if (m_AllUnits.ContainsKey(preTarget))
                            m_AllUnits[preTarget]?.UpdateAttacked(unit.Id, false);
                        if (unit.BattleData != null && !unit.BattleData.Defy)
                            UpdateHatredCount(preTarget, false);
                    }
                }
                // With isReset false only this FightDistance call runs, and no link or hatred is
                // touched.
                m_AllUnits[unit.Id].UpdateCurAttack(isReset);
            }
        }

        public long GetUnitCurAtkTarget(SubUnit unit)
        {
            if (m_AllUnits.ContainsKey(unit.Id) && m_AllUnits[unit.Id] != null)
                return m_AllUnits[unit.Id].CurAttakcId;
            // 0 stands for a unit that has no FightDistance.
            return 0;
        }

        /// <summary>
        /// 强制目标
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="targetId">目标ID</param>
        /// <param name="isMock">是否是嘲讽</param>
        public void ForceUpdateUnitEnemy(SubUnit unit, long targetId, bool isMock = false)
        {
            // A taunt is refused when the unit has a NoMock buff, or is a boss whose BossMockCD is
            // still later than the current FixedTime.
            if (isMock)
            {
                bool noMock = unit.BuffComponent?.ExistBuff(BuffType.NoMock) ?? false;
                if (!noMock)
                {
                    noMock = unit.IsBoss && unit.BattleData.QueryFix64("BossMockCD") > (Fix64)BattleField.FrameTimer.FixedTime;
                }
                if (noMock) return;
            }
            // Setting the same ForceTargetId again does nothing, so it neither logs again nor
            // restarts the boss cooldown.
            if (m_AllUnits.ContainsKey(unit.Id) && m_AllUnits[unit.Id] != null && m_AllUnits[unit.Id].ForceTargetId != targetId)
            {
                long preTarget = m_AllUnits[unit.Id].TargetId;
                m_AllUnits[unit.Id].UpdateForceTarget(targetId);
                if (Define.IsEditorMode && GlobalConstant.PrintBattleLog && BattleField.EnableLog)
                {
                    // The log names the taunter when a taunt starts and the previous target when
                    // it ends.
                    SubUnit onTarget = BattleField.GetUnit(isMock ? targetId : preTarget, false);
                    if (onTarget != null)
                        Log.Info($"{SingleComponent<UnitHelper>.Instance.GetUnitTopName(onTarget.UnitId)} {(isMock ? "嘲讽" : "结束嘲讽")}：{SingleComponent<UnitHelper>.Instance.GetUnitTopName(unit.UnitId)}");
                }
                if (unit.IsBoss)
                {
                    // Any accepted change on a boss, taunt or not, starts the cooldown. Example:
                    // FixedTime 1000 and BossMockInteval 3000 store 4000, so taunts are refused
                    // while FixedTime is below 4000.
                    unit.BattleData.SetOther("BossMockCD", BattleField.FrameTimer.FixedTime + CommonConfig.BossMockInteval);
                }
                // When the forced id equals the old target, the recompute and the link, hatred and
                // buff updates are all skipped.
                if (preTarget != targetId)
                {
                    //只是更新原先的攻击目标不等于现在的的攻击目标
                    m_AllUnits[unit.Id].UpdateBlockTarget();
                    long curTarget = m_AllUnits[unit.Id].TargetId;
                    bool defy = unit.BattleData.Defy;
                    if (preTarget != curTarget)
                    {
                        if (m_AllUnits.ContainsKey(preTarget))
                            m_AllUnits[preTarget]?.UpdateAttacked(unit.Id, false);
                        if (m_AllUnits.ContainsKey(curTarget))
                            m_AllUnits[curTarget]?.UpdateAttacked(unit.Id, true);
                        if (!defy)
                        {
                            UpdateHatredCount(preTarget, false);
                            UpdateHatredCount(curTarget, true);
                        }
                        SingleComponent<BuffHelper>.Instance.ReleaseBuff(BattleField, unit.Id, curTarget, MethodTriggerType.ChgAtkTarget);
                    }
                }
            }
        }

        public long GetUnitForceTarget(SubUnit unit)
        {
            if (m_AllUnits.ContainsKey(unit.Id) && m_AllUnits[unit.Id] != null)
                return m_AllUnits[unit.Id].ForceTargetId;
            return 0;
        }
        //会导致单位重新升序链表

        public void UpdateUnitCheck(SubUnit unit, bool isAdd, long key, System.Func<long, bool> func)
        {
            // PriorityAtkType.None takes the check-function branch.
            UpdateUnitCheck(unit, isAdd, key, PriorityAtkType.None, func);
        }

        public void UpdateUnitCheck(SubUnit unit, bool isAdd, long key, PriorityAtkType type)
        {
            // With no function, only PriorityAtkType.BindTarget changes anything; other types
            // return early.
            UpdateUnitCheck(unit, isAdd, key, type, null);
        }

        public void UpdateUnitCheck(SubUnit unit, bool isAdd, long key, PriorityAtkType type, System.Func<long, bool> func)
        {
            if (m_AllUnits.ContainsKey(unit.Id) && m_AllUnits[unit.Id] != null)
            {
                long preTarget = m_AllUnits[unit.Id].TargetId;
                if (type == PriorityAtkType.BindTarget)
                {
                    m_AllUnits[unit.Id].RefreshPriorityBind(isAdd, key);
                }
                else
                {
                    // Without a function nothing changes and no recompute happens.
                    if (func == null) return;
                    m_AllUnits[unit.Id].RefreshCheckFunc(isAdd, key, func);
                }
                //判断有效性
                m_AllUnits[unit.Id].UpdateCurAttack(true);
                // The current attack has just been reset, so the block-target recompute runs under
                // the new check or bind set.
                m_AllUnits[unit.Id].UpdateBlockTarget();
                long curTarget = m_AllUnits[unit.Id].TargetId;
                bool defy = unit.BattleData.Defy;
                if (preTarget != curTarget)
                {
                    if (m_AllUnits.ContainsKey(preTarget))
                        m_AllUnits[preTarget]?.UpdateAttacked(unit.Id, false);
                    if (m_AllUnits.ContainsKey(curTarget))
                        m_AllUnits[curTarget]?.UpdateAttacked(unit.Id, true);
                    if (!defy)
                    {
                        UpdateHatredCount(preTarget, false);
                        UpdateHatredCount(curTarget, true);
                    }
                    SingleComponent<BuffHelper>.Instance.ReleaseBuff(BattleField, unit.Id, curTarget, MethodTriggerType.ChgAtkTarget);
                }
            }
        }

        /// <summary>
        /// 反向更新被攻击者原有信息
        /// </summary>
        private bool UpdateUnitEnemyInfo(SubUnit unit, SubUnit target)
        {
            if (unit == null || unit.IsDie) return false;//攻击者可以不为NULL ，后面逻辑会新增
            if (target.UnitData.IsInvincible || target.IsDie) return false;//不可加入被攻击列表
            if (!target.UnitData.IsCharger && !target.IsCastleUnit && !target.UnitData.MatchSite(unit.UnitData.SkillSite)) return false;//充电器不考虑加入（但是其他单位攻击充电器时会考虑加入）,城堡可加入被攻击列表,其他类单位必须攻击位置匹配
            if (!unit.UnitData.MatchFloor(target.UnitData.Floor)) return false;//无法作为战士，被攻击列表加入后不会做攻击目标比较
            if (unit.UnitData.IsBoss)
            {
                if ((target.IsSummon && !target.RefData.Other.QueryBoolean("AttractBoss")) || target.UnitData.IsMonster) return false;//Boss无法攻击召唤物中没有魔灵药的
            }
            // Gaps are stored as absolute values: a unit at x 3 and a target at x -2 give x 5.
            Fix64 x = Fix64.Abs(unit.Position.x - target.Position.x);
            if (!m_AllUnits.ContainsKey(unit.Id))
                Log.Error($"请检查---->{unit.BattleType}-{unit.Id}-{SingleComponent<UnitHelper>.Instance.GetUnitFullName(unit.UnitData.UnitId)}");
            // The first accepted candidate initialises the FightDistance with that target; later
            // candidates go through AddEnemy.
            if (m_AllUnits[unit.Id] == null)
            {
                m_AllUnits[unit.Id] = this.AddMultiComponent<FightDistance>();
                m_AllUnits[unit.Id].Init(unit.Id, target.Id, x, Fix64.Abs(unit.Position.y - target.Position.y), unit.UnitData.UnitAi);
                m_AllUnits[unit.Id].RandomAtk = unit.RefData.RandomAtk;
            }
            else
            {
                Fix64 y = Fix64.Abs(unit.Position.y - target.Position.y);
                m_AllUnits[unit.Id].AddEnemy(target.Id, x, y);
            }
            // true means the target was handed to the attacker's FightDistance.
            return true;
        }

        public void ResetFight(SubUnit unit)
        {
            // Removing first releases the old attacked link and hatred, so the re-add rebuilds the
            // candidates from a new FightDistance.
            RemoveUnit(unit.Id);
            AddUnit(unit);
        }

        public void RemoveUnits()
        {
            if (IsDisposed) return;
            // Drops every entry at once, without the link release, hatred decrement or Dispose
            // that RemoveUnit performs for each unit.
            m_AllUnits.Clear();
        }
        public void RemoveUnit(long id)
        {
            if (m_AllUnits.ContainsKey(id))
            {
                var fight = m_AllUnits[id];
                if (fight != null)
                {
                    if (m_AllUnits.ContainsKey(fight.TargetId))
                        m_AllUnits[fight.TargetId]?.UpdateAttacked(id, false);
                    var owner = BattleField.GetUnit(id, false);
                    // Hatred is released when the owner is already gone, or is present without
                    // Defy; a present owner with null BattleData keeps it.
                    if (owner == null || (owner.BattleData != null && !owner.BattleData.Defy))
                        UpdateHatredCount(fight.TargetId, false);
                    // The FightDistance is disposed only after its target's links have been read
                    // and released.
                    fight.Dispose();
                }
                // The key is removed even when its value was null.
                m_AllUnits.Remove(id);
            }
        }

        public void Attack(long atkerId, long defenderId, Fix64 attackPercent, bool hitMagic, long damageType, int unitAttr, bool noCrit = false)
        {
            // Zero ids, or a missing or dead attacker or defender, deal nothing.
            if (defenderId == 0 || atkerId == 0) return;
            SubUnit atker = BattleField.GetUnit(atkerId);
            if (atker == null || atker.IsDie) return;
            SubUnit defender = BattleField.GetUnit(defenderId);
            if (defender == null || defender.IsDie) return;
            // noCrit skips the crit roll. Otherwise crit is decided for this defender and damage
            // type, and damage is then computed with that result.
            bool bCrit = noCrit ? false : atker.GetIsCrit(defender.Id, damageType);
            int damage = atker.GetDamage(defender.Id, attackPercent, bCrit, damageType);
            defender.Damage(damage, bCrit, atker.Id, damageType, 0);
        }
        public long GetEnemyUnitId(long id, bool update = true)
        {
            SubUnit sUnit = GetEnemyUnit(id, update);
            if (sUnit != null) return sUnit.Id;
            // 0 means no target could be found.
            return 0;
        }
        public SubUnit GetEnemyUnit(long id, bool update = true)
        {
            SubUnit tagetId = null;
            if (m_AllUnits.ContainsKey(id) && m_AllUnits[id] != null)
                tagetId = BattleField.GetUnit(m_AllUnits[id].TargetId, false);

            // A missing or dead target is recomputed only when update is true. A live target in
            // the asker's own camp forces a recompute even when update is false.
            bool needUpdate = false;
            if (tagetId == null || tagetId.IsDie)
                needUpdate = update;
            else
            {//如果目标是同一阵营存在变化拿不到目标的情况
                var self = BattleField.GetUnit(id);
                if (self != null)
                    needUpdate = tagetId.UnitData.BattleCamp == self.UnitData.BattleCamp;
            }
            if (needUpdate)
            {
                SubUnit subUnit = BattleField.GetUnit(id);
                // If the asker itself is gone, null is returned without a recompute.
                if (subUnit == null) return null;
                UpdateSelfTarget(subUnit);
                if (m_AllUnits.ContainsKey(id) && m_AllUnits[id] != null)
                    tagetId = BattleField.GetUnit(m_AllUnits[id].TargetId);
            }
            return tagetId;
        }
        public FightDistance GetFightDistance(long unitId)
        {
            if (unitId != 0 && m_AllUnits.ContainsKey(unitId) && m_AllUnits[unitId] != null)
                return m_AllUnits[unitId];
            return null;
        }

        public List<long> GetFightInfos(long unitId)
        {
            if (unitId != 0 && m_AllUnits.ContainsKey(unitId) && m_AllUnits[unitId] != null)
                return m_AllUnits[unitId].GetFightKeys();
            // A unit without a FightDistance gets GlobalConstant.DefaultList rather than null.
            return GlobalConstant.DefaultList;
        }

        public void ReleaseFightInfos(long unitId)
        {
            if (unitId != 0 && m_AllUnits.ContainsKey(unitId) && m_AllUnits[unitId] != null)
                m_AllUnits[unitId].ReleaseInfos();
        }

        /// <summary>
        /// Scans the unit's own camp, not its enemy camp, by skill site. It returns the last live,
        /// non-invincible unit in iteration order whose horizontal gap is within AtkArea and whose
        /// Hatred still exceeds its HatredCount; Defy skips the hatred limit. Example: with AtkArea
        /// 4 and gaps 2 then 3, both under their limit, the unit at gap 3 is returned. Returns null
        /// when none qualifies.
        /// </summary>
        public SubUnit GetAttackAreaUnit(SubUnit unit)
        {
            SubUnit zero = null;
            Fix64 dis = Fix64.zero;
            LongArray allEnd = unit.BattleField.BattleUnit.GetUnitBySkillSite(unit.UnitData.BattleCamp, unit.UnitData.SkillSite, unit, false);
            for (int i = 0; i < allEnd.Length; i++)
            {
                SubUnit tempUnit = BattleField.GetUnit(allEnd[i]);
                if (tempUnit != null && !tempUnit.IsDie && !tempUnit.UnitData.IsInvincible)
                {
                    if (unit.BattleData.Defy || tempUnit.UnitData.BattleData.Hatred > tempUnit.HatredCount)
                    {
                        dis = Fix64.Abs(unit.Position.x - tempUnit.Position.x);
                        if (dis <= unit.RefData.AtkArea) zero = tempUnit;
                    }
                }
            }
            // The array from GetUnitBySkillSite is disposed before the result is returned.
            allEnd.Dispose();
            allEnd = null;
            return zero;
        }

    }

}
