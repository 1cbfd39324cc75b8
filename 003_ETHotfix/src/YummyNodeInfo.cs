/*
 * Serializable map node that adds nothing to DiceMapNodeInfo, giving Yummy maps their own node
 * type.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
	[Serializable]
	public class YummyNodeInfo : DiceMapNodeInfo
	{
		
	}
}
