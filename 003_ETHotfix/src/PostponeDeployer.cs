/*
 * Sequential deployer: fires ShootCount attacks one at a time, staying on the same target while it
 * lives and moving on only when it dies or is missing. Each attack starts without waiting for its
 * impact, with ShootInterval frame-timer waits between attacks. The release data tracks
 * MaxAtkIndex and the 1-based AtkIndex of the current attack, and gets a NoSameTarget flag once a
 * second target is hit.
 */
using ETModel;
using Model;

namespace ETHotfix
{
    /// <summary>
    /// 顺序释放器
    /// </summary>
    public class PostponeDeployer : SkillDeployer
    {
        protected override async ETTask<bool> OnInvoke(long releaseID)
        {
            if (BattleField == null || this.BattleField.UnAvailableSkill(releaseID))
            {
                return false;
            }
            
            SingleComponent<SkillHelper>.Instance.PlayReleaseView(this.SkillData);
            
            if (!(await DoInvoke(releaseID)))
            {
                return false;
            }

            return true;
        }
        
        protected override async ETTask<bool> DoInvoke(long releaseID, SubUnit lockTarget, LongArray lockTargets)
        {
            if (BattleField == null || this.BattleField.UnAvailableSkill(releaseID))
            {
                return false;
            }
            
            DData releaseData = this.BattleField.SkillRelease.Get(releaseID);

            SkillData skillData = releaseData.Query<SkillData>("SkillData");
            //攻击速度
            BattleFrameTimerComponent frameTimer = skillData.BattleField.FrameTimer;
            
            int count = 0;
            int skillCount = skillData.Config.ShootCount;
            Fix64 inteval = skillData.Config.ShootInterval;

            long firstId = 0;
            releaseData.SetInt("MaxAtkIndex", skillCount);
            // When a target list runs out before ShootCount attacks, a fresh selection is queried;
            // an empty or null one ends the loop early.
            while (count < skillCount)
            {
                LongArray array = this.GetSelectTargets(releaseID);

                //找不到目标
                if (array == null || array.Length == 0)
                {
                    Pool.Dispose(array);
                    break;
                }

                //目标存活时持续攻击同一目标
                for (int i = 0; i < array.Length;)
                {
                    if (BattleField == null
                        || this.BattleField.UnAvailableSkill(releaseID))
                    {
                        Pool.Dispose(array);
                        return false;
                    }
                    
                    long id = array[i];
                    SubUnit target = BattleField.GetUnit(id, true);
                    if (target == null || target.IsDie)
                    {
                        i++;
                        continue;
                    }

                    if (firstId == 0)
                    {
                        firstId = id;
                    } else if (firstId != id)
                    {
                        //标记 不是同一目标攻击
                        releaseData.SetBoolean("NoSameTarget", true);
                    }
                    
                    releaseData.SetInt("AtkIndex", count + 1);
        
                    // Coroutine starts the impact without awaiting it, so the impact's own waits
                    // do not delay the interval timing.
                    this.DoImpace(releaseID, target).Coroutine();
        
                    if (++count >= skillCount)
                    {
                        break;
                    }
                
                    //间隔
                    if (inteval > 0)
                    {
                        await frameTimer.WaitAsync(FixHelper.MicroSec(inteval));
                    }
                }
                Pool.Dispose(array);
                array = null;
            }

            if (this.UnAvailable(releaseID))
            {
                return false;
            }

            // On normal completion AtkIndex is left at ShootCount, even if the loop ended early
            // for lack of targets.
            releaseData.SetInt("AtkIndex", skillCount);
            
            return true;
        }

        //伤害
        private async ETTask DoImpace(long releaseID, SubUnit target)
        {
            // The extra reference keeps the release alive while this impact runs apart from
            // DoInvoke.
            this.BattleField.SkillRelease.RefRetain(releaseID, 1);
            
            await this.ImpactTarget(releaseID, target);
            if (this.UnAvailable(releaseID))
            {
                return;
            }
            this.BattleField.SkillRelease.RefRelease(releaseID);
        }
    }
}
