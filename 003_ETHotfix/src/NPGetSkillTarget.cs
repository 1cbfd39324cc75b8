/*
 * A behaviour-tree action node that picks skill targets for the unit that owns the runtime tree
 * and stores them as the node's targets. Its selection settings come from the inspector fields, or
 * from the tree's UnitSkillConfig when IsConfig is set; GetCustomConfig and GetIsIntRequire decide
 * which fields the editor shows. OnFunc2, handed out by GetFunc2ToBeDone, first resolves the
 * settings. It then returns early for the Self site or for IsMaster. Otherwise it takes candidates
 * by camp and site, filters them by guard, floor, column and requirement, sorts and trims them,
 * drops earlier targets and makes a final spatial pick. IsUnitDisable checks one unit against the
 * same rules, and GetSkillCount reports the target count that applies.
 */
using System;
using System.Collections.Generic;
using ETModel;
using NPBehave;

namespace ETHotfix
{
	[Serializable, NodeMenuLabel("获取技能目标")]
    public class NPGetSkillTarget : NPImpactData
    {
	    /// <summary>
	    /// When this list is empty, the tree's blackboard "AssignFloors" list is used instead, both
	    /// here and in IsUnitDisable; that fallback is skipped while IsCastleSort is set.
	    /// </summary>
	    [SerializeFieldList(EmptyLabel = "无", CustomLabel = "限定层数")]
	    public IntList AssignFloors = new IntList();

	    /// <summary>
	    /// Falls back to the blackboard "AssignColumns" list in the same way as AssignFloors.
	    /// </summary>
	    [SerializeFieldList(EmptyLabel = "无", CustomLabel = "限定列数")]
	    public IntList AssignColumns = new IntList();

		/// <summary>
		/// When true, the fields marked with GetCustomConfig are hidden in the editor and
		/// overwritten in OnFunc2 by the tree's UnitSkillConfig; if the tree has no config,
		/// selection fails.
		/// </summary>
		[CustomLabel("是否读取配置")]
		public bool IsConfig = false;

		/// <summary>
		/// An integer code cast to SkillSite; the popup choices come from BehaviourHelper.
		/// </summary>
		[Conditional("GetCustomConfig", BoolTest.ShowIfTrue), Popup("GetSkillSites", true), CustomLabel("目标类型")]
		public int SkillSite = 0;

		[Conditional("GetCustomConfig", BoolTest.ShowIfTrue), CustomLabel("是否敌方")]
		public bool IsEnemy = false;

		[Conditional("GetCustomConfig", BoolTest.ShowIfTrue), Popup("GetSkillScope", true), CustomLabel("范围类型")]
		public int SkillScope = 0;

		/// <summary>
		/// An integer code cast to UnitAI; with IsConfig, a config with IsRandom replaces it with
		/// UnitAI.Random.
		/// </summary>
		[Conditional("GetCustomConfig", BoolTest.ShowIfTrue), Popup("GetSkillAIs", true), ChangeTrigger("OnTypeSelected"), CustomLabel("选择方式")]
		public int SkillAI = 0;

		[Conditional("GetCustomConfig", BoolTest.ShowIfTrue), Popup("GetSkillSorts", true), CustomLabel("二段排序")]
		public int SkillSort = 0;

		[Conditional("GetCustomConfig", BoolTest.ShowIfTrue), Popup("GetSkillRequire", true), CustomLabel("目标需求")]
		public int SkillRequire = 0;

		/// <summary>
		/// Only one of the two requirement values is shown and read: the int one when
		/// GetIsIntRequire is true, the float one otherwise; either becomes a Fix64.
		/// </summary>
		[Conditional("GetIsIntRequire", BoolTest.ShowIfFalse), CustomLabel("目标需求值")]
		public float SkillRequireValue = 0;

		[Conditional("GetIsIntRequire", BoolTest.ShowIfTrue), CustomLabel("目标需求值")]
		public int SkillRequireValue2 = 0;

		/// <summary>
		/// A value of 0 or less makes the final pick request every remaining candidate (count =
		/// availableUnits.Length).
		/// </summary>
		[Conditional("GetCustomConfig", BoolTest.ShowIfTrue), CustomLabel("目标数量")]
		public int SkillCount = 0;

		[Conditional("GetCustomConfig", BoolTest.ShowIfTrue), CustomLabel("范围")]
		public float SkillArea = 0;

		/// <summary>
		/// OnFunc2 also ignores armor whenever IsEnemy is false.
		/// </summary>
		[Conditional("GetCustomConfig", BoolTest.ShowIfTrue), CustomLabel("无视装甲规则")]
		public bool IgnoreArmor = false;

