/*
 * Base for role-owned data objects: Domain casts the inherited domain to Role, flushing publishes
 * ExportToSync through RoleObjectFlush, and OnCreated runs after construction and after every
 * Reimport.
 */
using System.Diagnostics;

namespace ETModel
{
    /// <summary>
    /// 角色对象
    /// </summary>
    /// <remarks>继承此类可以用于添加各类可供操作的类</remarks>
    public abstract class IRoleObject : DObject
    {
        /// <summary>
        /// 角色对象的主域
        /// </summary>
        public Role Domain { get => m_Domain as Role; }

        public IRoleObject(DDomain domain, DData db, bool isMarkAsDirty = true, bool fromDomain = true) : base(domain, db, isMarkAsDirty, fromDomain)
        {
            // Called from this base constructor, before any derived constructor body has run.
            OnCreated();
        }

        protected override ETTask OnFlushAsync()
        {
            return AsyncEvent.RoleObjectFlush.Publish(this, ExportToSync());
        }

        public void Reimport(DData data)
        {
            Import(data);
            OnCreated();
        }

        protected virtual void OnCreated() { }
        /// <summary>
        /// Calls are compiled away unless UNITY_CLIENT is defined at the call site; InitServer
        /// likewise needs SERVER.
        /// </summary>
        [Conditional("UNITY_CLIENT")]
        protected virtual void InitClient() { }
        [Conditional("SERVER")]
        protected virtual void InitServer() { }
    }
}
