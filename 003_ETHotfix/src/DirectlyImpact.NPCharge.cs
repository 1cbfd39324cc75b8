/*
 * Defines the tuning values for a charge movement and a behaviour-tree effect node that plays it
 * on a target unit. Execute puts the unit into a run state and optionally waits out a delay. It
 * then registers a per-frame callback through the battle field's message manager and awaits
 * SkillHelper's move task. Afterwards it unregisters the callback, returns the pooled dictionary
 * and puts the unit back to idle. GetAllModels and GetSkins gather resource names from the data
 * and from both buff lists.
 */
using System;
using System.Collections.Generic;
using ETModel;
using NPBehave;
using Action = System.Action;

namespace ETHotfix
{
	[Serializable]
	public class MoveData
	{
		[CustomLabel("伤害比例")]
		public float DamagePercent = 0;
		[CustomLabel("范围")]
		public float Area = 0;
		[CustomLabel("持续时间")]
		public float LastTime = 0;
		[CustomLabel("速度")]
		public float Speed = 0;
		[CustomLabel("加速度")]
		public float Acceleration = 0;
		[CustomLabel("移动特效")]
		public string Effect;
		[Popup(nameof(GetEffectPlaces), true), CustomLabel("特效绑定位置")]
		public int EffectPlace = 0;
		/// <summary>
		/// Referenced by name from the Popup attribute on EffectPlace to supply its choices.
		/// </summary>
		public PopupValues<int> GetEffectPlaces => BehaviourHelper.EffectPlaces;
		[CustomLabel("击中特效")]
		public string HitEffect;
		[SerializeFieldList(EmptyLabel = "无", CustomLabel = "皮肤支持")]
		public StringList Skins = new StringList();
		[CustomLabel("重复检测间隔")]
		public float CheckInteval;
		[CustomLabel("检测宽度")]
		//出生点 左右 X
		public float CheckWeight = 0;
		[CustomLabel("检测高度")]
		//出生点 上下 Y
		public float CheckHeight = 0;

		[CustomLabel("击退距离")]
		public float HitBack = 0;
		[CustomLabel("终点停留时间")]
		public float StayTime = 0;
		[CustomLabel("冲锋动画")]
		public string AnimName;
		[CustomLabel("动画延迟时长")]
		public float DelayTime = 0;

		[SerializeFieldList(EmptyLabel = "无", CustomLabel = "增益")]
		public SingleBuffDataList BuffList;

		[CustomLabel("是否返回")]
		public bool IsBack=false;
		/// <summary>
		/// Referenced by name from the Conditional attributes, so the return fields show only while
		/// IsBack is true.
		/// </summary>
		public bool GetIsBack => IsBack;
		[CustomLabel("固定方向")]
		public bool IsFixDir = false;
		[Conditional(nameof(GetIsBack), BoolTest.ShowIfTrue), CustomLabel("返回伤害比例")]
		public float BackDamagePercent = 0;
		[Conditional(nameof(GetIsBack), BoolTest.ShowIfTrue), SerializeFieldList(EmptyLabel = "无", CustomLabel = "返回增益")]
		public SingleBuffDataList BackBuffList;
	}

	[Serializable]
	[NodeMenuLabel("4_效果/冲锋")]
	public class NPCharge : NPImpactData
	{
		[CustomLabel("数据")]
		public MoveData Data = new MoveData();
		[SerializeReference, Reference]
		public NPGetSkillTarget SelectData = new NPGetSkillTarget();
		[CustomLabel("是否释放者")]
		public bool IsSelf = false;
		/// <summary>
		/// Invoked after the move task completes and then cleared, so one assignment fires at most
		/// once.
		/// </summary>
		private Action m_ChargeDoneAction;
		/// <summary>
		/// Passes every entry of both buff lists, the outgoing one and the return one, to
		/// SkillHelper.InitBuffId with this node's runtime tree.
		/// </summary>
		protected override void OnInit()
		{
			IsSelfTarget = IsSelf;
			List<SingleBuffData> buffDatas = Data.BuffList?.List;
			if (buffDatas != null)
			{
				for (int i = 0; i < buffDatas.Count; i++)
				{
					SingleComponent<SkillHelper>.Instance.InitBuffId(RuntimeTree, buffDatas[i], false);
				}
			}
			buffDatas = Data.BackBuffList?.List;
			if (buffDatas != null)
			{
				for (int i = 0; i < buffDatas.Count; i++)
				{
					SingleComponent<SkillHelper>.Instance.InitBuffId(RuntimeTree, buffDatas[i], false);
				}
			}
		}
		public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			// An unavailable node reports failure, while a missing or dead target reports success
			// with nothing done.
			if (UnAvailable) return false;
			if (target == null || target.IsDie) return true;
			ETRuntimeTree runtimeTree = OwnerRuntimeTree as ETRuntimeTree;
			DData releaseData = battleField.SkillRelease.Get(releaseID);

