/*
 * Runs at most one pending completion callback per Play. The callback fires either when the next
 * Play starts or after the animation's length on the battle frame timer. m_AnimIndex counts the
 * callbacks that have run, so a timer from an earlier Play cannot fire a later callback. A death
 * Play hands control to DieAction with a continuation that runs the callback and then disposes the
 * component.
 */
using Demo;
using ETModel;
using System;

namespace ETHotfix
{
    [HideInHierarchy]
    public class SpineBoneComponent : BattleComponent
    {
        private SubUnit m_Unit;
        private Action m_AnimAction;
        private int m_AnimIndex;
        public string AnimName { get { return string.Empty; } }

        public Action<SubUnit, Action> DieAction;

        protected override void OnAwake()
        {
            m_Unit = GetParent<BasicUnit>().Unit as SubUnit;
            m_AnimIndex = 1;
        }

        protected override void DoDispose()
        {
            // Makes repeated dispose calls do nothing.
            if (IsDisposed)
                return;

            DieAction = null;

            m_AnimAction = null;
            m_AnimIndex = 0;
            m_Unit = null;

            base.DoDispose();
        }

        public void InvokeAnimAction()
        {
            if (m_AnimAction != null)
            {
                Action action = m_AnimAction;
                // The field is cleared before the call, so a callback that calls Play does not run
                // itself again. The increment also cancels any timer still waiting: if A's
                // callback runs early when B starts, the index goes from 1 to 2, and A's timer,
                // which captured 1, then does nothing.
                m_AnimAction = null;
                m_AnimIndex++;
                action();
            }
        }

        public void Play(string motionType, float motionSpeed = 1, Action action = null, bool isLoop = false, bool isDie = false)
        {
            InvokeAnimAction();
            if (isDie == true && DieAction != null)
            {
                // The death path ignores motionType and motionSpeed and does not arm a timer.
                DieAction(m_Unit, () =>
                {
                    if (action != null)
                        action();
                    Dispose();
                });
                return;
            }

            if (action != null)
            {
                m_AnimAction = action;
                int nextAnimIndex = m_AnimIndex;
                float animLength = m_Unit.GetAnimTime(motionType);

                m_Unit.BattleField.FrameTimer.Delay(FixHelper.MicroSec(animLength), () =>
                {
                    if (m_AnimIndex == nextAnimIndex)
                    {
                        InvokeAnimAction();
                    }
                });
            }
        }

        public void PlaySummon(bool isFall, Action endAction)
        {
            if (endAction != null)
            {
                // Waits a fixed 200 on the frame timer regardless of isFall.
                m_Unit.BattleField.FrameTimer.Delay(200, endAction);
            }
        }
    }
}
