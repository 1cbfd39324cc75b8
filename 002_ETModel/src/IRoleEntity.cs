/*
 * Base for entities inside a role container, exposing typed Role and IRoleContainer views and
 * running OnCreated after construction and again after Reimport.
 */
using System.Diagnostics;

namespace ETModel
{
    public abstract class IRoleEntity : DEntity
    {
        public Role Domain { get => m_Domain as Role; }
        public IRoleContainer Container { get => m_Container as IRoleContainer; }

        public IRoleEntity(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty)
        {
            // Runs before any derived constructor body, so overrides cannot rely on fields that
            // body sets.
            OnCreated();
        }

        public void Reimport(string index, DData data)
        {
            m_Index = index; Import(data); OnCreated();
        }

        protected virtual void OnCreated() { }
        [Conditional("UNITY_CLIENT")]
        protected virtual void InitClient() { }
        [Conditional("SERVER")]
        protected virtual void InitServer() { }
    }
}
