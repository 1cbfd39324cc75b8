/*
 * Target-selection node that replaces or extends the skill's target list with one bound unit id
 * read from the releasing sub-unit's battle data. DoArray picks the data key from SkillId, looks
 * the unit up on the battlefield and hands a one-element array to SetSkillTargets. When nothing
 * qualifies, it clears the targets unless IsAdd is set.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 绑定目标
    /// </summary>
    [NPBehave.NodeMenuLabel("2_筛选目标/选择绑定目标")]
    [System.Serializable]
    public class NPBindTarget : NPImpactData
    {
        /// <summary>
        /// 指定技能
        /// 0 ： 通用绑定
        /// 负数 ： 当前技能
        /// </summary>
        [NPBehave.CustomLabel("指定技能ID")]
        public int SkillId;
        [NPBehave.CustomLabel("是否添加")]
        public bool IsAdd;
        [NPBehave.CustomLabel("包含死亡")]
        public bool ContainDie;

        public override bool IsArray => true;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            LongArray bindIds = null;
            int skillId = 0;
            if (SkillId != 0)
            {
                // A positive SkillId is used as given and a negative one means this tree's own
                // skill. For example, SkillId -1 in a tree for skill 2001 reads the key
                // SkillBindId2001, while 0 leaves skillId at 0 and reads the generic BindId key.
                skillId = SkillId > 0 ? SkillId : this.RuntimeTree.SkillConfig.Id;
            }
            long bindId = 0;
            if (this.RuntimeTree.SubUnit?.BattleData != null)
            {
                if (skillId > 0)
                {
                    bindId = this.RuntimeTree.SubUnit.BattleData.QueryLong("SkillBindId" + skillId.ToString());
                }
                else
                {
                    bindId = this.RuntimeTree.SubUnit.BattleData.QueryLong("BindId");
                }
            }
            var bindUnit = battleField.GetUnit(bindId);
            if (bindUnit != null)
            {
                if (ContainDie || !bindUnit.IsDie)
                {
                    bindIds = LongArray.Create(1, true);
                    bindIds.Add(bindId);
                }
            }

            if (bindIds != null && bindIds.Count > 0)
            {
                this.SetSkillTargets(bindIds, IsAdd, false);
            }
            else
            {
                bindIds?.Dispose();
                if (!IsAdd)
                {
                    this.SetSkillTargets(null, false, false);
                }
            }
            return true;
        }
    }
}
