/*
 * Spawns a summon at the position of one randomly chosen selected target. Every CheckTime-th cast,
 * counted in the release data's "MainSkillCount", spawns RelativeSkill2's summon instead and
 * resets the counter. Ordinary summons are capped by SummonUpper and tracked in SummonUnit. Each
 * one gets a battle update action that kills it when an enemy unit that is neither a castle nor a
 * component comes within 0.15 in x and 0.3 in y. On death the action is removed, the relative
 * skill is released at the summon's position and the release reference is dropped.
 */
using System;
using ETModel;

namespace ETHotfix
{
	//召唤出一棵[28]，距离该单位最近，且体积排序排第X的敌方单位所在位置前方200像素，若该目标在队列最后，则向后召唤，持续Xs, 若当前有[28]召唤物，则该召唤物在练级前面出现，视作提前结束召唤将该召唤物释放掉.
	public class C1300141Impact: AImpactEffect
	{
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}
			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>(Attr.SkillData);
			Fix3 originalPos = releaseData.Query<Fix3>(Attr.Position);

			//执行技能施放逻辑
			if(skillData.SummonUnit == null)
			{
				// Created on the first cast and reused by later casts.
				skillData.SummonUnit = LongArray.Create(1);
			}
			//检测是否需要清理死亡单位，存活数量不足则清理
			skillData.RefreshSummon();
			SubUnit targetUnit = null;
			//获取当前选中的目标
			LongArray sumiLongArray = skillData.Deployer.GetSelectTargets(releaseID);
			if (sumiLongArray != null)
			{
				// Uses the caster's random stream to pick one selected id; the array is disposed
				// once the unit is looked up.
				long unitId = sumiLongArray[skillData.Unit.Random.Next(sumiLongArray.Length)];
				targetUnit = battleField.GetUnit(unitId);
				sumiLongArray.Dispose();
			}

			if (targetUnit != null && !targetUnit.IsDie)
			{
				//设置召唤单位
				#region 召唤单位,实部创建规则
                Fix3 flag = targetUnit.Position;
                bool bFlag = false;
				DData _unitReleasedata = skillData.GetReleaseData();
                var count = skillData.Config.CheckTime.int_value;
                if (count > 0)
                {
					int curSkilCount = _unitReleasedata.QueryInt("MainSkillCount", 0);
					// Example: with CheckTime 3, three ordinary casts raise the counter to 3, so
					// the fourth cast takes the special branch and resets it to 0. A counter of 0
					// never triggers.
					bFlag = (curSkilCount > 0 && (curSkilCount % count == 0));
                }
                if (bFlag)
				{
					if (skillData.RelativeSkill2 != null)
					{
						SingleComponent<SkillHelper>.Instance.LoadSummonEx(skillData.RelativeSkill2, skillData.RelativeSkill2.Config.SummonId, flag, releaseID);
					}         
					_unitReleasedata.SetInt("MainSkillCount", 0);
				}
				else
				{
					// A SummonUpper of 0 means no cap.
					if (skillData.Config.SummonUpper == 0 || skillData.SummonUnit.Length < skillData.Config.SummonUpper)
					{      
						var unit = SingleComponent<SkillHelper>.Instance.LoadSummonEx(skillData, skillData.Config.SummonId, flag, releaseID);
						var unitId = unit.Id;
						skillData.SummonUnit.Add(unitId);
						_unitReleasedata.AddInt("MainSkillCount", 1);
                        // Keeps the release data alive while the summon lives; the matching
                        // RefRelease is in OnDead.
                        battleField.SkillRelease.RefRetain(releaseID);
						var updateAction = new Action<SubUnit>(delegate(SubUnit target)
						{
							if (target == null || target.IsDie || unit.IsDie)
								return;
							var summon = battleField.GetUnit(unitId);
							if (summon == null || target.UnitData.IsCastleUnit || target.UnitData.IsComponent || target.UnitData.BattleCamp == unit.UnitData.BattleCamp)
								return;
							// Box test around the summon: 0.15 horizontally, 0.3 vertically.
							if (Fix64.Abs(target.Position.y - unit.Position.y) <= (Fix64)0.3f && Fix64.Abs(target.Position.x - unit.Position.x) <= (Fix64)0.15f)
							{
								unit.Dead();
							}
						});
						long actionId = battleField.IDGenerater.Get();
						battleField.MsgManager.Publish(BattleMsgId.AddBattleUpdateAction, actionId, updateAction);
						unit.OnDead += () =>
						{
							battleField.MsgManager.Publish(BattleMsgId.RemoveBattleUpdateAction, actionId);
							skillData.ReleaseRelativSkill(releaseID, unit.Position);
							battleField.SkillRelease.RefRelease(releaseID);
						};
					}
				}
				#endregion
			}

			await ETTask.CompletedTask;
			return true;
		}
	}
}
