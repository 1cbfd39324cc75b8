/*
 * Server-side battle process that lets callers wait until every live battle under the parent
 * BattleMgr has ended and the process itself is disposed. WaitBattleEnd creates both tasks, counts
 * live battles with a RefCounter that each battle's EndAction releases, and completes
 * WaitBattleTask once the count reaches zero. OnDisposed completes whatever is pending,
 * IsCheckBattle reports whether either task is still open, and CheckBattleEnd awaits them in
 * order.
 */
using System;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    public class ServerBattleProcess : BaseBattleProcess
    {
        //—— 对局结束锁
        private ETTask WaitBattleTask; //对局完成任务
        /// <summary>
        /// Created in WaitBattleEnd and completed only in OnDisposed, so awaiting it waits for
        /// disposal itself.
        /// </summary>
        private ETTask DisposeTask; //战斗完全销毁的任务

        /// <summary>
        /// Pooled instances are reused, which is why OnDisposed clears both tasks.
        /// </summary>
        public override bool IsPool
        {
            get { return true; }
        }

        public override void InitBattle()
        {
            Entity battleMgr = this.GetParent<BattleMgr>();
            battleMgr.AddComponent<AudioComponent>();
            battleMgr.AddComponent<FloatTextComponent>();
            base.InitBattle();
        }


        protected override void OnDisposed()
        {
            base.OnDisposed();
            // Releases any awaiters still blocked on the battles so they do not hang when the
            // process is torn down early.
            if (WaitBattleTask != null && !WaitBattleTask.IsCompleted) WaitBattleTask.SetResult();
            WaitBattleTask = null;
            DisposeTask?.SetResult();
            DisposeTask = null;
        }

        public override void OnCreateBattle(BaseBattleField battleField)
        {
            base.OnCreateBattle(battleField);
            battleField.BattleInfo.InitTactics(null);
            // For every level type but Other, the chapter is the enum's integer value.
            if (battleField.LevelType != LevelType.Other)
            {
                battleField.SetChapter((int) battleField.LevelType);
            }
        }

        public override async ETTask OnFinishBattle(BaseBattleField battleField,
            Action endAction = null,
            bool isBalance = true)
        {
            await base.OnFinishBattle(battleField, endAction, isBalance);
        }

        public override void CreateTeam(BaseBattleField battleField, DData fullDb, bool isEnemy = true)
        {
            base.CreateTeam(battleField, fullDb, isEnemy);
        }

        public override bool IsCheckBattle()
        {
            if (WaitBattleTask != null && !WaitBattleTask.IsCompleted) return true;
            if (DisposeTask != null && !DisposeTask.IsCompleted) return true;
            return false;
        }

        /// <summary>
        /// 检查当前是否正在结算
        /// </summary>
        public override async ETTask CheckBattleEnd()
        {
            // Battles are awaited before disposal; because DisposeTask finishes only on disposal,
            // this returns only after OnDisposed once WaitBattleEnd has run.
            if (WaitBattleTask != null)
            {
                await WaitBattleTask;
            }

            if (DisposeTask != null)
            {
                await DisposeTask;
            }
        }

        /// <summary>
        /// 等待全部战斗正常结束
        /// </summary>
        public override async ETTask WaitBattleEnd()
        {
            if (IsDisposed) return;
            BattleMgr battleMgr = GetParent<BattleMgr>();
            // Created before the no-battle early return, so a later CheckBattleEnd still waits for
            // disposal.
            if (DisposeTask == null) DisposeTask = ETTask.Create();

            // Only the first caller builds the counter; later callers await the same task.
            if (WaitBattleTask == null)
            {
                var battles = battleMgr.GetAll();
                bool mmmm = false;
                foreach (var battle in battles.Values)
                {
                    if (battle.IsDisposed) continue;
                    mmmm = true;
                    break;
                }

                if (!mmmm)
                {
                    return;
                }

                ETTask waitTask = ETTask.Create();
                WaitBattleTask = waitTask;
                RefCounter rrr = Pool<RefCounter>.Take(true);
                // Completion is posted to the synchronization context rather than run inside the
                // last battle's EndAction, and the counter is disposed with it.
                rrr.SetZeroAction(() =>
                {
                    OneThreadSynchronizationContext.Instance.PostNext(() =>
                    {
                        if (!waitTask.IsCompleted) waitTask.SetResult();
                        rrr.Dispose();
                    });
                });

                // One retain per live battle: with three battles the third EndAction brings the
                // count to zero.
                foreach (var battle in battles.Values)
                {
                    if (battle.IsDisposed) continue;
                    rrr.Retain();
                    battle.BattleInfo.EndAction += () => { rrr.Release(); };
                }
            }

            await WaitBattleTask;
        }
    }
}
