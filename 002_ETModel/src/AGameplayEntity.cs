/*
 * Base for entities held in gameplay containers, exposing the owning domain and container as their
 * gameplay types; each cast yields null if the owner is of another type.
 */
namespace ETModel
{
    public abstract class AGameplayEntity : DEntity
    {
        public GameplayDomain Domain => m_Domain as GameplayDomain;
        public AGameplayContainer Container => m_Container as AGameplayContainer;
        
        protected AGameplayEntity(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty)
        {
        }
    }
}
