/*
 * Drives a battle unit's basic attack on a fixed-point, frame-driven clock. Each battle frame
 * advances a cooldown counter, asks the fight component for the current enemy and checks reach.
 * Once the cooldown has elapsed, skill and buff triggers fire and the unit enters its attack
 * state. The attack body then runs at once, from the animation callback, or after a delay scaled
 * by animation speed. The body is picked by attack type: melee, bullets, magic, chain lightning,
 * bouncing shots or a skill. Area variants borrow the fight component's id list and return it with
 * ReleaseFightInfos, while chains and bounces run as timer-driven coroutines.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Attack state lives in PassTime, the cooldown time gathered since the last attack. CanAttack
    /// turns true once PassTime reaches the unit's AtkSpeed. WaitAttack, when set while ready, lets
    /// the next tick attack without rerunning the target search.
    /// </summary>
    [HideInHierarchy]
    public class AttackComponent : BattleComponent
    {
        /// <summary>
        /// 经过单位
        /// </summary>

        public Fix64 PassTime;
        /// <summary>
        ///  是否应该普通攻击
        /// </summary>
        public bool WaitAttack; //是否等待攻击（用来制造真实的时间差）
        /// <summary>
        /// 是否可攻击
        /// </summary>
        public bool CanAttack { get { return PassTime >= AtkSpeed; } }

        /// <summary>
        /// Set once in OnAwake from the parent BasicUnit, which gets a back-reference through
        /// AtkComponent. It is cleared on dispose, and pending timer callbacks below check m_Unit
        /// for null or IsDisposed and return.
        /// </summary>
        private SubUnit m_Unit;                                         //转换后的单位
        /// <summary>
        /// Filled by UpdateAtkAnimTime with the attack motion length, or one when the motion
        /// reports no positive length.
        /// </summary>
        private Fix64 m_AtkAnimTime;                                    //攻击动画长度
        /// <summary>
        /// Cooldown length and horizontal reach are read from UnitData on every access, so any
        /// change to UnitData shows up on the next read.
        /// </summary>
        private Fix64 AtkSpeed { get { return m_Unit.UnitData.AtkSpeed; } }
        private Fix64 AtkArea { get { return m_Unit.UnitData.AtkArea; } }
        /// <summary>
        /// Refreshed from the fight component on each tick that reaches the attack step. DoAttack
        /// and its triggers read it, and the melee action reads it again when it finally runs.
        /// </summary>
        private long m_TargetId; //攻击目标
        /// <summary>
        /// 攻击目标id
        /// </summary>
        public long TargetId { get { return m_TargetId; } }

        /// <summary>
        /// Latch that lets the BeforeAtkReady trigger fire once per ready cycle. It resets when an
        /// attack starts or when no enemy is found.
        /// </summary>
        private bool m_BeforeAtk;

        /// <summary>
        /// PassTime starts at one, so a unit whose AtkSpeed is at most one can attack on its first
        /// eligible tick. Units with BattleType None never subscribe to the frame event, so they
        /// never run the per-frame attack loop.
        /// </summary>
        protected override void OnAwake()
        {
            m_Unit = GetParent<BasicUnit>().Unit as SubUnit;
            m_Unit.AtkComponent = this;
            UpdateAtkAnimTime();
            PassTime = Fix64.one;
            WaitAttack = false;
            m_BeforeAtk = false;
            if (m_Unit.BattleType != BattleType.None)
            {
                m_Unit.BattleField.FrameTimer.BattleFrameUpdate += OnBattleUpdate;
            }
        }

        protected override void OnDisposed()
        {
            // Mirrors the subscribe condition in OnAwake, so the handler removed matches the one
            // added as long as BattleType has not changed.
            if (m_Unit.BattleType != BattleType.None)
            {
                m_Unit.BattleField.FrameTimer.BattleFrameUpdate -= OnBattleUpdate;
            }
            // The unit reference is cleared only after base disposal and after the back-reference
            // on the unit is dropped.
            base.OnDisposed();
            m_Unit.AtkComponent = null;
            m_Unit = null;
            m_TargetId = 0;
        }

        /// <summary>
        /// Runs once per battle frame tick. The cooldown advances before the unable-to-attack,
        /// castle and out-of-field checks, so a unit blocked by IsUnAbleAttack keeps charging.
        /// </summary>
        private void OnBattleUpdate()
        {
            if (!m_Unit.BattleField.InBattle)
                return;
            // CantAttack and disposed unit data stop the tick before PassTime moves, which freezes
            // the cooldown.
            if (m_Unit.UnitData.IsDisposed || m_Unit.CantAttack)
                return;

            // Each tick adds 0.2 to PassTime, and a negative value is replaced by AtkSpeed minus
            // 0.4, two ticks short of ready. Example: with AtkSpeed 1.0, an attack resets PassTime
            // to 0, and the ticks give 0.2, 0.4, 0.6, 0.8 and 1.0, so the unit can swing again on
            // the fifth tick.
            if (PassTime < 0) //初始化PassTime 随机动画播放时间
            {
                PassTime = AtkSpeed - 0.4f;
            }
            else
            {
                PassTime += 0.2f;
            }

            if (m_Unit.IsUnAbleAttack)
                return;

            // Castle units skip target search entirely until their cooldown has elapsed. Other
            // units still search and turn to face a reachable enemy while charging.
            if (m_Unit.UnitData.IsCastleUnit && !CanAttack)
            {
                return;
            }
            // Movable units standing beyond the field edge, measured with their full body width,
            // neither search nor attack.
            if (m_Unit.UnitData.IsCanMoveUnit && m_Unit.BattleField.OutBattleField(m_Unit.Position, m_Unit.FullBodyWidth))
            {
                return;
            }

            // True only when the unit is ready and WaitAttack is set. In that case the search
            // block is skipped, and the attack goes at whatever enemy id the fight component
            // currently holds.
            bool needWaitAttack = CanAttack && WaitAttack;

            #region 查找攻击目标（移动）
            if (!needWaitAttack)
            {
                // The trigger receives the previous target, because m_TargetId is only refreshed
                // further down.
                if (!m_BeforeAtk && CanAttack)
                {
                    m_BeforeAtk = true;
                    //单位将要攻击
                    m_Unit.SkillComponent?.OnTriggerSkill(RefTriggerType.BeforeAtkReady, BattleField.GetUnit(m_TargetId));
                }

                SubUnit newTarget = null;
                // UpdateSelfTarget refreshes the fight component's choice before it is read. An id
                // of zero or less means no enemy, which also clears the BeforeAtkReady latch.
                BattleField.FightComponent.UpdateSelfTarget(m_Unit);
                long enemyId = BattleField.FightComponent.GetEnemyUnitId(m_Unit.Id);
                if (enemyId > 0)
                {
                    newTarget = BattleField.GetUnit(enemyId);
                    needWaitAttack = CanAttackTarget(newTarget);//目标可攻击
                }
                else
                {
                    m_BeforeAtk = false;
                }
                // No enemy, or an enemy out of reach, ends the tick here. PassTime keeps charging,
                // but m_TargetId and facing stay as they were.
                if (!needWaitAttack)
                {
                    return;
                }
            }

            #endregion

            // The id is read again rather than reusing enemyId, because the WaitAttack path never
            // fetched it.
            m_TargetId = BattleField.FightComponent.GetEnemyUnitId(m_Unit.Id);
            CheckDirection();
            // If the unit is already in its attack state, the flags are cleared but PassTime is
            // not reset, so the next tick tries again. PassTime is zeroed before DoAttack, so a
            // DoAttack that returns early still costs a full cooldown.
            if (CanAttack)
            {
                WaitAttack = false;
                m_BeforeAtk = false;
                BattleField.FightComponent.UpdateCurAttack(m_Unit, false);
                if (m_Unit.UnitState == UnitState.Attack)
                    return;
                PassTime = 0;
                DoAttack();
            }
        }

        /// <summary>
        /// 寻找目标
        /// </summary>
        /// <returns></returns>
        private bool CanAttackTarget(SubUnit target)
        {
            // Null, dead or unselectable targets are rejected. Castle units on a field that
            // ignores distance accept any other target. Reach is measured on x only: AtkArea plus
            // castle adjustments plus the target's positive BodyWidth, compared with the
            // horizontal gap. Example: AtkArea 1.5 and BodyWidth 0.5 give 2.0, so a unit at x 3
            // reaches a target at x 4.8 (gap 1.8) but not one at x 5.2.
            if (target == null || target.IsDie || target.CantSelected)
                return false;

            //攻城单位
            if (m_Unit.UnitData.IsCastleUnit && BattleField.IgnoreDistance)
                return true;

            // For a target tied to a castle, the rest of the check measures against the castle
            // unit instead, when one is set.
            if (target.UnitData.IsCastleTarget)
            {
                SubUnit castle = target.Castle;
                if (castle != null)
                {
                    target = castle;
                }
            }

            Fix64 x, atkArea;
            x = m_Unit.Position.x;
            var tx = target.Position.x;
            atkArea = AtkArea;

            // Against a castle, close-combat attackers add the absolute value of their display
            // width to the reach. Other attackers gain 3 extra reach only while they stand within
            // Fix64.DECIMAL_DOT_2 of the map limit that GetMapLimit returns for this target.
            if (target.IsCastle)
            {
                //获取攻城建筑范围
                if (m_Unit.RefData.IsClose)
                {
                    m_Unit.GetMapLimit(!target.IsRight, true, m_Unit.UnitData.Site == 1);
                    var cw = m_Unit.UnitData.DisplayCfg.CurWidth;
                    if (cw != 0)
                    {
                        atkArea += Fix64.Abs(cw);
                    }
                }
                else
                {
                    Fix64 limitPos = m_Unit.GetMapLimit(!target.IsRight, true, false);
                    if (Fix64.Abs(x - limitPos) <= Fix64.DECIMAL_DOT_2)
                    {
                        atkArea += 3f;
                    }

                }
            }
            if (target.RefData.BodyWidth > 0)
            {
                atkArea += target.RefData.BodyWidth;
            }

            if (Fix64.Abs(tx - x) <= atkArea)
            {
                // Close-combat units hitting a non-castle target must also be within
                // GlobalConstant.CloseYOffset on y, so a target far off on y is rejected even when
                // x is in reach.
                if (m_Unit.UnitData.IsClose && !target.IsCastle)
                {
                    if (Fix64.Abs(target.Position.y - m_Unit.Position.y) > GlobalConstant.CloseYOffset)
                    {
                        return false; //y轴相差普攻范围外
                    }
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 执行攻击(还重置攻击CD)
        /// </summary>
        private void DoAttack()
        {
            // Counts the attack, then fires the BeforeAttack and AtkAndSkill skill triggers and
            // buffs before anything else. Those effects therefore happen even when the attack is
            // then interrupted. A unit killed during them is caught by the next check.
            if (m_Unit == null || m_Unit.IsDie)
                return;
            m_Unit.UnitData.BattleData.AtkNums++;
            m_Unit.SkillComponent?.OnTriggerSkill(RefTriggerType.BeforeAttack, BattleField.GetUnit(m_TargetId));
            m_Unit.SkillComponent?.OnTriggerSkill(RefTriggerType.AtkAndSkill, BattleField.GetUnit(m_TargetId));

            SingleComponent<BuffHelper>.Instance.ReleaseBuff(BattleField, m_Unit.Id, m_TargetId, MethodTriggerType.BeforeAttack);
            SingleComponent<BuffHelper>.Instance.ReleaseBuff(BattleField, m_Unit.Id, m_TargetId, MethodTriggerType.AtkAndSkill);
            if (m_Unit.IsDie)
                return;
            // InterruptAttack cancels one attack after its triggers have fired and is consumed
            // here, so the following attack proceeds normally.
            if (m_Unit.UnitData.InterruptAttack)
            {
                m_Unit.UnitData.InterruptAttack = false;
                return;
            }

            // ExtAtkCount queues extra whole attacks, each a full DoAttack with its own counters
            // and triggers, at 200, 400 and onward on the frame timer. The count is zeroed before
            // scheduling, so the queued calls, which read it again, queue no more unless something
            // sets it anew. Example: a count of 2 schedules calls at 200 and 400.
            int extAtkCount = m_Unit.BattleData.QueryInt("ExtAtkCount");
            if (extAtkCount > 0)
            {
                m_Unit.BattleData.SetOther("ExtAtkCount", 0);
                for (int i = 0; i < extAtkCount; i++)
                {
                    m_Unit.BattleField.FrameTimer.Delay(((i + 1) * 200), DoAttack);
                }
            }

            //分队没有攻击动作
            if (m_Unit.UnitData.IsArmy)
            {
                // Army units only enter the attack state, with no callback, so none of the damage
                // actions below run for them.
                m_Unit.SetUnitState(UnitState.Attack);//搞个假等待时间
                return;
            }
            // atkAction holds the attack body. It is a captured local, so the skill path, the
            // animation callback, the immediate path and the delayed path all see when another has
            // consumed it and set it to null, which keeps the body from running more than once.
            System.Action atkAction = null;
            long targetId = m_TargetId;
            int atkType = m_Unit.UnitData.UnitAtkType;
            m_Unit.BattleData.SetBoolean("InAttack", true);
            // OnceAtkSkill overrides the attack type for this single attack and is removed at
            // once, so the next attack falls back to UnitAtkType.
            int onceAtkId = m_Unit.BattleData.QueryInt("OnceAtkSkill");
            if (onceAtkId > 0)
            {
                atkType = onceAtkId;
                m_Unit.BattleData.RemoveOther("OnceAtkSkill");
            }
            switch (atkType)
            {
                // The melee action reads m_TargetId when it runs, so after an animation delay it
                // hits whatever target is current then. The other actions use targetId, captured
                // now.
                case UnitAtkType.MeleeAttack:
                    atkAction = () => DoMeleeAttack(m_TargetId);
                    break;
                case UnitAtkType.RangedAttack:
                    atkAction = () => DoRangedAttack(targetId);
                    break;
                case UnitAtkType.MagicAttack:
                    atkAction = () => DoMagicAttack(targetId);
                    break;
                case UnitAtkType.ChainLightning:
                    atkAction = () => DoChainLightning(targetId);
                    break;
                case UnitAtkType.ShootBounce:
                    atkAction = () => ShootBounce(targetId);
                    break;
                // The Skill type releases the main skill if one exists. Any unlisted type value is
                // looked up as a skill id through GetSkillData and released if found.
                case UnitAtkType.Skill:
                    atkAction = () =>
                    {
                        if (m_Unit?.SkillComponent?.ExistMain == true)
                        {
                            m_Unit.SkillComponent.MainSkill.ReleaseSkill();
                        }
                    };
                    break;
                default:
                    atkAction = () =>
                    {
                        SkillData skill = m_Unit?.SkillComponent.GetSkillData(atkType);
                        
                        if (skill != null)
                        {
                            skill.ReleaseSkill();
                        }
                    };
                    break;
            }
            // Appended to the delegate, so it runs after the attack body. It clears InAttack and
            // fires the OnAttack trigger, with the target looked up from m_TargetId at that
            // moment.
            atkAction += () =>
            {
                if (m_Unit == null)
                    return;

                m_Unit.BattleData?.SetBoolean("InAttack", false);

                m_Unit.SkillComponent?.OnTriggerSkill(RefTriggerType.OnAttack, BattleField.GetUnit(m_TargetId));
            };

            //兼容旧代码逻辑，不播放攻击动画以及不播放受击动画
            bool skillAtk = m_Unit.RefData.Other.QueryBoolean("SkillAtk");
            // SkillAtk units run the body immediately, with no attack state change.
            if (skillAtk)
            {
                atkAction.Invoke();
                atkAction = null;
                return;
            }
            // These values are captured for the callback. Animation speed also scales the hit
            // delay below, and the fall effect applies only to melee-type units that have a
            // FallMagic name.
            Fix64 animSpeed = m_Unit.GetAtkMotionSpeed(GlobalConstant.Attack);
            int sound = m_Unit.RefData.AtkSound;
            bool isPlayFallEffect = (m_Unit.UnitData.UnitAtkType == UnitAtkType.MeleeAttack && !string.IsNullOrEmpty(m_Unit.RefData.FallMagic));
            Fix3 unitPos = m_Unit.Position;
            // When the attack state's callback fires, it places the fall effect once, at the
            // captured position shifted by ArrowOffset along Forward. It then runs atkAction if
            // nothing has consumed it yet and returns the unit to idle. A dead unit keeps its
            // state and skips the body.
            m_Unit.SetUnitState(UnitState.Attack, () =>
            {
                //脚底魔法光效
                if (isPlayFallEffect && m_Unit != null)
                {
                    isPlayFallEffect = false;
                    Fix3 pos = unitPos + FixHelper.GetRealOffset(m_Unit.UnitData.ArrowOffset, m_Unit.Forward);
                    EffectFactory.Create(m_Unit.RefData.FallMagic, pos, m_Unit.BattleField);
                }
                if (m_Unit == null)
                    return;
                if (!m_Unit.IsDie)
                {
                    atkAction?.Invoke();
                    atkAction = null;
                    m_Unit.SetUnitState(UnitState.Idle);
                }
            }, true, animSpeed.ToFloat());
            // A null atkAction here means SetUnitState already ran the callback synchronously, so
            // the body is done.
            if (atkAction == null)
                return;

            // With no configured hit time, the body runs now. The later callback then only places
            // the effect and sets idle.
            if (m_Unit.RefData.AtkAnimTime <= 0)//帧数少
            {
                atkAction.Invoke();//执行攻击方式，动作和脚本
                atkAction = null;
                return;
            }

            // Otherwise the body moves to animAction and is scheduled at AtkAnimTime divided by
            // animSpeed, so a faster animation hits sooner. Example: AtkAnimTime 0.6 at speed 1.5
            // fires after MicroSec(0.4). Nulling atkAction keeps the animation callback from
            // running the body too.
            if (m_Unit.RefData.AtkAnimTime > 0)//帧数多
            {
                CheckDirection();
                System.Action animAction = atkAction;
                atkAction = null;
                m_Unit.BattleField.FrameTimer.Delay(FixHelper.MicroSec(m_Unit.RefData.AtkAnimTime / animSpeed), animAction);//执行攻击方式，攻打中延迟执行动作和脚本
            }
        }

        /// <summary>
        /// 执行了命令才可执行,比如技能内造成的普通攻击
        /// </summary>
        /// <param name="targetId"></param>
        private void DoMeleeAttack(long targetId)
        {
            // A missing or unselectable target, an AtkCount above one, or a splash area sends the
            // attack down the area path over the fight-info id list. Otherwise the single target
            // is struck at full percent with count 1.
            if (m_Unit == null || m_Unit.IsDie)
                return;

            var attackTarget = BattleField.GetUnit(targetId);

            if (attackTarget == null || attackTarget.CantSelected || m_Unit.UnitData.AtkCount > 1 || m_Unit.UnitData.SputArea > 0)
            {
                //近战multi攻击
                int atkCount = m_Unit.UnitData.AtkCount;
                bool multiAtk = atkCount > 1;
                bool sputAtk = m_Unit.UnitData.SputArea > 0;

                // Splash reach uses the larger of SputArea and AtkArea. A SputDamage of zero means
                // full damage.
                var area = Fix64.Max(m_Unit.UnitData.SputArea, m_Unit.UnitData.AtkArea);
                var dmgPec = m_Unit.UnitData.SputDamage;
                if (dmgPec == 0)
                {
                    dmgPec = Fix64.one;
                }

                // Bitmask of camps whose guard has already been struck this swing, one bit per
                // CampNo via MathUtil.Pow2, so each camp's castle guards take at most one hit.
                int guardFlag = 0;
                List<long> keys = BattleField.FightComponent.GetFightInfos(m_Unit.Id);
                // Only multi-target attacks count down and stop early. Splash-only or fallback
                // scans strike every qualifying unit in front.
                for (int i = 0; i < keys.Count; i++)
                {
                    long subKey = keys[i];
                    //被打死就停止攻击
                    if (m_Unit.IsDie)
                        break;

                    // Units behind the attacker are skipped. With Forward below zero, only units
                    // at or left of its x count; otherwise only units at or right of it.
                    SubUnit sunitBase = BattleField.GetUnit(subKey);
                    if (sunitBase == null || sunitBase.CantSelected)
                    {
                        continue;
                    }
                    //朝向问题
                    if (m_Unit.Forward < 0 ? sunitBase.Position.x > m_Unit.Position.x : sunitBase.Position.x < m_Unit.Position.x)
                        continue;

                    // Guards attached to a castle are skipped while their team's ExistBattleBottom
                    // is true, and after one guard of their camp was already hit.
                    bool guard = sunitBase.IsGuard && sunitBase.Castle != null;

                    if (guard && sunitBase.TeamData.ExistBattleBottom())
                        continue;

                    if (guard && ((guardFlag & MathUtil.Pow2(sunitBase.TeamData.CampNo)) > 0))
                    {
                        continue;
                    }

                    // Reach starts at the target's body width plus 0.3. It then adds either the
                    // splash area, plus the attacker's own body width for close-combat splash, or
                    // AtkArea. GetCalDist may adjust dist through ref before the comparison.
                    // Example: body width 0.5 and AtkArea 1.2 give 2.0.
                    Fix64 dist = sunitBase.RefData.BodyWidth + 0.3f;
                    if (sputAtk)//溅射的伤害计算
                    {
                        dist += area;
                        //溅射范围是近身单位
                        if (m_Unit.UnitData.IsClose)
                        {
                            dist += m_Unit.RefData.BodyWidth;
                        }
                    }
                    else
                    {
                        dist += AtkArea;
                    }

                    Fix64 calDist = m_Unit.GetCalDist(sunitBase, ref dist);

                    if (calDist <= dist)
                    {
                        if (guard)
                        {
                            guardFlag |= MathUtil.Pow2(sunitBase.TeamData.CampNo);
                        }
                        //直接攻击
                        int count = m_Unit.DoMeleeAttack(sunitBase, dmgPec, (sputAtk && !multiAtk) ? 0 : atkCount, sputAtk);
                        // Splash-only attacks pass 0 as the count. Multi attacks pass the
                        // remaining count and subtract the number DoMeleeAttack reports. Example:
                        // AtkCount 3 with one hit per call strikes three units, then stops.
                        if (multiAtk)
                        {
                            //攻击完成
                            atkCount -= count;
                            if (atkCount <= 0)
                            {
                                break;
                            }
                        }
                    }
                }
                // Hands the borrowed id list back. Every exit from the loop is a break, so this
                // always runs on the area path.
                BattleField.FightComponent.ReleaseFightInfos(m_Unit.Id);
            }
            else
            {
                //直接攻击
                m_Unit.DoMeleeAttack(attackTarget, Fix64.one, 1, false);
            }
        }

        /// <summary>
        /// 远程子弹发射
        /// </summary>
        /// <param name="targetId"></param>
        private void DoRangedAttack(long targetId)
        {
            if (m_Unit == null || m_Unit.IsDie)
                return;
            long unitId = m_Unit.Id;
            SubUnit atkTarget = BattleField.GetUnit(targetId);

            // Fires one volley. With AtkCount at most one, a single bullet goes to the captured
            // target. Otherwise the primary target takes the first bullet if selectable, and the
            // rest go to enemy units from GetUnitBySkillSite, sorted by NearSort against the
            // unit's compare position.
            Action eventUnitAtk = () =>
            {
                if (m_Unit == null || m_Unit.IsDie)
                    return;


                //单次子弹发射
                int atkCount = m_Unit.UnitData.AtkCount;
                if (atkCount <= 1)
                {
                    BulletFactory.ShootBullet(m_Unit, atkTarget);
                    SingleComponent<BuffHelper>.Instance.ReleaseBuff(BattleField, unitId, targetId, MethodTriggerType.Shoot);
                }
                else
                {
                    int called = atkCount;
                    if (atkTarget != null && !atkTarget.CantSelected)
                    {
                        BulletFactory.ShootBullet(m_Unit, atkTarget);
                        SingleComponent<BuffHelper>.Instance.ReleaseBuff(BattleField, unitId, targetId, MethodTriggerType.Shoot);
                        called--;
                    }
                    LongArray keys = BattleField.BattleUnit.GetUnitBySkillSite(m_Unit.UnitData.EnemyCamp,
                        m_Unit.UnitData.SkillSite, m_Unit, false);
                    BattleSortHelper.SortQ(keys, BattleField, BattleCompareUtil.NearSort, m_Unit, m_Unit.GetComparePos(), true);

                    //最后设置
                    for (int i = 0; i < keys.Count; i++)
                    {
                        if (m_Unit.IsDie)
                            break;

                        SubUnit sunit = BattleField.GetUnit(keys[i]);
                        if (sunit == null || sunit == atkTarget || sunit.CantSelected)
                            continue;

                        if (sunit.IsGuard && sunit.TeamData.ExistBattleBottom())
                            continue;

                        Fix64 atkArea = AtkArea;
                        if (m_Unit.UnitData.IsCastleUnit && sunit.IsCastleUnit)
                        {
                            atkArea += GlobalConstant.CastleAtkArea;
                        }
                        // A range check applies only while no bullet has been fired in this
                        // volley, unless a castle unit is on an IgnoreDistance field. After that,
                        // the remaining bullets go to the next candidates in sorted order whatever
                        // their distance. The third ShootBullet argument is true only in that
                        // no-bullet-yet case. Example: AtkCount 3 with the primary struck leaves
                        // two bullets for the next two valid candidates.
                        if (called != atkCount || FixHelper.GetArea(sunit.Position, m_Unit.Position) < atkArea
                            || (m_Unit.IsCastleUnit && m_Unit.BattleField.IgnoreDistance))
                        {
                            BulletFactory.ShootBullet(m_Unit, sunit, called == atkCount);
                            SingleComponent<BuffHelper>.Instance.ReleaseBuff(BattleField, unitId, targetId, MethodTriggerType.Shoot);
                            called--;
                            if (called <= 0)
                                break;
                        }
                    }
                    ((Pool<ArrayX<long>>)keys).Dispose();
                }
            };

            ///射两箭，两箭时间0是同时到达
            if (m_Unit.UnitData.AtkWave > 1)
            {
                // AtkWave fires several volleys. They all go at once when AtkWaveTime is zero or
                // less; otherwise FrameTimer.Repeat spaces them by MicroSec(AtkWaveTime). Every
                // volley uses the atkTarget captured before the first.
                if (m_Unit.UnitData.AtkWaveTime <= 0)
                {
                    for(int i = 0;i < m_Unit.UnitData.AtkWave; i++)
                    {
                        eventUnitAtk();
                    }
                }
                else
                {
                    m_Unit.BattleField.FrameTimer.Repeat(0, FixHelper.MicroSec(m_Unit.UnitData.AtkWaveTime), m_Unit.UnitData.AtkWave, eventUnitAtk);
                }
                
            }
            else
            {
                eventUnitAtk();
            }
        }

        /// <summary>
        /// 魔法攻击
        /// </summary>
        /// <param name="targetId"></param>
        private void DoMagicAttack(long targetId)
        {
            if (m_Unit == null || m_Unit.IsDie)
                return;
            long unitId = m_Unit.Id;
            // The effect offset is ArrowOffset turned to the unit's facing, with z dropped.
            Fix3 offset = Fix3.zero;
            offset += FixHelper.GetRealOffset(m_Unit.UnitData.ArrowOffset, m_Unit.Forward);
            offset.z = Fix64.zero;
            ///法师有溅射
            if (BattleField.GetUnit(targetId) == null || m_Unit.UnitData.AtkCount > 1 || m_Unit.UnitData.SputArea > 0)
            {
                // The area path runs when the target is gone, AtkCount exceeds one, or there is
                // splash. With no target, FindEnemy picks a new one first, and the enemy from
                // GetEnemyUnit becomes the splash center.
                int atkCount = m_Unit.UnitData.AtkCount;
                if (BattleField.GetUnit(targetId) == null)
                {
                    BattleField.FightComponent.FindEnemy(m_Unit);
                }

                SubUnit unitBase = BattleField.FightComponent.GetEnemyUnit(unitId);
                // Every Attack call below uses the looped unit's id, so each qualifying unit in the
                // loop takes its own hit.
                SubUnit target = unitBase != null ? BattleField.GetUnit(unitBase.Id) : null;//单位攻击目标

                List<long> keys = BattleField.FightComponent.GetFightInfos(unitId);
                for (int i = 0; i < keys.Count; i++)
                {
                    long subKey = keys[i];

                    if (m_Unit.IsDie)
                        break;

                    SubUnit sunitBase = BattleField.GetUnit(subKey);
                    if (sunitBase == null || sunitBase.IsDie || sunitBase.CantSelected)
                    {
                        continue;
                    }
                    //驻守城墙问题,因为范围伤害敌人处于一个区域所以这种情况城墙不需要驻守
                    if (sunitBase.IsGuard && sunitBase.TeamData.ExistBattleBottom())
                        continue;
                    // Splash hits every unit whose offset from the center, measured with
                    // magnitude2, is within SputArea, dealing SputDamage, and does not count down
                    // atkCount. With no enemy, the first valid unit becomes the center. The effect
                    // prefab spawns only on the center unit.
                    if (m_Unit.UnitData.SputArea > 0) ///法师溅射
                    {
                        if (target == null)
                        {
                            target = sunitBase;
                        }
                        Fix3 sputArea = sunitBase.Position - target.Position;
                        if (sputArea.magnitude2 <= m_Unit.UnitData.SputArea)//对主目标的范围内进行AOE伤害
                        {
                            // A positive ArrowHitTime defers the damage by that time, and the
                            // deferred closure rechecks that the caster is still alive.
                            if (m_Unit.RefData.ArrowHitTime > 0)
                            {
                                m_Unit.BattleField.FrameTimer.Delay(FixHelper.MicroSec(m_Unit.RefData.ArrowHitTime), () =>
                                {
                                    if (m_Unit == null || m_Unit.IsDie)
                                        return;
                                    BattleField.FightComponent.Attack(unitId, sunitBase.Id, m_Unit.UnitData.SputDamage,
                                        true, 0, m_Unit.UnitData.AtkAttr);
                                });
                            }
                            else
                            {
                                BattleField.FightComponent.Attack(unitId, sunitBase.Id, m_Unit.UnitData.SputDamage, true,
                                    0, m_Unit.UnitData.AtkAttr);
                            }
                        }
                        if (target == sunitBase)//生成炸弹特效
                        {
                            EffectFactory.Create(m_Unit.UnitData.ArrowPrefab, sunitBase.Position + offset, m_Unit.BattleField);
                        }
                    }
                    else
                    {
                        // Without splash, each unit within AtkArea takes a hit at percent 1 until
                        // AtkCount hits are spent. Castle units on an IgnoreDistance field reach
                        // any distance. Castle units gain GlobalConstant.CastleAtkArea against
                        // castle units.
                        Fix64 atkArea = AtkArea;
                        if (m_Unit.UnitData.IsCastleUnit && sunitBase.IsCastleUnit)
                        {
                            atkArea += GlobalConstant.CastleAtkArea;
                        }
                        if (FixHelper.GetArea(sunitBase.Position, m_Unit.Position) <= atkArea
                            || (m_Unit.UnitData.IsCastleUnit && m_Unit.BattleField.IgnoreDistance))
                        {
                            if (m_Unit.RefData.ArrowHitTime > 0)
                            {
                                m_Unit.BattleField.FrameTimer.Delay(FixHelper.MicroSec(m_Unit.RefData.ArrowHitTime), () =>
                                {
                                    if (m_Unit == null || m_Unit.IsDie)
                                        return;
                                    BattleField.FightComponent.Attack(unitId, sunitBase.Id, 1,
                                        true, 0, m_Unit.UnitData.AtkAttr);
                                });
                            }
                            else
                            {
                                BattleField.FightComponent.Attack(unitId, sunitBase.Id, 1, true,
                                    0, m_Unit.UnitData.AtkAttr);
                            }
                            atkCount--;
                            if (atkCount <= 0)
                            {
                                break;
                            }
                        }
                    }
                }
                BattleField.FightComponent.ReleaseFightInfos(unitId);
            }
            else
            {
                // Single-target path: one hit at full percent on targetId, deferred by
                // ArrowHitTime when positive.
                var target = BattleField.GetUnit(targetId);

                if (m_Unit.RefData.ArrowHitTime > 0)
                {
                    m_Unit.BattleField.FrameTimer.Delay(FixHelper.MicroSec(m_Unit.RefData.ArrowHitTime), () =>
                    {
                        if (m_Unit == null || m_Unit.IsDie)
                            return;
                        //单体AOE，直接攻击
                        BattleField.FightComponent.Attack(unitId, targetId, Fix64.one, true, 0, m_Unit.UnitData.AtkAttr);
                    });
                }
                else
                {
                    BattleField.FightComponent.Attack(unitId, targetId, Fix64.one, true, 0, m_Unit.UnitData.AtkAttr);
                }
            }
        }

        /// <summary>
        /// 连锁闪电
        /// </summary>
        /// <param name="targetId"></param>
        private void DoChainLightning(long targetId)
        {
            // A live target with AtkCount at most one gets a single chain. Otherwise each in-range
            // unit from the fight-info list starts its own chain, up to AtkCount chains.
            if (m_Unit != null)
            {
                long unitId = m_Unit.Id;
                if (BattleField.GetUnit(targetId) != null && m_Unit.UnitData.AtkCount <= 1)
                {
                    DoChainLightningEx(targetId).Coroutine();
                }
                else
                {
                    int atkCount = m_Unit.UnitData.AtkCount;
                    List<long> keys = BattleField.FightComponent.GetFightInfos(unitId);
                    for (int i = 0; i < keys.Count; i++)
                    {
                        long subKey = keys[i];
                        if (m_Unit.IsDie)
                            break;

                        SubUnit sunitBase = BattleField.GetUnit(subKey);
                        if (sunitBase == null || sunitBase.IsDie || sunitBase.CantSelected)
                        {
                            continue;
                        }

                        if (sunitBase.IsGuard && sunitBase.TeamData.ExistBattleBottom())
                            continue;
                        if (FixHelper.GetArea(sunitBase.Position, m_Unit.Position) <= AtkArea
                            || (m_Unit.IsCastleUnit && m_Unit.BattleField.IgnoreDistance))
                        {
                            DoChainLightningEx(sunitBase.Id).Coroutine();
                            atkCount--;
                            if (atkCount <= 0)
                            {
                                break;
                            }
                        }
                    }
                    BattleField.FightComponent.ReleaseFightInfos(unitId);
                }
            }
        }

        /// <summary>
        /// 弹射弩车
        /// </summary>
        /// <param name="targetId"></param>
        private void ShootBounce(long targetId)
        {
            // Uses the same selection as DoChainLightning, but starts DoShootBounce coroutines
            // instead.
            if (m_Unit != null)
            {
                long unitId = m_Unit.Id;
                if (BattleField.GetUnit(targetId) != null && m_Unit.UnitData.AtkCount <= 1)
                {
                    DoShootBounce(targetId).Coroutine();
                }
                else
                {
                    int atkCount = m_Unit.UnitData.AtkCount;
                    List<long> keys = BattleField.FightComponent.GetFightInfos(unitId);
                    for (int i = 0; i < keys.Count; i++)
                    {
                        long subKey = keys[i];
                        if (m_Unit.IsDie)
                            break;

                        SubUnit sunitBase = BattleField.GetUnit(subKey);
                        if (sunitBase == null || sunitBase.IsDie || sunitBase.CantSelected)
                        {
                            continue;
                        }

                        if (sunitBase.IsGuard && sunitBase.TeamData.ExistBattleBottom())
                            continue;
                        if (FixHelper.GetArea(sunitBase.Position, m_Unit.Position) <= AtkArea
                            || (m_Unit.IsCastleUnit && m_Unit.BattleField.IgnoreDistance))
                        {
                            DoShootBounce(sunitBase.Id).Coroutine();
                            atkCount--;
                            if (atkCount <= 0)
                            {
                                break;
                            }
                        }
                    }
                    BattleField.FightComponent.ReleaseFightInfos(unitId);
                }
            }
        }

        #region 异步代码
        /// <summary>
        /// 弹射弩车
        /// </summary>
        /// <param name="targetId">攻击目标</param>
        private async ETVoid DoShootBounce(long targetId)
        {
            // Damage waits for the bullet's travel time from GetShootTime. A false WaitAsync,
            // disposal, or the battle ending abandons the coroutine.
            SubUnit baseUnit = BattleField.GetUnit(targetId);
            if (baseUnit == null || baseUnit.IsDie)
                return;

            Fix64 atkPercent = Fix64.one;
            // Each bounce multiplies the damage percent by one minus CatapultDec before hitting.
            // Example: CatapultDec 0.2 gives 1.0 on the primary target, then 0.8, 0.64 and 0.512
            // on three bounces.
            Fix64 catapultDec = 1 - m_Unit.UnitAttr.Get(NumericType.CatapultDec);


            Fix3 startPos = m_Unit.CenterPos;
            startPos += FixHelper.GetRealOffset(m_Unit.UnitData.ArrowOffset, m_Unit.Forward);
            Fix64 shootTime = BulletFactory.GetShootTime(m_Unit.RefData.MoveType, startPos, baseUnit.HitedPos, m_Unit.RefData.ArrowSpeed);
            if (!await BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(shootTime)))
            {
                return;
            }

            if (IsDisposed || !BattleField.InBattle)
            {
                return;
            }
            if (m_Unit != null && !m_Unit.IsDie)
            {
                BattleField.FightComponent.Attack(m_Unit.Id, targetId, atkPercent, true, 0, m_Unit.UnitData.AtkAttr, false);
                SingleComponent<BuffHelper>.Instance.ReleaseBuff(BattleField, m_Unit.Id, targetId, MethodTriggerType.Shoot);
            }
            SubUnit lastUnit = baseUnit;
            // Catapult counts bounces after the primary hit. Each bounce goes to the next
            // fight-info unit, in list order, within magnitude2 1.5 of the last struck unit's
            // center. Its flight time is computed at one fifth of ArrowSpeed. Earlier list entries
            // are not revisited once the chain moves on.
            int count = m_Unit?.UnitData?.Catapult ?? 0;
            if (count > 0)
            {
                if (m_Unit == null || m_Unit.IsDie)
                    return;
                long unitId = m_Unit.Id;
                List<long> keys = BattleField.FightComponent.GetFightInfos(unitId);
                for (int i = 0; i < keys.Count; i++)
                {
                    long subKey = keys[i];
                    if (m_Unit == null || m_Unit.IsDie)
                        break;
                    SubUnit sunitBase = BattleField.GetUnit(subKey);
                    if (sunitBase == null || sunitBase.IsDie || sunitBase == baseUnit || sunitBase.CantSelected)
                    {
                        continue;
                    }
                    if (sunitBase.IsGuard && sunitBase.TeamData.ExistBattleBottom())
                        continue;
                    //第一个目标作为中心
                    if ((sunitBase.Position - lastUnit.CenterPos).magnitude2 <= Fix64.New(1.5))
                    {
                        long targetID = sunitBase.Id;
                        shootTime = BulletFactory.GetShootTime(m_Unit.RefData.MoveType, lastUnit.HitedPos, sunitBase.HitedPos, (m_Unit.RefData.ArrowSpeed * 0.2f));
                        if (!await BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(shootTime)))
                        {
                            return;
                        }
                        if (IsDisposed || !BattleField.InBattle)
                        {
                            return;
                        }
                        if (m_Unit != null && !m_Unit.IsDie)
                        {
                            atkPercent *= catapultDec;
                            BattleField.FightComponent.Attack(unitId, targetID, atkPercent, true, 0, m_Unit.UnitData.AtkAttr, true);
                            SingleComponent<BuffHelper>.Instance.ReleaseBuff(BattleField, unitId, targetID, MethodTriggerType.Shoot);
                        }
                        lastUnit = sunitBase;
                        if (--count <= 0)
                            break;
                    }
                }
                BattleField.FightComponent.ReleaseFightInfos(unitId);
            }
        }

        /// <summary>
        /// 连锁闪电
        /// </summary>
        private async ETVoid DoChainLightningEx(long targetId)
        {
            // Exceptions are logged rather than propagated, since callers start this with
            // Coroutine() and do not await it.
            try
            {
                SubUnit baseUnit = BattleField.GetUnit(targetId);
                if (baseUnit == null || baseUnit.IsDie)
                    return;
                Fix64 atkPercent = Fix64.one;
                Fix64 catapultDec = 1 - m_Unit.UnitAttr.Get(NumericType.CatapultDec);
                //第一次攻击,通过特效时间做伤害延时
                Fix64 lightTime = GlobalConstant.ChainLightningTime;
                Fix3 startPos = m_Unit.CenterPos;
                startPos += FixHelper.GetRealOffset(m_Unit.UnitData.ArrowOffset, m_Unit.Forward);

                // Every hit, including the first, lands ChainLightningTime after it is scheduled.
                // atkPercent is shared by the closures and reduced by catapultDec after each hit,
                // so damage falls in firing order. Example: CatapultDec 0.2 gives 1.0, then 0.8,
                // then 0.64.
                m_Unit.BattleField.FrameTimer.Delay(FixHelper.MicroSec(lightTime), () =>
                {
                    if (m_Unit != null && !m_Unit.IsDie)
                    {
                        BattleField.FightComponent.Attack(m_Unit.Id, targetId, atkPercent, true, 0, m_Unit.UnitData.AtkAttr, false);
                        atkPercent *= catapultDec;
                    }
                });
                Fix3 lastUnitPos = baseUnit.CenterPos;
                // Unlike the bounce, Catapult here counts the primary target, so a value of 1 or
                // less means no jumps. One is subtracted for the primary hit.
                int count = m_Unit.UnitData.Catapult;
                if (count > 1)
                {
                    count--;
                    // Jumps are scheduled half a ChainLightningTime apart. With time L, the
                    // primary lands at L, the first jump is scheduled at L/2 and lands at 1.5L,
                    // and the second lands at 2L, which keeps hit order and the shared percent in
                    // step.
                    Fix64 subTime = lightTime / 2;
                    if (!await BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(subTime)))
                    {
                        return;
                    }
                    if (IsDisposed || !BattleField.InBattle)
                    {
                        return;
                    }
                    if (m_Unit == null || m_Unit.IsDie)
                        return;
                    long unitId = m_Unit.Id;
                    List<long> keys = BattleField.FightComponent.GetFightInfos(unitId);
                    for (int i = 0; i < keys.Count; i++)
                    {
                        long subKey = keys[i];
                        if (m_Unit == null || m_Unit.IsDie)
                            break;
                        SubUnit sunitBase = BattleField.GetUnit(subKey);
                        if (sunitBase == null || sunitBase.IsDie || sunitBase == baseUnit || sunitBase.CantSelected)
                        {
                            continue;
                        }
                        // Guards are skipped under the same rule as in the other attacks. A jump
                        // then needs the next list unit within magnitude2 1 of the last struck
                        // unit's center.
                        if (sunitBase.IsGuard && sunitBase.TeamData.ExistBattleBottom())
                            continue;
                        //第一个目标作为中心
                        if ((sunitBase.Position - lastUnitPos).magnitude2 <= 1)
                        {
                            long targetID = sunitBase.Id;
                            m_Unit.BattleField.FrameTimer.Delay(FixHelper.MicroSec(lightTime), () =>
                            {
                                if (m_Unit != null && !m_Unit.IsDie)
                                {
                                    BattleField.FightComponent.Attack(m_Unit.Id, targetID, atkPercent, true, 0,
                                        m_Unit.UnitData.AtkAttr);
                                    atkPercent *= catapultDec;
                                }
                            });

                            lastUnitPos = sunitBase.CenterPos;
                            if (--count <= 0)
                            {
                                break;
                            }

                            if (!await BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(subTime)))
                            {
                                return;
                            }

                            if (IsDisposed || !BattleField.InBattle)
                            {
                                return;
                            }
                        }
                    }
                    BattleField.FightComponent.ReleaseFightInfos(unitId);
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 私有函数
        /// <summary>
        /// 根据地板高低调整朝向方向
        /// </summary>
        private void CheckDirection()
        {
            // Component and army units keep their orientation. Others flip to face left when the
            // target's x is smaller than their own.
            if (m_Unit.UnitData.IsComponent || m_Unit.UnitData.IsArmy)
                return;
            SubUnit target = BattleField.GetUnit(m_TargetId);
            if (target != null)
            {
                m_Unit.SetFlipX(target.Position.x < m_Unit.Position.x);
            }
        }

        /// <summary>
        /// 更新攻击动作时间
        /// </summary>
        private void UpdateAtkAnimTime()
        {
            // Army units return early, leaving m_AtkAnimTime at its default.
            if (m_Unit.UnitType == UnitType.Army)
                return;      //分队暂不播放攻击动画
            float atk = m_Unit.GetAnimTime(MotionType.Attack);
            if (atk > 0)
            {
                m_AtkAnimTime = atk;
                return;
            }
            m_AtkAnimTime = Fix64.one;
        }

        #endregion

        /// <summary>
        /// 通过当前攻速百分比修改已经经过的时间
        /// </summary>
        /// <param name="per"></param>
        public void SetPassTimeBySpeed(float per)
        {
            // Shifts the cooldown by a fraction of AtkSpeed and caps it at AtkSpeed, so a boost
            // can make the unit ready but never banks extra time. Example: AtkSpeed 2 and per 0.25
            // add 0.5. A negative per pushes the next attack back.
            PassTime += AtkSpeed * per;
            if (GlobalConstant.PrintBattleLog)
                BattleField?.BattleInfo?.AddLog(
                    $"设置普攻经过时间：{AtkSpeed * per}，现在经过：{PassTime}秒，总共需要{AtkSpeed}秒",
                    m_Unit.IsEnemy);
            if (PassTime >= AtkSpeed)
            {
                PassTime = AtkSpeed;
            }
        }

        /// <summary>
        /// Makes the unit ready at once. The next tick still adds 0.2, which CanAttack tolerates
        /// because it only checks for at least AtkSpeed.
        /// </summary>
        public void RefreshPassTime()
        {
            PassTime = AtkSpeed;
        }
    }
}
