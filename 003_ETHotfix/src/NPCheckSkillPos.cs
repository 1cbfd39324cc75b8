/*
 * Decides whether a skill's position needs to be re-aimed and, if so, picks a target floor or
 * column for it. DoArray reads the tree's stored "Position" and either re-aims at once in common
 * mode, or first checks whether the skill's x lands past its team's origin limit and only then
 * re-aims and marks it as guarded. RefreshPos walks a priority list of floors or columns, keeps
 * the first occupied one (or every occupied one when multi-select is on) and writes the choice
 * back into the tree's data under the Assign keys.
 */
using ETModel;
using NPBehave;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    [NodeMenuLabel("6_数据/校正技能位置")]
    [Serializable]
    public class NPCheckSkillPos : NPImpactData
    {
        [CustomLabel("是否重刷位置")]
        public bool ResetPos = false;

        [CustomLabel("通用校正")]
        public bool IsCommon = false;

        /// <summary>
        /// The Conditional attributes refer to the helper properties below by name as strings, so
        /// renaming a helper silently breaks the editor visibility rules.
        /// </summary>
        [CustomLabel("是否无视装甲"), Conditional("GetIsCommon", BoolTest.ShowIfFalse)]
        public bool IgnoreArmor = false;

        [Popup("GetSkillPosCheckType", true), Conditional("IsResetPos", BoolTest.ShowIfTrue), CustomLabel("位置类型")]
        public int PosType = 0;

        [Conditional("IsResetPos", BoolTest.ShowIfTrue), CustomLabel("是否多选")]
        public bool IsMulti = false;

        [Conditional("IsResetPos", BoolTest.ShowIfTrue), CustomLabel("是否按列")]
        public bool IsColumn = false;

        public bool GetIsCommon => IsCommon;

        public bool IsResetPos => ResetPos;

        public PopupValues<int> GetSkillPosCheckType => BehaviourHelper.SkillPosCheckType;

        /// <summary>
        /// Floor priority is shown only when repositioning without column mode; IsColumnSort below
        /// is its exact complement under ResetPos.
        /// </summary>
        public bool IsFloorSort => ResetPos && !IsColumn;

        [Conditional("IsFloorSort", BoolTest.ShowIfTrue)]
        [SerializeFieldList(EmptyLabel = "无", CustomLabel = "层数优先级")]
        public IntList FloorsSort = new IntList();

        public bool IsColumnSort => ResetPos && IsColumn;

        [Conditional("IsColumnSort", BoolTest.ShowIfTrue)]
        [SerializeFieldList(EmptyLabel = "无", CustomLabel = "列数优先级")]
        public IntList ColumnsSort = new IntList();

        protected override bool IsChangePos => true;

        public override bool IsArray => true;

        public async override ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            // The cast result is used without a null check, so this node expects to run inside an
            // ETRuntimeTree.
            ETRuntimeTree runtimeTree = OwnerRuntimeTree as ETRuntimeTree;
            if (UnAvailable) return false;
            Fix3 pos = runtimeTree.DData.QueryFix3("Position");
            if (IsCommon)
            {
                // In common mode, column targeting returns without touching the position at all.
                if (IsColumn) return true;
                RefreshPos(runtimeTree, battleField, pos);
                return true;
            }
            TeamData teamData = battleField.GetFirstTeamByUnit(runtimeTree.SkillConfig.IsEnemy, runtimeTree.SubUnit);
            if (teamData == null) return true;
            // An existing battle bottom on the team blocks repositioning unless IgnoreArmor is
            // set.
            if (!IgnoreArmor && teamData.ExistBattleBottom()) return true;
            DData skillRelease = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = skillRelease.Query<SkillData>("SkillData");
            bool isGuard;
            Fix64 fix64 = pos.x;
            // For a multi-wave skill with a horizontal wave offset, the x used is moved to the
            // front edge of the area and then back by one offset per earlier wave, for example x
            // 10, Area 4, Forward 1, WaveOffset.x 2, wave 3 gives 10 + 2 - 4 = 8.
            if (skillData.Wave > 1 && skillData.WaveOffset.x != Fix64.zero)
            {
                fix64 += (skillData.Area / 2) * skillData.Forward;
                int wave = skillRelease.QueryInt("Wave");
                fix64 -= (skillData.WaveOffset.x * (wave - 1));
            }
            // The limit sits 0.1 outside the origin limit on the team's own side, so a right-side
            // team is guarded at x at or above OriginRightLimit + 0.1, and a left-side team at or
            // below OriginLeftLimit - 0.1.
            Fix64 guardLimit = teamData.IsRightSide ? battleField.BattleInfo.OriginRightLimit + Fix64.DECIMAL_DOT_1 : battleField.BattleInfo.OriginLeftLimit - Fix64.DECIMAL_DOT_1;
            if (teamData.IsRightSide ? fix64 >= guardLimit : fix64 <= guardLimit)
            {
                isGuard = true;
            }
            else
            {
                isGuard = false;
            }
            if (isGuard)
            {
                runtimeTree.DData.SetBoolean("IsSkillGuard", true);
                RefreshPos(runtimeTree, battleField, pos);
            } 
            await ETTask.CompletedTask;
            return true;
        }

        /// <summary>
        /// 重置单位的位置
        /// </summary>
        private void RefreshPos(ETRuntimeTree runtimeTree, BaseBattleField battleField, Fix3 position)
        {
            List<int> posList = null;
            int result = -1;
            // True when the skill config's enemy flag differs from the unit's current enemy state.
            bool isRightSse = runtimeTree.SkillConfig.IsEnemy == !runtimeTree.SubUnit.IsEnemyNow;
            var teamData = battleField.GetFirstTeamByUnit(runtimeTree.SkillConfig.IsEnemy, runtimeTree.SubUnit);
            if (IsColumn)
            {
                if (ColumnsSort != null)
                {
                    for (int i = 0; i < ColumnsSort.Count; i++)
                    {
                        int k = ColumnsSort[i];
                        // Columns are tried in list order. Without multi-select, the first
                        // occupied column wins. With it, every occupied column is collected and
                        // result ends as the last one.
                        if ((teamData?.GetBattleColumnUnitsNum(k) ?? 0) > 0)
                        {
                            result = k;
                            if (!IsMulti) break;
                            posList ??= new List<int>();
                            posList.Add(result);
                        }
                    }
                }
            }
            else if (FloorsSort != null && FloorsSort.Count > 0)
            {
                for (int i = 0; i < FloorsSort.Count; i++)
                {
                    int k = FloorsSort[i];
                    // Common mode counts floor occupancy from the battle info by side, otherwise
                    // from the team's own units.
                    if ((IsCommon ? battleField.BattleInfo.GetFloorNum(isRightSse, k) : (teamData?.GetBattleFloorUnitsNum(k) ?? 0)) > 0)
                    {
                        result = k;
                        if (!IsMulti) break;
                        posList ??= new List<int>();
                        posList.Add(result);
                    }
                }
            }
            else if (!IsMulti)
            {
                // Fallback when no floor priority is configured: the unit's FloorAI order, or
                // floors 1, 2, 3 when none is set. It only runs for single selection.
                int[] floorAI = runtimeTree.SubUnit.RefData.FloorAI;
                if (floorAI == null || floorAI.Length == 0)
                {
                    floorAI = new int[] { 1, 2, 3 };
                }
                for (int i = 0; i < floorAI.Length; i++)
                {
                    int k = floorAI[i];
                    if ((teamData?.GetBattleFloorUnitsNum(k)??0) > 0)
                    {
                        result = k;
                        break;
                    }
                }
            }
            // result stays -1 when nothing occupied is found or the chosen list is empty, and that
            // -1 is what gets passed to CheckPos and stored.
            if (ResetPos)
            {
                Fix3 target = SingleComponent<SkillHelper>.Instance.CheckPos(runtimeTree, battleField, isRightSse, result, IsColumn, IsMulti, position);
                target = SingleComponent<SkillHelper>.Instance.CheckPosCheck(runtimeTree, target, PosType);
                runtimeTree.SetPosition(target);
            }
            // A list is stored only when multi-select found something. Otherwise the single
            // result, possibly -1, is stored under the singular key.
            if (posList != null)
            {
                runtimeTree.DData.Set(IsColumn ? "AssignColumns" : "AssignFloors", posList);
            }
            else
            {
                runtimeTree.DData.SetInt(IsColumn ? "AssignColumn" : "AssignFloor", result);
            }
        }
    }
}
