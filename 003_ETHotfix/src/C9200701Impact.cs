/*
 * Delays the release by the flight time of a projectile from the release position to the caster's
 * HitedPos. OnlyArray is true, so only the array entry point is used.
 */
using ETModel;

namespace ETHotfix
{
	public class C9200701Impact : AImpactEffect
	{
		public override bool OnlyArray { get => true; }

		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			if (battleField.UnAvailableSkill(releaseID))
            {
				return false;
			}
            DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			Fix3 releasePos = releaseData.Query<Fix3>("Position");
			Fix3 hittedPos = skillData.Unit.HitedPos;
			Fix64 speed = skillData.Config.ShootSpeed;
			if (speed <= Fix64.zero)
			{
				// A speed of zero or less in the config falls back to 10.
				speed = 10;
			}
			// For example, a magnitude2 of 20 at speed 10 gives 2, which is converted with
			// MicroSec before the wait.
			Fix64 time = (hittedPos - releasePos).magnitude2 / speed;
			await skillData.BattleField.FrameTimer.WaitAsync(time.MicroSec());
			await ETTask.CompletedTask;
			return true;
		}
	}
}
