/*
 * Node that reorders the incoming targets with SkillHelper.SortAI. It uses the selection mode
 * SkillAI, the secondary sort SkillSort, the caster and the tree's stored Position. When
 * SpecialSort is WithBuff, a buff-based pass using SpecialValue runs after the sort.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 排序
    /// </summary>
    [NPBehave.NodeMenuLabel("2_筛选目标/排序")]
    [System.Serializable]
    public class NPSelectedSort : NPImpactData
    {
        
        [NPBehave.Popup("GetSkillAIs", isNotEnum: true)]
        [NPBehave.CustomLabel("选择方式")]
        public int SkillAI;
        
        [NPBehave.Popup("GetSkillSorts", isNotEnum: true)]
        [NPBehave.CustomLabel("二段排序")]
        public int SkillSort;

        /// <summary>
        /// The popup offers only two values: SkillRequire.All for none and SkillRequire.WithBuff
        /// for buff-first ordering. SpecialValue is shown only for the latter.
        /// </summary>
        [NPBehave.Popup(new int[] { (int)SkillRequire.All, (int)SkillRequire.WithBuff }, 
            new string[] { "无", "包含Buff优先" })]
        [NPBehave.CustomLabel("特殊排序")]
        public int SpecialSort;

        [NPBehave.Conditional("GetIsIntRequire", NPBehave.BoolTest.ShowIfTrue)]
        [NPBehave.CustomLabel("特殊排序需求值")]
        public int SpecialValue;

        public NPBehave.PopupValues<int> GetSkillAIs => BehaviourHelper.GetSkillAIs();
        public NPBehave.PopupValues<int> GetSkillSorts => BehaviourHelper.GetSkillSorts();
        public bool GetIsIntRequire => SpecialSort == (int)SkillRequire.WithBuff;

        public override bool IsArray => true;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            if (targets == null)
                return true;

            var runtimeTree = RuntimeTree;
            var pos = runtimeTree.DData.QueryFix3("Position");
            // The int fields are cast directly to UnitAI and SkillSort, so their stored numbers
            // must match those enums.
            SingleComponent<SkillHelper>.Instance.SortAI(targets, (UnitAI)SkillAI, (SkillSort)this.SkillSort, runtimeTree.SubUnit, pos);

            if (SpecialSort == (int)SkillRequire.WithBuff)
            {
                SingleComponent<SkillHelper>.Instance.CheckTargetsBuff(targets, runtimeTree.SubUnit, SpecialValue);
            }
            return true;
        }
    }
}
