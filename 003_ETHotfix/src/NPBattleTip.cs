/*
 * Configures a battle tip node: a type chosen from CommonTip or BossMainSkill, the text, an
 * optional unit name, a duration and a clear flag.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("0_表现/战斗提示")]
    public class NPBattleTip : NPImpactData
    {
        [CustomLabel("类型")]
        [Popup(new string[] { "CommonTip", "BossMainSkill" }
            , new string[] { "通用", "主技能冷却"})]
        public string Type;
        
        [CustomLabel("提示")]
        public string Tip;

        [CustomLabel("带单位名")]
        public bool WithName;
        
        [CustomLabel("时长")]
        public float Time;
        
        [CustomLabel("是否清除")]
        public bool IsClear;
        
        public override bool IsArray => true;
        
        /// <summary>
        /// It starts DoSub over D_ExecuteArray as an unawaited coroutine, and only on a non-logic
        /// battlefield. It returns true at once in either case, so the tree never waits for the
        /// tip.
        /// </summary>
        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            if(!battleField.IsLogic)
                DoSub(battleField, D_ExecuteArray(battleField,releaseID, targets), ReleaseId).Coroutine();
            await ETTask.CompletedTask;
            return true;
        }
    }
}
