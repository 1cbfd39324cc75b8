/*
 * A serializable map level record that stores its nodes in a dictionary. Each key is the decimal
 * string of a packed coordinate, x*10000+y. Init must run on a fresh object before the node
 * methods, because Nodes starts as null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETModel
{
    [Serializable]
    public class SecretMapLvInfo
    {
        public int Chapter;
        public int Map;
        public int Width;
        public int Height;
        public int MinX;
        public int MinY;
        public Dictionary<string, SecretMapNodeInfo> Nodes;

        public void Init()
        {
            Nodes = new Dictionary<string, SecretMapNodeInfo>();
        }

        public static int GetKey(int chapter, int map)
        {
            // Chapter 3, map 12 gives 3012; keys stay distinct only while map is between 0 and
            // 999.
            return chapter * 1000 + map;
        }

        public static Vector2Int Int2Vec(int value)
        {
            // 50007 unpacks to (5, 7). This reverses Vec2Int only for non-negative x and for y
            // from 0 to 9999.
            var node = 10000;
            var x = value / node;
            var y = value % node;
            return new Vector2Int(x, y);
        }

        public static int Vec2Int(Vector2Int coordinate)
        {
            var node = 10000;
            var value = coordinate.x * node + coordinate.y;
            return value;
        }

        public SecretMapNodeInfo GetNode(Vector2Int coordinate)
        {
            var key = Vec2Int(coordinate).ToString();
            // Returns null when the coordinate has no node.
            return Nodes.ContainsKey(key) ? Nodes[key] : null;
        }

        public void SetNode(Vector2Int coordinate, SecretMapNodeInfo node)
        {
            var key = Vec2Int(coordinate).ToString();
            // Replaces any node already stored at that coordinate.
            Nodes[key] = node;
        }

        public void DelNode(Vector2Int coordinate)
        {
            var key = Vec2Int(coordinate).ToString();
            // Removing a coordinate with no node does nothing.
            Nodes.Remove(key);
        }
    }

    [Serializable]
    public class SecretMapNodeInfo
    {
        public int X;
        public int Y;
        public int Config;
        public int Type;
        public string Image;
        public string Other;

        public Vector2Int Coordinate()
        {
            return new Vector2Int(X, Y);
        }

        /// <summary>
        /// The same packed value that SecretMapLvInfo uses as its dictionary key, before string
        /// conversion.
        /// </summary>
        public int Node()
        {
            return SecretMapLvInfo.Vec2Int(Coordinate());
        }
    }
}
