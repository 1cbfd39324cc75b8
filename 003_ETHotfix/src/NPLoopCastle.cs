/*
 * Walks the defending team's castle one floor or column at a time. Each pass moves the tree to
 * that guard position and dispatches the branch against the units there. DoArray registers the
 * traversal on its first call and runs StartArray on every later call. m_Index remembers where the
 * last pass stopped, so each call resumes at the next slot. For enemy skills, m_CampNo steps to
 * the next team once a team's slots are used up. OnStop resets all of this progress, and
 * "AtkIndex" against "MaxAtkIndex" caps the number of passes.
 */
using System.Collections.Generic;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    /// <summary>
    /// 遍历堡垒
    /// </summary>
    [System.Serializable, NodeMenuLabel("5_流程/遍历堡垒")]
    public class NPLoopCastle : NPImpactData
    {
        /// <summary>
        /// 间隔时长
        /// </summary>
        [CustomLabel("间隔时长")]
        public float Time;

        /// <summary>
        /// 次数
        /// </summary>
        [CustomLabel("次数")]
        public int Count;

        /// <summary>
        /// 是否跳过空
        /// </summary>
        [CustomLabel("是否跳过空")]
        public bool IgnoreEmpty;

        /// <summary>
        /// 是否无视装甲
        /// </summary>
        [CustomLabel("是否无视装甲")]
        public bool IgnoreArmor;

        /// <summary>
        /// 层数优先级
        /// </summary>
        [SerializeFieldList(EmptyLabel = "无", CustomLabel = "层数优先级"), Conditional("IsFloorSort", BoolTest.ShowIfTrue)]
        public IntList FloorsSort = new IntList();

        /// <summary>
        /// 列数优先级
        /// </summary>
        [SerializeFieldList(EmptyLabel = "无", CustomLabel = "列数优先级"), Conditional("IsColumnSort", BoolTest.ShowIfTrue)]
        public IntList ColumnsSort = new IntList();

        /// <summary>
        /// 是否按列
        /// </summary>
        [CustomLabel("是否按列")]
        public bool IsColumn;

        /// <summary>
        /// The editor shows FloorsSort only when IsColumn is off and ColumnsSort only when it is
        /// on, through the Conditional attributes.
        /// </summary>
        public bool IsFloorSort => !IsColumn;

        public bool IsColumnSort => IsColumn;

        protected override bool IsTraverseNode => true;

        protected override bool IsChangePos => true;

        public override bool IsArray => true;

        private bool m_IsInit;
        private bool m_IsStart;
        /// <summary>
        /// Set to true only after a guard position has been found in the current call.
        /// </summary>
        private bool m_ExistTarget;
        /// <summary>
        /// Offset into the opposing teams, so the team number used is m_CampNo + 1.
        /// </summary>
        private int m_CampNo;
        /// <summary>
        /// Next position to try in whichever order list is active; it is reset to 0 when the team
        /// changes.
        /// </summary>
        private int m_Index;

        protected override Action.Result SetResult(Action.Result result, bool isStop = true)
        {
            // Always passes isStop false, so reporting a result does not stop the node between
            // passes.
            return base.SetResult(result, false);
        }

        protected override void OnStop()
        {
            base.OnStop();
            m_IsInit = false;
            m_IsStart = false;
            m_ExistTarget = false;
            m_CampNo = 0;
            m_Index = 0;
        }

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            bool result = true;
            // The first call only registers the traversal. Later calls advance it, and a false
            // result here ends it.
            if (m_IsStart)
            {
                if (!await StartArray(battleField, releaseID, targets))
                {
                    return false;
                }
            }

            m_IsStart = true;

            ETRuntimeTree curTree = OwnerRuntimeTree as ETRuntimeTree;
            DData data = battleField.SkillRelease.Get(releaseID);
            curTree.DData.AddInt("TraverseTaskCount", 1);
            curTree.DData.Set("TraverseTask", new List<NPImpactData>());

            data.SetBoolean("NoCheckAtkIndex", true);
            return result;
        }

        private void RefreshAtkNum(BaseBattleField battleField, long releaseID)
        {
            ETRuntimeTree curTree = OwnerRuntimeTree as ETRuntimeTree;
            DData data = battleField.SkillRelease.Get(releaseID);

            int count = Count;
            if (count > 0)
            {
                data.SetInt("MaxAtkIndex", count);
                if (!m_IsInit)
                {
                    m_IsInit = true;
                }
            }
        }

        public async ETTask<bool> StartArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            if (UnAvailable)
            {
                return false;
            }

            if (!m_IsInit)
            {
                RefreshAtkNum(battleField, releaseID);
            }

            ETRuntimeTree curTree = OwnerRuntimeTree as ETRuntimeTree;
            // Enemy skills look up the opposing team by number, while friendly ones use the
            // caster's own team.
            bool isEnemy = curTree.SkillConfig.IsEnemy;
            BattleCamp curCamp = curTree.SubUnit.GetBattleCamp(isEnemy);
            TeamData teamData = isEnemy ? battleField.GetTeam(curCamp, m_CampNo + 1) : curTree.SubUnit.TeamData;
            // A missing team, castle or castle unit returns false, which is also how the
            // cross-team recursion below ends.
            if (teamData?.Castle?.SubUnit == null)
            {
                return false;
            }

            DData releaseData = battleField.SkillRelease.Get(releaseID);
            CastleComponent castleComponent = teamData.Castle.SubUnit.Logic.GetComponent<CastleComponent>();
            Fix3 pos = Fix3.zero;
            LongArray targetArr = null;
            m_ExistTarget = false;
            if (IsColumn)
            {
                //以列主动攻击
                if (ColumnsSort != null)
                {
                    // The scan resumes from m_Index, so each call moves on to the next column in
                    // the list.
                    for (int i = m_Index; i < ColumnsSort.Count; i++)
                    {
                        int column = ColumnsSort[i];
                        targetArr = teamData.GetBattleColumnUnits(column, false);
                        // This reduces to "the column has units, or empty columns are not
                        // skipped".
                        if ((targetArr?.Length ?? 0) > 0 || (targetArr?.Length ?? 0) <= 0 && !IgnoreEmpty)
                        {
                            pos = castleComponent.GetGuardCenter(column, true);
                            // Stores the slot after the match so the next call continues past it.
                            m_Index = i + 1;
                            break;
                        }
                    }
                }
            }
            else
            {
                // An empty or null FloorsSort falls back to the unit's own FloorAI order.
                if (FloorsSort != null && FloorsSort.Count > 0)
                {
                    //以层主动攻击
                    for (int i = m_Index; i < FloorsSort.Count; i++)
                    {
                        int floor = FloorsSort[i];
                        targetArr = teamData.GetBattleFloorUnits(floor, false);
                        if ((targetArr?.Length ?? 0) > 0 || (targetArr?.Length ?? 0) <= 0 && !IgnoreEmpty)
                        {
                            pos = castleComponent.GetGuardCenter(floor, false);
                            m_Index = i + 1;
                            break;
                        }
                    }
                }
                else
                {
                    //以目标层攻击
                    int[] floorAI = curTree.SubUnit.RefData.FloorAI;
                    // If every slot from m_Index on is skipped, pos stays Fix3.zero.
                    for (int i = m_Index; i < floorAI.Length; i++)
                    {
                        int floor = floorAI[i];
                        targetArr = teamData.GetBattleFloorUnits(floor, false);
                        if ((targetArr?.Length ?? 0) > 0 || (targetArr?.Length ?? 0) <= 0 && !IgnoreEmpty)
                        {
                            pos = castleComponent.GetGuardCenter(floor, false);
                            m_Index = i + 1;
                            break;
                        }
                    }
                }
            }

            // Fix3.zero marks that no slot was chosen in this team.
            if (pos == Fix3.zero)
            {
                if (isEnemy)
                {
                    // For enemy skills the search moves to the next team from its first slot. The
                    // recursion stops only through one of the false returns.
                    m_CampNo++;
                    m_Index = 0;
                    // The same targets argument is passed on unchanged.
                    return await StartArray(battleField, releaseID, targets);
                }

                return false;
            }

            m_ExistTarget = true;
            curTree.SetPosition(pos);
            // Dispatches the branch against the units of the chosen slot, not against the incoming
            // targets.
            DoMultiTask(0, false, targetArr).Coroutine();

            // MaxAtkIndex is written again on every pass from the current Count.
            RefreshAtkNum(battleField, releaseID);
            int atkIndex = releaseData.QueryInt("AtkIndex");
            int maxAtkIndex = releaseData.QueryInt("MaxAtkIndex");
            curTree.DData.SetBoolean("ImpactTarget", false);
            // With Count 2 and AtkIndex 2, the pass still moves and dispatches, then marks
            // TraverseCountDone and returns false.
            if ((Count > 0 && atkIndex >= maxAtkIndex) || !m_ExistTarget)
            {
                curTree.MainData.SetBoolean("TraverseCountDone", true);
                if (Count > 0 && !battleField.UnAvailableSkill(releaseID))
                {
                    releaseData.SetInt("AtkIndex", maxAtkIndex);
                }

                return false;
            }

            //休眠间隔时间
            if (Time > 0)
            {
                // Time is given in seconds and converted to microseconds for the frame timer.
                await battleField.FrameTimer.WaitAsync(FixHelper.MicroSec(Time));
            }

            //遍历次数累加
            if (Count > 0 && !battleField.UnAvailableSkill(releaseID))
            {
                // The index is not advanced once the skill release has become unavailable.
                releaseData.AddInt("AtkIndex", 1);
            }

            return true;
        }
    }
}
