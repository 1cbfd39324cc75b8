/*
 * Chooses which enemy a battle unit attacks, from a table of tracked enemies whose distances are
 * refreshed every update. UpdateBlockTarget first refreshes distances, then lets a forced target
 * or a summon's master's target override everything, keeps the current target when it is still
 * valid and locked, and otherwise runs UpdateTarget. UpdateTarget weighs each candidate through
 * ordered priority checks, then type, floor and distance rules, and finally a random pick or a
 * castle fallback. The enemy table is guarded by a reference count: GetFightKeys retains it and
 * ReleaseInfos releases it, while adds, removals and disposal wait until RefreshFightinfos runs
 * with the count back at zero.
 */
using System.Collections.Generic;
using ETModel;
using System;
namespace ETHotfix
{
    /// <summary>
    /// One tracked enemy of the owning unit, with its distances as last computed by UpdateDistance.
    /// </summary>
    public class FightInfo
    {
        public long UnitId;
        /// <summary>
        /// Horizontal gap to the enemy minus the enemy's body width, floored at zero.
        /// </summary>
        public Fix64 Distance;
        /// <summary>
        /// Raw vertical gap to the enemy; body size is not subtracted.
        /// </summary>
        public Fix64 DistanceY;
        public FightInfo(long uid, Fix64 distance, Fix64 distanceY)
        {
            UnitId = uid;
            Distance = distance;
            DistanceY = distanceY;
        }
    }
    /// <summary>
    /// Per-unit targeting state: the tracked enemies, the current, forced and last-attacked
    /// targets, and the extra priority checks that are registered at run time.
    /// </summary>
    [HideInHierarchy]
    public class FightDistance : BattleComponent
    {
        /// <summary>
        /// Id of the unit that owns this component; SelfUnit and every distance are resolved from
        /// it.
        /// </summary>
        public long SelfId;
        /// <summary>
        /// Currently chosen target; 0 means none, and the Distance and DistanceY properties read
        /// this entry.
        /// </summary>
        public long TargetId;
        /// <summary>
        /// Tracked enemies by unit id; while m_RefCount is above zero it is only read, never
        /// changed.
        /// </summary>
        public Dictionary<long, FightInfo> FightInfos;
        /// <summary>
        /// Iteration order of FightInfos, kept in step with it by AddEnemy and RefreshFightinfos.
        /// </summary>
        public List<long> FightKeys;
        /// <summary>
        /// When set, candidates are collected into the random pool so FilterLockTargetUnit can draw
        /// one, and a held CurAttakcId does not stop reselection.
        /// </summary>
        public bool RandomAtk;

        /// <summary>
        /// Enemies added during an iteration, merged in by RefreshFightinfos.
        /// </summary>
        private List<FightInfo> m_WaitInfos;
        /// <summary>
        /// Ids found invalid by CheckTargetValid during an iteration, removed by RefreshFightinfos.
        /// </summary>
        private List<long> m_DelInfos;
        /// <summary>
        /// Counts open iterations over FightKeys; RefreshFightinfos is registered as its zero
        /// action.
        /// </summary>
        private RefCounter m_RefCount;
        /// <summary>
        /// Ids maintained by UpdateAttacked and handed out as-is by GetAllAttackedList.
        /// </summary>
        private List<long> m_AttackedUnits;
        public long ForceTargetId;      //强制目标
        public long CurAttakcId;        //上次攻击目标ID
        private UnitAI UnitAI;
        /// <summary>
        /// Extra priority checks; a later entry outranks an earlier one, as CheckPriority walks
        /// from the end.
        /// </summary>
        private List<Func<long, bool>> m_Func;
        /// <summary>
        /// Keys parallel to m_Func at the same index, used to reject duplicates and to remove
        /// checks.
        /// </summary>
        private List<long> m_FuncKeys;
        /// <summary>
        /// Per-update entry point; the order matters, since distances must be fresh before any
        /// forced or normal choice reads them.
        /// </summary>
        public void UpdateBlockTarget()
        {
            if (SelfUnit == null || SelfUnit.IsDie)
            {
                return;
            }
            UpdateDistance();
            // A false result means a forced or master-derived target was already set, so no normal
            // selection is run.
            if (!CheckForceTarget())
            {
                return;
            }
            SubUnit target = BattleField.GetUnit(TargetId);
            // Clears TargetId and CurAttakcId when the stored target is no longer valid, which
            // also skips the lock branch below.
            CheckCurTarget(target);
            if (TargetId == 0)
            {
                target = null;
            }
            if (CurAttakcId != 0)
            {
                // The last registered check is the highest priority; if the unit being attacked
                // passes it, the target is kept.
                if (m_Func?.Count > 0 && m_Func[m_Func.Count - 1].Invoke(CurAttakcId))
                {
                    return;
                }
                // Movable non-random units and units flagged LockCurTarget stay on the unit they
                // are attacking instead of reselecting.
                if ((SelfUnit.UnitData.IsCanMoveUnit && !RandomAtk) || SelfUnit.UnitData.LockCurTarget)
                {
                    return;
                }
            }
            UpdateTarget(target);
        }

