/*
 * Array-only impact whose whole effect is a one-second wait on the battle frame timer; it returns
 * false only when the release is already unavailable at the start.
 */
using ETModel;

namespace ETHotfix
{
    public class C3103302Impact : AImpactEffect
    {
        public override bool OnlyArray { get => true; }
        
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}
			var entity = battleField.SkillRelease.Get(releaseID);
			var skillData = entity.Query<SkillData>("SkillData");
			await skillData.BattleField.FrameTimer.WaitAsync(1000);

			return true;
		}
	}
}
