/*
 * Carries a delay for the unit-model node. Only on a non-logic battlefield does DoArray start
 * D_ExecuteArray through DoSub without awaiting it, and it always returns true immediately.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("0_表现/隐藏对象模型")]
    public class NPShowUnitModel: NPImpactData
    {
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
