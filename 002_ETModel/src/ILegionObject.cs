/*
 * Base for single legion data objects whose replica copies are read-only. On a replica, writes and
 * removals go through only when refresh is set and struct writes never do; every other attempt
 * logs an error and changes nothing. Flushes publish a LegionObjectFlush event carrying either the
 * full ExportToSync data or the given delta. ExportToMaster returns null because these objects
 * keep no replica changes to send back.
 */
namespace ETModel
{
    public abstract class ILegionObject : DObject, ILegionReplica
    {
        public readonly bool IsReplica;

        public new Legion Domain => m_Domain as Legion;

        protected ILegionObject(DDomain domain, DData db) : base(domain, db)
        {
            // Without an owner, IsReplica keeps its default of false, so the object acts as a
            // master copy.
            if (HasOwner)
            {
                IsReplica = Domain.IsReplica;
            }
            OnCreated();
        }

        protected override ETTask OnFlushAsync()
        {
            return AsyncEvent.LegionObjectFlush.Publish(this, this.ExportToSync());
        }

        protected override ETTask OnFlushAsync(DData dirty)
        {
            return AsyncEvent.LegionObjectFlush.Publish(this, dirty);
        }

        protected virtual void OnCreated()
        {

        }

        public DData ExportToMaster()
        {
            return null;
        }

        protected override void InternalWrite<T>(string name, T value, bool refresh)
        {
            if (!IsReplica || refresh)
            {
                base.InternalWrite(name, value, refresh);
            }
            else
            {
                Log.Error($"{GetType().Name}副本数据不支持写操作");
            }
        }

        protected override void SetStruct<T>(string name, T value)
        {
            if (IsReplica)
            {
                Log.Error($"{GetType().Name}副本数据不支持写操作");
            }
            else
            {
                base.SetStruct(name, value);
            }
        }

        protected override void InternalRemove(string name, bool refresh)
        {
            if (!IsReplica || refresh)
            {
                base.InternalRemove(name, refresh);
            }
            else
            {
                Log.Error($"{GetType().Name}副本数据不支持写操作");
            }
        }
    }
}
