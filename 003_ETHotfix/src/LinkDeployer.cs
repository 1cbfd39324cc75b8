/*
 * Fires a chain skill that hops from target to target. OnInvoke checks that the release is still
 * valid, plays the release view, then runs DoInvoke. DoInvoke keeps asking GetSelectTargets for
 * candidates, waits the travel time from the previous hop to each new target, applies
 * ImpactTarget, and records hit IDs so that no unit is struck twice. Kills can extend the chain by
 * up to KillAddLink extra hops. After each await, the release is checked again through BattleField
 * and UnAvailableSkill, because the battle or skill may end while waiting.
 */
using System;
using ETModel;
using Model;

namespace ETHotfix
{
    /// <summary>
    /// 连线释放器
    /// </summary>
    public class LinkDeployer : SkillDeployer
    {
        /// <summary>
        /// Returns false if the battle field is gone, the release is unavailable, or DoInvoke
        /// fails; otherwise true.
        /// </summary>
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

        /// <summary>
        /// lockTarget and lockTargets are not read here; the targets come from GetSelectTargets on
        /// each pass.
        /// </summary>
        protected override async ETTask<bool> DoInvoke(long releaseID, SubUnit lockTarget, LongArray lockTargets)
        {
            if (BattleField == null || this.BattleField.UnAvailableSkill(releaseID))
            {
                return false;
            }
            
            DData releaseData = this.BattleField.SkillRelease.Get(releaseID);

            SkillData skillData = releaseData.Query<SkillData>("SkillData");
            
            int count = 0;
            // startPos moves to each hit target's center, so the travel time for the next hop is
            // measured from the last target hit.
            Fix3 startPos = skillData.Position + skillData.Unit.UnitData.ArrowOffset;
            int skillCount = skillData.SkillCount;
            //击杀追加连线
            int killAdd = skillData.Other.QueryInt("KillAddLink");
            Fix64 killDamage = skillData.Other.QueryFix64("KillAddDamage");
            int maxCount = skillCount;
            
            // Sized for the longest possible chain; for example, SkillCount 3 plus KillAddLink 2
            // gives a capacity of 5.
            LongArray records = LongArray.Create(maxCount + killAdd, true);
            // Each pass fetches a fresh candidate list, since units may die or move between hops.
            while (count < maxCount)
            {
                //获取下一个目标
                LongArray array = this.GetSelectTargets(releaseID);
                
                //无法找到目标
                if (array == null)
                {
                    break;
                }
                
                bool exist = false;
                bool ended = false;
                for (int i = 0; i < array.Length; i++)
                {
                    long id = array[i];
                    SubUnit target = BattleField.GetUnit(id);
                    if (target == null || target.IsDie)
                    {
                        continue;
                    }

                    // Skips units already hit, so each unit is hit at most once per release.
                    if (records.Contains(id))
                    {
                        continue;
                    }

                    Fix3 endPos = target.CenterPos;
                    
                    //连线时间计算
                    Fix64 pass = BulletFactory.LineTime(startPos, endPos, skillData.Config.ShootSpeed);
                    // Waits for the line to travel to the target at ShootSpeed before the hit
                    // lands.
                    await skillData.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(pass));
                    
                    startPos = endPos;

                    exist = true;
                    records.Add(id);
                    
                    //目标作用 不及时释放技能 占用mask数据
                    if (!await ImpactTarget(releaseID, target)
                        || BattleField == null
                        || this.BattleField.UnAvailableSkill(releaseID))
                    {
                        // A failed impact or a release that has ended stops both loops through
                        // ended.
                        ended = true;
                        break;
                    }

                    //击杀追加连线次数
                    if (target.IsDie && killAdd > 0)
                    {
                        // A kill while bonuses remain raises the limit; with SkillCount 3 and
                        // KillAddLink 1, a kill makes maxCount 4.
                        maxCount++;
                        killAdd--;
                    }

                    //休息
                    if (skillData.Config.ShootInterval > 0)
                    {
                        Fix64 interval = skillData.Config.ShootInterval;
                        // With ShootCount of at most 1, the rest is a fixed interval; otherwise a
                        // random wait from Random.Next(interval, 10000) is used, and it is skipped
                        // while count is 0.
                        if (skillData.Config.ShootCount <= 1)
                        {
                            await skillData.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(interval));
                        }
                        else if (count > 0)
                        {
                            await skillData.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(skillData.Unit.Random.Next(interval, 10000)));
                        }

                        if (BattleField == null
                            || this.BattleField.UnAvailableSkill(releaseID))
                        {
                            ended = true;
                            break;
                        }
                    }

                    // count is the number of hits so far; reaching maxCount ends both loops.
                    if (++count >= maxCount)
                    {
                        break;
                    }

                    //追加连线伤害
                    if (count == skillCount && killDamage > 0)
                    {
                        releaseData.SetFix64("ReleaseDamage", killDamage);
                    }
                }
                
                // The candidate array is returned to the pool on every pass.
                Pool.Dispose(array);
                array = null;
                
                // If exist is false, every candidate was missing, dead or already hit, so another
                // pass cannot progress.
                if (!exist || ended)
                {
                    break;
                }
            }
            
            //技能结束前休息
            Pool.Dispose(records);
            // A short pause before finishing, taken only while the release is still valid.
            if (BattleField != null && !skillData.BattleField.UnAvailableSkill(releaseID))
            {
                await this.BattleField.FrameTimer.WaitAsync(100L);
            }
            
            //true attack
            if (BattleField != null && !this.BattleField.UnAvailableSkill(releaseID))
            {
                // Skill2 plays only if it has a positive length; ending during it returns false
                // and leaves the unit state unchanged.
                float anim_time = skillData.Unit.GetAnimTime("Skill2");
                if (anim_time > 0)
                {
                    skillData.Unit.SpineBone?.Play("Skill2", 1f);
                    await this.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(anim_time));
                    if (BattleField == null
                        || this.BattleField.UnAvailableSkill(releaseID))
                    {
                        return false;
                    }
                }
                skillData.Unit.SetUnitState(UnitState.Idle, null, true);
            }
            
            // Returns true even when the chain hit no target.
            return true;
        }
    }
}
