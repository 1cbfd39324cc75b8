/*
 * Node that counts how often each unit has been selected, keeping the counts in a DData stored
 * under SelectedUpper in the tree data. With IsRecord it adds one for every current target found.
 * Without it, it removes the targets whose count has reached Num.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 次数上限
    /// </summary>
    [NPBehave.NodeMenuLabel("2_筛选目标/次数上限")]
    [System.Serializable]
    public class NPSelectedUpper : NPImpactData
    {
        [NPBehave.CustomLabel("最大次数")]
        public int Num;
        [NPBehave.CustomLabel("是否记录")]
        public bool IsRecord;
        public override bool IsArray => true;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            if (targets == null)
                return true;
            // A Num of 0 or less disables limiting, but recording still runs when IsRecord is set.
            if (Num <= 0 && !IsRecord)
                return true;
            var runtimeTree = RuntimeTree;
            bool isChange = false;
            var upper = runtimeTree.DData.QueryData("SelectedUpper");

            for (int i = 0; i < targets.Count; i++)
            {
                var iD = targets[i];
                var unit = battleField.GetUnit(iD, true);
                if (unit == null)
                {
                    targets[i] = 0;
                    isChange = true;
                    continue;
                }
                if (IsRecord)
                {
                    if (upper == null) upper = new DData();
                    upper.AddInt(unit.Id2Key, 1);
                    continue;
                }

                // With no stored counts the nullable comparison is false, so nothing is removed.
                // For example, Num 2 removes a unit recorded twice but keeps one recorded once.
                if (upper?.QueryInt(unit.Id2Key, 0) >= Num)
                {
                    targets[i] = 0;
                    isChange = true;
                }
            }

            if (isChange)
            {
                targets.Refresh();
            }
            if (IsRecord && upper != null)
            {
                runtimeTree.DData.SetData("SelectedUpper", upper);
            }
            return true;
        }
    }
}
