/*
 * Stores a level's nodes in a dictionary keyed by the string of x * 10000 + y, the same packing as
 * OriginAltarMapInfo. Lookups by coordinate are direct, while lookups by Index or SubIndex scan
 * every node and return the first match in enumeration order. Init must run, or Nodes be set,
 * before any node method.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
	public class YummyMapInfo
	{
		public int Level;
		public int MaxIndex;
		public int Width;
		public int Height;
		public int MinX;
		public int MinY;
		public Dictionary<string, YummyNodeInfo> Nodes;

		public void Init()
		{
			this.Nodes = new Dictionary<string, YummyNodeInfo>();
		}

		/// <summary>
		/// Level 5 gives 5000; this scheme is separate from the coordinate packing.
		/// </summary>
		public static int GetKey(int level)
		{
			return level * 1000;
		}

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

		public YummyNodeInfo GetNode(Vector2Int coordinate)
		{
			var nodeKey = Vec2Int(coordinate).ToString();
			if (!this.Nodes.ContainsKey(nodeKey))
			{
				return null;
			}
			return this.Nodes[nodeKey];
		}

		/// <summary>
		/// A linear scan on each call, and if several nodes share an Index, the one returned
		/// depends on dictionary enumeration order.
		/// </summary>
		public YummyNodeInfo GetNode(int index)
		{
			foreach (var node in this.Nodes)
			{
				if (node.Value.Index == index)
				{
					return node.Value;
				}
			}
			return null;
		}

		/// <summary>
		/// Same scan as GetNode(int) but matches SubIndex; returns null when nothing matches.
		/// </summary>
		public YummyNodeInfo GetSubNode(int index)
		{
			foreach (var node in this.Nodes)
			{
				if (node.Value.SubIndex == index)
				{
					return node.Value;
				}
			}
			return null;
		}

		/// <summary>
		/// Replaces any node already stored at that coordinate.
		/// </summary>
		public void SetNode(Vector2Int coordinate, YummyNodeInfo node)
		{
			var nodeKey = Vec2Int(coordinate).ToString();
			this.Nodes[nodeKey] = node;
		}

		public void DelNode(Vector2Int coordinate)
		{
			var nodeKey = Vec2Int(coordinate).ToString();
			this.Nodes.Remove(nodeKey);
		}
	}
}
