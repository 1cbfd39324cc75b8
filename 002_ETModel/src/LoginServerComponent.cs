/*
 * Keeps the login server's in-memory table of districts keyed by id and the operations that change
 * them. Each setter looks the district up, does nothing for an unknown id, changes one field and
 * passes the district to CheckDirty. CheckDirty forwards it to DistDirtyProxy when one is set.
 * SaveAll writes every district to Redis in one document. Dispatch runs work under a coroutine
 * lock keyed by account, so work for the same account does not interleave.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETModel
{
    /// <summary>
    /// 统服服务组件
    /// </summary>
    public class LoginServerComponent : SingleComponent<LoginServerComponent>
    {
        /// <summary>
        /// 大区列表
        /// </summary>
        public Dictionary<int, DistInfo> Dists = new Dictionary<int, DistInfo>();

        // 缓存
        public DData Cache = new DData();

        // 调度器
        public Scanner Scanner;

        // 查看大区代理
        public Action<DistInfo> DistDirtyProxy;

        // 操作执行器 防止操作大区数据冲突
        public CorExecutor Executor;

        /// <summary>
        /// 保存数据
        /// </summary>
        public async ETTask SaveAll()
        {
            // 保存大区信息
            var doc = new DData();

            // Each district's export is stored under its Index, so an empty table saves an empty
            // document.
            foreach (var item in Dists.Values)
                doc.Set(item.Index, item.Export());

            await Redis.SaveDists(doc);
        }

        /// <summary>
        /// 检查是否需要保存
        /// </summary>
        public void CheckDirty(DistInfo dist)
        {
            // Nothing happens when no proxy is assigned. Any saving or notification after a change
            // is left to the assigned delegate.
            DistDirtyProxy?.Invoke(dist);
        }

        #region Dists

        /// <summary>
        /// 获取大区
        /// </summary>
        public DistInfo GetDist(int distId)
        {
            return !Dists.TryGetValue(distId, out var dist) ? null : dist;
        }

        /// <summary>
        /// 设置开服时间
        /// </summary>
        public void SetOpenTime(int distId, string openTime)
        {
            if (!Dists.TryGetValue(distId, out var info))
                return;

            // openTime is read as a 14-digit string, year first down to seconds, in the pattern
            // yyyyMMddHHmmss.
            info.OpenTime = DateMgr.Game.GetTime(openTime, "yyyyMMddHHmmss");
            CheckDirty(info);
        }

        /// <summary>
        /// 设置大区状态
        /// </summary>
        public void SetDistState(int distId, int state)
        {
            if (!Dists.TryGetValue(distId, out var info))
                return;

            info.State = state;
            CheckDirty(info);
        }

        /// <summary>
        /// 增加报名数
        /// </summary>
        public void AddRegister(int distId, int count = 1)
        {
            if (!Dists.TryGetValue(distId, out var info))
                return;

            info.Register += count;
            CheckDirty(info);
        }

        /// <summary>
        /// 减少报名数
        /// </summary>
        public void SubRegister(int distId, int count = 1)
        {
            if (!Dists.TryGetValue(distId, out var info))
                return;

            info.Register -= count;
            CheckDirty(info);
        }
        
        /// <summary>
        /// 修改报名数
        /// </summary>
        public void SetRegister(int distId, int count)
        {
            if (Dists.TryGetValue(distId, out var info))
            {
                // Register is only ever raised here. With Register 40, a count of 50 sets it to
                // 50, while 30 leaves it unchanged and marks nothing dirty.
                if (count > info.Register)
                {
                    info.Register = count;
                    CheckDirty(info);
                }
            }
        }

        /// <summary>
        /// 修改可注册
        /// </summary>
        public void SetMaxRegister(int distId, int count)
        {
            // A distId of zero or below applies the limit to every district. SetPriority and
            // SetEnable use the same rule.
            if (distId <= 0)
            {
                foreach (var sub in Dists.Values)
                {
                    sub.Limit = count;
                    CheckDirty(sub);
                }
            }
            else if (Dists.TryGetValue(distId, out var info))
            {
                info.Limit = count;
                CheckDirty(info);
            }
        }

        /// <summary>
        /// 注册优先级
        /// </summary>
        public void SetPriority(int distId, int priority)
        {
            if (distId <= 0)
            {
                foreach (var sub in Dists.Values)
                {
                    sub.Priority = priority;
                    CheckDirty(sub);
                }
            }
            else if (Dists.TryGetValue(distId, out var info))
            {
                info.Priority = priority;
                CheckDirty(info);
            }
        }

        /// <summary>
        /// 开启注册
        /// </summary>
        public void SetEnable(int distId, bool enable = true)
        {
            // 开启全部
            if (distId <= 0)
            {
                foreach (var sub in Dists.Values)
                {
                    // The flag is stored inverted, so enable true clears Disable.
                    sub.Disable = !enable;
                    CheckDirty(sub);
                }
            }
            else if (Dists.TryGetValue(distId, out var info))
            {
                info.Disable = !enable;
                CheckDirty(info);
            }
        }

        #endregion

        #region Executor

        /// <summary>
        /// 调度执行
        /// </summary>
        public async ETTask Dispatch(string account, Action action, string name, int overtime = 60000)
        {
            // Waiting on the Login lock with the account's index queues this call behind any other
            // holder of the same index. The lock is released when the using block ends, also when
            // action throws.
            using (var coroutine = await CoroutineLockComponent.Instance.Wait(CoroutineLockType.Login, GetIndex(account), name))
            {
                action();
            }
        }

        /// <summary>
        /// 调度执行
        /// </summary>
        public async ETTask Dispatch(string account, Func<ETTask> action, string name, int overtime = 60000)
        {
            using (var coroutine = await CoroutineLockComponent.Instance.Wait(CoroutineLockType.Login, GetIndex(account), name))
            {
                // The lock is held until the awaited task finishes, not just until it starts.
                await action();
            }
        }

        // 获取执行index
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private int GetIndex(string account)
        {
            // Different accounts whose hash codes collide share one lock queue. String hash codes
            // in .NET Core also change between process runs, so this index only means something
            // within the current process.
            return account.GetHashCode();
        }

        #endregion
    }
}
