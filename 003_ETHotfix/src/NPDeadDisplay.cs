/*
 * Presents a unit's death in the tree. It can mark the target's battle data with DeadDisplay,
 * waits out the death animation once the target is dead, and can remove the mark afterwards. The
 * wait runs on the battlefield's frame timer. The node returns false if it became unavailable
 * during the wait.
 */
using System;
using ETModel;
using NPBehave;
using Self.FixMath;
using Self.RuntimeTree;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("0_表现/死亡表现")]
    public class NPDeadDisplay: NPImpactData
    {
        /// <summary>
        /// 动画名
        /// </summary>
        [CustomLabel("自定义动画")]
        public string CustomAnim;
        
        [CustomLabel("动画时长")]
        public float AnimTime;
        
        /// <summary>
        /// 动画是否循环播放
        /// </summary>
        [CustomLabel("是否循环")]
        public bool IsLoop = false;
        
        [CustomLabel("不等待结束")]
        public bool NoWait = false;

        [CustomLabel("不播放动画")]
        public bool NoPlay = false;

        [CustomLabel("是否缓存")]
        public bool IsCache = false;
        
        [CustomLabel("是否释放")]
        public bool IsRelease = false;
        
        /// <summary>
        /// 释放延迟（s）
        /// </summary>
        [CustomLabel("释放延迟")]
        public float ReleaseTime = 0;
        
        /// <summary>
        /// 是否释放者
        /// </summary>
        [CustomLabel("是否释放者")]
        public bool IsSelf = false;

        protected override void OnInit()
        {
            IsSelfTarget = IsSelf;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if(target == null || target.UnitData == null)
                return true;
            var runTimeTree = OwnerRuntimeTree as ETRuntimeTree;

            // The mark is written before the death check, so a target that is still alive is
            // marked too.
            if (IsCache)
                target.UnitData.BattleData.SetBoolean("DeadDisplay", true);

            if(!target.IsDie)
                return true;

            if (!NoWait)
            {
                var time = AnimTime;
                // A non-positive AnimTime is added to the CustomAnim clip length. AnimTime 0 with
                // a 1.2 s clip waits 1.2 s, and AnimTime -0.5 waits 0.7 s. Nothing is waited if
                // the sum is not positive.
                if (time <= 0)
                    time += target.GetAnimTime(CustomAnim);
                if (time > 0)
                {
                    await runTimeTree.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(time));
                    if (UnAvailable)
                        return false;
                }
            }

            if (IsRelease)
            {
                target.UnitData.BattleData.RemoveOther("DeadDisplay");
            }

            return true;
        }
    }
}
