using System.Collections.Generic;
using System.Reflection;

namespace ETModel
{
    /// <summary>
    /// Admin operations of the process: the api proxy built by the hotfix, the last version run
    /// per operation type, and the hotfix's extension methods for calls by name.
    /// </summary>
    public class AdminComponent : SingleComponent<AdminComponent>
    {
        public IAdminApi Proxy;
        public Dictionary<int, long> History = new Dictionary<int, long>();
        public ExtensionMethods Extensions = new ExtensionMethods();

        /// <summary>
        /// Lists again every extension method of the hotfix assembly, so a reload drops the old
        /// ones.
        /// </summary>
        public void LoadExtensions()
        {
            Extensions.Clear();
            foreach (MethodInfo method in Reflection.GetExtensionMethods(Game.EventSystem.Get("ETHotfix")))
            {
                Extensions.Add(method);
            }
        }
    }
}
