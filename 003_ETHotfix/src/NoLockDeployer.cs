/*
 * Deploys a skill with no target lock. OnReleaseSkill drops any target and target list left from a
 * previous release, disposing the list, then calls ReleaseSkill directly.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 技能释放器
    /// </summary>
    public class NoLockDeployer : SkillDeployer
    {
        /// <summary>
        /// 释放技能
        /// </summary>
        /// <param name="releasePos"></param>
        /// <param name="inSelf"></param>
        /// <param name="isNormal"></param>
        public override void OnReleaseSkill(Fix3 releasePos, bool inSelf, bool isNormal, long mainID)
        {
            m_Target = null;
            if (null != m_Targets)
            {
                m_Targets.Dispose();
                m_Targets = null;
            }
            
            this.ReleaseSkill(releasePos, inSelf, isNormal, mainID);
        }
    }
}
