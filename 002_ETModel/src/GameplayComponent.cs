/*
 * Keeps a registry of gameplay domains keyed by their DomainKey, tracks which registered domains
 * are dirty, and runs actions one actor at a time under a coroutine lock. SetDirty and FlushDirty
 * act only on the exact instance currently stored under a key. The three abstract domain bases
 * differ only in which named Redis connection they return.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class GameplayComponent : SingleComponent<GameplayComponent>
    {
        public Scanner Scanner;
        public Dictionary<string, GameplayDomain> Datas = new Dictionary<string, GameplayDomain>();
        public Dictionary<string, GameplayDomain> Dirties = new Dictionary<string, GameplayDomain>();
        public List<GameplayDomain> Caches = new List<GameplayDomain>();

        /// <summary>
        /// Disposes the scanner and empties all three collections, so no domain stays reachable
        /// after disposal.
        /// </summary>
        protected override void OnDisposed()
        {
            base.OnDisposed();

            Scanner?.Dispose();
            Scanner = null;

            Datas.Clear();
            Caches.Clear();
            Dirties.Clear();
        }

        public GameplayDomain Get(string key)
        {
            return Datas.GetValue(key);
        }

        public void Register(GameplayDomain domain)
        {
            // A second domain with the same key replaces the first without error.
            Datas[domain.DomainKey] = domain;
        }

        public void Unregister(GameplayDomain domain)
        {
            Datas.Remove(domain.DomainKey);
        }

        public void SetDirty(GameplayDomain domain)
        {
            // Compares references: after Register(b) with b sharing a's key, SetDirty(a) adds
            // nothing, because a is no longer the stored instance.
            if (Datas.TryGetValue(domain.DomainKey, out GameplayDomain self) && domain == self)
            {
                Dirties[domain.DomainKey] = self;
            }
        }

        public void FlushDirty(GameplayDomain domain)
        {
            // Removes the dirty entry only if this exact instance was the one marked.
            if (Dirties.TryGetValue(domain.DomainKey, out GameplayDomain self) && domain == self)
            {
                Dirties.Remove(domain.DomainKey);
            }
        }

        public async ETTask Dispatch(long actorId, Func<ETTask> action, string name, int overtime = 10000)
        {
            // Holds the Gameplay lock for actorId, so two dispatches for the same actor run in
            // order, never together. The using releases the lock even if action throws.
            using (await SingleEntity<CoroutineLockComponent>.Instance.Wait(CoroutineLockType.Gameplay, actorId, name))
            {
                await action();
            }
        }
    }

    public abstract class ZoneGameplayDomain : GameplayDomain
    {
        protected ZoneGameplayDomain(string domainKey) : base(domainKey)
        {
        }

        public override RedisProxyComponent Redis => ETModel.Redis.GetConnection("Cross");
    }

    public abstract class DistGameplayDomain : GameplayDomain
    {
        protected DistGameplayDomain(string domainKey) : base(domainKey)
        {
        }

        public override RedisProxyComponent Redis => ETModel.Redis.GetConnection("Common");
    }

    public abstract class AreaGameplayDomain : GameplayDomain
    {
        protected AreaGameplayDomain(string domainKey) : base(domainKey)
        {
        }

        public override RedisProxyComponent Redis => ETModel.Redis.GetConnection("Region");
    }
}
