/*
 * Self-cast deployer: DoInvoke builds a one-element pooled list holding the caster's UnitIID and
 * impacts it through ImpactTargetsArray. It disposes the list after the await and returns false if
 * the impact failed.
 */
using ETModel;
using Model;

namespace ETHotfix
{
    /// <summary>
    /// 自身释放器
    /// </summary>
    public class SelfDeployer : SkillDeployer
    {
        protected override async ETTask<bool> DoInvoke(long releaseID, SubUnit lockTarget, LongArray lockTargets)
        {
            LongArray targets = LongArray.Create(1, true);
            targets.Add(SkillData.UnitIID);
            bool result = !await ImpactTargetsArray(releaseID, targets);
            Pool.Dispose(targets);
            if (result)
            {
                return false;
            }
            return true;
        }
    }
}
