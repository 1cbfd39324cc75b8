/*
 * Writes the position of a living target into the runtime tree, and IsChangePos returns true. An
 * unavailable node gives false; a missing or dead target gives true with no change.
 */
using NPBehave;
using System;
using ETModel;
using static ETHotfix.AIConfigHelper;

namespace ETHotfix
{
    /// <summary>
    /// 选择技能目标
    /// </summary>
    [Serializable]
    [NodeMenuLabel("98_废弃/设置技能目标")]
    public class NPSetSkillTarget : NPImpactData
    {
        protected override bool IsChangePos => true;
        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (UnAvailable)
            {
                return false;
            }
            if (target == null || target.IsDie)
            {
                return true;
            }
            RuntimeTree.SetPosition(target.Position);
            return true;
        }
    }
}
