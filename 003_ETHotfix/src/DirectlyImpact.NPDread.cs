/*
 * Makes a living target with a move component flee for Time via MoveComponent.PlayEscape. The
 * direction comes from the caster's facing, the target's side, or away from the stored "Position",
 * tried in that order.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
	/// <summary>
	/// 恐惧
	/// </summary>
	[Serializable]
	[NodeMenuLabel("4_效果/恐惧")]
	public class NPDread : NPImpactData
	{
		[CustomLabel("是否释放者")]
		public bool IsSelf = false;

		[CustomLabel("持续时间")]
		public float Time;//逃跑时间

		[CustomLabel("释放者方向")]
		public bool IsReleaseBack;

		[CustomLabel("目标阵营方向")]
		public bool IsTargetCamp;
		protected override void OnInit()
		{
			IsSelfTarget = IsSelf;
		}
		public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (UnAvailable) return false;
			if (target == null || target.IsDie || target.MoveComponent == null) return true;
			ETRuntimeTree runtimeTree = RuntimeTree;
			Fix3 pos = runtimeTree.DData.QueryFix3("Position");
			// IsReleaseBack wins over IsTargetCamp. If neither is set, the target flees relative
			// to the point in the tree's DData.
			if (IsReleaseBack)
			{
				target.MoveComponent.PlayEscape(Time, runtimeTree.SubUnit.Forward);
			}
			else
			if (IsTargetCamp)
			{
				// A right-side target flees in direction 1 and any other in direction -1.
				target.MoveComponent.PlayEscape(Time, target.IsRight ? 1 : -1);
			}
			else
			{
				target.MoveComponent.PlayEscape(Time, pos);
			}
			await ETTask.CompletedTask;
			return true;
		}
	}
}
