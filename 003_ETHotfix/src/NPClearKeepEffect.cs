/*
 * Clears kept effects. On a non-logic battlefield it starts D_ExecuteArray through DoSub without
 * awaiting it, and it always returns true immediately.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("0_表现/清除特效")]
    public class NPClearKeepEffect : NPImpactData
    {
        public override bool IsArray => true;
        
        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            if(!battleField.IsLogic)
                DoSub(battleField, D_ExecuteArray(battleField,releaseID, targets), ReleaseId).Coroutine();
            await ETTask.CompletedTask;
            return true;
        }
    }
}
