/*
 * Base for legion entities that guards writes on replica copies. A write goes straight through on
 * a master copy or during a refresh. On a replica it is refused with a logged error when
 * ReplicaWritable is false; otherwise it is applied locally and also recorded as a delta. The
 * first recorded change creates the delta and registers the entity with its container, which in
 * turn registers with the domain. ExportToMaster hands the delta on, and Flush drops it.
 */
namespace ETModel
{
    public abstract class ILegionEntity : DEntity, ILegionReplica
    {
        public readonly bool IsReplica;
        protected DData m_DirtyReplicas;

        protected virtual bool ReplicaWritable => false;

        public new Legion Domain => m_Domain as Legion;

        public new ILegionContainer Container => m_Container as ILegionContainer;

        protected ILegionEntity(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty)
        {
            if (HasOwner)
            {
                IsReplica = Domain.IsReplica;
            }

            OnCreated();
        }

        protected virtual void OnCreated()
        {

        }

        public DData ExportToMaster()
        {
            if (Removed)
            {
                return null;
            }
            // A live entity with no replica edits since the last Flush exports DData.Empty, while
            // a removed one exports null, so the container's packed data can tell the two apart.
            return m_DirtyReplicas ?? DData.Empty;
        }

        public override void Flush()
        {
            base.Flush();
            m_DirtyReplicas = null;
        }

        protected override void InternalWrite<T>(string name, T value, bool refresh)
        {
            if (!IsReplica || refresh)
            {
                base.InternalWrite(name, value, refresh);
            }
            else if (!ReplicaWritable)
            {
                Log.Error($"{GetType().Name}副本数据不支持写操作");
            }
            else
            {
                base.InternalWrite(name, value, refresh);
                // SetReplicaDirty must run first because it creates m_DirtyReplicas on the first
                // edit; indexing it before then would hit null.
                SetReplicaDirty();
                m_DirtyReplicas[name] = value;
            }
        }

        protected override void InternalRemove(string name, bool refresh)
        {
            if (!IsReplica || refresh)
            {
                base.InternalRemove(name, refresh);
            }
            else if (!ReplicaWritable)
            {
                Log.Error($"{GetType().Name}副本数据不支持写操作");
            }
            else
            {
                base.InternalRemove(name, refresh);
                SetReplicaDirty();
                // A removal is recorded as a null value under the name, so the delta still carries
                // the key.
                m_DirtyReplicas[name] = null;
            }
        }

        protected override void SetStruct<T>(string name, T value)
        {
            // Unlike the write and remove paths, this check has no refresh bypass.
            if (!IsReplica)
            {
                base.SetStruct(name, value);
            }
            else if (!ReplicaWritable)
            {
                Log.Error($"{GetType().Name}副本数据不支持写操作");
            }
            else
            {
                base.SetStruct(name, value);
                SetReplicaDirty();
                m_DirtyReplicas[name] = value;
            }
        }

        protected void SetReplicaDirty()
        {
            if (m_DirtyReplicas == null)
            {
                m_DirtyReplicas = new DData();
                Container.AddReplicaDirty(this);
            }
        }
    }
}