		[Conditional("GetCustomConfig", BoolTest.ShowIfTrue), CustomLabel("是否单体")]
		public bool IsSingle = false;

		[CustomLabel("必须存在目标")]
		public bool NeedTarget = false;

		[CustomLabel("是否可以选择死亡单位")]
		public bool IsSelectDie = false;

		[CustomLabel("是否需要重刷位置")]
		public bool IsRefPos = false;

		[CustomLabel("排除之前的目标")]
		public bool ExcludeBefore = false;

		/// <summary>
		/// Checked only after the Self site; the target list then holds the master unit, or is
		/// empty if none is found, and the result is still Success.
		/// </summary>
		[CustomLabel("是否选择该对象父亲的目标")]
		public bool IsMaster = false;

		[CustomLabel("堡垒不视为整体")]
		public bool NoCheckCastle = false;

		/// <summary>
		/// Turns off the floor and column list fallbacks, and makes IsUnitDisable run
		/// SkillHelper.IsCastleSort on guard targets.
		/// </summary>
		[CustomLabel("动态堡垒目标")]
		public bool IsCastleSort = false;

		/// <summary>
		/// Forwarded as the second argument to SetSkillTargets or SetCacheSkillTargets.
		/// </summary>
		[CustomLabel("是否叠加目标")]
		public bool IsAddArray = false;

		/// <summary>
		/// Sends results to SetCacheSkillTargets and makes IsChangeTargets false.
		/// </summary>
		[CustomLabel("缓存目标")]
		public bool CacheTargets = false;

		public bool GetCustomConfig
		{
			get
			{
				return !IsConfig;
			}
		}

		public PopupValues<int> GetSkillSites
		{
			get
			{
				return BehaviourHelper.GetSkillSites();
			}
		}

		public PopupValues<int> GetSkillScope
		{
			get
			{
				return BehaviourHelper.GetSkillScope();
			}
		}

		public PopupValues<int> GetSkillAIs
		{
			get
			{
				return BehaviourHelper.GetSkillAIs();
			}
		}

		public PopupValues<int> GetSkillSorts
		{
			get
			{
				return BehaviourHelper.GetSkillSorts();
			}
		}

		public PopupValues<int> GetSkillRequire
		{
			get
			{
				return BehaviourHelper.GetSkillRequire();
			}
		}

		/// <summary>
		/// True only in custom mode and only for LowCContainBuff, HighCContainBuff or
		/// EnoughIsRequire; for example, with SkillRequire set to EnoughIsRequire and
		/// SkillRequireValue2 = 3, the requirement value becomes 3.
		/// </summary>
		public bool GetIsIntRequire
		{
			get
			{
				return GetCustomConfig && (SkillRequire == (int)ETHotfix.SkillRequire.LowCContainBuff || SkillRequire == (int)ETHotfix.SkillRequire.HighCContainBuff ||SkillRequire == (int)ETHotfix.SkillRequire.EnoughIsRequire);
			}
		}

		protected override bool IsChangeTargets => !CacheTargets;

		private void OnTypeSelected(int from, int to)
		{

		}

		/// <summary>
		/// Reassigns Func2 on every call, then returns it.
		/// </summary>
		public override Func<bool, NPBehave.Action.Result> GetFunc2ToBeDone()
		{
			Func2 = OnFunc2;
			return Func2;
		}

