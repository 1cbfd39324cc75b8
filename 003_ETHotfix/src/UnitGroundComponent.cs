/*
 * Puts the parent's SubUnit underground and brings it back up. Both enter methods hide the bar,
 * switch the custom AI on, swap the move motion to Move2 and play the Down animation. While it
 * plays, they slide the unit forward each frame until the animation callback clears InAnim, then
 * call AddCanSelect and count it in m_CanSelectValue. EnterGroundEx then wanders the unit between
 * its limits and calls ExitGround itself. ExitGround undoes this state, and Clear cancels the
 * shared token source so any running loop stops at its next frame wait.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public class UnitGroundComponent : BattleComponent
    {
        private bool m_InGround;
        public bool InGround
        {
            get { return m_InGround; }
            private set { m_InGround = value; }
        }
        private bool m_InAnim = false;
        public bool InAnim
        {
            get { return m_InAnim; }
            private set { m_InAnim = value; }
        }
        private SubUnit m_Unit;
        /// <summary>
        /// Replaced on each enter and cancelled by Clear; the loops treat a false result from
        /// WaitAsync on its token as the signal to stop.
        /// </summary>
        private BattleCancellationTokenSource m_Cancel;
        /// <summary>
        /// Set only by EnterGroundEx, and run once by ExitGround.
        /// </summary>
        private Action m_ExitAction;
        /// <summary>
        /// Counts AddCanSelect calls; ExitGround passes the negated count to ReleaseCanSelect so
        /// all of them are undone in one call.
        /// </summary>
        private int m_CanSelectValue = 0;

        protected override void OnAwake()
        {
            // The cast gives null when the unit is not a SubUnit, and the enter methods then do
            // nothing.
            m_Unit = GetParent<BasicUnit>().Unit as SubUnit;
            m_CanSelectValue = 0;
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            // Cancelling first ends any enter loop still waiting on a frame.
            Clear();
            m_InGround = false;
            m_ExitAction = null;
            m_InAnim = false;
            m_CanSelectValue = 0;
        }

        private void Clear()
        {
            if (m_Cancel != null)
            {
                m_Cancel.Cancel();
                m_Cancel = null;
            }
        }

        public async ETTask EnterGround(Action action = null)
        {
            // Entering again while underground is ignored, so the slide cannot restart and the
            // selectable count cannot be added twice.
            if (InGround || m_Unit == null || m_Unit.IsDie)
            {
                return;
            }
            Clear();
            m_Cancel = BattleComponent.Create<BattleCancellationTokenSource>(BattleField, null);
            InGround = true;
            InAnim = true;
            m_Unit.BarComponent?.ShowBar(false);
            m_Unit.RefreshCustomeAI(true, 1);
            m_Unit.UnitData.BattleData.SetOther("Motion_Move", "Move2");
            // The callback clears InAnim, which ends the slide loop below; a live unit switches to
            // Run before the caller's action runs.
            m_Unit.SpineBone.Play("Down", 1.0f, () =>
            {
                InAnim = false;
                if (!m_Unit.IsDie)
                {
                    m_Unit.SetUnitState(UnitState.Run, null, true, 1f);
                }
                action?.Invoke();
            }, false, false);

            Fix3 targetPos = m_Unit.Position;
            // The slide cap is an offset of 0.3 times Forward from the start position.
            var maxX = targetPos.x + 0.3f * m_Unit.Forward;
            // Example: from x 2 with Forward 1, maxX is 2.3, and the first frame already lands on
            // it, so later frames stay clamped.
            while (InAnim)
            {
                targetPos.x += 0.3f * m_Unit.Forward;
                if (m_Unit.Forward > 0)
                {
                    if (targetPos.x >= maxX)
                    {
                        targetPos.x = maxX;
                    }
                }
                else
                {
                    if (targetPos.x <= maxX)
                    {
                        targetPos.x = maxX;
                    }
                }
                m_Unit.RefreshBefore(targetPos, null);
                // After cancellation the loop breaks and the checks below still run.
                if (!await m_Unit.BattleField.FrameTimer.WaitAsync(0L, m_Cancel.Token))
                {
                    break;
                }
            }
            if (m_Unit.IsDie)
            {
                return;
            }
            m_Unit.RefreshCustomeAI(false, 1);
            // ExitGround may have run during the animation; no count is added then, because that
            // exit has already released the counts.
            if (!InGround)
            {
                return;
            }
            m_Unit.AddCanSelect();
            m_CanSelectValue++;
        }

        public async ETTask EnterGroundEx(Action action, Action exitAction, Fix64 time)
        {
            if (InGround || m_Unit == null || m_Unit.IsDie)
            {
                return;
            }
            m_ExitAction = exitAction;
            Clear();
            m_Cancel = BattleComponent.Create<BattleCancellationTokenSource>(BattleField, null);
            InGround = true;
            InAnim = true;
            m_Unit.BarComponent?.ShowBar(false);
            m_Unit.RefreshCustomeAI(true, 1);
            // When the token is cancelled, for example by Clear, the unit is put back to Idle with
            // the custom AI off.
            m_Cancel.Token.Register(() =>
            {
                m_Unit.SetUnitState(UnitState.Idle, null, true, 1f);
                m_Unit.RefreshCustomeAI(false, 1);
            });
            m_Unit.UnitData.BattleData.SetOther("Motion_Move", "Move2");
            m_Unit.SpineBone.Play("Down", 1.0f, () =>
            {
                InAnim = false;
                if (!m_Unit.IsDie)
                {
                    m_Unit.SetUnitState(UnitState.Run, null, true, 1f);
                }
                action?.Invoke();
            }, false, false);

            Fix3 targetPos = m_Unit.Position;
            // Here the cap is one Forward away and the step is 0.6: from x 2 with Forward 1 the
            // frames give 2.6, then 3.2 clamped to 3.
            var maxX = targetPos.x + 1f * m_Unit.Forward;
            while (InAnim)
            {
                targetPos.x += 0.6f * m_Unit.Forward;
                if (m_Unit.Forward > 0)
                {
                    if (targetPos.x >= maxX)
                    {
                        targetPos.x = maxX;
                    }
                }
                else
                {
                    if (targetPos.x <= maxX)
                    {
                        targetPos.x = maxX;
                    }
                }
                m_Unit.RefreshBefore(targetPos, null);
                if (!await m_Unit.BattleField.FrameTimer.WaitAsync(0L, m_Cancel.Token))
                {
                    // Unlike EnterGround, cancellation returns at once and skips the selectable
                    // count.
                    return;
                }
            }
            if (m_Unit.IsDie)
            {
                return;
            }
            m_Unit.AddCanSelect();
            m_CanSelectValue++;
            Fix64 lastTime = Fix64.zero;
            var movC = m_Unit.MoveComponent;
            Fix64 speed = movC != null ? movC.MoveSpeed : m_Unit.UnitData.Speed;
            var realSpeed = speed;
            // The left and right limits are carried in x and y.
            var posX = Fix3.New(m_Unit.LeftLimit, m_Unit.RightLimit, Fix64.zero);
            var target = m_Unit.Random.Next(posX.x, posX.y, 10000);
            int dir = target > m_Unit.Position.x ? 1 : -1;
            // A first target more than 3 away is replaced by one 1.5 to 3 away in the same
            // direction.
            if (Fix64.Abs(target - m_Unit.Position.x) > 3)
            {
                target = m_Unit.Position.x + m_Unit.Random.Next(1.5f, 3f, 10000) * dir;
            }
            m_Unit.SetFlipX(dir < 0);
            bool isChangeTarget = false;
            // A time of zero or less wanders until death or exit; otherwise each frame counts as
            // 0.2 of time.
            while (!m_Unit.IsDie && InGround && (time <= 0 || lastTime < time))
            {
                lastTime += 0.2f;
                // Each frame moves 0.2 times speed, so speed 5 moves 1 unit.
                var p = m_Unit.Position + Fix3.right * (0.2f * realSpeed * dir);
                if (dir > 0)
                {
                    if (p.x >= target)
                    {
                        isChangeTarget = true;
                    }
                }
                else
                {
                    if (p.x <= target)
                    {
                        isChangeTarget = true;
                    }
                }
                // On reaching the target the unit snaps to it, turns, and picks a new target 1.5
                // to 4 further on, clamped into the limits.
                if (isChangeTarget)
                {
                    p.x = target;
                    dir = -dir;
                    target += m_Unit.Random.Next(1.5f, 4f, 10000) * dir;
                    target = Fix64.Clamp(target, posX.x, posX.y);
                    m_Unit.SetFlipX(dir < 0);
                    isChangeTarget = false;
                }
                m_Unit.RefreshBefore(p, null);
                if (!await m_Unit.BattleField.FrameTimer.WaitAsync(0L, m_Cancel.Token))
                {
                    return;
                }
            }
            // When the time runs out, the unit goes Idle with the AI off and leaves the ground.
            if (!m_Unit.IsDie)
            {
                m_Unit.SetUnitState(UnitState.Idle, null, true, 1f);
                m_Unit.RefreshCustomeAI(false, 1);
                ExitGround();
            }
        }

        public void ExitGround(Action action = null)
        {
            if (!InGround)
            {
                return;
            }
            // For a dead or disposed unit nothing is reset, and InGround stays true.
            if (m_Unit == null || m_Unit.IsDisposed || m_Unit.IsDie)
            {
                return;
            }
            InGround = false;
            // Undoes the Move2 swap made on entry.
            m_Unit.UnitData.BattleData.SetOther("Motion_Move", string.Empty);
            Clear();
            if (m_CanSelectValue > 0)
            {
                m_Unit.ReleaseCanSelect(-m_CanSelectValue);
                m_CanSelectValue = 0;
            }
            // The stored exit action runs before the caller's action and fires only once.
            if (m_ExitAction != null)
            {
                m_ExitAction();
                m_ExitAction = null;
            }
            if (action != null)
            { 
                action();
            }
            m_Unit.BarComponent?.ShowBar(true);
        }
    }
}
