/*
 * Base for gameplay containers. A flush publishes a GameplayContainerFlush event carrying either
 * the container's full sync export or a given dirty set. Dirty entities are kept per index.
 */
using System;
using ETModel.AsyncEvent;

namespace ETModel
{
    public abstract class AGameplayContainer : DContainer
    {
        public GameplayDomain Domain => m_Domain as GameplayDomain;
        
        protected AGameplayContainer(DDomain domain, DData db) : base(domain, db, true, true)
        {
        }
        protected override ETTask OnFlushAsync()
        {
            return GameplayContainerFlush.Publish(this, ExportToSync());
        }

        protected override ETTask OnFlushAsync(DData dirty)
        {
            return GameplayContainerFlush.Publish(this, dirty);
        }

        protected override void MergeDirtyObject(DEntity entity)
        {
            // Keyed by Index, so marking the same entity twice leaves a single entry.
            m_DirtyObjects[entity.Index] = entity;
        }
    }
}
