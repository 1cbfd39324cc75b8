/*
 * Undoes NPStealAttr by clearing the attribute group stored under the same key. The key is AttrKey
 * when it is positive and is otherwise built from 100 and the skill's MainID, the same rule the
 * steal node uses. DoArray clears the caster's gain and AttrUp flag, then defers to the base
 * DoArray. Execute clears each target's loss and AttrDown flag.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    /// <summary>
    /// 移除窃取属性
    /// </summary>
    [Serializable, NodeMenuLabel("4_效果/移除窃取属性")]
    public class NPRemoveStealAttr : NPImpactData
    {
        /// <summary>
        /// 属性记录ID
        /// </summary>
        [CustomLabel("属性记录ID")]
        public long AttrKey;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            ETRuntimeTree curTree = RuntimeTree;
            long key = AttrKey > 0 ? AttrKey : AttrType.BuildKey(100, RuntimeTree.SkillConfig.MainID);
            // The caster's gain is cleared once per DoArray call, not once per target.
            curTree.SubUnit.BattleData?.Groups.Clear(key);
            curTree.SubUnit.UnitData?.SetEffectType(EffectType.AttrUp, false);
            return await base.DoArray(battleField, releaseID, targets);
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            // Targets without UnitData are skipped and count as success.
            if (target == null || target.UnitData == null)
            {
                return true;
            }
            
            long key = AttrKey > 0 ? AttrKey : AttrType.BuildKey(100, RuntimeTree.SkillConfig.MainID);
            target.BattleData?.Groups.Clear(key);
            target.UnitData.SetEffectType(EffectType.AttrDown, false);
            return true;
        }
    }
}