        /// <summary>
        /// Returns Failed when stopped, when the unit or its UnitData is null, when UnAvailable is
        /// true, or in config mode with no config; otherwise it returns Success, even when no
        /// target survives.
        /// </summary>
        public NPBehave.Action.Result OnFunc2(bool isStop)
        {
            if (isStop)   //这个Stop操作只有在使用NPBehave.BehaviourTree.Stop()或Cancel()方法的情况下才会触发
            {
                return SetResult(NPBehave.Action.Result.Failed);
            }

			var runtimeTree = OwnerRuntimeTree as ETRuntimeTree;
			SubUnit unit = runtimeTree.SubUnit;
			// 获取技能配置
			UnitSkillConfig skillConfig = runtimeTree.SkillConfig;
			
			if (unit == null || unit.UnitData == null) return SetResult(NPBehave.Action.Result.Failed);

			BaseBattleField battleField = runtimeTree.BattleField;
			// 释放ID
			long releaseId = ReleaseId;
			if (UnAvailable)
            {
				return SetResult(NPBehave.Action.Result.Failed);
			}
			
			// The blackboard position is used for the spatial pick unless IsRefPos replaces it
			// with the unit's current position.
			Fix3 position = runtimeTree.DData.QueryFix3("Position");
			SkillData skillData = battleField.SkillRelease.Get(releaseId).Query<SkillData>("SkillData");
			
			SkillSite site = (SkillSite)SkillSite;
			bool isEnemy = IsEnemy;
			SkillScope scope = (SkillScope)SkillScope;
			UnitAI skillAI = (UnitAI)SkillAI;
			SkillSort skillSort = (SkillSort)SkillSort;
			SkillRequire skillRequire = (SkillRequire)SkillRequire;
			Fix64 skillRequireValue = (Fix64)(GetIsIntRequire ? SkillRequireValue2 : SkillRequireValue);
			bool ignoreArmor = IgnoreArmor || !IsEnemy;
			bool selectDie = IsSelectDie;
			int skillCount = SkillCount;
			bool isSingle = IsSingle;
			Fix64 skillArea = (Fix64)SkillArea;
			bool checkCastle = !NoCheckCastle;

			//使用配置
			if (IsConfig)
            {
				if (skillConfig == null) return SetResult(NPBehave.Action.Result.Failed);
				site = skillConfig.SkillSite;
				isEnemy = skillConfig.IsEnemy;
				scope = skillConfig.SkillScope;
				// Config mode overwrites every local setting except checkCastle, which still comes
				// from NoCheckCastle.
				skillAI = skillConfig.IsRandom ? UnitAI.Random : skillConfig.UnitAI;
				skillSort = (SkillSort)skillConfig.Other.QueryInt("SkillSort");
				skillRequire = skillConfig.SkillRequire;
				// The config's OtherValue is kept only when ExistRequireValue reports that the
				// requirement uses a value; otherwise it is zero.
				skillRequireValue = SkillHelper.ExistRequireValue(skillRequire)? skillConfig.OtherValue : Fix64.zero;
				skillCount = skillConfig.SkillCount;
				skillArea = skillConfig.Area;
				// In config mode, armor is ignored for non-damage skills or when the
				// "NoFilterGuard" flag is set.
				ignoreArmor = !skillConfig.IsDamageSkill || skillConfig.Other.QueryBoolean("NoFilterGuard");
				selectDie = skillConfig.Other.QueryBoolean("SelectDieTarget");
				// Shoot and Link skill types always count as single-target.
				isSingle = skillConfig.SkillType == SkillType.Shoot || skillConfig.SkillType == SkillType.Link;
			}

			// SkillData can adjust the area after the config override has been applied.
			skillArea = skillData.GetArea(skillArea);

			//以自己为目标
			if (site == ETHotfix.SkillSite.Self)
            {
				// The Self site returns the caster's own id alone and skips every filter,
				// including IsMaster.
				LongArray array = LongArray.Create(1);
				array.Add(unit.Id);
				SetTargets(array);
				return SetResult(NPBehave.Action.Result.Success);
			}

			//以自己父亲为目标
			if (IsMaster)
            {
				LongArray array = LongArray.Create(1);
				SubUnit master = BattleField.FightComponent.GetEnemyUnit(unit.MasterID, true);
				if (master != null) array.Add(master.Id);
				SetTargets(array);
				return SetResult(NPBehave.Action.Result.Success);
			}

			// A scope at or below Single also marks the pick as single.
			isSingle = isSingle || scope <= ETHotfix.SkillScope.Single;

			BattleCamp battleCamp = isEnemy ? unit.EnemyCamp : unit.BattleCamp;

			if (site == ETHotfix.SkillSite.SkillBindUnit)
			{
				// "TempSkillBindId" is set only for the GetUnitBySkillSite call and reset to 0
				// afterwards; IsUnitDisable brackets IsSatisfySite the same way.
				if (skillConfig != null) unit.BattleData.SetOther("TempSkillBindId", skillConfig.MainID);
            }

			// 获取被选择的敌方目标array，可能为null
			LongArray availableUnits = runtimeTree.BattleField.BattleUnit.GetUnitBySkillSite(battleCamp, site, unit, selectDie);

			if (site == ETHotfix.SkillSite.SkillBindUnit)
			{
				unit.BattleData.SetOther("TempSkillBindId", 0);
			}

			// A blackboard "AssignFloor" above 0 narrows the candidates through
			// CheckTargetAssignFloor; "AssignColumn" below does the same through
			// CheckTargetAssignColumn.
			int column = runtimeTree.DData.QueryInt("AssignFloor",0);
			if (column > 0)
			{
				SingleComponent<SkillHelper>.Instance.CheckTargetAssignFloor(availableUnits, unit, column);
			}
			List<int> floors = null;
			// Under IsCastleSort, floors and columns stay null.
			if (!IsCastleSort)
			{
				floors = AssignFloors?.List;
				if (floors == null || floors.Count == 0)
				{
					floors = runtimeTree.DData.QueryIntList("AssignFloors",false);
				}
			}
			int floor = runtimeTree.DData.QueryInt("AssignColumn",0);
			if (floor > 0)
			{
				SingleComponent<SkillHelper>.Instance.CheckTargetAssignColumn(availableUnits, unit, floor);
			}
			List<int> columns = null;
			if (!IsCastleSort)
			{
				columns = AssignColumns?.List;
				if (columns == null || columns.Count == 0)
				{
					columns = runtimeTree.DData.QueryIntList("AssignColumns",false);
				}
			}

			// The guard filter gets the raw inspector lists as well as the resolved lists and the
			// single floor and column values.
			SingleComponent<SkillHelper>.Instance.CheckTargetsGuard(availableUnits, unit, scope, site, 
				isEnemy, selectDie, ignoreArmor,IsCastleSort, AssignFloors?.List,AssignColumns?.List,
				column,floors,floor,columns);

			bool isImpactResult = false;
			//处理需求
			if (skillRequire == ETHotfix.SkillRequire.ContainBuffFirst)
            {
				// ContainBuffFirst truncates the requirement value to an int; a true result from
				// CheckTargetsBuff skips the SortAI step.
				isImpactResult = SingleComponent<SkillHelper>.Instance.CheckTargetsBuff(availableUnits, unit, (int)skillRequireValue);
			}
			else
            {
				SingleComponent<SkillHelper>.Instance.CheckTargetRequire(availableUnits, unit, skillRequire, skillRequireValue, skillAI);
			}

			if(!isImpactResult)
            {
				SingleComponent<SkillHelper>.Instance.SortAI(availableUnits, skillAI, skillSort, unit, position);
			}
			// Runs after sorting, so the count and the requirement limits apply to the ordered
			// list.
			SingleComponent<SkillHelper>.Instance.AfterCheckTargetRequire(availableUnits, unit, skillCount, skillRequire);
			
			if (ExcludeBefore)
            {
				// When "ImpactTarget" is set, only the single "Target" id is removed; otherwise
				// every id in "Targets" is removed, and a missing array removes nothing.
				if (runtimeTree.DData.QueryBoolean("ImpactTarget"))
				{
					long targetId = runtimeTree.DData.QueryLong("Target");
					availableUnits.Remove(targetId);
				}
				else
				{
					LongArray beforeTargets = runtimeTree.DData.Query<LongArray>("Targets");
					if (beforeTargets != null)
					{
						for (int i = 0; i < beforeTargets.Count; i++)
						{
							availableUnits.Remove(beforeTargets[i]);
						}
                    }
                }
            }

			// 目标待选数量: 时需要超找的目标数量
			int count = skillCount > 0 ? skillCount : availableUnits.Length;
			// Single forces the Single scope only for scopes below DeadUnit, so DeadUnit and later
			// scopes keep their own handling.
			if (isSingle && scope < ETHotfix.SkillScope.DeadUnit)
            {
				scope = ETHotfix.SkillScope.Single;
			}

			if (IsRefPos)
            {
				position = unit.Position;
			}

			// 选出目标array
			availableUnits = SingleComponent<SkillHelper>.Instance.CheckTarget(availableUnits, unit, position, scope, skillArea, site, isEnemy, isSingle, count, selectDie, checkCastle);

			// An empty result is disposed and replaced with null, so SetTargets receives null
			// instead of an empty array.
			if (availableUnits == null || availableUnits.Count == 0)
			{
				if (availableUnits != null)
				{
					availableUnits.Dispose();
                }
				availableUnits = null;
			}

			SetTargets(availableUnits);

			// 设置result为成功
			return SetResult(NPBehave.Action.Result.Success);
        }

