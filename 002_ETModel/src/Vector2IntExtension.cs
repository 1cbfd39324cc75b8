using UnityEngine;

namespace ETModel
{
    public static class Vector2IntExtension
    {
        /// <summary>
        /// The map position key of a grid coordinate, as SecretMapLvInfo packs it: (5, 7) gives 50007.
        /// </summary>
        public static int Vec2Int(this Vector2Int self)
        {
            return SecretMapLvInfo.Vec2Int(self);
        }
    }
}
