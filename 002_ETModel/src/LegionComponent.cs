/*
 * Holds the shared legion state: loaded legions, replicas, legions waiting to be saved, and named
 * log handlers. SetDirty and FlushDirty add and drop entries in the pending-save set, keyed by
 * each legion's DomainKey. Both Dispatch overloads run work for one actor under a Legion-type
 * coroutine lock, so work for the same actor id runs one job at a time.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class LegionComponent : SingleComponent<LegionComponent>
    {
        public Dictionary<string, Legion> Legions = new Dictionary<string, Legion>();
        public Dictionary<string, LegionReplica> Replicas = new Dictionary<string, LegionReplica>();
        public Dictionary<string, Legion> Dirties = new Dictionary<string, Legion>();
        public Dictionary<string, ILegionLogHandler> LogHandlers = new Dictionary<string, ILegionLogHandler>();
        public ShareTask Task;
        public long JoinZoneTime;

        /// <summary>
        /// Only the dirty set and the replicas are cleared here; the loaded legions and log
        /// handlers are left in place.
        /// </summary>
        protected override void OnDisposed()
        {
            base.OnDisposed();
            Dirties.Clear();
            Replicas.Clear();
        }

        /// <summary>
        /// Keyed by DomainKey, so marking the same legion twice keeps a single entry, with the
        /// newer object.
        /// </summary>
        public void SetDirty(Legion domain)
        {
            Dirties[domain.DomainKey] = domain;
        }

        public void FlushDirty(Legion domain)
        {
            Dirties.Remove(domain.DomainKey);
        }

        /// <summary>
        /// The using block releases the lock when the action returns or throws, so the next waiter
        /// for this actor id can proceed.
        /// </summary>
        public async ETTask Dispatch(long actorId, Action action, string name, int overtime = 10000)
        {
            using (var x = await CoroutineLockComponent.Instance.Wait(CoroutineLockType.Legion, actorId, name))
            {
                action.Invoke();
            }
        }

        /// <summary>
        /// The lock is held across the awaited task, so no other job for this actor id starts until
        /// the whole async action completes.
        /// </summary>
        public async ETTask Dispatch(long actorId, Func<ETTask> action, string name, int overtime = 10000)
        {
            using (await CoroutineLockComponent.Instance.Wait(CoroutineLockType.Legion, actorId, name))
            {
                await action.Invoke();
            }
        }
    }
}
