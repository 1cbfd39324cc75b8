/*
 * Summon skill node with two modes chosen by IsExist, and both act on the skill's caster; target
 * is only checked for being present and alive. With IsExist false, OnEnter walks the caster right
 * by Dist from the skill position at a fixed speed, stopping two units short of the battle's right
 * limit, then leaves it idle. With IsExist true, OnExist checks the summoned units once per
 * 1000-tick wait. While any is alive, it heals the caster by CurePercent of max HP, stopping early
 * when the release becomes unavailable or HP is full, and then hands the caster back to its normal
 * AI.
 */
using NPBehave;
using System;
using ETModel;
using static ETHotfix.AIConfigHelper;
using System.Collections.Generic;
using static ETHotfix.NPEntranceObj;

namespace ETHotfix
{
    /// <summary>
    /// 利嘴鹤-神鹰召唤
    /// </summary>
    [Serializable]
    [NodeMenuLabel("99_自定义/利嘴鹤-神鹰召唤")]
    public class NPC3101903 : NPImpactData
    {
        //是否离开
        [CustomLabel("是否离开")]
        public bool IsExist;
        [Conditional("GetIsExist", BoolTest.ShowIfFalse)]
        [CustomLabel("后退距离")]
        //移动距离
        public float Dist;
        [Conditional("GetIsExist", BoolTest.ShowIfTrue)]
        [CustomLabel("回血比例")]
        public float CurePercent;
        [CustomLabel("是否释放者")]
        public bool IsSelf;
        public bool GetIsExist => IsExist;
        protected override void OnInit()
        {
            IsSelfTarget = IsSelf;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (UnAvailable)
            {
                return false;
            }
            if (target == null || target.IsDie)
            {
                return true;
            }

            if (IsExist)
            {
                return await OnExist(battleField, releaseID, target);
            }
            else
            {
                return await OnEnter(battleField, releaseID, target);
            }
        }

        async ETTask<bool> OnEnter(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            DData skillRelease = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = skillRelease.Query<SkillData>(DataID.SkillData);
            skillData.Unit.RefreshCustomeAI(true);
            skillData.Unit.AddCanSelect();
            skillData.Unit.SetUnitState(UnitState.Run, null, true);
            Fix3 cur = skillData.Position;
            Fix64 speed = 2f;
            Fix64 startX = cur.x;
            // The end is capped. For example, startX 3, Dist 10 and RightLimit 8 give endX 6.
            Fix64 endX = startX + Dist;
            Fix64 rx = battleField.BattleInfo.RightLimit - 2;
            if (endX > rx)
            {
                endX = rx;
            }
            skillData.Unit.SetFlipX(endX < startX);
            do
            {
                // Each frame moves 0.4 (speed 2 times 0.2), clamped into the start and end range.
                // For example, Dist 2 takes 5 frames, and the do-while always runs at least one
                // step.
                Fix64 dis = speed * 0.2f;
                cur.x = Fix64.Clamp(cur.x + dis, startX, endX);
                skillData.Unit.RefreshBefore(cur);
                await battleField.FrameTimer.WaitAsync(1);
                if (UnAvailable)
                {
                    return false;
                }
            } while (cur.x < endX);

            skillData.Unit.SetFlipX(true);
            skillData.Unit.SetUnitState(UnitState.Idle, null, true);



            return true;
        }
        async ETTask<bool> OnExist(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            DData skillRelease = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = skillRelease.Query<SkillData>(DataID.SkillData);
            // The LongArray is filled with the summon ids and disposed after the loop.
            LongArray allUnit = LongArray.Create(skillData.SummonUnit.Length);
            allUnit.AddRange(skillData.SummonUnit);
            bool isOver = false;
            // The heal amount is fixed once. For example, MaxHp 1000 and CurePercent 5 give 50 per
            // round, with the fraction dropped by int_value.
            int cureHp = (skillData.Unit.MaxHp * (CurePercent / Fix64.hundred)).int_value;
            while (true)
            {
                // The round counts as over only when every id resolves to no unit or to a dead
                // one.
                isOver = true;
                for (int i = 0; i < allUnit.Length; i++)
                {
                    SubUnit newUnit = battleField.GetUnit(allUnit[i], true);
                    if (newUnit != null && !newUnit.IsDie)
                    {
                        isOver = false;
                    }
                }
                if (isOver)
                {
                    break;
                }
                await battleField.FrameTimer.WaitAsync(1000);
                // The heal comes after the wait, so the first one lands one interval after the
                // mode starts.
                if (battleField.UnAvailableSkill(releaseID))
                {
                    break;
                }
                if (skillData.Unit.HpPercent >= 1)
                {
                    break;
                }
                skillData.Unit.LifeComponent.DoCure(cureHp, skillData.Unit, "None", false, skillData.GetSkillKind());
            }

            // AI and selectability are restored only while the node is still available.
            if (!UnAvailable)
            {
                skillData.Unit.ReleaseCanSelect(-1);
                skillData.Unit.RefreshCustomeAI(false);
            }
            allUnit.Dispose();
            return true;
        }
    }
}
