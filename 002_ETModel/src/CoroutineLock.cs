/*
 * A held coroutine lock for one type and key. Create(type, key) fills a Pool instance for the
 * holder, and Create() makes the task a waiter awaits. Dispose passes the lock on through
 * CoroutineLockComponent.Notify before the Pool base disposal.
 */
using System;

namespace ETModel
{
    public class CoroutineLock : Pool<CoroutineLock>
    {
        /// <summary>
        /// 协程锁类型
        /// </summary>
        CoroutineLockType Type;

        /// <summary>
        /// id
        /// </summary>
        long Key;
        
        /// <summary>
        /// 创建新的协程锁
        /// </summary>
        public static CoroutineLock Create(CoroutineLockType type, long key)
        {
            CoroutineLock coroutineLock = Take(true);
            coroutineLock.Key = key;
            coroutineLock.Type = type;
            return coroutineLock;
        }

        /// <summary>
        /// 创建新的协程锁
        /// </summary>
        public static ETTask<CoroutineLock> Create() 
        {
            return ETTask.Create<CoroutineLock>(true);
        }
        
        public override void Dispose()
        {
            // Disposing is the release: waiters are resumed only through Notify, so without it
            // every later waiter on the same type and key stays blocked.
            SingleEntity<CoroutineLockComponent>.Instance.Notify(this.Type, this.Key);
            
            base.Dispose();
        }
    }
}
