/*
 * Filter node that truncates the target list to its first Num entries; a Num of 0 or less leaves
 * the list unchanged.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 指定目标数量
    /// </summary>
    [NPBehave.NodeMenuLabel("2_筛选目标/目标数量")]
    [System.Serializable]
    public class NPSelectedNum : NPImpactData
    {
        [NPBehave.CustomLabel("数量")]
        public int Num;
        public override bool IsArray => true;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            if (targets == null)
                return true;
            if (Num <= 0 || targets.Count <= 0)
                return true;
            // For example, Num 2 on five targets zeroes indices 2 to 4 before Refresh.
            for (int i = Num; i < targets.Count; i++)
            {
                targets[i] = 0;
            }
            targets.Refresh();
            return true;
        }
    }
}