        /// <summary>
        /// The choice between cache and live targets follows CacheTargets, and IsAddArray is passed
        /// through unchanged.
        /// </summary>
        private void SetTargets(LongArray units)
        {
			if (CacheTargets)
			{
				SetCacheSkillTargets(units, IsAddArray);
			}
			else
			{
				SetSkillTargets(units, IsAddArray);
			}
        }

		/// <summary>
		/// 被选单位不符合要求
		/// </summary>
		public bool IsUnitDisable(ETRuntimeTree runtimeTree, SubUnit target)
		{
			// Returns true when the target must be rejected; a null target, a null tree or a
			// disposed tree is always rejected.
			if(target == null || runtimeTree == null || runtimeTree.IsDisposed) return true;

			// Config mode rejects every target once the release is unavailable, and otherwise
			// hands the decision to SkillHelper.IsEnemyDisable.
			if (IsConfig)
			{
				if (runtimeTree.BattleField.UnAvailableSkill(runtimeTree.ReleaseId)) return true;

				SkillData skillData = runtimeTree.BattleField.SkillRelease.Get(runtimeTree.ReleaseId).Query<SkillData>("SkillData");
				return SingleComponent<SkillHelper>.Instance.IsEnemyDisable(skillData, target, runtimeTree.ReleaseId,false);
			}

			// Dead units are rejected unless IsSelectDie is set; battle castles are always
			// rejected.
			if (!IsSelectDie && target.IsDie) return true;
            if (target.UnitData.IsBattleCastle) return true;

            bool isEnemy = IsEnemy;

            if (isEnemy)
			{
                if (target.UnitData.BattleCamp != runtimeTree.SubUnit.EnemyCamp) return true;
                // An enemy guard is rejected unless IgnoreArmor is set or its team has no
                // ExistBattleBottom.
                if (target.IsGuard && !IgnoreArmor && target.TeamData.ExistBattleBottom()) return true;
            }
			else
			{
                if (target.UnitData.BattleCamp != runtimeTree.SubUnit.BattleCamp) return true;
            }
			// A single assigned floor or column on the blackboard needs an exact match, and it
			// applies even under IsCastleSort.
			int floor = runtimeTree.DData.QueryInt("AssignFloor", 0);
			if (floor > 0)
			{
				if (target.BattleUnitData.RealFloor != floor) return true;
			}

			if (!IsCastleSort)
            {
				List<int> floors = AssignFloors?.List;
				if (floors == null || floors.Count == 0)
				{
					floors = runtimeTree.DData.QueryIntList("AssignFloors",false);
				}
				if (floors != null && floors.Count > 0)
				{
					if (!floors.Contains(target.BattleUnitData.RealFloor)) return true;
				}
            }

			int column = runtimeTree.DData.QueryInt("AssignColumn", 0);
			if (column > 0)
			{
				if (target.BattleUnitData.Column != column) return true;
			}

			if (!IsCastleSort)
			{
				List<int> columns = AssignColumns?.List;
				if (columns == null || columns.Count == 0)
				{
					columns = runtimeTree.DData.QueryIntList("AssignColumns",false);
				}
				if (columns != null && columns.Count > 0)
				{
					if (!columns.Contains(target.BattleUnitData.Column)) return true;
				}
            }

            SkillSite skillSite = (SkillSite)SkillSite;

			if (skillSite == ETHotfix.SkillSite.SkillBindUnit && runtimeTree.SkillConfig != null)
			{
				runtimeTree.SubUnit.BattleData.SetOther("TempSkillBindId", runtimeTree.SkillConfig.MainID);
			}
			//目标 + 站位
			bool isSatisfySite = SingleComponent<SkillHelper>.Instance.IsSatisfySite(runtimeTree.SubUnit, skillSite, target) ;
			if (skillSite == ETHotfix.SkillSite.SkillBindUnit && runtimeTree.SkillConfig != null)
			{
				runtimeTree.SubUnit.BattleData.SetOther("TempSkillBindId", 0);
			}
            if (!isSatisfySite)
            {
                return true;
            }

            // Chooses between the int and float values the same way OnFunc2 does in custom mode.
            Fix64 skillRequireValue = (Fix64)(GetIsIntRequire ? SkillRequireValue2 : SkillRequireValue);

            //目标 + 单个需求
            if (!SingleComponent<SkillHelper>.Instance.IsSatisfyRequire(target, runtimeTree.SubUnit, (SkillRequire)SkillRequire, skillRequireValue))
            {
                return true;
            }

            // Only guard targets go through the castle-sort check.
            if (IsCastleSort && target.IsGuard)
			{
				if (!SingleComponent<SkillHelper>.Instance.IsCastleSort(target, runtimeTree.SubUnit,AssignFloors?.List,AssignColumns?.List))
				{
					return true;
				}
            }
			// False means the target passed every check.
			return false;
        }

        /// <summary>
        /// In config mode the count comes from the tree's SkillConfig, and is 0 if either the tree
        /// or the config is null.
        /// </summary>
        public int GetSkillCount(ETRuntimeTree runtimeTree)
        {
			if (IsConfig)
			{
				return runtimeTree?.SkillConfig?.SkillCount ?? 0;
			}
			return SkillCount;
		}
    }
}
