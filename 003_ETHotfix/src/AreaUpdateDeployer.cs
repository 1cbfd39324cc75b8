/*
 * Range skill deployer. OnInvoke stops when the battle field is gone or the release is unusable,
 * plays the release view, then runs DoInvoke. DoInvoke impacts through ImpactTargetsArray with
 * null instead of the locked target or list, and returns false as soon as either step fails.
 */
using ETModel;
using Model;

namespace ETHotfix
{
    /// <summary>
    /// 范围持续释放器
    /// </summary>
    public class AreaUpdateDeployer : SkillDeployer
    {
        protected override async ETTask<bool> OnInvoke(long releaseID)
        {
            if (BattleField == null || this.BattleField.UnAvailableSkill(releaseID))
            {
                return false;
            }

            SingleComponent<SkillHelper>.Instance.PlayReleaseView(this.SkillData);
            
            //作用
            if (!(await this.DoInvoke(releaseID)))
            {
                return false;
            }

            return true;
        }

        protected override async ETTask<bool> DoInvoke(long releaseID, SubUnit lockTarget, LongArray lockTargets)
        {
            if (!await this.ImpactTargetsArray(releaseID, null))
            {
                return false;
            }
            return true;
        }
    }
}
