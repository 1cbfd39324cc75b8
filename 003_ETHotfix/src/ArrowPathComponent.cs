/*
 * Resolves a fired arrow in fixed-point battle time. MoveTo records the attacker and target, picks
 * a landing point (leading a running target), turns distance over speed into a flight time snapped
 * down to a 0.2 step, and schedules CheckShooted on the battlefield frame timer. When the timer
 * fires, the arrow either damages every selectable enemy around the landing point or tests a
 * single hit that can add skill buffs plus back and around splash damage. A hit also releases
 * related skills, and the arrow is then removed by its cached id.
 */
using ETModel;

namespace ETHotfix
{
    [HideInHierarchy]
    public class ArrowPathComponent : BattleComponent
    {
        private ArrowUnit m_Unit;
        private SubUnit m_Atker;
        private SubUnit m_Target;
        private Fix64 m_Speed;
        private Fix3 m_StartPos;
        private Fix3 m_DesPos;
        private Fix64 m_TotalTime;
        private Fix64 m_Offset;//飞行箭矢与移动中的敌人发生碰撞的偏差值

        /// <summary>
        /// Cached in OnAwake so RemoveArrow can still find the arrow after OnDisposed clears
        /// m_Unit.
        /// </summary>
        private long m_ArrowId;

        protected override void OnAwake()
        {
            // The parent must be a BasicUnit holding an ArrowUnit; otherwise the cast yields null
            // and reading Id on the next line throws.
            m_Unit = this.GetParent<BasicUnit>().Unit as ArrowUnit;
            this.m_ArrowId = m_Unit.Id;
        }

        protected override void OnDisposed()
        {
            m_Unit = null;
        }

