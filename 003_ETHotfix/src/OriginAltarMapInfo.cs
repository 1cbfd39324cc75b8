/*
 * Stores a grid map's nodes in a dictionary keyed by the decimal string of x * 10000 + y. GetNode
 * returns null for a missing key, SetNode overwrites, and DelNode ignores absent keys. Init must
 * run, or Nodes be set, before these methods, since each one dereferences Nodes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
	[Serializable]
	public class OriginAltarMapInfo
	{
		public int Map;
		public int Width;
		public int Height;
		public int MinX;
		public int MinY;
		public Dictionary<string, OriginAltarMapNodeInfo> Nodes;

		public void Init()
		{
			this.Nodes = new Dictionary<string, OriginAltarMapNodeInfo>();
		}

		/// <summary>
		/// Inverse of Vec2Int while 0 &lt;= y &lt; 10000: 30005 gives (3, 5).
		/// </summary>
		public static Vector2Int Int2Vec(int value)
		{
			var count = 10000;
			return new Vector2Int(value / count, value % count);
		}

		public static int Vec2Int(Vector2Int coordinate)
		{
			var count = 10000;
			return coordinate.x * count + coordinate.y;
		}

		public OriginAltarMapNodeInfo GetNode(Vector2Int coordinate)
		{
			var nodeKey = Vec2Int(coordinate).ToString();
			if (!this.Nodes.ContainsKey(nodeKey))
			{
				return null;
			}
			return this.Nodes[nodeKey];
		}

		public void SetNode(Vector2Int coordinate, OriginAltarMapNodeInfo node)
		{
			var nodeKey = Vec2Int(coordinate).ToString();
			this.Nodes[nodeKey] = node;
		}

		public void DelNode(Vector2Int coordinate)
		{
			var nodeKey = Vec2Int(coordinate).ToString();
			this.Nodes.Remove(nodeKey);
		}

		/// <summary>
		/// A different packing from Vec2Int: map 2 at (3, 4) gives 20304, and keys stay distinct
		/// only while y &lt; 100 and x * 100 + y &lt; 10000.
		/// </summary>
		public static int GetNodeKey(int map, Vector2Int coordinate)
		{
			int key = map * 10000 + coordinate.x * 100 + coordinate.y;
			return key;
		}
	}
}
