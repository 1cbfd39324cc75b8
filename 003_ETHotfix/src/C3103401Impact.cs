/*
 * Gives a living target a repeating air and ground stance cycle. Execute puts the target straight
 * into the air stance and then listens for control-value refreshes. When the target's ControlValue
 * drops to zero, EnterLand tweens it down, switches its motions and site, and swaps the air bonus
 * for defence penalties. After LastTime, a frame timer calls EnterAir to lift it back up. EnterAir
 * refills ControlValue and restores the resistance bonus, so the cycle keeps running. Both stances
 * clear this release's attribute group first, and WaitFly moves the height in both directions.
 */
using ETModel;

namespace ETHotfix
{
	//  战士8星技能:[调整飞行模式]
	//  效果: ADD_ATTR, 附加效果
	public class C3103401Impact: AImpactEffect
	{
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			// A release that can no longer be used returns false, while a missing or dead target
			// counts as handled and returns true.
			if (battleField.UnAvailableSkill(releaseID))
            {
				return false;
			}
			if (target == null || target.IsDie)
			{
				return true;
			}

			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			target.BarComponent.SetOtherBar(2, -1);
			// With isInit true, this first call skips the lift animation and tween and only
			// refills control and applies the bonus.
			EnterAir(target, skillData, true).Coroutine();
			// The closure and the handler share this flag, so no second landing can start while
			// one is still awaiting its descent.
			bool landing = false;
			async ETTask LandOnce()
			{
				landing = true;
				await EnterLand(target, skillData);
				landing = false;
			}
			// The event fires for any unit, so the id check limits it to this target.
			skillData.Subscribe<long>("RefreshControlValue", (id) =>
			{
				if (id == target.Id && !landing && target.BattleData.QueryInt("ControlValue") <= 0)
				{
					LandOnce().Coroutine();
				}
			}, true);
			await ETTask.CompletedTask;
            return true;
		}

		private async ETTask EnterAir(SubUnit target, SkillData skillData, bool isInit)
		{
			target.BattleField.BattleUnit.ChangeSite(target, UnitPosition.RearUp);
			target.BarComponent.SetOtherState(true);
			target.BarComponent.RefreshOther(1f);
			target.BattleData.SetOther("ControlValue", 100);
			if (!isInit)
			{
				target.AddCanSelect();
				target.RefreshCustomeAI(true);
				target.SpineBone?.Play("Idle2_Idle1");
				if (!await WaitFly(target, true))
				{
					return;
				}
			}

			target.BattleData.SetOther("Motion_Attack", "Attack");
			target.BattleData.SetOther("Motion_Idle", "Idle");
			target.BattleData.SetOther("Motion_Die", "Die");

			if (!isInit)
			{
				target.SetUnitState(UnitState.Idle);
				target.ReleaseCanSelect();
				target.RefreshCustomeAI(false);
			}
			// Clearing this release's group first keeps the ground penalties and the air bonus
			// from stacking across cycles.
			target.BattleData.Groups.Clear(skillData.ReleaseID);
			SingleComponent<GlobalAttrHelper>.Instance.Invoke(target.BattleData, "ResPercent", skillData.DamagePercent, skillData.ReleaseID);
			if (GlobalConstant.PrintBattleLog)
			{
				target.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitTopName(target.UnitId)}进入飞行姿态: 魔防增加{skillData.DamagePercent}%");
			}
		}

		private async ETTask EnterLand(SubUnit target, SkillData skillData)
		{
			// A unit already on the front site is grounded, so more zero-control events do nothing
			// here.
			if (target.UnitData.Site == UnitPosition.Front)
			{
				return;
			}
			target.AddCanSelect();
			target.BarComponent.SetOtherState(false);
			target.RefreshCustomeAI(true);
			target.SpineBone?.Play("Idle1_Idle2");
			if (!await WaitFly(target, false))
			{
				return;
			}

			target.BattleData.SetOther("Motion_Attack", "Attack2");
			target.BattleData.SetOther("Motion_Idle", "Idle2");
			target.BattleData.SetOther("Motion_Die", "Die2");
			target.SetUnitState(UnitState.Idle);
			target.BattleField.BattleUnit.ChangeSite(target, UnitPosition.Front);
			skillData.SkillComponent?.OnTriggerSkill(RefTriggerType.TargetPos, skillData.ReleaseID, target);
			target.ReleaseCanSelect();
			target.RefreshCustomeAI(false);
			target.BattleData.Groups.Clear(skillData.ReleaseID);
			// OtherValue is negated, so an OtherValue of 20 applies -20 to both DefPercent and
			// ResPercent, and the log shows 20.
			Fix64 fix = -skillData.OtherValue;
			SingleComponent<GlobalAttrHelper>.Instance.Invoke(target.BattleData, "DefPercent", fix, skillData.ReleaseID);
			SingleComponent<GlobalAttrHelper>.Instance.Invoke(target.BattleData, "ResPercent", fix, skillData.ReleaseID);
			if (GlobalConstant.PrintBattleLog)
			{
				target.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitTopName(target.UnitId)}进入地面姿态: 物防魔防减少{-fix}%");
			}
			// Once LastTime passes, EnterAir runs with isInit false and plays the lift before the
			// bonus returns, which keeps the cycle going.
			target.BattleField.FrameTimer.Delay(skillData.LastTime.MicroSec(), () => EnterAir(target, skillData, false).Coroutine());
		}
		
		private async ETTask<bool> WaitFly(SubUnit target, bool isUp)
		{
			Fix64 startPos = target.Position.y;
			Fix64 end;	
			if (isUp)
			{
				int row = 0;
				if (target.RefData.Other.ContainsKey("Row"))
				{
					row = target.RefData.Other.QueryInt("Row", 0);
				}
				end = SingleComponent<MapComponent>.Instance.GetLoadY(row, false, target.BattleField);
			}
			else
			{
				end = SingleComponent<MapComponent>.Instance.GetLoadY(SingleComponent<MapComponent>.Instance.GetMaxRow(1) / 2, true, target.BattleField);
			}
			Fix64 chg = end - startPos;
			Fix64 speed = Fix64.New(1.2);
			// Speed is fixed at 1.2, so a height change of 2.4 gives a duration of 2, and no
			// change gives 0.
			Fix64 duration = Fix64.Abs(chg) / speed;
			// Returns the tween's result, and callers stop the rest of the stance switch when it
			// is false.
			return await TweenHandle.TweenType(target.BattleField.TweenComponent.Create()).From(0).To(1).Duration(duration.flt_value).UpdateAction((percent, value) =>
			{
				if (target.IsDie)
				{
                    return;
                }
				Fix3 pos = target.Position;
				// percent runs from 0 to 1 and moves y linearly from start to end, leaving x and z
				// as they were.
				pos.y = startPos + chg * percent;
				target.RefreshBefore(pos);
			}).AsyncStart();
		}
	}
}
