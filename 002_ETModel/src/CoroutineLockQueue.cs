/*
 * First-in-first-out queue of lock entries for one type and key, where the head is the current
 * holder and the rest are waiters. Take enqueues an entry and either returns a lock at once or
 * returns a task that Notify resolves later. Release dequeues the head when its lock is disposed.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class CoroutineLockQueue : Pool<CoroutineLockQueue>
    {
        /// <summary>
        /// 协程锁类型
        /// </summary>
        public CoroutineLockType Type;

        /// <summary>
        /// id
        /// </summary>
        public long Key;
        
        /// <summary>
        /// Count includes the current holder, so a queue with one entry has a holder and no
        /// waiters.
        /// </summary>
        private readonly Queue<CoroutineLockInfo> m_LockInfos = new Queue<CoroutineLockInfo>();

        /// <summary>
        /// 队列中的锁数量，包含当前已经lock住的
        /// </summary>
        public int Count { get => m_LockInfos.Count; }

        /// <summary>
        /// 创建新的队列
        /// </summary>
        public static CoroutineLockQueue Create(CoroutineLockType type, long key)
        {
            CoroutineLockQueue coroutineLockQueue = Take(true);
            coroutineLockQueue.Type = type;
            coroutineLockQueue.Key = key;
            return coroutineLockQueue;
        }

        private void Add(string name, ETTask<CoroutineLock> tcs = null)
        {
            m_LockInfos.Enqueue(CoroutineLockInfo.Create(name, tcs));
        }
        
        /// <summary>
        /// 如果队列为空，不需要等待，直接获取锁
        /// 如果队列不为空，则需要等待
        /// </summary>
        /// <returns></returns>
        public async ETTask<CoroutineLock> Take(string name)
        {
            // An empty queue means there is no holder: the caller becomes the head with no task
            // and gets a lock immediately.
            if (this.Count == 0)
            {
                Add(name);
                return CoroutineLock.Create(Type, Key);
            }
            // Otherwise the caller waits until Notify resolves this task, which happens once its
            // entry reaches the head.
            var tcs = CoroutineLock.Create();
            Add(name, tcs);
            return await tcs;
        }

        /// <summary>
        /// 释放锁
        /// </summary>
        /// <returns></returns>
        public CoroutineLockInfo Release(bool dispose = false)
        {
            // Dequeue throws on an empty queue; with dispose false the caller owns the returned
            // info and must dispose it.
            CoroutineLockInfo coroutineLockInfo = m_LockInfos.Dequeue();
            if (!dispose)
            {
               return coroutineLockInfo;         
            }

            coroutineLockInfo.Dispose();

            return null;
        }

        /// <summary>
        /// 通知等待中的第一个锁
        /// </summary>
        /// <returns></returns>
        public void Notify()
        {
            // Runs after the previous holder was dequeued, so the head is a waiter whose Tcs
            // receives a new lock.
            this.Peek().Tcs?.SetResult(CoroutineLock.Create(Type, Key));
        }
        
        /// <summary>
        /// 查看将要被取出的元素
        /// </summary>
        public CoroutineLockInfo Peek()
        {
            return this.m_LockInfos.Peek();
        }

        /// <summary>
        /// 查看所有等待中的锁信息
        /// </summary>
        public CoroutineLockInfo[] ToArray()
        {
            return this.m_LockInfos.ToArray();
        }

        public override void Dispose()
        {
            int oldCount = this.m_LockInfos.Count;
            // Each remaining entry is dequeued and disposed, the holder included.
            for (int i = oldCount; i > 0 ; --i)
            {
                this.Release(true);
            }
            this.m_LockInfos.Clear();

            base.Dispose();
        }
    }
}
