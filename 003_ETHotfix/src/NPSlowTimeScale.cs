/*
 * Switches the battlefield's slow time scale on or off according to IsSlow, then holds the tree
 * for Time seconds on the frame timer before returning true. It runs on logic battlefields as
 * well, since no IsLogic check is made.
 */
using System;
using ETModel;
using NPBehave;
using Self.FixMath;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("0_表现/战斗速度变慢")]
    public class NPSlowTimeScale : NPImpactData
    {
        [CustomLabel("变慢时长")]
        public float Time = 0.3f;
        [CustomLabel("是否变慢")]
        public bool IsSlow = false;
        public override bool IsArray => true;
        
        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            battleField.SlowTimeScale(IsSlow);
            
            await battleField.FrameTimer.WaitAsync(FixHelper.MicroSec(Time));
            
            await ETTask.CompletedTask;
            return true;
        }
    }
}
