/*
 * Revives a group of dead units in three timed passes over the same target array. Pass one
 * (Execute1) checks each target can be revived and marks it InRelive. After LiveTime, pass two
 * (Execute2) re-initialises each at its revive position with its revive HP. After a further short
 * wait, pass three (Execute3) recreates each unit and widens armor display data. A target that
 * fails a pass has its slot set to 0 in the array. The release's DData carries SkillData and the
 * land/air row counters that GetLivePos advances.
 */
using System;
using System.Collections.Generic;
using ETModel;
using NPBehave;
using Action = System.Action;

namespace ETHotfix
{
	/// <summary>
	/// 群体复活
	/// </summary>
	[Serializable]
	[NodeMenuLabel("4_效果/群体复活")]
	public class NPGroupRelive : NPImpactData
	{
		[CustomLabel("复活期间特效")]
		public string Effect = "";
		[CustomLabel("复活特效")]
		public string RebirthEffect = "";
		[CustomLabel("复活时间")]
		public float LiveTime;
		[CustomLabel("复活血量比例：攻击")]
		public int LiveHpPercent;
		[CustomLabel("复活血量比例：最大血量")]
		public int MaxLiveHpPercent;
		[CustomLabel("复活血量比例：目标最大血量")]
		public int MaxTargetHpPercent;
		[SerializeReference, SharedValueReference("复活偏移")]
		public SharedFix3 Offset = new SharedFix3();
		[SerializeFieldList(EmptyLabel = "无", CustomLabel = "指定行数")]
		public IntList AssignRows = new IntList();
		[CustomLabel("复活动画")]
		public string Anim;
		[CustomLabel("复活特效延迟播放")]
		public float EffectTime;
		[CustomLabel("死亡位置")]
		public bool IsDiePos;
		[SerializeFieldList(EmptyLabel = "无", CustomLabel = "皮肤支持")]
		public StringList Skins = new StringList();
		/// <summary>
		/// Collected per target during the first pass into a single delegate. It is cleared after
		/// each one and invoked after the second pass.
		/// </summary>
		[NonSerialized]
		private Action m_StartRelive;
		/// <summary>
		/// IsArray being true makes this node receive every target at once through DoArray.
		/// </summary>
		public override bool IsArray => true;
		public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			ETRuntimeTree runtimeTree = OwnerRuntimeTree as ETRuntimeTree;
			if (runtimeTree == null) return true;
			if (targets == null || targets.Length <= 0) return true;
			DData releaseData = battleField.SkillRelease.Get(releaseID);
			var isCastle = runtimeTree.SubUnit?.TeamData?.IsCastle ?? false;
			int targetLen = targets.Length;
			Action startRelive = null;
			for (int i = 0; i < targetLen; i++)
			{
				// The array is checked on every iteration and after each wait, because it can be
				// released while this task is running.
				if (targets.Array == null)
				{
					Log.Error($"[{runtimeTree.SkillConfig?.Id ?? 0}]尝试使用释放的数组 ");
					return true;
				}
				if (UnAvailable) return false;
				// A rejected target's id is set to 0, so the later passes look up id 0 instead of
				// that unit.
				if (!Execute1(battleField, releaseID, battleField.GetUnit(targets[i])))
				{
					targets[i] = 0;
				}
				startRelive += m_StartRelive;
				m_StartRelive = null;
			}
			// LiveTime is the revive delay in seconds, converted by FixHelper.MicroSec.
			await battleField.FrameTimer.WaitAsync(FixHelper.MicroSec(LiveTime));
			if (!battleField.InBattle||UnAvailable) return false;
			// Execute1 already advanced these counters through GetLivePos. Resetting them makes
			// Execute2 assign rows from the start again.
			releaseData.SetInt("LandUnitIndex", 0);
			releaseData.SetInt("AirUnitIndex", 0);

			int reliveNum = 0;
			for (int i = 0; i < targetLen; i++)
			{
				if (targets.Array == null)
				{
					Log.Error($"[{RuntimeTree?.SkillConfig?.Id ?? 0}]尝试使用释放的数组 ");
					return true;
				}
				if (UnAvailable) return false;
				if (!Execute2(battleField, releaseID, battleField.GetUnit(targets[i])))
				{
					targets[i] = 0;
				}
				reliveNum++;
			}
			startRelive?.Invoke();
			if (reliveNum <= 0) return true;
			await battleField.FrameTimer.WaitAsync(200);

