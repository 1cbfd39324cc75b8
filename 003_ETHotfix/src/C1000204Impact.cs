/*
 * Scales a skill release's damage for its current wave. On wave 1, if the castle is alive, its
 * attack is refreshed to the highest attack among its living battle guards. Also on wave 1, any
 * pending one-shot castle bonus is added to a multiplier, moved into a stored slot and cleared,
 * and its buff icon is reset. Later waves reuse the stored bonus. The multiplier times this wave's
 * TankDamage entry scales the release's SkillDamage, and the stored bonus is cleared after the
 * last wave.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class C1000204Impact : AImpactEffect
	{
		public override bool OnlyArray
		{
			get { return true; }
		}

		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			// Returns false without changing anything when the release is no longer usable.
			if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}
			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>(Attr.SkillData);
			int wave = releaseData.QueryInt("Wave");
			SubUnit castle = skillData.Unit;
			Fix64 damagePercent = Fix64.one;
			//第一波时刷新加成, 并且读取加成(下回合依然生效)
			if (wave == 1)
			{
				//人间大炮受常规攻加成，会读取我方阵势最高的常规攻
				if (castle != null && !castle.IsDisposed && !castle.IsDie)
				{
					LongArray guardIds = castle.TeamData.GetBattleGuards(0);
					// Starts at 0, so with no living guards the castle's attack is refreshed to 0.
					int atn = 0;
					if (guardIds != null)
					{
						for (int i = 0; i < guardIds.Length; i++)
						{
							SubUnit guard = battleField.GetUnit(guardIds[i]);
							if (guard == null || guard.IsDie)
							{
								continue;
							}
							if (guard.UnitData.Attack > atn)
							{
								atn = guard.UnitData.Attack;
							}
						}
						guardIds.Dispose();
						guardIds = null;
					}
					castle.UnitData.UnitAttr.Refresh(NumericType.Atn, PropertyValue.Create((Fix64)atn, true));
				}

				//仙剑奇侠传的效果
				Fix64 damage = castle != null && !castle.IsDisposed ? castle.UnitData.BattleData.OnceCastleSkill : Fix64.zero;
				if (damage > Fix64.zero)
				{
					// A pending bonus of 0.5 gives a multiplier of 1.5.
					damagePercent += damage;
					castle.UnitData.BattleData.OnceCastleSkillDamage = damage;
					castle.UnitData.BattleData.OnceCastleSkill = Fix64.zero;
					//清理状态图标
					BuffData buffData = castle.BuffComponent.GetBuff(BuffType.OnceCastleSkill);
					if (buffData != null)
					{
						buffData.LastIntValue = 0;
						battleField.MsgManager.Publish(BattleMsgId.RefreshSingleBuff, buffData.Id);
					}
				}
			}
			else
			{
				damagePercent += castle != null && !castle.IsDisposed ? castle.UnitData.BattleData.OnceCastleSkillDamage : Fix64.zero;
			}

			Fix64[] damageList = skillData.Other.QueryFix64Array("TankDamage");
			// With no array, or too few entries for this wave, SkillDamage is left unchanged.
			if (damageList != null && damageList.Length >= wave)
			{
				// An entry of 0.8 with a multiplier of 1.5 gives 1.2, so a damage of 100 becomes
				// 120.
				Fix64 finalPercent = damageList[wave - 1] * damagePercent;
				Fix64 skillDamage = releaseData.QueryFix64(Attr.SkillDamage);
				releaseData.SetFix64(Attr.SkillDamage, skillDamage * finalPercent);
				if (GlobalConstant.PrintBattleLog)
				{
					skillData.BattleField.BattleInfo.AddLog($"人间大炮伤害比例：{damageList[wave - 1]} * {damagePercent} = {finalPercent}", castle != null && castle.IsEnemy, false, false);
				}

				// Clearing after the final wave lets the next release start at a multiplier of 1.
				if (wave >= skillData.Wave && castle != null && !castle.IsDisposed)
				{
					castle.UnitData.BattleData.OnceCastleSkillDamage = Fix64.zero;
				}
			}

			await ETTask.CompletedTask;
			return true;
		}
	}
}
