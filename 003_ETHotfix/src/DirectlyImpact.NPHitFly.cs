/*
 * Launches a living target by Distance and High along the caster's facing. It does nothing when
 * the target has no move component.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
	[Serializable]
	[NodeMenuLabel("4_效果/击飞")]
	public class NPHitFly : NPImpactData
	{
		[CustomLabel("距离")]
		public float Distance = 0.5f;

		[CustomLabel("高度")]
		public float High = 1.5f;

		public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (target == null || target.IsDie) return true;
			ETRuntimeTree runtimeTree = OwnerRuntimeTree as ETRuntimeTree;

			target.MoveComponent?.PlayHitFly(Distance, High, runtimeTree.SubUnit.Forward, runtimeTree.SubUnit.Id);
			return true;
		}
	}
}
