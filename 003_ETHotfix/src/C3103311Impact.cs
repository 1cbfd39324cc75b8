/*
 * Plays one melee swing of a unit and deals its damage at the hit frame. The unit's attack counter
 * picks the kind of swing. Every fourth swing, or any swing while the HardNormalAtk key exists, is
 * hard: it uses a random Skill motion and the OtherValue percent. Other swings take a motion from
 * a shuffled list and use the DamagePercent percent. The animation callback returns the unit to
 * Idle. Execution waits for the hit time, strikes the current enemy, then waits out the rest of
 * the animation, checking the release again after each wait.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	//  战士5星技能:[开打]
	//  效果: MELEE_SKILL, 直攻
	public class C3103311Impact: AImpactEffect
	{
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (battleField.UnAvailableSkill(releaseID))
            {
				return false;
			}
			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			DData config = skillData.GetReleaseData(false);

			// Position in a cycle of four swings, for example AtkNums 6 gives 2; zero means a
			// multiple of four, which makes the swing hard.
			int atkNums = target.BattleData.AtkNums % 4;
			bool normalHardAtk = target.BattleData.ExistKey("HardNormalAtk");
			bool isHard = atkNums == 0 || normalHardAtk;
			// Any multiple of eight is also a multiple of four, so only hard swings can add the
			// Idle2 pause.
			bool isSleep = target.BattleData.AtkNums % 8 == 0 && !normalHardAtk;
			string atkMotion;
			if (isHard)
			{
				int index = target.BattleField.BattleInfo.FightRandom.Next(3) + 1;
				atkMotion = $"Skill{index}";
				SingleComponent<AudioComponent>.Instance.PlaySound(5001, battleField.BattleId);
			}
			else
			{
				// Turns counter values 1 to 3 into list indexes 0 to 2, for example AtkNums 6
				// gives index 1.
				--atkNums;
				List<string> atkMotions = config.QueryStringList("NormalAtkAnims", false);
				// The list is built and shuffled once, then stored in the release config, so later
				// swings reuse the same order.
				if (atkMotions == null || atkMotions.Count == 0)
				{
					atkMotions = new List<string>();
					atkMotions.Add("Attack");
					atkMotions.Add("Attack2");
					atkMotions.Add("Attack3");
					ListHelper.SortRandom(atkMotions, target.BattleField.BattleInfo.FightRandom);
					config.Set("NormalAtkAnims", atkMotions);
				}
				// Falls back to Attack if a configured list is shorter than the index.
				atkMotion = atkMotions.Count > atkNums ? atkMotions[atkNums] : "Attack";
				SingleComponent<AudioComponent>.Instance.PlaySound(1053, battleField.BattleId);
			}

			target.SetUnitState(UnitState.Attack);
			Fix64 atkSpeed = target.GetAtkMotionSpeed(atkMotion);
			target.SpineBone?.Play(atkMotion, atkSpeed.flt_value, () =>
			{
				if (target.IsDie)
				{
					return;
				}

				if (isSleep)
				{
					target.SpineBone?.Play("Idle2", 1, () =>
					{
						if (target.AtkComponent != null)
						{
							target.AtkComponent.PassTime = Fix64.hundred;
						}
						target.SetUnitState(UnitState.Idle);
					}, false, false);
				}
				else
				{
					target.SetUnitState(UnitState.Idle);
				}
			});

			Fix64 hitTime = target.RefData.AtkAnimTime;
			// Animation length scaled by speed, minus the hit time; for example 1.2 at speed 2 is
			// 0.6, and with a hit time of 0.4 that leaves 0.2.
			Fix64 remainTime = target.GetAnimTime(atkMotion) / atkSpeed - hitTime;
			await skillData.BattleField.FrameTimer.WaitAsync(hitTime.MicroSec());
			if (battleField.UnAvailableSkill(releaseID))
            {
				return false;
			}

			// The enemy is looked up after the wait, so it is whoever is engaged at the moment of
			// the hit.
			long enemyId = battleField.FightComponent.GetEnemyUnitId(target.Id);
			SubUnit enemyUnit = skillData.BattleField.GetUnit(enemyId);
			if (enemyUnit != null && !enemyUnit.IsDie)
			{
				// The percent is divided by one hundred, so 150 becomes a multiplier of 1.5.
				target.DoMeleeAttack(enemyUnit, (isHard ? skillData.OtherValue : skillData.DamagePercent) / Fix64.hundred);
			}
			if (remainTime > Fix64.zero)
			{
				await skillData.BattleField.FrameTimer.WaitAsync(remainTime.MicroSec());
				if (battleField.UnAvailableSkill(releaseID))
                {
					return false;
				}
			}

            await ETTask.CompletedTask;
			return true;
		}
	}
}
