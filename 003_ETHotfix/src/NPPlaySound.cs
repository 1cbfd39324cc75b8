/*
 * Carries a sound id and a delay. On a non-logic battlefield DoArray starts D_ExecuteArray through
 * DoSub without awaiting it, then returns true immediately either way.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("0_表现/播放音效")]
    public class NPPlaySound: NPImpactData
    {
        [CustomLabel("音效ID")]
        public int AudioID;
        
        [CustomLabel("延迟")]
        public float Delay;
        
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
