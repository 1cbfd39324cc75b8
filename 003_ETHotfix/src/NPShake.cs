/*
 * Carries a shake duration. Only on a non-logic battlefield does DoArray start D_ExecuteArray
 * through DoSub as an unawaited coroutine, and it returns true at once either way.
 */
using System;
using System.Numerics;
using ETModel;
using NPBehave;
using Self.FixMath;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("0_表现/震动")]
    public class NPShake: NPImpactData
    {
        [CustomLabel("时长")]
        public float Time;
        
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
