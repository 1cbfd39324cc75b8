/*
 * Puts a living target into stealth through its UnitStealthComponent, adding the component when
 * absent. Explore battles are skipped.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
	[Serializable]
	[NodeMenuLabel("3_特殊/潜行")]
	public class NPStealth : NPImpactData
	{
		[CustomLabel("是否释放者")]
		public bool IsSelf = false;
		protected override void OnInit()
		{
			IsSelfTarget = IsSelf;
		}
		public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (UnAvailable) return false;
			if (target == null || target.IsDie) return true;
			if (target.BattleType == BattleType.Explore)
			{
				return true;
			}

			// The component is created on first use and reused on later casts on the same unit.
			UnitStealthComponent unitStealthComponent = target.Logic.GetComponent<UnitStealthComponent>();
			if (unitStealthComponent == null)
			{
				unitStealthComponent = target.Logic.AddComponent<UnitStealthComponent>();
			}
			await unitStealthComponent.EnterStealth(null);
			return true;
		}
	}
}
