/*
 * Knocks a living target with a move component back by Distance. With IsPos, the push is away from
 * a point: the caster's position or the release's "Position". Otherwise it goes in a left/right
 * direction from the relative x positions or the caster's facing.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
	[Serializable]
	[NodeMenuLabel("4_效果/击退")]
	public class NPHitBack : NPImpactData
	{
		[CustomLabel("距离")]
		public float Distance;
		[CustomLabel("释放者前方")]
		public bool RefSelfForward;
		[CustomLabel("释放者位置差")]
		public bool RefSelfPos;//腐蚀的城池
		[CustomLabel("以位置击退（默认左右）")]
		public bool IsPos;
		public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (target == null || target.IsDie || target.MoveComponent == null) return true;
			if (!(OwnerRuntimeTree is ETRuntimeTree runtimeTree) || runtimeTree.SubUnit == null) return true;
			
			if (IsPos)
			{
				Fix3 pos;
				if (RefSelfPos)
				{
					pos = runtimeTree.SubUnit.Position;
				}
				else
				{
					// The node's availability matters only here, where the release data is read.
					if (UnAvailable) return false;
					DData release = battleField.SkillRelease.Get(releaseID);
					pos = release.Query<Fix3>("Position");
				}
				target.MoveComponent.PlayHitBack(Distance, pos, runtimeTree.SubUnit.Id);
			}
			else
			{
				// The direction stays 0 when neither RefSelfPos nor RefSelfForward is set.
				int forward = 0;
				if (RefSelfPos)
				{
					// A target at or right of the caster's x is pushed to +1, and one to the left
					// is pushed to -1. For example, caster 3 and target 3 gives 1.
					forward = runtimeTree.SubUnit.Position.x <= target.Position.x ? 1 : -1;
				}
				else
				if (RefSelfForward)
				{
					forward = runtimeTree.SubUnit.Forward;
				}
				target.MoveComponent.PlayHitBack(Distance, forward, runtimeTree.SubUnit.Id);
			}
			return true;
		}
	}
}
