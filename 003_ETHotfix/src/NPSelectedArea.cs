/*
 * Filter node that keeps only the incoming targets lying inside a skill scope around the tree's
 * stored Position, up to Count of them. Rejected entries are zeroed in place, and the array is
 * refreshed once at the end.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 指定范围位置
    /// </summary>
    [NPBehave.NodeMenuLabel("2_筛选目标/指定范围")]
    [System.Serializable]
    public class NPSelectedArea : NPImpactData
    {
        [NPBehave.Popup("GetSkillScope", isNotEnum: true)]
        [NPBehave.CustomLabel("范围类型")]
        public int Scope;
        [NPBehave.CustomLabel("范围")]
        public float Area;
        [NPBehave.CustomLabel("堡垒不视为整体")]
        public bool NoCheckCastle;
        [NPBehave.CustomLabel("目标数量")]
        public int Count;
        [NPBehave.CustomLabel("包含死亡")]
        public bool ContainDie;

        public NPBehave.PopupValues<int> GetSkillScope => BehaviourHelper.GetSkillScope();

        public override bool IsArray => true;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            if (targets == null || targets.Count <= 0) return true;
            var runtimeTree = this.OwnerRuntimeTree as ETRuntimeTree;
            SkillScope scope = (SkillScope)this.Scope;
            // For the All scopes only the first slot survives; for example, 5,8,9 becomes 5,0,0
            // before Refresh.
            if (scope == SkillScope.All || scope == SkillScope.All_Jump)
            {
                for (int i = 1; i < targets.Length; i++)
                {
                    targets[i] = 0;
                }
            }
            else
            {
                Fix3 pos = runtimeTree.DData.QueryFix3("Position");
                // A Count of 0 or less means no limit. For example, Count 2 with four in-area
                // targets keeps the first two in array order and zeroes the rest once count
                // reaches 0.
                int count = this.Count > 0 ? this.Count : targets.Length;
                for (int i = 0; i < targets.Length; i++)
                {
                    var unit = battleField.GetUnit(targets[i], true);
                    if (count <= 0 || unit == null || (unit.IsDie && !this.ContainDie))
                    {
                        targets[i] = 0;
                        continue;
                    }
                    // The area check uses the caster's facing, and castle units are treated as a
                    // whole unless NoCheckCastle is set.
                    if (!SingleComponent<SkillHelper>.Instance.CheckInUnitArea(scope,
                        (Fix64)this.Area, pos, unit, runtimeTree.SubUnit.Forward, !this.NoCheckCastle))
                    {
                        targets[i] = 0;
                        continue;
                    }
                    count--;
                }
            }
            targets.Refresh();
            return true;
        }
    }
}
