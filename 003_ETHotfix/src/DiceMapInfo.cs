/*
 * Serializable map data, split across three types. DiceMapLvInfo keys its nodes by the decimal
 * string of a packed coordinate, the same scheme as the collection map, and can also find nodes by
 * Index or SubIndex with a linear scan. DiceMapNodeInfo keeps an image name and a prefab name in
 * one '&'-separated string. Init must run before any node method, because it creates the
 * dictionary; FlappyBirdInfo likewise needs Init for its node list.
 */
namespace ETHotfix
{
    using System;
    using ETModel;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public class DiceMapLvInfo
    {
        public int Level;
        public int MaxIndex;

        public int Width;
        public int Height;
        public int MinX;
        public int MinY;
        public int RandomNodeCount;
        public Dictionary<string, DiceMapNodeInfo> Nodes;

        public void Init()
        {
            this.Nodes = new Dictionary<string, DiceMapNodeInfo>();
        }

        public static int GetKey(int level)
        {
            // Level 3 gives 3000.
            return level * 1000;
        }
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

        public DiceMapNodeInfo GetNode(Vector2Int coordinate)
        {
            var key = Vec2Int(coordinate).ToString();
            if (!this.Nodes.ContainsKey(key)) return null;
            return this.Nodes[key];
        }
        public DiceMapNodeInfo GetNode(int index)
        {
            // Scans every node, so lookups get slower as the map grows. It returns the first match
            // in dictionary enumeration order, or null. If Index values are duplicated, which node
            // comes back depends on that order.
            foreach (var item in this.Nodes)
            {
                if (item.Value.Index == index)
                {
                    return item.Value;
                }
            }
            return null;
        }
        public DiceMapNodeInfo GetSubNode(int index)
        {
            // Uses the same linear scan, matching on SubIndex instead of Index.
            foreach (var item in this.Nodes)
            {
                if (item.Value.SubIndex == index)
                {
                    return item.Value;
                }
            }
            return null;
        }
        public void SetNode(Vector2Int coordinate, DiceMapNodeInfo node)
        {
            var key = Vec2Int(coordinate).ToString();
            this.Nodes[key] = node;
        }

        public void DelNode(Vector2Int coordinate)
        {
            var key = Vec2Int(coordinate).ToString();
            this.Nodes.Remove(key);
        }
    }

    [Serializable]
    public class DiceMapNodeInfo
    {
        public int X;
        public int Y;

        public int Index;// pos_index
        public int SubIndex; //1321强制走一个位置
        public int Config; //目前强制关卡
        public int Type;
        public string Image; //图片&&&预设
        public string Environment;
        public bool IsObstacle;

        public Vector2Int Coordinate()
        {
            return new Vector2Int(this.X, this.Y);
        }
        public int Node()
        {
            return DiceMapLvInfo.Vec2Int(this.Coordinate());
        }
        public string GetImage()
        {
            if (this == null || this.Image == null) return null;
            // For "a&b" the first piece is "a". When the text has no '&', Split returns the whole
            // string as the only piece, so the image is the full text.
            var ss = this.Image.Split('&');
            if (ss.Length == 0) return this.Image;
            return ss[0];
        }
        public string GetPrefab()
        {
            if (this == null || this.Image == null) return null;
            var ss = this.Image.Split('&');
            // For "a&b" this returns "b". Text without any '&' yields null, meaning no prefab.
            if (ss.Length > 1) return ss[1];

            return null;
        }
    }

    [Serializable]
    public class FlappyBirdInfo
    {
        public int No;
        public int Width;
        public List<FlappyBirdNodeInfo> Nodes;

        public void Init()
        {
            // Clears Width and replaces the node list, discarding any nodes added before.
            this.Width = 0;
            this.Nodes = new List<FlappyBirdNodeInfo>();
        }
    }
}
