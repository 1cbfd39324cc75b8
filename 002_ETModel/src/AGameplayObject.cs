/*
 * Base for single gameplay data objects under a gameplay domain: a flush publishes a
 * GameplayObjectFlush event with the whole sync export when no dirty set is given, otherwise with
 * that set.
 */
using ETModel.AsyncEvent;

namespace ETModel
{
    public abstract class AGameplayObject : DObject
    {
        public GameplayDomain Domain => m_Domain as GameplayDomain;
        
        protected AGameplayObject(DDomain domain, DData db) : base(domain, db, true, true)
        {
        }
        protected override ETTask OnFlushAsync()
        {
            return GameplayObjectFlush.Publish(this, ExportToSync());
            
        }
        protected override ETTask OnFlushAsync(DData dirty)
        {
            return GameplayObjectFlush.Publish(this, dirty);
        }
    }
}