        /// <summary>
        /// Walks every tracked enemy and replaces target and TargetId step by step as each
        /// candidate wins, so later candidates are compared against the best so far. curTarget
        /// keeps the value from before the walk, for the hatred rule and for CloserFirstLockTarget.
        /// </summary>
        private void UpdateTarget(SubUnit target)
        {
            // Borrows the parent FightComponent's scratch array when there is one; it is cleared
            // on entry and on exit because it is reused.
            LongArray randomKeys = GetParent<FightComponent>()?.TempArray ?? LongArray.Create(1, false);
            randomKeys.Clear();
            long curTarget = TargetId;
            long castleID = 0;
            // Retains the table; the ReleaseInfos at the end balances it and lets deferred
            // removals apply.
            List<long> keys = GetFightKeys();

            for (int i = 0; i < keys.Count; ++i)
            {
                long infoId = keys[i];
                FightInfo fightInfo = FightInfos[infoId];
                SubUnit tempUnit = BattleField.GetUnit(infoId);

                // A true result means the candidate is skipped.
                if (CheckTargetValid(tempUnit, fightInfo)) continue;
                // Castles are never compared; the last one seen becomes the fallback in
                // FilterLockTargetUnit.
                if (tempUnit.IsCastle)
                {
                    castleID = fightInfo.UnitId;
                    continue;
                }
                // A candidate whose hatred is full is passed over unless it is already the current
                // target or this unit has Defy.
                if (curTarget != fightInfo.UnitId && !SelfUnit.BattleData.Defy && tempUnit.IsHatredFull())
                {                                                                                                               //什么情况下选择不目标
                    continue;
                }
                SubUnit targetPriority = CheckPriority(tempUnit, target, out bool isSame, out bool isSatisfy);
                // A priority check separated the two units: the winner is taken outright and the
                // random pool is dropped. If both tie at some level or neither matched, the
                // ordinary filters decide.
                if (isSatisfy && !isSame)
                {                //符合条件
                    TargetId = targetPriority.Id;
                    target = targetPriority;
                    randomKeys.Clear();
                }
                else
                {
                    target = FilterTargetUnit(tempUnit, target, fightInfo, randomKeys, ref castleID);
                }
            }

            // A non-empty random pool overrides whatever TargetId the walk settled on; with an
            // empty pool a castle is used only when nothing was chosen.
            FilterLockTargetUnit(castleID, randomKeys);

            CloserFirstLockTarget(curTarget);

            ReleaseInfos();
            randomKeys.Clear();
        }

