/*
 * Node that swaps the target list cached in the tree data with the live skill targets.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 选择缓存目标
    /// </summary>
    [NPBehave.NodeMenuLabel("2_筛选目标/选择缓存目标")]
    [System.Serializable]
    public class NPSelectedCache : NPImpactData
    {
        [NPBehave.CustomLabel("是否叠加")]
        public bool IsAdd;
        [NPBehave.CustomLabel("是否交换目标组(叠加不可用）")]
        public bool IsReplace;
        
        public override bool IsArray => true;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            if (this.UnAvailable) return false;
            var dData = this.RuntimeTree.DData;
            var originTargets = dData.Query<LongArray>("CacheTargets");
            var isChange = IsReplace && !IsAdd;
            // The cache is overwritten before the old value is used. With IsReplace and not IsAdd,
            // the current targets become the new cache; otherwise the cache is cleared. The old
            // cache then goes to SetSkillTargets with IsAdd.
            dData.Set("CacheTargets", isChange ? targets : null);
            this.SetSkillTargets(originTargets, IsAdd);
            return true;
        }
    }
}
