/*
 * Wakes every SecretMapAssignEns in the container when the container itself is awakened.
 */
using ETModel;

namespace ETHotfix
{
    public static class SecretMapAssignContainerExtension
    {
        public static void Awake(this SecretMapAssignContainer self)
        {
            foreach (SecretMapAssignEns item in self.Values)
            {
                item.Awake();
            }
        }
    }
}
