/*
 * Deployer whose DoInvoke ignores the locked target and list, impacts through ImpactTargetsArray
 * with null, and returns false if that fails.
 */
using System.Transactions;
using ETModel;
using Model;

namespace ETHotfix
{
    /// <summary>
    /// 真实选择器
    /// </summary>
    public class RealSelectorDeployer : SkillDeployer
    {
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