        public void MoveTo(SubUnit atker, SubUnit target)
        {
            this.m_Atker = atker;
            this.m_Target = target;
            this.m_Speed = m_Unit.DBean.QueryFix64("speed");
            m_StartPos = this.m_Unit.Position;
            // Must run after m_Speed is set, because the lead prediction uses the arrow speed.
            LockDestination();
            // Flight time is the start-to-destination distance divided by the configured speed.
            this.m_TotalTime = (this.m_StartPos - this.m_DesPos).magnitude2 / m_Speed;
            // Truncates to a multiple of 0.2, e.g. 0.47 / 0.2 = 2.35, integer part 2, giving 0.4;
            // a flight shorter than 0.2 becomes 0.
            m_TotalTime = (Fix64)((m_TotalTime / 0.2f).int_value * 0.2f);//10帧处理
            m_Unit.BattleField.FrameTimer.Delay(FixHelper.MicroSec(m_TotalTime), CheckShooted);
        }
        private void LockDestination()
        {
            // By default the arrow aims at the target's current hit position and must land
            // exactly, with zero tolerance.
            this.m_DesPos = this.m_Target.HitedPos;
            m_Offset = Fix64.zero;
            // Leads the target only while it is alive, running and not under custom AI.
            if (!this.m_Target.IsDie && this.m_Target.UnitState == UnitState.Run && !this.m_Target.InCustomAI)
            {
                // A target without a MoveComponent counts as speed zero.
                Fix64 targetMoveSpeed = this.m_Target.MoveComponent?.MoveSpeed ?? Fix64.zero;
                int forward = m_Unit.Owner.Forward;
                // Predicts the meeting point from the owner's facing, the arrow speed and 80% of
                // the target's speed, starting at the arrow's current position.
                m_DesPos = ArrowPathUtil.LockDesWithState(forward, m_Speed, targetMoveSpeed * 0.8f, m_Unit.Position, m_DesPos);
                // A predicted point is inexact, so CheckTrigger later accepts a 0.3 deviation.
                m_Offset = (Fix64)0.3f;
            }
        }
        private void CheckShooted()
        {
            // If the attacker is gone, the arrow is removed without dealing damage.
            if (m_Atker == null || m_Atker.IsDie)
            {
                RemoveArrow();
                return;
            }
            if (m_Unit == null || m_Unit.DBean == null)
            {
                // Returns without removing the arrow, since the unit or its data is gone.
                return;
            }

            Fix64 area = m_Unit.DBean.QueryFix64("area");
            Fix64 areaDamage = m_Unit.DBean.QueryFix64("areaDamage");
            // A positive "area" selects area mode. Otherwise a single-target check runs, unless
            // the target cannot be selected, in which case the arrow misses.
            bool is_area = area > 0;
            bool is_shoot = false;
            if (is_area) //有范围伤害
            {
                is_shoot = CheckShootedArea(area, areaDamage);
            }
            else if (!m_Target.CantSelected)//单体
            {
                is_shoot = CheckShootedSingle();
            }
            if (is_shoot)
            {
                // Related skills are released only on a hit; the arrow is removed either way.
                InvokeRelativeSkill();
            }
            RemoveArrow();
        }
        /// <summary>
        /// 范围伤害判断  以目标的落点检测范围内的单位，未死亡未免疫时判断为命中
        /// </summary>
        private bool CheckShootedArea(Fix64 area, Fix64 areaDamage)
        {
            SubUnit atker = m_Atker;
            // Candidates are the attacker camp's enemies, filtered by the arrow's configured skill
            // site.
            LongArray arrayTemp = atker.BattleField.BattleUnit.GetUnitBySkillSite(atker.UnitData.EnemyCamp, m_Unit.DBean.QueryEnum<SkillSite>("skillSite"), atker);
            int length = arrayTemp.Length;
            if (length == 0)
            {
                // The pooled array is disposed on every exit path.
                arrayTemp.Dispose();
                arrayTemp = null;
                return false;
            }
            Fix64 damage = m_Unit.DBean.QueryFix64("damage");
            // areaDamage is a percentage of base damage, e.g. areaDamage 50 and damage 200 give
            // 100 per unit.
            damage = areaDamage / Fix64.hundred * damage;//计算收益系数
            long type = m_Unit.DBean.QueryLong("damageType", 0);
            int attr = m_Unit.DBean.QueryInt("arrowAttr", 0);
            string magic = m_Unit.DBean.QueryString("hitMagic");
            int match = 0;
            Fix64 rangeHitBack = m_Unit.DBean.QueryFix64("rangehitback");
            Fix3 hit_pos = this.m_DesPos;
            int area_max = arrayTemp.Length;
            for (int i = 0; i < length; i++)
            {
                // Stops hitting further units once the attacker dies partway through the loop.
                if (atker.IsDie || area_max <= 0)
                {
                    break;
                }
                SubUnit target = BattleField.GetUnit(arrayTemp[i]);
                // The area is measured around the locked destination, not the arrow's live
                // position.
                if (target == null || target.CantSelected || !target.CheckInArea(hit_pos, area))
                {
                    continue;
                }
                BattleField.FightComponent.Attack(atker.Id, target.Id, damage, false, type, attr, false);
                if (rangeHitBack > 0)
                {
                    // Knockback pushes away from the landing point.
                    target.MoveComponent?.PlayHitBack(rangeHitBack, hit_pos, atker.Id);
                }
                match++;
                area_max--;
            }
            arrayTemp.Dispose();
            arrayTemp = null;
            return match > 0;
        }
        private bool CheckShootedSingle()
        {
            // Hit test against the locked destination, widened by m_Offset when the target was
            // led.
            if (this.m_Target.CheckTrigger(m_DesPos, m_Offset))
            {
                long arrowAttr = m_Unit.DBean.QueryLong("damageType", 0);
                SkillData skill = null;
                long releaseID = this.m_Unit.DBean.QueryLong("releaseID", 0);
                if (releaseID > 0)
                {
                    if (BattleField.UnAvailableSkill(releaseID))
                    {
                        // With its skill unavailable, the arrow counts as a hit but deals no
                        // damage; InvokeRelativeSkill then performs the same check and also does
                        // nothing.
                        return true;
                    }
                    skill = this.BattleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData");
                }
                int arrowReaction = m_Unit.DBean.QueryInt("arrowAttr", 0);
                Fix64 baseDamage = m_Unit.DBean.QueryFix64("damage");
                // Distance bonus: distance flown times the per-distance rate, used as a
                // percentage.
                Fix64 distDamage = Fix3.Distance2(m_DesPos, m_StartPos) * m_Unit.DBean.QueryFix64("distDamage");
                Fix64 crit = distDamage;
                // HpPercent is compared as a fraction, e.g. DeepToLowHp 30 applies when the target
                // is at or below 0.3.
                if (skill != null && skill.Config.DeepToLowHp > 0 && this.m_Target.LifeComponent != null &&
                    this.m_Target.HpPercent <= skill.Config.DeepToLowHp / 100f)
                {
                    crit += skill.Config.DeepToLowHpValue;
                }

                // Primary damage is base × (1 + crit/100), e.g. crit 20 and base 100 give 120.
                BattleField.FightComponent.Attack(m_Atker.Id, m_Target.Id, (Fix64.one + crit / 100f) * baseDamage,
                    false, arrowAttr, arrowReaction);
                //附加效果
                if (skill != null)
                {
                    // Buffs and the ShootTarget trigger apply only if the attack left the target
                    // alive.
                    if (!this.m_Target.IsDie)
                    {
                        SingleComponent<SkillHelper>.Instance.AddBuff(skill, m_Target, true, releaseID);
                        skill.SkillComponent?.OnTriggerSkill(RefTriggerType.ShootTarget, releaseID, this.m_Target);
                    }
                    // Checked again because the trigger above may have made the skill unavailable.
                    if (!BattleField.UnAvailableSkill(releaseID))
                    {
                        if (skill.Config.BackDamage > 0 || skill.Config.AroundDamage > 0)
                        {
                            Fix3 pos = m_DesPos;
                            Fix64 rangeHitBack = m_Unit.DBean.QueryFix64("rangehitback");
                            // Splash candidates come from the target's enemy camp, filtered by
                            // skill site, on the attacker's behalf.
                            LongArray arrayTemp = this.m_Target.BattleField.BattleUnit.
                                GetUnitBySkillSite(this.m_Target.EnemyCamp, m_Unit.DBean.QueryEnum<SkillSite>("skillSite"), this.m_Atker);
                            int length = arrayTemp.Length;
                            Fix64 aroudArea = skill.Area;
                            Fix64 backDamage = skill.GetAttrValue(skill.Config.BackDamage);
                            for (int i = 0; i < length; i++)
                            {
                                if (BattleField.UnAvailableSkill(releaseID) || this.m_Atker.IsDie)
                                {
                                    break;
                                }
                                SubUnit unit = BattleField.GetUnit(arrayTemp[i]);
                                if (unit != null && unit != m_Target && !unit.CantSelected)
                                {
                                    // Signed horizontal distance along the skill's facing;
                                    // positive means beyond the landing point.
                                    Fix64 disHori = (unit.Position.x - pos.x) * skill.Forward;
                                    // Back hit: from -0.1 to aroudArea along the facing, and
                                    // vertically within the larger of aroudArea × inverse_1_2 and
                                    // 0.2.
                                    bool shootBack = skill.Config.BackDamage > 0 && disHori.flt_value >= -0.1f &&
                                        disHori <= aroudArea && Fix64.Abs(unit.Position.y - pos.y) <= Fix64.Max(aroudArea * Fix64.inverse_1_2, (Fix64)0.2f);
                                    bool aroudFlag = skill.Config.AroundDamage > 0 && unit.CheckInArea(pos, Fix64.inverse_1_2);
                                    if (shootBack || aroudFlag)
                                    {
                                        // Reset for each unit so one unit's low-HP bonus does not
                                        // carry to the next.
                                        crit = distDamage;
                                        if (skill.Config.DeepToLowHp > 0 && unit.LifeComponent != null && unit.HpPercent <= skill.Config.DeepToLowHp / Fix64.hundred)
                                        {
                                            crit += skill.Config.DeepToLowHpValue;
                                        }
                                        if (shootBack)
                                            BattleField.FightComponent.Attack(this.m_Atker.Id, unit.Id, ((backDamage + crit) / Fix64.hundred) * baseDamage,
                                                false, arrowAttr, arrowReaction);
                                        // A unit matching both shapes takes both back and around
                                        // damage.
                                        if (aroudFlag)
                                            BattleField.FightComponent.Attack(this.m_Atker.Id, unit.Id, ((skill.Config.AroundDamage + crit) / 100f) * baseDamage,
                                                false, arrowAttr, arrowReaction);
                                        if (rangeHitBack > 0)
                                        {
                                            unit.MoveComponent?.PlayHitBack(rangeHitBack, pos, skill.UnitIID);
                                        }
                                        // The hitback or damage may end the skill, so the loop
                                        // stops before adding the buff.
                                        if (BattleField.UnAvailableSkill(releaseID))
                                        {
                                            break;
                                        }
                                        SingleComponent<SkillHelper>.Instance.AddBuff(skill, unit, true, releaseID);
                                    }
                                }
                            }
                            arrayTemp.Dispose();
                            arrayTemp = null;
                        }
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// 命中调用 相关技能
        /// </summary>
        private void InvokeRelativeSkill()
        {
            // A missing releaseID defaults to 0, and UnAvailableSkill then decides whether
            // anything runs.
            long releaseID = m_Unit.DBean.QueryLong("releaseID", 0);
            if (BattleField.UnAvailableSkill(releaseID))
            {
                return;
            }
            SkillData skill = BattleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData");
            // Both related-skill releases fire at the locked landing point, not at the target.
            skill.ReleaseRelativSkill(releaseID, this.m_DesPos);
            skill.ReleaseRelativSkill2(releaseID, this.m_DesPos);
        }
        private void RemoveArrow()
        {
            // Uses the cached id and tolerates a missing BattleField.
            BattleField?.BattleUnit.RemoveArrow(m_ArrowId);
        }
    }

}
