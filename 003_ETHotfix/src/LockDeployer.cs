/*
 * Lock deployer: releases a skill only after locking at least one selected target. Previous lock
 * state is cleared first, and the skill's current position is stored in the release data under
 * "Position".
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 锁定目标释放器
    /// </summary>
    public class LockDeployer : SkillDeployer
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
            
            this.SkillData.GetReleaseData().Set("Position", this.SkillData.GetPosition());

            bool all = false;
            int count = 1;
            LongArray targets = this.SkillData.Deployer.GetSelectTargets(this.SkillData.ReleaseID);
            if (targets != null)
            {
                // count is 1, so any non-empty selection is locked. LockTargets receives the
                // array, and only an empty one is disposed here.
                if (targets.Length >= count)
                {
                    all = true;
                    this.LockTargets(targets);
                }
                else
                {
                    targets.Dispose();
                }
            }

            if (all)
            {
                // With no targets, ReleaseSkill is not called at all.
                this.ReleaseSkill(releasePos, inSelf, isNormal, mainID);
            }
        }
    }
}
