/*
 * Scripted dash and summon sequence. After RefreshCustomeAI(true) and AddCanSelect, the caster
 * runs right one distance unit, capped two units short of RightLimit. It then faces back, goes
 * idle and releases relative skills three times, one second apart: RelativeSkill, RelativeSkill2,
 * then RelativeSkill again. After that it heals itself by OtherValue percent of MaxHp each second
 * until every summon of both skills is dead or it is at full hp. Each await is followed by an
 * availability check that returns false; only a full run restores AI and selectability.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    // 瞬移
    public class C3101902Impact : AImpactEffect
    {
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}
            
            var entity = battleField.SkillRelease.Get(releaseID);
            var skillData = entity.Query<SkillData>("SkillData");
            var position = entity.Query<Fix3>("Position");

            skillData.Unit.RefreshCustomeAI(true);
            skillData.Unit.AddCanSelect();
            // 可以在其来回移动期间继续释放后续技能，这里就先切换状态
            skillData.Unit.SetUnitState(UnitState.Run);
            
            Fix3 cur = skillData.Position;
            Fix64 speed = 2;

            Fix64 startX = cur.x;
            Fix64 endX = startX + 1;

            var limit = skillData.BattleField.BattleInfo.RightLimit;
            // Keeps the end point two units inside the right limit; startX 5 with RightLimit 8
            // keeps endX at 6.
            Fix64 limitX = limit - 2;
            if (endX > limitX)
            {
                endX = limitX;
            }
            skillData.Unit.SetFlipX(false);
            do
            {
                // Speed 2 times 0.2 gives 0.4 per frame step, so one unit takes three steps: 0.4,
                // 0.8, then clamped to 1.0.
                Fix64 dist = speed * 0.2f;
                cur.x = Fix64.Clamp(cur.x + dist, startX, endX);
                skillData.Unit.RefreshBefore(cur);
                // One frame per step; the loop condition is checked after moving, so the body
                // always runs at least once.
                await skillData.BattleField.FrameTimer.WaitAsync(1);

                if (battleField.UnAvailableSkill(releaseID))
		        {
			        return false;
		        }
            } 
            while (cur.x < endX);
            skillData.Unit.SetFlipX(true);
            skillData.Unit.SetUnitState(UnitState.Idle);

            skillData.ReleaseRelativSkill(releaseID, position);

			if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}
            await skillData.BattleField.FrameTimer.WaitAsync(1000);

            skillData.ReleaseRelativSkill2(releaseID, position);
			
            if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}
            await skillData.BattleField.FrameTimer.WaitAsync(1000);
            skillData.ReleaseRelativSkill(releaseID, position);

            if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}
            await skillData.BattleField.FrameTimer.WaitAsync(1000);

            if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}
            
            // 监听召唤单位死亡
            LongArray list = LongArray.Create(
                skillData.RelativeSkill.SummonUnit.Length + skillData.RelativeSkill2.SummonUnit.Length, true);

            // Gathers the summoned units of both relative skills into one list sized to hold both.
            list.AddRange(skillData.RelativeSkill.SummonUnit, true);
            list.AddRange(skillData.RelativeSkill2.SummonUnit, true);

            bool isAllDie = false;
            
            // Heal per tick; MaxHp 3000 and OtherValue 5 give 150.
            int cureHp = (skillData.Unit.MaxHp * (skillData.OtherValue / 100)).int_value;
            while (true)
            {
                isAllDie = true;
                // Missing or dead units count as gone; the loop ends once none of them is alive.
                for (int i = 0; i < list.Length; i++)
                {
                    var entityUnit = battleField.GetUnit(list[i]);
                    if (entityUnit != null && !entityUnit.IsDie)
                    {
                        isAllDie = false;
                    }
                }
                if (isAllDie)
                {
                    break;
                }
                await skillData.BattleField.FrameTimer.WaitAsync(1000);
                // A full-health caster also ends the loop, so healing stops once HpPercent reaches
                // 1.
                if (battleField.UnAvailableSkill(releaseID) || skillData.Unit.HpPercent >= 1)
                {
                    break;
                }
                skillData.Unit.LifeComponent.DoCure(cureHp, skillData.Unit, "None", false, skillData.GetSkillKind());
            }
            // Selectability and AI are restored only when the release is still available.
            if (!battleField.UnAvailableSkill(releaseID))
            {
                skillData.Unit.ReleaseCanSelect();
                skillData.Unit.RefreshCustomeAI(false);
            }
            // The list is disposed on every path that reaches this point.
            list.Dispose();
            return true;
		}
	}


}
