/*
 * Serialized map cell whose Node() packs X and Y as x * 10000 + y, the number OriginAltarMapInfo
 * turns into its string keys.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

namespace ETHotfix
{	
	[Serializable]
	public class OriginAltarMapNodeInfo
	{
		public int X;
		public int Y;
		public int Type;
		public int Environment;
		public bool IsObstacle;
	
		public Vector2Int Coordinate()
		{
			return new Vector2Int(this.X, this.Y);
		}

		public int Node()
		{
			return OriginAltarMapInfo.Vec2Int(this.Coordinate());
		}
	}
}
