/*
 * Domain base for a legion that records at construction whether it is a replica and gives it an
 * ArrayX of dirty objects.
 */
namespace ETModel
{
    public abstract class ILegionDomain : DDomain
    {
        public readonly bool IsReplica;

        protected ILegionDomain(string domainKey, bool isReplica = false) : base(domainKey)
        {
            this.IsReplica = isReplica;
            m_DirtyObjects = ArrayX<ISyncableObject>.Create(20, false);
        }
    }
}