        /// <summary>
        /// Returns false when it has set TargetId itself. An invalid forced target is cleared, and
        /// the master-target rule is tried next.
        /// </summary>
        bool CheckForceTarget()
        {
            if (ForceTargetId > 0)
            {
                SubUnit unit = BattleField.GetUnit(ForceTargetId);
                // The site rule rejects only when the unit is not a castle unit, fails the
                // skill-site match and fails the floor match, all three together.
                if (unit == null || unit.IsDie || unit.CantSelected || unit.UnitData.BattleCamp == SelfUnit.UnitData.BattleCamp ||
                    (!unit.IsCastleUnit && !unit.UnitData.MatchSite(SelfUnit.UnitData.SkillSite) && !SelfUnit.UnitData.MatchFloor(unit.UnitData.Floor)))
                {
                    ForceTargetId = 0;
                }
                else
                {
                    // Switching to the forced target lowers the hatred count of the unit being
                    // dropped, if that unit is alive.
                    if (TargetId != ForceTargetId)
                    {
                        SubUnit curCur = BattleField.GetUnit(TargetId);
                        if (curCur != null && !curCur.IsDie)
                        {
                            curCur.HatredCount--;
                        }
                    }
                    TargetId = ForceTargetId;
                    return false;
                }
            }
            // Summons flagged SameMasterTarget take the enemy the master is fighting, as reported
            // by FightComponent.GetEnemyUnitId.
            if (SelfUnit is { IsDie: false, IsSummon: true, UnitData: { SameMasterTarget: true } })
            {
                long id = BattleField.FightComponent.GetEnemyUnitId(SelfUnit.MasterID);
                SubUnit unit = BattleField.GetUnit(id, true);
                if (unit != null && !unit.CantSelected)
                {
                    TargetId = id;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same checks as a forced target, plus: a castle needs this unit's site to be Castle, and
        /// a unit outside the battlefield bounds is rejected.
        /// </summary>
        void CheckCurTarget(SubUnit target)
        {
            if (target == null || target.IsDie || target.CantSelected || target.UnitData.BattleCamp == SelfUnit.UnitData.BattleCamp ||
                (target.IsCastle && SelfUnit.UnitData.SkillSite != SkillSite.Castle) || target.BattleField.OutBattleField(target.Position, target.FullBodyWidth) ||
                (!target.IsCastleUnit && !target.UnitData.MatchSite(SelfUnit.UnitData.SkillSite) && !SelfUnit.UnitData.MatchFloor(target.UnitData.Floor)))
            {
                TargetId = 0;
                CurAttakcId = 0;
            }
        }

        /// <summary>
        /// Returns true to skip. Dead, missing, same-camp or unreachable units are also queued for
        /// removal from the table; unselectable or zero-hatred units are skipped but stay tracked.
        /// </summary>
        bool CheckTargetValid(SubUnit tempUnit, FightInfo fightInfo)
        {
            if (tempUnit == null || tempUnit.IsDie || tempUnit.UnitData.BattleCamp == SelfUnit.UnitData.BattleCamp ||
                 (!tempUnit.IsCastleUnit && !tempUnit.UnitData.MatchSite(SelfUnit.UnitData.SkillSite) && !SelfUnit.UnitData.MatchFloor(tempUnit.UnitData.Floor)))
            {                //不选不可被选中的目标 或者死亡的
                m_DelInfos.Add(fightInfo.UnitId);
                return true;
            }

            if (tempUnit.CantSelected || tempUnit.UnitData.BattleData.Hatred == 0)
            {
                return true;
            }
            // Castle units only consider enemies within attack range; a castle-unit enemy adds
            // CastleAtkArea to that range. With AtkArea 5 and no bonus, an enemy at distance 6 is
            // skipped.
            if (SelfUnit.UnitData.IsCastleUnit && !BattleField.IgnoreDistance)
            {
                Fix64 atkArea = SelfUnit.UnitData.AtkArea;
                if (tempUnit.IsCastleUnit)
                {       //堡垒单位
                    atkArea += GlobalConstant.CastleAtkArea;     //错位攻击
                }
                if (fightInfo.Distance > atkArea)
                {  //城墙攻击距离
                    return true;
                }
            }
            return false;
        }

        bool CheckTurretBack(SubUnit tempUnit, FightInfo fightInfo)
        {
            if (VER.Disable)
            {
                return false;
            }
            if (SelfUnit.UnitType == UnitType.Turret)
            {
                if (SelfUnit.UnitData.IsEnemy)
                {
                    if (BattleField.BattleInfo.RightLimit - tempUnit.Position.x <= 2)
                    {          //炮台炮弹掉下来堡垒攻击炮台
                        if (TargetId == fightInfo.UnitId)
                        {
                            TargetId = 0;
                        }
                        return true;
                    }
                }
                else
                {
                    if (tempUnit.Position.x - BattleField.BattleInfo.LeftLimit <= 2)
                    {          //炮台炮弹掉下来堡垒攻击炮台
                        if (TargetId == fightInfo.UnitId)
                        {
                            TargetId = 0;
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True when the unit belongs to this unit's priority team. A PriorityTeamNo of 0 accepts
        /// any unit that has team data, and a unit without team data never matches.
        /// </summary>
        bool CheckPriorityTeam(SubUnit tempUnit)
        {
            if (tempUnit?.TeamData == null)
            {
                return false;
            }
            int priorityNo = SelfUnit.UnitData.PriorityTeamNo;
            if (priorityNo == 0)
            {
                return true;
            }
            int campNo = tempUnit.TeamData.CampNo;
            return priorityNo == campNo;
        }

        /// <summary>
        /// True when the unit's current enemy is this unit, i.e. it is attacking back. Castle
        /// targets on either side never count.
        /// </summary>
        bool CheckCounterattack(SubUnit tempUnit)
        {
            if (tempUnit == null || tempUnit.IsCastleTarget || SelfUnit.IsCastleTarget)
            {
                return false;
            }
            long unitId = BattleField.FightComponent.GetEnemyUnitId(tempUnit.Id);
            if (unitId > 0 && unitId == SelfId)
            {
                return true;
            }
            return false;
        }

        bool CheckAttackCastleBack(SubUnit target, SubUnit tempUnit)
        {
            if (SelfUnit.UnitData.IsCanMoveUnit && target != null && target.UnitData != null && target.UnitData.IsCastle
                && ((SelfUnit.FlipX && SelfUnit.Position.x < tempUnit.Position.x) || (!SelfUnit.FlipX && SelfUnit.Position.x > tempUnit.Position.x)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Once per unit and outside multi-battlefields: a land melee unit that had no target and
        /// has just picked a non-castle one sets FirstLockTarget and records it as CurAttakcId, so
        /// the lock branch in UpdateBlockTarget can keep it.
        /// </summary>
        void CloserFirstLockTarget(long curTarget)
        {
            if (BattleField.IsMultiple)
            {
                return;
            }
            if (SelfUnit.UnitData.IsClose && curTarget == 0 && TargetId > 0 && SelfUnit.UnitData.SkillSite == SkillSite.Land
                && SelfUnit.UnitData.BattleData.FirstLockTarget == 0)
            {
                // Looks up the newly chosen target.
                SubUnit curTargetUnit = BattleField.GetUnit(TargetId);
                if (curTargetUnit == null)
                {
                    return;
                }
                if (curTargetUnit.IsCastle)
                {
                    return;
                }
                SelfUnit.UnitData.BattleData.FirstLockTarget = 1;
                CurAttakcId = TargetId;
            }

        }

        /// <summary>
        /// Decides whether the candidate replaces the current target. Melee units with at most one
        /// floor preference use the proximity rules in FilterCloseTargetUnit instead.
        /// </summary>
        SubUnit FilterTargetUnit(SubUnit tempUnit, SubUnit target, FightInfo fightInfo, LongArray randomKeys, ref long castleID)
        {
            if (SelfUnit.UnitData.IsClose && SelfUnit.UnitData.FloorAI.Length <= 1)
            {
                target = FilterCloseTargetUnit(tempUnit, target, fightInfo, randomKeys, ref castleID);
                return target;
            }
            // With no target yet, the first candidate that reaches this point is taken.
            bool result = TargetId == 0;
            if (!result)
            {
                bool isCastleT = target.UnitData.IsCastleTarget;
                bool isCastleC = tempUnit.UnitData.IsCastleTarget;
                // A non-castle candidate replaces a castle-type target unless this unit attacks
                // from the castle site.
                if (isCastleT && !isCastleC && SelfUnit.UnitData.SkillSite != SkillSite.Castle)
                {
                    result = true;
                }
                else if (!isCastleT && SelfUnit.UnitData.IsBoss)
                {    //boss优先攻击主角
                    bool isSummonT = target.IsSummon;
                    bool isSummonC = tempUnit.IsSummon;
                    result = isSummonT && !isSummonC;
                }
                // Armor rules apply only when both units share castle-target status: an armored
                // candidate beats a guard, and when neither is armored, floors or distance decide.
                if (!result && isCastleT == isCastleC)
                {
                    bool isArmorT = target.IsArmor;
                    bool isArmorC = tempUnit.IsArmor;
                    if (target.IsGuard && isArmorC)
                    {
                        result = true;
                    }
                    else if (!isArmorT && !isArmorC)
                    {       //目标不是守卫，而且当前目标不是也不是守卫
                        if (target.UnitData.Floor == tempUnit.UnitData.Floor)
                        {
                            // Same floor: strictly closer wins; Distance is the current target's
                            // entry, so a tie keeps the current target.
                            result = (fightInfo.Distance - Distance) < 0;
                        }
                        else
                        {
                            // Different floors: whichever floor comes first in FloorAI wins. With
                            // FloorAI {2,1}, a target on floor 1 and a candidate on floor 2, the
                            // first step matches the candidate, so it wins.
                            int[] floorAi = SelfUnit.UnitData.FloorAI;
                            for (int i = 0; i < floorAi.Length; i++)
                            {
                                int floor = floorAi[i];
                                if (target.UnitData.Floor == floor)
                                {
                                    break;
                                }
                                if (tempUnit.UnitData.Floor == floor)
                                {
                                    result = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            if (result)
            {
                TargetId = fightInfo.UnitId;
                target = tempUnit;
            }
            // In random mode each candidate joins the pool, but a castle-type winner empties the
            // pool so it is kept as the final choice.
            if (RandomAtk)
            {
                if (target.IsCastleTarget)
                {
                    randomKeys.Clear();
                }
                else
                {
                    randomKeys.Add(fightInfo.UnitId);
                }
                return target;
            }
            return target;
        }

        /// <summary>
        /// Narrows the random pool before the draw: guards are dropped if any non-guard exists, and
        /// units outside the priority team are dropped if any priority-team unit exists.
        /// </summary>
        LongArray FilterTargetRejectGuard(LongArray randomKeys)
        {
            int length = randomKeys.Length;
            bool exsitGuard = true;
            bool exsitPriority = true;
            int priorityNo = SelfUnit.UnitData.PriorityTeamNo;
            // First pass only detects: a flag turns false when a non-guard, or a priority-team
            // unit, is seen. With no priority team configured it stops at the first non-guard.
            for (int i = 0; i < length; i++)
            {
                SubUnit unit = BattleField.GetUnit(randomKeys[i]);
                if (unit == null || unit.IsDisposed || unit.IsDie)
                {
                    continue;
                }
                if (exsitGuard && !unit.UnitData.IsGuard)
                {
                    exsitGuard = false;
                    if (priorityNo <= 0)
                    {
                        break;
                    }
                }
                if (priorityNo > 0 && exsitPriority && CheckPriorityTeam(unit))
                {
                    exsitPriority = false;
                }
                if (!exsitGuard && !exsitPriority)
                {
                    break;
                }
            }
            // Second pass zeroes dead or missing entries and whatever the flags exclude, then
            // calls Refresh on the array.
            if (!exsitGuard || !exsitPriority)
            {
                bool isResult = false;
                for (int i = 0; i < length; i++)
                {
                    SubUnit unit = BattleField.GetUnit(randomKeys[i]);
                    if (unit == null || unit.IsDisposed || unit.IsDie)
                    {
                        randomKeys[i] = 0;
                        isResult = true;
                        continue;
                    }
                    if (!exsitGuard && unit.UnitData.IsGuard)
                    {
                        randomKeys[i] = 0;
                        isResult = true;
                    }
                    if (!exsitPriority && !CheckPriorityTeam(unit))
                    {
                        randomKeys[i] = 0;
                        isResult = true;
                    }
                }
                if (isResult)
                {
                    randomKeys.Refresh();
                }
            }
            return randomKeys;
        }

        /// <summary>
        /// Compares target and candidate level by level: registered checks from last to first, then
        /// priority team (-1), castle units for castle-site attackers (-2), then counterattack
        /// (-3). The first level either unit passes decides. The built-in levels need an existing
        /// target.
        /// </summary>
        SubUnit CheckPriority(SubUnit tempUnit, SubUnit target, out bool isSame, out bool isSatisfy)
        {
            isSame = true;
            isSatisfy = false;
            // Starts at the newest check; with none registered it starts at the priority-team
            // level.
            int count = m_Func != null ? m_Func.Count - 1 : -1;

            while (count >= -3)
            {
                if (count < 0 && target == null)
                {
                    break;
                }
                bool isTarget, isUnit;
                if (count >= 0)
                {
                    Func<long, bool> func = m_Func[count];
                    isTarget = target != null && func(target.Id);
                    isUnit = func(tempUnit.Id);
                }
                else if (count == -1)
                {
                    isTarget = CheckPriorityTeam(target);
                    isUnit = CheckPriorityTeam(tempUnit);
                }
                else if (count == -2)
                {
                    if (SelfUnit.UnitData.SkillSite == SkillSite.Castle)
                    {
                        isTarget = target != null && target.IsCastleUnit;
                        isUnit = tempUnit.IsCastleUnit;
                    }
                    else
                    {
                        isTarget = isUnit = false;
                    }
                }
                else if (count == -3)
                {
                    isTarget = CheckCounterattack(target);
                    isUnit = CheckCounterattack(tempUnit);
                }
                else
                {
                    break;
                }
                isSame = isTarget == isUnit;
                // Only the candidate passes: it wins and isSame is false. If the current target
                // passes, it is kept, with isSame false only when the candidate failed. Example: a
                // bind check matching id 42 with target 7 and candidate 42 returns the candidate.
                if (!isTarget && isUnit)
                {
                    isSatisfy = true;
                    return tempUnit;
                }
                else if (isTarget)
                {
                    isSatisfy = true;
                    return target;
                }
                count--;
            }
            // No level separated them: isSatisfy stays false and the ordinary filters run.
            return target;
        }

        /// <summary>
        /// Adds or removes, under the given key, a check that favours the unit whose id equals the
        /// BindId stored in battle data.
        /// </summary>
        public void RefreshPriorityBind(bool isAdd, long key)
        {
            RefreshCheckFunc(isAdd, key, CheckPriorityBind);
        }

        /// <summary>
        /// True only for a positive BindId equal to the id; a missing self unit gives 0 and never
        /// matches.
        /// </summary>
        bool CheckPriorityBind(long targetId)
        {
            long bindId = SelfUnit?.BattleData.QueryLong("BindId") ?? 0;
            return bindId > 0 && bindId == targetId;
        }

        SubUnit FilterRandomTargetUnit(SubUnit tempUnit, SubUnit target, FightInfo fightInfo, LongArray randomKeys)
        { //随机攻击逻辑
            if (TargetId == 0)
            {
                TargetId = fightInfo.UnitId;
                target = tempUnit;
            }
            randomKeys.Add(fightInfo.UnitId);
            return target;
        }

        /// <summary>
        /// Melee choice. With no target, castle-type candidates only update castleID (armored ones
        /// always, others only if none is recorded yet), bosses take the first other candidate, and
        /// everyone else goes into the random pool.
        /// </summary>
        SubUnit FilterCloseTargetUnit(SubUnit tempUnit, SubUnit target, FightInfo fightInfo, LongArray randomKeys, ref long castleID)
        {   //误差攻击
            long location = 0;
            if (TargetId == 0)
            {
                if (tempUnit.UnitData.IsCastleTarget)
                {
                    if (tempUnit.UnitData.IsArmor)
                    {
                        location = fightInfo.UnitId;
                    }
                    else if (castleID == 0)
                    {
                        location = fightInfo.UnitId;
                    }
                }
                else if (SelfUnit.IsBoss)
                {
                    TargetId = fightInfo.UnitId;
                    target = tempUnit;
                }
                else
                {
                    randomKeys.Add(fightInfo.UnitId);
                }
            }
            else
            {
                // With a target, a boss first moves from a summon to a non-summon. The proximity
                // switch is allowed only when both share summon status, and never when either is
                // castle-type.
                bool isCloserT = true;
                if (SelfUnit.IsBoss)
                {
                    if (!target.IsCastleTarget && !tempUnit.IsCastleTarget)
                    {
                        bool isSummonT = target.IsSummon;
                        bool isSummonC = tempUnit.IsSummon;
                        if (isSummonT && !isSummonC)
                        {
                            TargetId = fightInfo.UnitId;
                            target = tempUnit;
                        }
                        isCloserT = isSummonT == isSummonC;
                    }
                    else
                    {
                        isCloserT = false;
                    }
                }
                // Switches when the candidate is within 0.8 and the current target is beyond 1.2:
                // current at 1.5 and candidate at 0.5 switches, current at 1.0 does not.
                if (isCloserT && fightInfo.Distance < (Fix64)0.8f && Distance > (Fix64)1.2f)
                {
                    TargetId = fightInfo.UnitId;
                    target = tempUnit;
                }
            }
            castleID = location > 0 ? location : castleID;
            return target;
        }

        long FilterRangeTargetUnit(SubUnit tempUnit, SubUnit target, FightInfo fightInfo, LongArray randomKeys, long castleID)
        {   //范围攻击
            return 0;
        }

        /// <summary>
        /// Final choice: a uniform draw from the filtered random pool using the battle's
        /// FightRandom, otherwise the recorded castle when nothing else was chosen.
        /// </summary>
        void FilterLockTargetUnit(long castleID, LongArray randomKeys)
        {
            if (randomKeys.Length > 0)
            {
                randomKeys = FilterTargetRejectGuard(randomKeys);
                int result = BattleField.BattleInfo.FightRandom.Next(0, randomKeys.Length);
                TargetId = randomKeys[result];
            }
            else
            {
                if (TargetId == 0 && castleID > 0)
                {
                    TargetId = castleID;
                }
            }
        }

        SubUnit m_SelfUnit;
        /// <summary>
        /// Resolved lazily from SelfId and cached; Init resets the cache.
        /// </summary>
        public SubUnit SelfUnit
        {
            get
            {
                if (m_SelfUnit == null)
                {
                    m_SelfUnit = BattleField.GetUnit(SelfId, true);
                }
                return m_SelfUnit;
            }
        }
        /// <summary>
        /// Falls back to 10 when TargetId is not tracked (including 0), which counts as far in the
        /// melee rule's beyond-1.2 test.
        /// </summary>
        public Fix64 Distance
        {
            get
            {
                if (FightInfos.ContainsKey(TargetId))
                {
                    return FightInfos[TargetId].Distance;
                }
                return 10;
            }
        }
        public Fix64 DistanceY
        {
            get
            {
                if (FightInfos.ContainsKey(TargetId))
                {
                    return FightInfos[TargetId].DistanceY;
                }
                return 10;
            }
        }
        /// <summary>
        /// Set by DoDispose while iterations are open, so that RefreshFightinfos finishes the
        /// disposal.
        /// </summary>
        bool m_WaitDiscard;

        /// <summary>
        /// Prepares the component for reuse: takes fresh pooled collections, keeps an existing
        /// counter but clears it, and registers RefreshFightinfos as the counter's zero action.
        /// </summary>
        public void Init(long selfId, UnitAI unitAI)
        {
            UnitAI = unitAI;
            SelfId = selfId;
            m_SelfUnit = null;
            m_WaitDiscard = false;
            m_Func = null;
            m_FuncKeys = null;
            m_WaitInfos = Pools.GetList<FightInfo>();
            m_DelInfos = Pools.GetList<long>();
            m_AttackedUnits = Pools.GetList<long>();
            FightInfos = Pools.GetDict<long, FightInfo>();
            FightKeys = Pools.GetList<long>();
            if (m_RefCount == null)
            {
                m_RefCount = Pool<RefCounter>.Take(true);
            }
            else
            {
                m_RefCount.Clear();
            }
            m_RefCount.SetZeroAction(RefreshFightinfos);
            TargetId = 0;
        }
        /// <summary>
        /// Same as the other Init, then registers the first enemy.
        /// </summary>
        public void Init(long selfId, long unitId, Fix64 distance, Fix64 distanceY, UnitAI unitAI)
        {
            Init(selfId, unitAI);
            AddEnemy(unitId, distance, distanceY);
        }

        /// <summary>
        /// Disposal waits while an iteration holds the table; RefreshFightinfos calls Dispose again
        /// once the count reaches zero. m_RefCount itself is kept for the next Init.
        /// </summary>
        protected override void DoDispose()
        {
            if (IsDisposed)
            {
                return;
            }
            m_WaitDiscard = true;
            if (IsDisposed || m_RefCount.RefCount > 0)
            {
                return;
            }
            Pools.Release(FightInfos);
            FightInfos = null;
            Pools.Release(FightKeys);
            FightKeys = null;
            Pools.Release(m_WaitInfos);
            Pools.Release(m_DelInfos);
            Pools.Release(m_AttackedUnits);
            m_WaitInfos = null;
            m_DelInfos = null;
            m_AttackedUnits = null;
            TargetId = 0;
            ForceTargetId = 0;
            CurAttakcId = 0;
            m_Func = null;
            m_FuncKeys = null;
            base.DoDispose();
        }

        /// <summary>
        /// Ignored when the owner is missing or the id is already tracked; during an iteration the
        /// entry waits in m_WaitInfos.
        /// </summary>
        public void AddEnemy(long unitId, Fix64 distance, Fix64 distanceY)
        {
            SubUnit unit = BattleField.GetUnit(SelfId, true);
            if (unit == null)
            {
                return;
            }
            if (FightInfos.ContainsKey(unitId))
            {
                return;
            }
            FightInfo info = new FightInfo(unitId, distance, distanceY);
            if (m_RefCount.RefCount > 0)
            {
                m_WaitInfos.Add(info);
                return;
            }
            FightInfos.Add(unitId, info);
            FightKeys.Add(unitId);
        }

        /// <summary>
        /// Bosses ignore forced targets. Passing 0 clears the force and also the current and
        /// last-attacked targets.
        /// </summary>
        public void UpdateForceTarget(long targetId)
        {
            SubUnit unit = BattleField.GetUnit(SelfId, true);
            if (unit == null || unit.IsBoss)
            {
                return;
            }
            ForceTargetId = targetId;
            if (targetId == 0)
            {
                TargetId = 0;
                CurAttakcId = 0;
            }
        }

        /// <summary>
        /// Records the current target as the one being attacked, except when it is the forced
        /// target; isReset clears both.
        /// </summary>
        public void UpdateCurAttack(bool isReset = false)
        {
            if (isReset)
            {
                TargetId = 0;
                CurAttakcId = 0;
            }
            else
            {
                if (ForceTargetId == 0 || ForceTargetId != TargetId)
                {
                    CurAttakcId = TargetId;
                }
            }
        }

        /// <summary>
        /// Removal deletes only the first matching id.
        /// </summary>
        public void UpdateAttacked(long id, bool isAdd)
        {
            if (isAdd)
            {
                m_AttackedUnits.Add(id);
            }
            else
            {
                m_AttackedUnits.Remove(id);
            }
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<long> GetAllAttackedList()
        {
            return m_AttackedUnits;
        }

        /// <summary>
        /// Recomputes every tracked entry from current positions. Example: self x 3, enemy x 7,
        /// body width 1.5 gives 2.5; a gap of 0.5 with width 1 gives 0. Missing enemies keep their
        /// old values. Returns true if any entry was updated.
        /// </summary>
        public bool UpdateDistance()
        {
            SubUnit unit = BattleField.GetUnit(SelfId, true);
            if (unit == null || unit.IsDie)
            {
                return false;
            }
            bool isTrue = false;
            Fix64 selfX = unit.Position.x;
            Fix64 selfY = unit.Position.y;
            List<long> keys = GetFightKeys();
            for (int i = 0; i < keys.Count; ++i)
            {
                long infoId = keys[i];
                FightInfo fightInfo = FightInfos[infoId];
                SubUnit unitEnemy = BattleField.GetUnit(fightInfo.UnitId);
                if (unitEnemy == null)
                {
                    continue;
                }
                fightInfo.Distance = Fix64.Abs(selfX - unitEnemy.Position.x);
                fightInfo.DistanceY = Fix64.Abs(selfY - unitEnemy.Position.y);
                Fix64 enemyBodyWidth = unitEnemy.RefData.BodyWidth;
                if (fightInfo.Distance <= enemyBodyWidth)
                {
                    fightInfo.Distance = Fix64.zero;
                }
                else
                {
                    fightInfo.Distance -= enemyBodyWidth;
                }
                isTrue = true;
            }
            // Balances GetFightKeys; queued changes may apply here.
            ReleaseInfos();
            return isTrue;
        }

        /// <summary>
        /// True when GetUnit returns a unit for TargetId.
        /// </summary>
        public bool IsEnemyAlive()
        {
            SubUnit unit = BattleField.GetUnit(TargetId, true);
            return unit != null;
        }

        #region 数据操作
        /// <summary>
        /// Registers or removes a priority check by key; a null check does nothing and a key
        /// already present is not added again.
        /// </summary>
        public void RefreshCheckFunc(bool isAdd, long key, Func<long, bool> check)
        {
            if (check == null)
            {
                return;
            }
            if (isAdd)
            {
                m_Func ??= new List<Func<long, bool>>();
                m_FuncKeys ??= new List<long>();
                if (m_FuncKeys.Contains(key))
                {
                    return;
                }
                m_Func.Add(check);
                m_FuncKeys.Add(key);
            }
            else
            {
                if (m_Func != null && m_FuncKeys != null)
                {
                    int index = m_FuncKeys.IndexOf(key);
                    if (index >= 0)
                    {
                        m_Func.RemoveAt(index);
                        m_FuncKeys.RemoveAt(index);
                    }
                }
            }
        }
        /// <summary>
        /// Every call must be paired with ReleaseInfos; until then table changes are deferred.
        /// </summary>
        public List<long> GetFightKeys()
        {
            m_RefCount.Retain(1);
            return FightKeys;
        }

        public void ReleaseInfos()
        {
            m_RefCount.Release(1);
        }

        /// <summary>
        /// Runs when the count returns to zero: it finishes a pending disposal, or applies queued
        /// removals and then queued additions, dropping additions whose unit is missing or dead.
        /// </summary>
        void RefreshFightinfos()
        {
            if (m_WaitDiscard)
            {
                Dispose();
                return;
            }
            if (m_RefCount.RefCount > 0)
            {
                return;
            }
            // After disposal the lists are gone, so there is nothing to merge.
            if (m_WaitInfos == null)
            {
                return;
            }
            for (int i = 0; i < m_DelInfos.Count; i++)
            {
                FightInfos.Remove(m_DelInfos[i]);
                FightKeys.Remove(m_DelInfos[i]);
            }
            m_DelInfos.Clear();

            for (int i = 0; i < m_WaitInfos.Count; i++)
            {
                FightInfo info = m_WaitInfos[i];
                SubUnit unit = BattleField.GetUnit(info.UnitId);
                if (unit == null || unit.IsDie)
                {
                    continue;
                }
                FightInfos[info.UnitId] = info;
                FightKeys.Add(info.UnitId);
            }
            m_WaitInfos.Clear();
        }

        #endregion
    }
}
