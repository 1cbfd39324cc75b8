/*
 * Turns a target into summoned units. It stores the target's negated current hp as "UpdateHp" in
 * the release data and runs the "Summon" impact. Then it kills the target and, for enemies,
 * publishes the reread value.
 */
using ETModel;
using System;

namespace ETHotfix
{
	public class SplitImpact : AImpactEffect
	{
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			// A missing target counts as success, so the impact chain goes on.
			if (target == null) return true;

			if (battleField.UnAvailableSkill(releaseID)) return false;

			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			target.AddCanSelect();
			target.RefreshCustomeAI(true);
			target.BarComponent?.ShowBar(false);
			long updateHp = 0;
			// Without a life component the value stays 0; with 300 hp it is -300.
			if (target.LifeComponent != null)
				updateHp = -target.LifeComponent.CurHp;
			releaseData.AddLong("UpdateHp", updateHp);

			await SkillDeployerFactory.CreateImpact("Summon").DoArray(skillData.BattleField, releaseID);
			// The holds are released even when the skill ended meanwhile, so the target is not
			// left unselectable on custom AI.
			target.ReleaseCanSelect();
			target.RefreshCustomeAI(false);
			if (battleField.UnAvailableSkill(releaseID)) return false;

			target.ForceDead(0L, releaseID);
			// Reread because the summon impact shares this release data.
			updateHp = releaseData.QueryLong("UpdateHp");
			if (target.IsEnemy)
				battleField.MsgManager.Publish("AddNewEnemy", Convert.ToInt32(updateHp), target.Id);
			await ETTask.CompletedTask;
			return true;
		}
	}
}
