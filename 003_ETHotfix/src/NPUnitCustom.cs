/*
 * Turns custom AI on or off for a living target according to IsCustom; a missing or dead target is
 * skipped and still returns true.
 */
using NPBehave;
using System;
using ETModel;
using static ETHotfix.AIConfigHelper;

namespace ETHotfix
{
    /// <summary>
    /// 刷新单位自定义状态
    /// </summary>
    [Serializable]
    [NodeMenuLabel("6_数据/单位自定义状态")]
    public class NPUnitCustom : NPImpactData
    {
        [CustomLabel("是否自定义AI")]
        public bool IsCustom = true;

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null || target.IsDie)
            {
                return true;
            }
            target.RefreshCustomeAI(IsCustom);
            return true;
        }
    }
}
