/*
 * Scatter deployer: fires ShootCount shots across the selected targets, one per living unit in
 * list order, starting each impact without awaiting it. Options in the skill's Other data change
 * the loop. OnceScatter stops after one pass over the list, FixedScatter queries the targets only
 * once and reuses them, and DifferTarget never hits the same unit twice. Shots are paced on an
 * absolute schedule taken from the frame timer.
 */
using ETModel;
using Model;

namespace ETHotfix
{
    /// <summary>
    /// 乱射释放器
    /// </summary>
    public class ScatterDeployer : SkillDeployer
    {
        protected override async ETTask<bool> OnInvoke(long releaseID)
        {
            if (UnAvailable(releaseID))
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
            if (UnAvailable(releaseID))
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
            bool isOnce = skillData.Other.QueryBoolean("OnceScatter");
            //是否多点释放技能
            bool fixedScatter = skillData.Other.QueryBoolean("FixedScatter");

            bool isRepeat = skillData.Other.QueryBoolean("DifferTarget");
            // Sized for ShootCount ids, the most shots one release can record.
            LongArray recrod = isRepeat? LongArray.Create(skillCount, true) : null;

            releaseData.SetInt("MaxAtkIndex", skillCount);
            
            // passTime is the planned time of the next shot, counted from the start rather than
            // from the last wait.
            Fix64 passTime = frameTimer.FixedTime;
            LongArray array = null;
            while (count < skillCount)
            {
                //获取乱射的目标
                if (count == 0 || !fixedScatter)
                {
                    // With FixedScatter the first selection is kept for every pass. Otherwise each
                    // pass queries again, and the previous list has already been disposed.
                    array = this.GetSelectTargets(releaseID);
                }
                
                //找不到目标
                if (array == null || array.Length == 0)
                {
                    Pool.Dispose(array);
                    array = null;
                    break;
                }

                // oldCount lets the loop detect a pass that fired nothing.
                int oldCount = count;
                for (int i = 0; i < array.Length; i++)
                {
                    if (this.UnAvailable(releaseID))
                    {
                        Pool.Dispose(array);
                        Pool.Dispose(recrod);
                        return false;
                    }
                    
                    long id = array[i];
                    SubUnit target = BattleField.GetUnit(id, true);
                    if (target == null || target.IsDie)
                    {
                        continue;
                    }

                    if (recrod != null)
                    {
                        if (recrod.Contains(id))
                        {
                            // Under DifferTarget a unit already hit is skipped, so a whole pass
                            // can end without a hit.
                            continue;
                        }

                        recrod.Add(id);
                    }

                    releaseData.SetInt("AtkIndex", count + 1);

                    this.DoImpace(releaseID, target).Coroutine();
        
                    if (++count >= skillCount)
                    {
                        break;
                    }
                    
                    //间隔
                    passTime += inteval;
                    // Example: starting at 10.0 with interval 0.2 gives passTime 10.2. If the
                    // clock already reads 10.05 the wait is 0.15; if shooting ran past 10.2 there
                    // is no wait, so late shots catch up.
                    Fix64 overTime = passTime - frameTimer.FixedTime;
                    if (overTime > Fix64.zero)
                    {
                        await frameTimer.WaitAsync(FixHelper.MicroSec(overTime));
                    }
                }

                if (!fixedScatter)
                {
                    // A fixed list is kept until the end and disposed after the loop instead.
                    Pool.Dispose(array);
                    array = null;
                }
                
                //单次乱射
                if (isOnce || oldCount == count)
                {
                    // Stops when OnceScatter is set or the pass hit no living, unrecorded target,
                    // so a pass without a hit does not start another.
                    break;
                }
            }
            
            Pool.Dispose(array);
            Pool.Dispose(recrod);
            
            if (this.UnAvailable(releaseID))
            {
                return false;
            }

            releaseData.SetInt("AtkIndex", skillCount);
            
            return true;
        }
        
        //伤害
        private async ETTask DoImpace(long releaseID, SubUnit target)
        {
            // Each detached impact holds an extra reference on the release while it runs.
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
