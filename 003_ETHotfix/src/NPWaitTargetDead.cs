/*
 * Behavior-tree flow node that holds the tree until the target unit dies, polling once per
 * frame-timer tick. It fails with false if the node becomes unavailable meanwhile, and a missing
 * or already dead target succeeds at once.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("5_流程/等待目标死亡")]
    public class NPWaitTargetDead: NPImpactData
    {
        [CustomLabel("是否释放者")]
        public bool IsSelf;
        [CustomLabel("超时时间")]
        public float TimeOut;

        protected override void OnInit()
        {
            IsSelfTarget = IsSelf;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null || target.IsDie)
                return true;

            Fix64 passTime = Fix64.zero;

            while (true)
            {
                if (this.UnAvailable)
                    return false;

                if (target.IsDie)
                    break;


                await battleField.FrameTimer.WaitAsync(1);

                // A TimeOut of zero or less waits without limit. Otherwise each tick counts as
                // 0.2, so for example TimeOut 1 needs five ticks.
                if (this.TimeOut > 0)
                {
                    passTime += 0.2f;
                    if (passTime >= this.TimeOut)
                        break;
                }
            }

            return true;
        }
    }
}
