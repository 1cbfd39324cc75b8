/*
 * Single-shot deployer: OnInvoke stops when the battle field is gone or the release is unusable,
 * plays the release view, then runs the inherited DoInvoke once and reports its result.
 */
using ETModel;
using Model;

namespace ETHotfix
{
    /// <summary>
    /// 单次发射器
    /// </summary>
    public class OnceDeployer : SkillDeployer
    {
        protected override async ETTask<bool> OnInvoke(long releaseID)
        {
            if (BattleField == null || this.BattleField.UnAvailableSkill(releaseID))
            {
                return false;
            }
            
            SingleComponent<SkillHelper>.Instance.PlayReleaseView(this.SkillData);

            if (!(await this.DoInvoke(releaseID)))
            {
                return false;
            }

            return true;
        }
    }
}
