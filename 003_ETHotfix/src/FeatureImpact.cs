/*
 * Applies feature attribute data from a skill to the BattleData of a unit, its team, or the enemy
 * teams. It then handles HP side effects. A null target list applies the feature once to the
 * caster, while Execute skips null targets. ExecuteEx compares HP before and after AddAttr, then
 * refreshes armor, the enemy max-HP total or team HP. AddAttr picks the storage through
 * GetBattleData, or loops over enemy camps; DoAddAttr writes the values and, for BindTarget,
 * clears them when the caster dies.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	//  效果: FEATURE, 特性
	public class FeatureImpact: AImpactEffect
	{
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			if (targets == null)
			{
				if (!await ExecuteEx(battleField, releaseID, null))
				{
					return false;
				}
				return true;
			}
			return await base.ExecuteArray(battleField, releaseID, targets);
		}

		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (target == null)
			{
				return true;
			}
			return await ExecuteEx(battleField, releaseID, target);
		}
		
		public async ETTask<bool> ExecuteEx(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (battleField.UnAvailableSkill(releaseID))
            {
				return false;
			}
            SkillData skillData = battleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData");
			if (target == null)
			{
				target = skillData.Unit;
			}
			// Stays Self when there is no feature data; it is only read when AddAttr runs.
			FeatureTarget featureTarget = FeatureTarget.Self;
			int previousHp = target.UnitData.Hp;
			EffectType effectType = (EffectType)skillData.Other.QueryInt("EffectType");
			DData featureData = skillData.Other.QueryData("FeatureData");
			if (featureData != null && featureData.Count > 0)
			{
				featureTarget = (FeatureTarget)skillData.Other.QueryInt("FeatureTarget");
				AddAttr(effectType, featureTarget, featureData, skillData, target, Fix64.one);
			}
			bool isCastle = target.IsCastleTarget;
			bool isArmor = target.IsArmor;
			int nowHp = target.UnitData.Hp;
			// For example, HP going from 1000 to 1200 on an enemy adds 200 to the battle's enemy
			// max HP.
			if (previousHp != nowHp)
			{
				// Armor units only publish RefreshArmor, skipping the enemy and castle updates.
				if (isArmor)
				{
					battleField.MsgManager.Publish("RefreshArmor", target.Id);
				}
				else
				{
					if (target.IsEnemy)
					{
						skillData.BattleField.AddEnemyMaxHp(nowHp - previousHp);
					}
					if (isCastle)
					{
						battleField.RefreshTeamHp(target.TeamData);
					}
				}
			}
            await ETTask.CompletedTask;
            return true;
		}
		
		/// <summary>
		/// Target writes to the unit's data and BindTarget does the same, keyed by the caster ID.
		/// BindTeam writes to the team data, keyed by the target ID. Self and any other value write
		/// to the team data. Any key left at zero becomes 29.
		/// </summary>
		private BattleData GetBattleData(FeatureTarget featureTarget, SubUnit subUnit, SubUnit target, out long attribType)
		{
			BattleData battleData = null;
			attribType = 0;
			if (featureTarget == FeatureTarget.Target)
			{
				battleData = target.UnitData.BattleData; // 本部分支
			}
			else if (featureTarget == FeatureTarget.BindTarget)
			{
				battleData = target.UnitData.BattleData; // 动作捆绑 + 本部分支
				attribType = subUnit.Id;
			}
			else if (featureTarget == FeatureTarget.BindTeam)
			{
				battleData = target.TeamData.BattleData;
				attribType = target.Id;
			}
			else
			{
				battleData = target.TeamData.BattleData;
			}
			if (attribType == 0)
			{
				attribType = 29;
			}
			return battleData;
		}

		public void AddAttr(EffectType effectType, FeatureTarget featureTarget, DData featureData, SkillData skillData, SubUnit target, Fix64 percent)
		{
			if (featureData == null || featureData.Count == 0)
			{
				return;
			}
			target.UnitData.PrintFeatureLog(featureData, skillData.Config, featureTarget);
			// The effect type flag is set before any attributes are written.
			target.UnitData.SetEffectType(effectType, true);
			// Each non-null enemy team's data gets the feature, keyed by the target ID.
			if (featureTarget == FeatureTarget.BindEnemyTeam)
			{
				long id = target.Id;
				List<TeamData> enemyDatas = target.BattleField.GetCampTeamsByUnit(true, target);
				for (int i = 0; i < enemyDatas.Count; ++i)
				{
					TeamData teamData = enemyDatas[i];
					if (teamData == null)
					{
						continue;
					}
					BattleData battleData = teamData.BattleData;
					DoAddAttr(battleData, id, effectType, featureTarget, featureData, skillData, target, percent);
				}
			}
			else
			{
				BattleData battleData = GetBattleData(featureTarget, skillData.Unit, target, out long attribType);
				DoAddAttr(battleData, attribType, effectType, featureTarget, featureData, skillData, target, percent);
			}
		}

		private void DoAddAttr(BattleData data, long attribType, EffectType effectType, FeatureTarget featureTarget, DData featureData, SkillData skillData, SubUnit target, Fix64 percent)
		{
			// ExecuteEx passes a percent of one, which applies the feature values at full
			// strength.
			SingleComponent<UnitHelper>.Instance.Feature_RefOther(data, attribType, target.UnitData, featureData, skillData.Config, percent);
			if (featureTarget == FeatureTarget.BindTarget)
			{
				long id = skillData.Unit.Id;
				// When the caster dies, the target loses the effect flag and the groups keyed by
				// the caster ID are cleared, undoing the BindTarget write.
				skillData.Unit.OnDead += () =>
				{
					target.UnitData.SetEffectType(effectType, false);
					data.Groups.Clear(id);
				};
			}
		}
    }
}
