/*
 * Creates a summon behind the release position and moves it with DoMoveTask. During the move, a
 * battle update action passes each unit and a shared per-release dictionary to MoveUpdateAction.
 * MoveDamage is CheckDamagePercent, or else ReleaseDamage, times SkillDamage, divided by 100. On
 * the return callback the dictionary is cleared and BackDamage can replace MoveDamage. A delayed
 * callback plays "Skill" 0.3 before the duration ends. The duration is doubled for Move_Back. When
 * the move finishes, the summon idles, is registered through OnLoadSummon and fires the
 * SkillTarget and Target triggers.
 */
using System;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 体积炮 ，主炮1个(count=1)
	/// </summary>
	public class C1300601Impact : AImpactEffect
	{
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}
			DData releaseData = battleField.SkillRelease.Get(releaseID);
			var skillData = releaseData.Query<SkillData>(Attr.SkillData);
			var originalPos = releaseData.Query<Fix3>(Attr.Position);
			Fix64 skillDamage = releaseData.QueryFix64(Attr.SkillDamage);
			Fix64 releaseDamage = releaseData.QueryFix64(Attr.ReleaseDamage);
			// Shifts back by half the area along Forward; example: Area 4 and Forward 1 move x by
			// -2.
			originalPos.x -= skillData.Config.Area / 2f * skillData.Forward;
			if(skillData.Config.SkillReleasePos != SkillReleasePos.Custom)
			{
				originalPos += skillData.MagicPos;
			}

			if (skillData.SummonUnit == null)
			{
				skillData.SummonUnit = LongArray.Create(skillData.SummonNum);
			}
			if (skillData.InSummonUnit == null)
			{
				skillData.InSummonUnit = LongArray.Create(skillData.SummonNum);
			}
			skillData.RefreshSummon();
			UnitData unitData = SingleComponent<SkillHelper>.Instance.CreateSummonData(skillData.SummonId, skillData.Unit.UnitData.Level, skillData.Config, skillData.Unit.UnitData, releaseID);
			SubUnit unit = UnitFactory.CreateSummon(unitData, originalPos);
			skillData.SummonUnit.Add(unit.Id);//效果里面也加了管理单位
			releaseData.SetLong(Attr.DisplayId, unit.Id);
			// The release can become unavailable during this wait, in which case the new summon is
			// cleared.
			await skillData.BattleField.FrameTimer.WaitAsync(200);
			if (battleField.UnAvailableSkill(releaseID))
			{
				unit.Clear();
				return false;
			}

			var updateDict = Pools.GetDict<long, Fix64>();
			Fix64 damage;
			if (skillData.CheckDamagePercent > 0)
			{
				damage = skillData.CheckDamagePercent * skillDamage;
			}
			else
			{
				damage = releaseDamage * skillDamage;
			}
			// Example: CheckDamagePercent 50 and SkillDamage 1000 give a MoveDamage of 500.
			releaseData.SetFix64(Attr.MoveDamage, damage / 100);
			var updateAction = new Action<SubUnit>(delegate(SubUnit target)
			{
				SingleComponent<SkillHelper>.Instance.MoveUpdateAction(battleField, releaseID, target, updateDict);
			});
			long actionId = battleField.IDGenerater.Get();
			battleField.MsgManager.Publish(BattleMsgId.AddBattleUpdateAction, actionId, updateAction);
			releaseData.Set(Attr.LastMovePos, unit.Position);
			releaseData.Set(Attr.MovePos, unit.Position);

			bool back = skillData.Config.SkillSubType == SkillSubType.Move_Back;//动作返回
			// Move_Back covers an out-and-back path, so twice the time.
			Fix64 lastTime = skillData.LastTime * (back ? 2 : 1);
			// Paired with the RefRelease inside the delayed callback below.
			battleField.SkillRelease.RefRetain(releaseID);
			var effectTime = (Fix64)0.3f;
			// Example: LastTime 1 with Move_Back gives a delay of 2 - 0.3 = 1.7.
			skillData.BattleField.FrameTimer.Delay(FixHelper.MicroSec(lastTime - effectTime), () =>
			{
				if (battleField.UnAvailableSkill(releaseID)) return;
				unit.SpineBone?.Play("Skill", 1);
				battleField.SkillRelease.RefRelease(releaseID);
			});

			await SingleComponent<SkillHelper>.Instance.DoMoveTask(battleField, releaseID, delegate
			{
				// Clears the per-target entries so the return leg starts from an empty dictionary.
				updateDict.Clear();
				if (skillData.Config.BackDamage > 0)
				{
					releaseData.SetFix64(Attr.MoveDamage, skillData.Config.BackDamage * skillDamage / 100);
				}
			}, unit);
			
			// Removal and pool release happen before the validity check, so both run even when the
			// release is gone.
			battleField.MsgManager.Publish(BattleMsgId.RemoveBattleUpdateAction, actionId);
			Pools.Release(updateDict);

			if (battleField.UnAvailableSkill(releaseID))
			{
				unit.Clear();
				return false;
			}
			unit.SpineBone?.Play("Idle");
			SingleComponent<SkillHelper>.Instance.OnLoadSummon(skillData, unit, releaseID, false,null,"Idle");
			skillData.SkillComponent?.OnTriggerSkill(RefTriggerType.SkillTarget, releaseID, unit);
			skillData.SkillComponent?.OnTriggerSkill(RefTriggerType.Target, releaseID, unit);

			await ETTask.CompletedTask;
			return true;
		}
	}
}
