using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// Holds the helper components created as its children, in creation order.
    /// </summary>
    public class InformationComponent : SingleComponent<InformationComponent>
    {
        public List<Component> CompList;
    }
}
