/*
 * Keeps one CoroutineLockQueueType per lock type, indexed by the numeric value of
 * CoroutineLockType, and each maps keys to queues of lock entries. Wait finds or creates the queue
 * for a type and key and takes from it. Notify runs when a CoroutineLock is disposed: it drops the
 * finished holder, then either removes the emptied queue or resolves the next waiter.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    [ObjectSystem]
    public class CoroutineLockComponentSystem : AwakeSystem<CoroutineLockComponent>
    {
        public override void Awake(CoroutineLockComponent self)
        {
            self.Awake();
        }
    }

    public class CoroutineLockComponent: SingleEntity<CoroutineLockComponent>
    {
        /// <summary>
        /// The capacity fixes how many lock-type slots Awake creates, so a CoroutineLockType whose
        /// value is at or beyond it throws on lookup.
        /// </summary>
        private readonly List<CoroutineLockQueueType> m_List = new List<CoroutineLockQueueType>(14);  //不要问我为什么是14写死的

        public void Awake()
        {
            // 添加CoroutineLockType 个CoroutineLock队列
            for (int i = 0; i < m_List.Capacity; ++i)
            {
                var coroutineLockQueueType = ComponentFactory.CreateWithParent<CoroutineLockQueueType>(this, true);
                this.m_List.Add(coroutineLockQueueType);
            }
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            
            foreach (CoroutineLockQueueType coroutineLockQueueType in this.m_List)
            {
                coroutineLockQueueType.Dispose();
            }

            this.m_List.Clear();
        }

        public CoroutineLockQueueType Get(CoroutineLockType coroutineLockType)
        {
            return this.m_List[(int)coroutineLockType];
        }

        /// <summary>
        /// 协程锁
        /// </summary>
        /// <param name="coroutineLockType">协程锁类型</param>
        /// <param name="key">协程锁标识</param>
        /// <returns>协程锁</returns>
        public ETTask<CoroutineLock> Wait(CoroutineLockType coroutineLockType, long key, string name = "anonymous")
        {
            var coroutineLockQueueType = this.m_List[(int) coroutineLockType];
            
            // The first Wait on a key creates its queue, which stays registered until Notify finds
            // it empty.
            if (!coroutineLockQueueType.TryGetValue(key, out CoroutineLockQueue queue))
            {
                queue = CoroutineLockQueue.Create(coroutineLockType, key);
                coroutineLockQueueType.Add(key, queue);
            }

            return queue.Take(name);
        }

        public void Notify(CoroutineLockType coroutineLockType, long key)
        {
            CoroutineLockQueueType coroutineLockQueueType = this.m_List[(int) coroutineLockType];
            
            if (!coroutineLockQueueType.TryGetValue(key, out CoroutineLockQueue queue))
            {
                // A Notify without an earlier Wait on the same type and key is an error.
                throw new Exception("first work notify not find queue");
            }

            // The dequeued head is the holder that just released; using disposes its info when the
            // block exits, even on the early return.
            using (queue.Release(false))
            {
                if (queue.Count == 0)
                {
                    coroutineLockQueueType.Remove(key);
                    return;
                }
            }
            
            // Others are still queued, so the new head is woken with a fresh lock.
            queue.Notify();
        }
    }
}
