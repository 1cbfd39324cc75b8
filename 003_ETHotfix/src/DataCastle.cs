using System;
using ETModel;
using System.Collections.Generic;
using LitJson.Extensions;
using UnityEngine;

namespace ETHotfix
{
    [Serializable]
    public class CastleData
    {
        /// <summary>
        /// Castle layouts keyed by name; each node must have Init called after loading before its
        /// Nodes map is read.
        /// </summary>
        public Dictionary<string, CastleNode> Nodes;
    }

    [Serializable]
    public class CastleNode
    {
        public string Type;
        public List<int> Keys;
        public List<int> Values;
        public List<int> Armys;
        public List<int> Turrets;

        /// <summary>
        /// The CastleNodeConfig slot that holds the spacing of several bullets (CastleHelper.GetChildPos);
        /// no file fixes its value, 4 is the first one after CastleSlot's.
        /// </summary>
        public const int Multiple = 4;

        [JsonIgnore]
        public Dictionary<int, Vector3> Nodes;

        public void Init()
        {
            Nodes = new Dictionary<int, Vector3>();
            // Values holds three ints per key (x, y, z), so a mismatched count leaves Nodes empty
            // rather than half filled.
            if (Keys == null || Values == null || Keys.Count * 3 != Values.Count)
            {
                Log.Error($"存在不正确的堡垒数据: {Type}");
                return;
            }
            for (int i = 0; i < Keys.Count; i++)
            {
                int pos = i * 3;
                // Stored ints are scaled by 10000, e.g. 12500 becomes 1.25f; a later duplicate key
                // overwrites the earlier one.
                Nodes[Keys[i]] = new Vector3(Values[pos] / 10000f, Values[pos + 1] / 10000f, Values[pos + 2] / 10000f);
            }
        }
    }
}
