/*
 * Root data domain for roles; its constructor replaces m_DirtyObjects with a new ArrayX of
 * ISyncableObject.
 */
namespace ETModel
{
    /// <summary>
    /// 角色对象的根数据域对象
    /// </summary>
    public abstract class IRoleDomain : DDomain
    {
        protected IRoleDomain(string guid) : base(guid)
        {
            m_DirtyObjects = ArrayX<ISyncableObject>.Create(64, false);
        }
    }
}
