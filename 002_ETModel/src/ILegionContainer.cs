/*
 * Base for legion containers that keep a second dirty set beside normal sync tracking, so edits
 * made on a replica copy can be gathered per child and sent to the master. Child entities report
 * in through AddReplicaDirty, and the first report after a Flush enrolls the container with its
 * Legion domain. ExportToMaster packs each dirty child's changes under its index. Flush clears the
 * set after the base flush.
 */
using System.Collections.Generic;

namespace ETModel
{
    public abstract class ILegionContainer : DContainer, ILegionReplica
    {
        public readonly bool IsReplica;
        protected bool m_IsReplicaDirty;
        protected Dictionary<string, ILegionEntity> m_DirtyReplicas = new Dictionary<string, ILegionEntity>();

        public new Legion Domain => m_Domain as Legion;

        /// <summary>
        /// IsReplica stays false when there is no owner, and it is set before OnCreated runs, so
        /// overrides can read it.
        /// </summary>
        protected ILegionContainer(DDomain domain, DData db, bool isDirty = true, bool fromDomain = true) : base(domain, db, isDirty, fromDomain)
        {
            if (HasOwner)
            {
                IsReplica = Domain.IsReplica;
            }
            OnCreated();
        }

        protected override ETTask OnFlushAsync()
        {
            return AsyncEvent.LegionContainerFlush.Publish(this, this.ExportToSync());
        }

        protected override ETTask OnFlushAsync(DData dirty)
        {
            return AsyncEvent.LegionContainerFlush.Publish(this, dirty);
        }

        protected virtual void OnCreated()
        {

        }

        public DData ExportToMaster()
        {
            if (m_DirtyReplicas.Count == 0)
            {
                return null;
            }

            DData db = new DData(m_DirtyReplicas.Count);
            foreach (var v in m_DirtyReplicas)
            {
                db.Set(v.Key, v.Value.ExportToMaster());
            }
            return db;
        }

        public void AddReplicaDirty(ILegionEntity entity)
        {
            m_DirtyReplicas[entity.Index] = entity;
            // The domain call sits behind the flag, so many child edits before a Flush register
            // the container with the domain only once.
            if (!m_IsReplicaDirty)
            {
                m_IsReplicaDirty = true;
                Domain.AddReplicaDirty(this);
            }
        }

        public override void Flush()
        {
            base.Flush();

            m_IsReplicaDirty = false;
            m_DirtyReplicas.Clear();
        }
    }
}
