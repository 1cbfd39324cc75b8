/*
 * Before deploying, rechecks every target locked for this release against the skill's
 * requirements. If any check fails, it cancels the release by dropping its reference.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 先检查锁定是否合理，才执行技能
    /// </summary>
    public class CheckLockDeployer : SkillDeployer
    {
        public override void DeploySkill(long releaseID, bool isCustom = true)
        {
            if (this.BattleField == null || this.BattleField.UnAvailableSkill(releaseID))
            {
                return;
            }
            
            DData data = this.BattleField.SkillRelease.Get(releaseID);
            SubUnit lockTarget = this.BattleField.GetUnit(data.QueryLong("SkillTarget"), true);
            // Targets come from the release's data: a single unit id under "SkillTarget" and an
            // optional id list under "SkillTargets".
            LongArray lockTargets = data.Query<LongArray>("SkillTargets");

            bool can = true;
            //检查唯一锁定不合理
            if (lockTarget != null && !SingleComponent<SkillHelper>.Instance.IsSatisfyRequire(this.SkillData, lockTarget))
            {
                can = false;
            }

            //检查列表锁定
            if (lockTargets != null)
            {
                for (int i = 0; i < lockTargets.Length; i++)
                {
                    SubUnit _target = this.BattleField.GetUnit(lockTargets[i], true);
                    if (_target == null)
                    {
                        // A unit that no longer exists is zeroed in place in the release's own
                        // list, so it is skipped rather than failing the check.
                        lockTargets[i] = 0L;
                        continue;
                    }
                    
                    if (!SingleComponent<SkillHelper>.Instance.IsSatisfyRequire(this.SkillData, _target))
                    {
                        can = false;
                        break;
                    }
                }
            }

            if (!can)
            {
                // Any failed requirement ends the release here, and base.DeploySkill is not
                // reached.
                this.BattleField.SkillRelease.RefRelease(releaseID);
                return;
            }

            //执行技能
            base.DeploySkill(releaseID, true);
        }
    }
}
