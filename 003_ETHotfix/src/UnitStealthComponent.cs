/*
 * Stealth state for one battle unit. EnterStealth hides the health bar, switches the unit to
 * custom AI and waits 250 frame-timer units for the linger animation on a cancellable token. If
 * that wait is not cancelled, it restores running, invokes the caller's action, hands AI back and
 * adds one select count, which the component tallies. ExitStealth cancels any pending wait and
 * gives back the tallied counts, or hands AI back if the unit is still in the animation. It then
 * runs the exit callbacks and shows the bar again.
 */
using System;
using ETModel;
using Model;

namespace ETHotfix
{
    /// <summary>
    /// 隐身组件
    /// </summary>
    [HideInHierarchy]
    public class UnitStealthComponent : BattleComponent
    {
        /// <summary>
        /// 是否在隐身状态
        /// </summary>
        private bool m_InStealth;

        /// <summary>
        /// 逗留动画中
        /// </summary>
        private bool m_InAnim;

        /// <summary>
        /// 防止单位消亡时状态标识未清理
        /// </summary>
        private SubUnit m_Unit;

        private BattleCancellationTokenSource m_Cancel;

        /// <summary>
        /// 隐身期间的 退出隐身回调
        /// </summary>
        private Action m_ExitAction;
        
        /// <summary>
        /// 可选减少
        /// </summary>
        private int m_CanSelectValue;

        /// <summary>
        /// 是否在隐身状态
        /// </summary>
        public bool InStealth
        {
            get
            {
                return this.m_InStealth;
            }
            private set
            {
                this.m_InStealth = value;
            }
        }

        /// <summary>
        /// 逗留处于动画期间
        /// </summary>
        public bool InAnim
        {
            get
            {
                return this.m_InAnim;
            }
            private set
            {
                this.m_InAnim = value;
            }
        }

        protected override void OnAwake()
        {
            // Holds null when the parent's unit is not a SubUnit, and EnterStealth then does
            // nothing.
            this.m_Unit = this.GetParent<BasicUnit>().Unit as SubUnit;
            this.m_CanSelectValue = 0;
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            this.Clear();
            this.m_InStealth = false;
            this.m_ExitAction = null;
            this.m_InAnim = false;
            this.m_CanSelectValue = 0;
        }
        
        /// <summary>
        /// 进入隐身状态
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public async ETTask EnterStealth(Action action)
        {
            // Entering twice is ignored. InStealth only becomes true once m_Unit is non-null,
            // which ExitStealth relies on.
            if (this.InStealth || this.m_Unit == null || this.m_Unit.IsDie)
            {
                return; 
            }
            
            // Any earlier token is cancelled before a new one is made, so only one entry wait is
            // pending at a time.
            this.Clear();
            this.m_Cancel = Create<BattleCancellationTokenSource>(this.BattleField);
            
            this.InStealth = true;
            this.InAnim = true;

            //隐身逗留动画移动
            this.m_Unit.RefreshCustomeAI(true);
            this.m_Unit.BarComponent?.ShowBar(false);
            
            this.DoEnter().Coroutine();
            
            //逗留移动动画
            bool is_ok = await this.m_Unit.BattleField.FrameTimer.WaitAsync(250L, this.m_Cancel.Token);
            // The wait fails when ExitStealth or disposal cancels the token. The rest of entry is
            // then skipped, leaving InAnim and the AI to be handled by whoever cancelled.
            if (!is_ok)
            {
                return;
            }
            
            this.InAnim = false;
            
            //恢复行走动画
            if (!this.m_Unit.IsDie)
            {
                this.m_Unit.SetUnitState(UnitState.Run);
            }
            
            //隐身
            action?.Invoke();
            
            this.m_Unit.RefreshCustomeAI(false);
            
            this.m_Unit.AddCanSelect();
            // The tally lets ExitStealth release every count it added in one call.
            this.m_CanSelectValue++;
        }

        private async ETVoid DoEnter()
        {
        }
        
        /// <summary>
        /// 退出隐身状态
        /// </summary>
        public void ExitStealth(Action action = null)
        {
            if (!this.InStealth)
            {
                return;
            }
            
            this.InStealth = false;
            this.Clear();
            
            //恢复可选
            if (this.m_CanSelectValue > 0)
            {
                // The tallied count is passed negated, so a tally of 1 is released as -1.
                this.m_Unit.ReleaseCanSelect(-this.m_CanSelectValue);
                this.m_CanSelectValue = 0;
            }else if (this.InAnim)
            {
                // An exit during the 250-unit wait never reached AddCanSelect, so only the custom
                // AI is undone.
                this.InAnim = false;
                this.m_Unit.RefreshCustomeAI(false);
            }

            if (this.m_ExitAction != null)
            {
                // The stored exit callback runs at most once and is then cleared, before the
                // caller's own action runs.
                this.m_ExitAction();
                this.m_ExitAction = null;
            }

            if (action != null)
            {
                action();
            }
            
            this.m_Unit.BarComponent?.ShowBar(true);
        }

        private void Clear()
        {
            //取消渐变
            if (this.m_Cancel != null)
            {
                this.m_Cancel.Cancel();
                this.m_Cancel = null;
            }
        }
    }
}
