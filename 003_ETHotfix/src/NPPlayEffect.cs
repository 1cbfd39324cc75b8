/*
 * Configures and runs a behaviour-tree impact node that handles a named effect. DoArray picks the
 * unit or units from the Target code and passes each one to DoTarget; the base class handles any
 * other code. Execute checks availability, whether a target is present, the first-pass rule and
 * the node condition, then can wait out the effect time on the battle field's frame timer.
 * GetAllModels lists the resource names the node may need, including numbered variants,
 * skin-prefixed variants and the end effect.
 */
using ETModel;
using NPBehave;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    //播放特效Node
    [Serializable]
	[NodeMenuLabel("播放特效")]
	public class NPPlayEffect : NPImpactData
	{
		[SerializeReference]
		[SharedValueReference("特效偏移")]
		public SharedFix3 EffectOffset = new SharedFix3();
		/// <summary>
		/// Target codes as handled in DoArray: 7 is the node's own unit, 1 and 2 are castles from
		/// GetCastle(false) and GetCastle(true), 31 passes a null unit and 23 reads cached targets;
		/// 0 and any other code go to base.DoArray.
		/// </summary>
		[Popup(new int[] { 0, 7, 1, 2, 31, 23 },
		new string[] { "当前目标", "自己", "堡垒", "敌方堡垒", "技能位置", "缓存目标" })]
		[CustomLabel("释放目标")]
		public int Target;		//释放目标
		[CustomLabel("特效名称")]
		public string Name;
		[CustomLabel("特效时间")]
		public float Time;		//特效时间
		[CustomLabel("是否等待时间结束")]
		public bool IsWait;		//是否等待时间结束
		[CustomLabel("特效绑定路径")]
		public string EffectPath;		//特效绑定路径
		[CustomLabel("必须存在目标")]
		public bool IsNeedTarget;	//必须存在目标
		[Popup("GetEffectPlaces", true)]
		[CustomLabel("特效绑定位置")]
		public int EffectPlace;			//特效绑定位置
		[CustomLabel("结束特效名称")]
		public string EndEffectName;	//结束特效名称
		[CustomLabel("是否需要目标存活")]
		public bool TargetLive;	//是否需要目标存活
		[CustomLabel("是否只在第一波播放")]
		public bool IsOnlyFirst; //是否只在第一波播放
		[CustomLabel("不挂载到单位")]
		public bool NoUnderUnit;    //不挂载到单位
		[CustomLabel("记录特效")]   
		public bool RecordEffect;   //记录特效
		[CustomLabel("固定方向")]
		public bool IsFixDir;       //固定方向
		[CustomLabel("随机数量")]
		public int EffectCount;
		[CustomLabel("随机旋转")]
		public float RandomRotate;  //随机朝向
		[Popup(new int[] { 0, 1 },
		new string[] { "无", "存在技能伤害" })]
		[CustomLabel("释放条件")]
		public int Condition;  //释放条件

		[SerializeFieldList(EmptyLabel = "无", CustomLabel = "皮肤支持")]
		public StringList Skins = new StringList();

		public PopupValues<int> GetEffectPlaces => BehaviourHelper.EffectPlaces;
        protected override void OnInit()
        {
			// IsSelfTarget is set only from code 7.
			IsSelfTarget = Target == 7;
		}
		public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			// All targets are skipped and success is returned only when the name check matches and
			// Time is zero or negative.
			if (IsDisableEffect() && Time <= 0)
			{
				return true;
			}
			switch (Target)
			{
				case 7:
					return await DoTarget(battleField, releaseID, RuntimeTree.SubUnit);
				case 1:
					return await DoTarget(battleField, releaseID, RuntimeTree.SubUnit.GetCastle(false));
				case 2:
					return await DoTarget(battleField, releaseID, RuntimeTree.SubUnit.GetCastle(true));
				case 31:
					return await DoTarget(battleField, releaseID, null);
				case 23:
					{
						// Targets come from the tree's DData under "CacheTargets"; a missing or
						// empty array counts as success.
						var cacheArray = RuntimeTree.DData.Query<LongArray>("CacheTargets");
						if (cacheArray != null && cacheArray.Count > 0)
						{
							int len = cacheArray.Length;
							for (int i = 0; i < len; i++)
							{
								var cacheId = cacheArray[i];
								var unit = battleField.GetUnit(cacheId);
								// The loop stops at the first unit whose DoTarget returns false
								// and reports failure.
								if (!await DoTarget(battleField, releaseID, unit))
								{
									return false;
								}
							}
						}
						return true;
					}
				default:
					return await base.DoArray(battleField, releaseID, targets);
			}
		}
		public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (UnAvailable) { return false; }
			// A missing target is skipped as a success rather than a failure; only code 31
			// continues with a null target.
			if (Target != 31)
            {
				if (target == null)
				{
					return true;
				}
			}
			// Reached with a null target only when Target is 31; TargetLive then has no target to
			// check.
			if (TargetLive && target != null && target.IsDie) { return true; }
			if (CheckNoFirst(battleField, releaseID)) { return true; }
			if (!BehaviourHelper.CheckNodeCond(RuntimeTree, Condition)) { return true; }
			var effectTime = Time;
			// The wait happens only when IsWait is set and Time is positive; UnAvailable is
			// checked again afterwards because it can change during the wait.
			if (effectTime > 0 && IsWait)
			{
				await battleField.FrameTimer.WaitAsync(FixHelper.MicroSec(effectTime));
				if (UnAvailable) { return false; }
			}
			await ETTask.CompletedTask;
			return true;
		}
		/// <summary>
		/// Returning true means skip. With IsOnlyFirst set, any Wave, AtkIndex or InvokeIndex above
		/// 1 marks a later pass; for example, Wave 1 with AtkIndex 2 is skipped.
		/// </summary>
		private bool CheckNoFirst(BaseBattleField battleField, long releaseID)
		{
			if (!IsOnlyFirst) { return false; }
			if (UnAvailable) { return false; }
			var skillData = battleField.SkillRelease.Get(releaseID);
			var wave = skillData.QueryInt("Wave");
			var atkIndex = skillData.QueryInt("AtkIndex");
			var invokeIndex = skillData.QueryInt("InvokeIndex");
			if (wave > 1 || atkIndex > 1 || invokeIndex > 1)
            {
				return true;
			}
			if (RuntimeTree.DData.QueryInt("InvokeIndex") > 1)
            {
				return true;
			}
			return false;
		}
		bool IsDisableEffect()
        {
			if (this.Name == "至高圣光")
			{
				return true;
			}
			return false;
        }
		public override List<string> GetAllModels()
		{
			List<string> models = new List<string>();
			if (!string.IsNullOrEmpty(this.Name))
            {
				if (this.EffectCount > 0)
				{
					// With Name "X", EffectCount 2 and Skins ["a"], the list becomes X1, aX1, X2,
					// aX2.
					for (int i = 1; i <= this.EffectCount; i++)
					{
						models.Add($"{this.Name}{i}");
						if (Skins != null && Skins.Count > 0)
						{
							for (int j = 0; j < Skins.Count; j++)
							{
								models.Add($"{Skins[j]}{this.Name}{i}");
							}
						}
					}
				}
				else
				{
					models.Add(this.Name);
					if (Skins != null && Skins.Count > 0)
					{
						for (int i = 0; i < Skins.Count; i++)
						{
							models.Add(Skins[i] + this.Name);
						}
					}
				}
			}
			// EndEffectName is appended unconditionally, even when Name is empty.
			models.Add(this.EndEffectName);
			return models;
		}
		public override List<string> GetSkins()
		{
			return Skins.List;
		}
	}
}
