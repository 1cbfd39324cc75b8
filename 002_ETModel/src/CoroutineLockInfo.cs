/*
 * One entry in a lock queue, holding the waiter's name and, for an entry that had to wait, the
 * task to resolve; Dispose clears both before the Pool base disposal.
 */
namespace ETModel
{
    public class CoroutineLockInfo : Pool<CoroutineLockInfo>
    {
        public ETTask<CoroutineLock> Tcs;
        public string Name;
        public long Time;

        public static CoroutineLockInfo Create(string name, ETTask<CoroutineLock> tcs = null)
        {
            CoroutineLockInfo coroutineLockInfo = Pool<CoroutineLockInfo>.Take(true);
            coroutineLockInfo.Name = name;
            // Tcs is null for an entry that got the lock at once, since nothing awaits it.
            coroutineLockInfo.Tcs = tcs;
            return coroutineLockInfo;
        }
        
        public override void Dispose()
        {
            this.Name = null;
            this.Tcs = null;
            
            base.Dispose();
        }

        public override string ToString()
        {
            return "{" +
                    $"Name:{this.Name}"
                    + "}";
        }
    }
}
