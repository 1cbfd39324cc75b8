/*
 * Pulls a living target that has a move component toward the "Position" value stored in the owning
 * tree's DData. When Distance is positive, the pull is set by distance and speed. Otherwise it is
 * set by time and speed.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
	/// <summary>
	/// 【吸附】
	/// </summary>
	[Serializable]
	[NodeMenuLabel("4_效果/吸附")]
	public class NPAdsorb : NPImpactData
	{
		[CustomLabel("时间")]
		public float Time;

		[CustomLabel("距离")]
		public float Distance = 1;

		[CustomLabel("速度")]
		public float Speed = 3;

		[CustomLabel("是否超越吸引位"), Conditional("GetIsDist", BoolTest.ShowIfTrue)]
		public bool IsCross;

		public bool GetIsDist => Distance > 0;

		public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (target == null || target.IsDie || target.MoveComponent == null) return true;
			ETRuntimeTree runtimeTree = OwnerRuntimeTree as ETRuntimeTree;
			Fix3 pos = runtimeTree.DData.QueryFix3("Position");
			long sourceId = runtimeTree.SubUnit.Id;
			if (GetIsDist)
			{
				Fix64 dis = Distance;
				// Without IsCross, the pull is capped at the current gap so the target stops at
				// the point instead of passing it. For example, with Distance 1 and a gap of 0.4,
				// dis becomes 0.4.
				if (!IsCross)
				{
					Fix64 xDis = (pos - target.Position).magnitude2;
					if (dis > xDis)
					{
						dis = xDis;
					}
				}
				Fix64 speed = Speed;
				// A positive Time replaces Speed with a derived speed, so the pull lasts Time. For
				// example, dis 0.4 and Time 0.5 give a speed of 0.8.
				if (Time > 0)
				{
					speed = dis / Time;
				}
				target.MoveComponent.PlayAdsorbByDist(dis, speed, pos, sourceId);
			}
			else
			{
				target.MoveComponent.PlayAdsorb(Time, Speed, pos, sourceId);
			}
			return true;
		}
	}
}
