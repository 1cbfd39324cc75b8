/*
 * Plays an animation on the target's Spine bone and, unless NoWait is set, holds the tree on the
 * battlefield frame timer until the animation time has passed. CustomAnim overrides the AnimName
 * picked from the popup. With IsAuto, a callback handed to Play returns the unit to Idle.
 */
using System;
using ETModel;
using NPBehave;
using Action = System.Action;
using Self.RuntimeTree;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("0_表现/播放动画")]
    public class NPPlayAnim: NPImpactData
    {
        /// <summary>
        /// 动画名
        /// </summary>
        [CustomLabel("动画名称")]
        [Popup(new string[] { "Idle", "Move", "Attack", "Skill", "Die"
            , "Idle2", "Move2", "Attack2", "Attack3","Skill1","Skill2","Skill3"
            ,"SkillAtk1","SkillAtk2","Appear","Jump"}, 
            new string[] {"待机", "移动", "攻击", "技能", "死亡"
            ,"待机2", "移动2", "攻击2", "攻击3","技能1","技能2","技能3"
            ,"技能攻击1","技能攻击2","出现","跳跃"})]
        public string AnimName = "Idle";
        
        [CustomLabel("自定义动画")]
        public string CustomAnim;

        [CustomLabel("动画时长")]
        public float AnimTime = 0;
        
        /// <summary>
        /// 动画是否循环播放
        /// </summary>
        [CustomLabel("是否循环")]
        public bool IsLoop = false;
        
        /// <summary>
        /// 播放结束后是否回到待机
        /// </summary>
        [CustomLabel("是否回到待机")]
        public bool IsAuto = false;

        [CustomLabel("不等待结束")]
        public bool NoWait = false;

        [CustomLabel("不播放动画")]
        public bool NoPlay = false;
        
        [CustomLabel("是否释放者")]
        public bool IsSelf = false;

        protected override void OnInit()
        {
            IsSelfTarget = IsSelf;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if(target == null)
                return true;
            
            // Null or dead targets succeed without playing or waiting.
            if (target.IsDie)
                return true;

            var runTimeTree = OwnerRuntimeTree as ETRuntimeTree;
            var anim = CustomAnim;
            if(string.IsNullOrEmpty(anim))
                anim = AnimName;
            var animTime = AnimTime;
            // The wait time is worked out even when NoPlay is set, so the node can wait without
            // playing. A non-positive AnimTime is added to the clip length; for example, AnimTime
            // 0 on a 0.8 s clip gives 0.8 s.
            if(!NoWait && animTime <= 0)
                animTime += target.GetAnimTime(anim);

            if (!NoPlay)
            {
                Action callback = null;
                if (IsAuto)
                {
                    callback = () =>
                    {
                        // The death check runs when the callback fires, not when it is created, so
                        // a unit that died in the meantime is not set to Idle.
                        if (!target.IsDie) target.SetUnitState(UnitState.Idle);
                    };
                }
                // Without a SpineBone nothing is played, but the wait below still happens.
                target.SpineBone?.Play(anim, 1f, callback, IsLoop);
            }

            if (!NoWait && animTime > 0)
                await runTimeTree.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(animTime));
            
            return true;
        }
    }
}
