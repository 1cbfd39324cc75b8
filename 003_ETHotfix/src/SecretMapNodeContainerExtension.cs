/*
 * Reads a node's Image string in the form "first&second". GetImage returns the part before the
 * first '&' and GetPrefab the part after it. Both return null when the node or its Image is null.
 * The container's Awake does nothing.
 */
using ETModel;

namespace ETHotfix
{
    public static class SecretMapNodeContainerExtension
    {
        public static void Awake(this SecretMapNodeContainer self)
        {
        }

        public static string GetImage(this SecretMapNodeInfo nodeInfo)
        {
            if (nodeInfo == null || nodeInfo.Image == null)
            {
                return null;
            }
            string[] image = nodeInfo.Image.Split('&');
            if (image.Length == 0)
            {
                return nodeInfo.Image;
            }
            return image[0];
        }

        public static string GetPrefab(this SecretMapNodeInfo nodeInfo)
        {
            if (nodeInfo == null || nodeInfo.Image == null)
            {
                return null;
            }
            string[] image = nodeInfo.Image.Split('&');
            // A string without '&' splits into one element, so no prefab is returned, and anything
            // after a second '&' is ignored.
            if (image.Length <= 1)
            {
                return null;
            }
            return image[1];
        }
    }
}
