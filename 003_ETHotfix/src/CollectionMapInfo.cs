/*
 * Stores the nodes of a serializable grid map in a dictionary. Each key is a packed coordinate
 * written as a decimal string, and the static Vec2Int/Int2Vec pair packs and unpacks those
 * coordinates. Init must run before GetNode, SetNode or DelNode, because it creates the dictionary
 * they all use.
 */
namespace ETHotfix
{
    using System;
    using ETModel;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public class CollectionMapInfo
    {
        public int Map;
        public int Width;
        public int Height;
        public int MinX;
        public int MinY;
        public Dictionary<string, CollectionMapNodeInfo> Nodes;

        public void Init()
        {
            this.Nodes = new Dictionary<string, CollectionMapNodeInfo>();
        }

        /// <summary>
        /// Reverses Vec2Int: 30007 gives (3, 7). The round trip only holds while y stays within
        /// 0..9999, because y shares the decimal space below the multiplier.
        /// </summary>
        public static Vector2Int Int2Vec(int value)
        {
            var offset = 10000;
            return new Vector2Int(value / offset, value % offset);
        }
        public static int Vec2Int(Vector2Int coordinate)
        {
            var offset = 10000;
            return coordinate.x * offset + coordinate.y;
        }

        public CollectionMapNodeInfo GetNode(Vector2Int coordinate)
        {
            // The key is the decimal text of the packed int, so (3, 7) is stored under "30007".
            var key = Vec2Int(coordinate).ToString();
            // A missing coordinate returns null instead of throwing.
            if (!this.Nodes.ContainsKey(key)) return null;
            return this.Nodes[key];
        }
        public void SetNode(Vector2Int coordinate, CollectionMapNodeInfo node)
        {
            var key = Vec2Int(coordinate).ToString();
            // Assigning through the indexer adds or replaces, so setting an occupied coordinate
            // overwrites its node.
            this.Nodes[key] = node;
        }

        public void DelNode(Vector2Int coordinate)
        {
            var key = Vec2Int(coordinate).ToString();
            this.Nodes.Remove(key);
        }
    }

    [Serializable]
    public class CollectionMapNodeInfo
    {
        public int X;
        public int Y;
        public int Type;

        public bool IsObstacle;

        public Vector2Int Coordinate()
        {
            return new Vector2Int(this.X, this.Y);
        }
        /// <summary>
        /// Gives the same packed int that CollectionMapInfo uses for keys, without the string
        /// conversion.
        /// </summary>
        public int Node()
        {
            return CollectionMapInfo.Vec2Int(this.Coordinate());
        }
    }
}