			target.RefreshCustomeAI(true);
			// Only a target other than the caster is turned to face the caster's direction.
			if (runtimeTree.SubUnit != target)
			{
				target.SetFlipX(runtimeTree.SubUnit.FlipX);
			}
			if (!string.IsNullOrEmpty(Data.AnimName))
			{
				target.BattleData.SetOther("Motion_Move", Data.AnimName);
			}
			target.SetUnitState(UnitState.Run);

			if (Data.DelayTime > 0)
			{
				// If the wait does not complete or the node becomes unavailable meanwhile, the run
				// animation, state and AI override are undone and false is returned before any
				// movement.
				if (!await runtimeTree.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(Data.DelayTime)) || UnAvailable)
				{
					if (!target.IsDie)
					{
						if (!string.IsNullOrEmpty(Data.AnimName))
						{
							target.BattleData.SetOther("Motion_Move", string.Empty);
						}
						target.SetUnitState(UnitState.Idle);
						target.RefreshCustomeAI(false);
					}
					return false;
				}
			}

			// A zero Area is derived from the horizontal gap between the tree's stored Position
			// and the target, e.g. x 3 and x 7 give 4. This overwrites Data, so later executions
			// keep that first value.
			if (Data.Area == 0)
			{
				Fix3 pos = runtimeTree.DData.QueryFix3("Position");
				Data.Area = Fix64.Abs(pos.x - target.Position.x).flt_value;
			}

			// Both charge position keys start at the target's current position before the move
			// begins.
			runtimeTree.DData.Set("Charge_LastMovePos", target.Position);
			runtimeTree.DData.Set("Charge_MovePos", target.Position);
			// The pooled dictionary is shared by the per-frame callback and the move task's clear
			// callback, and is released only after the callback is unregistered.
			Dictionary<long, Fix64> updateDict = Pools.GetDict<long, Fix64>();
			Action<SubUnit> updateAction = (a) => SingleComponent<SkillHelper>.Instance.MoveUpdateAction(runtimeTree, Data, a, SelectData, updateDict);
			long actionId = battleField.IDGenerater.Get();
			// The same actionId is used to remove this callback once the move finishes.
			battleField.MsgManager.Publish<long, Action<SubUnit>>("AddBattleUpdateAction", actionId, updateAction);


			await SingleComponent<SkillHelper>.Instance.DoMoveTask(runtimeTree, Data, () => { updateDict.Clear(); }, target);
			m_ChargeDoneAction?.Invoke();
			m_ChargeDoneAction = null;
			battleField.MsgManager.Publish<long>("RemoveBattleUpdateAction", actionId);
			Pools.Release(updateDict);
			if (!target.IsDie)
			{
				if (!string.IsNullOrEmpty(Data.AnimName))
				{
					target.BattleData.SetOther("Motion_Move", string.Empty);
				}
				target.SetUnitState(UnitState.Idle);
				target.RefreshCustomeAI(false);
			}
			return true;
		}
		/// <summary>
		/// Effect and HitEffect are added even when empty, while skin-prefixed names are added only
		/// for non-empty ones, e.g. skin "A" with effect "fx" adds "Afx".
		/// </summary>
		public override List<string> GetAllModels()
		{
			List<string> mdls = new List<string>();
			if (Data != null)
			{
				mdls.Add(Data.Effect);
				mdls.Add(Data.HitEffect);
				if(Data.Skins!=null&&Data.Skins.Count>0)
				{
					for (int j = 0; j < Data.Skins.Count; j++)
					{
						if(!string.IsNullOrEmpty(Data.Effect))mdls.Add(Data.Skins[j] + Data.Effect);
						if (!string.IsNullOrEmpty(Data.HitEffect)) mdls.Add(Data.Skins[j] + Data.HitEffect);
					}

				}
				
				if (Data.BuffList != null)
				{
					foreach (var data in Data.BuffList)
					{
						mdls.AddRange(data.GetAllModels(data));
					}
				}
				if (Data.BackBuffList != null)
				{
					foreach (var data in Data.BackBuffList)
					{
						mdls.AddRange(data.GetAllModels(data));
					}
				}
			}
			return mdls;
		}
		/// <summary>
		/// Results are concatenated without removing duplicates.
		/// </summary>
		public override List<string> GetSkins()
		{
			List<string> skins = new List<string>();
			if (Data?.Skins != null)
			{
				skins.AddRange(Data.Skins);
			}

			if (Data?.BuffList != null)
			{
				foreach (var data in Data.BuffList)
				{
					skins.AddRange(data.GetSkins(data));
				}
			}
			if (Data?.BackBuffList != null)
			{
				foreach (var data in Data.BackBuffList)
				{
					skins.AddRange(data.GetSkins(data));
				}
			}
			return skins;
		}
	}
}
