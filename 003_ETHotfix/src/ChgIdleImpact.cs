/*
 * Puts the target into Idle. A null target counts as success before the release is checked, and an
 * unavailable release returns false.
 */
using ETModel;

namespace ETHotfix
{
	public class ChgIdleImpact: AImpactEffect
    {
        protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null)
            {
                return true;
            }
			
            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }
            
            target.SetUnitState(UnitState.Idle);
            await ETTask.CompletedTask;
            return true;
        }
    }
}
