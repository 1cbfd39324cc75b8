/*
 * Base for containers held by a Role: Domain casts the inherited domain to Role, yielding null for
 * other domain types, and flushing publishes ExportToSync through RoleContainerFlush.
 */
namespace ETModel
{
    /// <summary>
    /// 存放角色实例的容器
    /// </summary>
    public abstract class IRoleContainer : DContainer
    {
        // 重载Domain属性
        public Role Domain { get => m_Domain as Role; }

        public IRoleContainer(DDomain domain, DData db, bool isDirty = true, bool fromDomain = true)
            : base(domain, db, isDirty, fromDomain)
        {
        }

        protected override ETTask OnFlushAsync()
        {
            return AsyncEvent.RoleContainerFlush.Publish(this, ExportToSync());
        }
    }
}