			if (!battleField.InBattle) return false;
			for (int i = 0; i < targetLen; i++)
			{
				if (targets.Array == null)
				{
					Log.Error($"[{RuntimeTree?.SkillConfig?.Id ?? 0}]尝试使用释放的数组 ");
					return true;
				}
				if (UnAvailable) return false;
				if (!Execute3(battleField, releaseID, battleField.GetUnit(targets[i])))
				{
					targets[i] = 0;
				}
				reliveNum++;
			}
			return true;
		}
		/// <summary>
		/// Returns false for units that are alive, lack UnitData, are already reviving, are flagged
		/// for removal, are blocked from revival, or would come back with no HP.
		/// </summary>
		public bool Execute1(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (target == null || !target.IsDie || target.UnitData == null || target.InRelive)
			{
				return false;
			}

			// In Explore battles only heroes and armor units may be revived.
			if (battleField.BattleType == BattleType.Explore && !target.RefData.IsHero && !target.IsArmor) return false;

			if (target.BattleData.QueryBoolean("RemoveUnit"))
			{
				return false;
			}

			if (target.UnitData.CantRelive || (target.BuffComponent?.UnableRelive ?? false))
			{
				return false;
			}


			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			int liveHp = GetLiveHp(skillData, target);

			if (liveHp <= 0)
			{
				return false;
			}

			// Called for its side effect, which moves the row counters forward in the same order
			// as the second pass.
			Fix3 pos = GetLivePos(releaseData, target);

			// InRelive makes a second group revive reject this unit while it is pending.
			target.InRelive = true;
			return true;
		}
		public bool Execute2(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (target == null || !target.IsDie)
			{
				return false;
			}
			if (target.UnitData == null)
			{
				Log.Error(
					$"[{SingleComponent<UnitHelper>.Instance.GetUnitTopName(RuntimeTree.SubUnit.UnitId)}]尝试复活等待后，复活没有UnitData的单位[{SingleComponent<UnitHelper>.Instance.GetUnitTopName(target.UnitId)}]");
				return false;
			}

			DData releaseData = battleField.SkillRelease.Get(releaseID);
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			SubUnit sourceUnit = skillData.Unit;
			int kind = skillData.GetSkillKind();
			int liveHp = GetLiveHp(skillData, target);

			if (liveHp <= 0)
			{
				return false;
			}

			Fix3 pos = GetLivePos(releaseData, target);

			// A unit flagged for removal counts as handled but is not brought back.
			if (target.BattleData.QueryBoolean("RemoveUnit"))
			{
				return true;
			}

			battleField.MsgManager.Publish<long, bool>("UnitAliveState", target.Id, true);

			// Castle units take their slot position from the castle instead of the computed one,
			// when a CastleComponent exists.
			if (target.UnitData.IsCastleTarget)
			{
				CastleComponent castle = target.Castle?.Logic?.GetComponent<CastleComponent>();
				if(castle!=null)
				{
					pos = castle.GetUnitPos(target.UnitData.Slot);
				}
			}
			// HP is set after Init so that the revive amount is not overwritten. It is then
			// recorded as RelivePassiveSkill damage credited to the caster.
			target.Init(target.UnitData, pos, true);
			target.BattleField.BattleUnit?.RefreshDieUnits();
			target.LifeComponent?.FixHp(liveHp);
			target.DamageCount(sourceUnit, liveHp, (int)DamageType.RelivePassiveSkill, kind);
			return true;
		}
		/// <summary>
		/// Runs after the revive. It rebuilds the unit through UnitFactory and, for armor, adds the
		/// unit's body width to the castle display width. For example, 2 plus 1 gives 3, with
		/// ArmorWidth set to 1, and battle limits are then recomputed.
		/// </summary>
		public bool Execute3(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (target?.UnitData == null)
			{
				return false;
			}
			UnitFactory.Create<SubUnit>(target, target.UnitType);
			if (GlobalConstant.PrintBattleLog)
			{
				target.BattleField.BattleInfo.AddLog($"复活{SingleComponent<UnitHelper>.Instance.GetUnitFullName(target.UnitId)}用时{LiveTime}秒",0);
			}
			if (target.IsArmor)
			{
				UnitDisplayData unitItemData = target.Castle?.UnitData.DisplayCfg;
				if (unitItemData != null)
				{
					Fix64 hero_width = target.RefData.BodyWidth;
					unitItemData.BodyWidth += hero_width;
					unitItemData.ArmorWidth = hero_width;
					battleField.UpdateLimit();
				}
			}
			return true;
		}
		/// <summary>
		/// A positive MaxTargetHpPercent wins outright. Otherwise the base is the caster's MaxHp,
		/// scaled by MaxLiveHpPercent, and a positive LiveHpPercent replaces it with a share of the
		/// caster's attack. For example, MaxHp 1000 at 50 gives 500, but LiveHpPercent 200 with
		/// attack 300 gives 600.
		/// </summary>
		private int GetLiveHp(SkillData skillData, SubUnit target)
		{
			if (MaxTargetHpPercent > 0)
			{
				return (target.MaxHp * (Fix64.New(MaxTargetHpPercent) / Fix64.hundred)).int_value;
			}
			Fix64 liveHp = (Fix64)skillData.Unit.MaxHp;
			if (MaxLiveHpPercent > 0)
			{
				liveHp = liveHp * (Fix64.New(MaxLiveHpPercent) / Fix64.hundred);
			}
			if (LiveHpPercent > 0)
			{
				liveHp = skillData.Unit.UnitData.Attack * (Fix64.New(LiveHpPercent) / Fix64.hundred);
			}
			return liveHp.int_value;
		}
		/// <summary>
		/// The base is the tree's stored position, or the death spot with IsDiePos. The offset's x
		/// is multiplied by the skill's facing, so for example an offset x of 1 becomes -1 when the
		/// facing is -1.
		/// </summary>
		private Fix3 GetLivePos(DData releaseData, SubUnit target)
		{
			SkillData skillData = releaseData.Query<SkillData>("SkillData");
			Fix3 pos = RuntimeTree.DData.QueryFix3("Position");

			if (IsDiePos)
			{
				pos = target.Position;
			}
			Fix3 offset = Offset.Value;
			offset.x *= skillData.Forward;
			pos += offset;
			// Each land or air target takes the next AssignRows entry for its kind, and pos.y
			// becomes that row's height. An index past the list uses row 0. For example, with rows
			// [2,3], the second land unit gets row 3 and the third gets row 0.
			if (AssignRows.Count > 0)
			{
				bool isLand = target.UnitData.Site != (int)SiteType.Air;
				int index = 0;
				if (isLand)
				{
					int landUnitIndex = releaseData.QueryInt("LandUnitIndex", 0);
					if (AssignRows.Count > landUnitIndex)
					{
						index = AssignRows[landUnitIndex];
					}
					releaseData.AddInt("LandUnitIndex", 1);
				}
				else
				{
					// Air counting is shifted by the skill's SkillCount, while land counting
					// starts at zero.
					int airUnitIndex = skillData.SkillCount + releaseData.QueryInt("AirUnitIndex", 0);
					if (AssignRows.Count > airUnitIndex)
					{
						index = AssignRows[airUnitIndex];
					}
					releaseData.AddInt("AirUnitIndex", 1);
				}
				pos.y = SingleComponent<MapComponent>.Instance.GetLoadY(index, isLand, skillData.BattleField);
			}
			return pos;
		}
		/// <summary>
		/// Each non-empty effect is added as is and once per skin prefix. For example, skin "A"
		/// with Effect "fx" adds "fx" and "Afx".
		/// </summary>
		public override List<string> GetAllModels()
		{
			List<string> mdls = new List<string>();
			if (!string.IsNullOrEmpty(Effect))
			{
				mdls.Add(Effect);
				if (Skins != null && Skins.Count > 0)
				{
					for (int j = 0; j < Skins.Count; j++)
					{
						mdls.Add(Skins[j] + Effect);
					}
				}
			}

			if (!string.IsNullOrEmpty(RebirthEffect))
			{
				mdls.Add(RebirthEffect);
				if (Skins != null && Skins.Count > 0)
				{
					for (int j = 0; j < Skins.Count; j++)
					{
						mdls.Add(Skins[j] + RebirthEffect);
					}
				}
			}
			return mdls;
		}
		public override List<string> GetSkins()
		{
			return Skins.List;
		}
	}
}
