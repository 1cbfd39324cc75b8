/*
 * Moves one battle unit on each battle frame. OnBattleUpdate walks the unit toward the unit named
 * by TargetId, or back into the field when it stands outside it. The step is sized as 0.2 time
 * units of MoveSpeed, which is the base speed scaled by a buff-driven percent. Hit back, escape,
 * hit fly and adsorb move the unit through their own cancellable tweens. Each of these sets a flag
 * while it runs, and that flag suspends normal walking in OnBattleUpdate. SetMoveTarget starts a
 * walk, and StopMove or MoveDone end it by clearing IsMoving.
 */
using ETModel;

namespace ETHotfix
{
    [HideInHierarchy]
    public class UnitMoveComponent:BattleComponent
    {
        /// <summary>
        /// Id that GoTarget resolves again on every frame through BattleField.GetUnit. Only
        /// SetMoveTarget assigns it.
        /// </summary>
        public long TargetId;
        /// <summary>
        /// Master gate for walking. SetMoveTarget sets it, and StopMove, MoveDone and OnDisposed
        /// clear it; OnBattleUpdate does nothing while it is false.
        /// </summary>
        public bool IsMoving;
        public bool IsHitBack { get; private set; }

        private Fix64 m_StartTime;
        /// <summary>
        /// Base speed, first taken from UnitData and then replaced by SetMoveTarget. Escape
        /// movement and the Can* checks read it without the buff percent, and a zero value blocks
        /// every forced move.
        /// </summary>
        private Fix64 m_Speed;
        /// <summary>
        /// Multiplier applied to m_Speed in MoveSpeed. RefreshSpeed rebuilds it from the two
        /// accumulators below, and SetSpeedPercent overwrites it directly.
        /// </summary>
        private Fix64 m_SpeedPercent;
        /// <summary>
        /// Running sums of buff speed changes, negative ones here and positive ones in
        /// m_UpSpeedPercent. See RefreshBuffSpeed.
        /// </summary>
        private Fix64 m_SlowSpeedPercent;
        private Fix64 m_UpSpeedPercent;

        private SubUnit m_Unit;

        private UnitBuffComponent unitBuffComponent;

        /// <summary>
        /// Token for the hit-back tween that is running, or null. StopHitBack cancels it before a
        /// new one is created.
        /// </summary>
        private BattleCancellationTokenSource m_Cancel;
        /// <summary>
        /// Distance of the latest accepted hit back. While IsHitBack is true, CanHitBack rejects
        /// any new push that is not longer than this.
        /// </summary>
        private Fix64 m_LastHitDist;

        private BattleCancellationTokenSource m_EscapeCancel;
        private bool m_IsEscape;
        /// <summary>
        /// Duration of the latest accepted escape. While m_IsEscape is true, a new escape must be
        /// longer than this to replace it.
        /// </summary>
        private Fix64 m_LastEscape;

        private BattleCancellationTokenSource m_HitFlyCancel;
        /// <summary>
        /// Distance of the latest accepted hit fly, used the same way as m_LastHitDist.
        /// </summary>
        private Fix64 m_LastHitFly;
        public bool IsHitFly { get; private set; }
        /// <summary>
        /// Ground position of the unit during a hit fly, without the arc height. StopHitFly resets
        /// it to GlobalConstant.DefaultFix3.
        /// </summary>
        public Fix3 FlyPos { get; private set; }

        private BattleCancellationTokenSource m_AdsorbCancel;
        private bool m_IsAdsorb;
        /// <summary>
        /// Duration of the latest accepted adsorb. A new pull must exceed it while m_IsAdsorb is
        /// true.
        /// </summary>
        private Fix64 m_LastAdsorb;

        /// <summary>
        /// Start delay in time units. Each battle frame subtracts 0.2 and skips movement while the
        /// value is still positive.
        /// </summary>
        public Fix64 StartTime;

        protected override void OnAwake()
        {
            // The parent must carry a SubUnit. The back-reference stored on it is cleared again in
            // OnDisposed.
            m_Unit = GetParent<BasicUnit>().Unit as SubUnit;
            m_Unit.MoveComponent = this;

            m_StartTime=m_Unit.Position.x>10? BattleField.FrameTimer.FixedTime:Fix64.zero;
            StartTime = (Fix64)0.2f;

            m_Speed = m_Unit.UnitData.Speed;

            m_SlowSpeedPercent = Fix64.zero;
            m_UpSpeedPercent = Fix64.zero;
            m_LastHitDist = Fix64.zero;

            m_SpeedPercent = Fix64.one;

            unitBuffComponent = m_Unit.BuffComponent;

            // Units in a View battle never subscribe to the frame update, so for them only the
            // forced-move tweens and direct calls move the unit. OnDisposed unsubscribes under the
            // same condition.
            if (m_Unit.BattleType != Model.BattleType.View)
            {
                m_Unit.BattleField.FrameTimer.BattleFrameUpdate += OnBattleUpdate;
            }
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();

            // The four tweens are cancelled before m_Unit is set to null at the end, because their
            // update callbacks dereference m_Unit.
            StopHitBack();

            StopEscape();

            StopHitFly();

            StopAdsorb();

            if (m_Unit.BattleType != Model.BattleType.View)
            {
                m_Unit.BattleField.FrameTimer.BattleFrameUpdate -= OnBattleUpdate;
            }

            IsMoving = false;
            IsHitBack = false;

            m_LastEscape = Fix64.zero;
            m_IsEscape = false;

            m_LastHitFly = Fix64.zero;
            IsHitFly = false;

            m_Unit.MoveComponent = null;
            m_Unit = null;
        }

        private void OnBattleUpdate()
        {
            // With the initial 0.2, the first frame only brings StartTime down to 0 and returns,
            // so walking begins on the second frame.
            if (StartTime > 0)
            {
                StartTime -= 0.2f;
                return;
            }


            // The guards run in order: not moving, custom AI in control, unit disposed, a forced
            // move in progress, or movement disabled. Any of them skips the frame without changing
            // the unit state.
            if (!IsMoving)
            {
                return;
            }

            if (m_Unit.InCustomAI)
            {
                return;
            }

            if (m_Unit.IsDisposed)
            {
                return;
            }

            if (IsHitBack || m_IsEscape || IsHitFly)
            {
                return;
            }

            if (m_Unit.IsUnAbleMove)
            {
                return;
            }

            //速度组件
            var speed = MoveSpeed;

            // A zero or negative speed, for example from slow buffs, makes a running unit go Idle.
            // IsMoving stays true, so walking resumes once the speed becomes positive again.
            if (speed <= 0)
            {
                if (m_Unit.UnitState == UnitState.Run)
                {
                    m_Unit.SetUnitState(UnitState.Idle);
                }

                return;
            }

            Fix3 pos;

            // A unit outside the field first walks back in, and only units inside it home in on
            // their target.
            if (m_Unit.BattleField.OutBattleField(m_Unit.Position, m_Unit.FullBodyWidth))
            {
                pos = GoBattleField(speed);
            }
            else
            {
                pos = GoTarget(speed);
            }


            // GlobalConstant.DefaultFix3 is the sentinel that GoTarget returns for "no step this
            // frame". The sentinel covers arrival, a lost target, a teleport and a blocked
            // teleport.
            if (pos == GlobalConstant.DefaultFix3)
            {
                return;
            }

            m_Unit.SetUnitState(UnitState.Run);
            // MoveDone is passed as the callback. It only clears IsMoving, so after it runs
            // another SetMoveTarget is needed before walking continues.
            m_Unit.RefreshBefore(pos, MoveDone);
        }

        /// <summary>
        /// Steps horizontally toward the field. The direction is +1 unless x is already at least
        /// LeftFieldLimit plus the body width, in which case it is -1.
        /// </summary>
        private Fix3 GoBattleField(Fix64 speed)
        {
            int dir = 1;
            var posX = m_Unit.Position.x;
            if (posX >= m_Unit.BattleField.BattleInfo.LeftFieldLimit + m_Unit.FullBodyWidth)
            {
                dir = -1;
            }

            // Per-frame step. For example, speed 5 gives 0.2 × 5 = 1 unit per frame.
            posX += 0.2f * speed * dir;

            var pos = m_Unit.Position;
            pos.x = posX;

            m_Unit.SetFlipX(dir < 0);

            return pos;
        }

        /// <summary>
        /// Builds the position for this frame's step toward the target. It first computes the
        /// reach, which is the attack range widened by the body width, and stops when the target is
        /// within it. Otherwise it clamps a goal x between map limits, then moves a fraction of the
        /// remaining distance that matches one 0.2 time step at the given speed.
        /// </summary>
        private Fix3 GoTarget(Fix64 speed)
        {
            SubUnit targetUnit = BattleField.GetUnit(TargetId, true);
            // A missing or dead target ends the walk, and the sentinel tells OnBattleUpdate to
            // make no step.
            if (targetUnit == null || targetUnit.IsDie)
            {
                StopMove();
                return GlobalConstant.DefaultFix3;
            }

            //如果目标优先取城堡
            if (targetUnit.UnitData.IsCastleTarget)
            {
                // Units flagged IsCastleTarget are replaced by their Castle, which must also exist
                // and be alive.
                targetUnit = targetUnit.Castle;
                if (targetUnit == null || targetUnit.IsDie)
                {
                    StopMove();
                    return GlobalConstant.DefaultFix3;
                }
            }

            //计算能否到达 目标的x轴位置 并重新设置 x轴目标点

            var isCastleTarget = targetUnit.IsCastle;
            var isClose = m_Unit.UnitData.IsClose;

            var targetPos = targetUnit.Position;

            var tarX = targetPos.x;
            // attackDist is the range minus the DECIMAL_DOT_3 margin and minus the unit's own body
            // width, and it is used only for the castle-and-melee limits. originAttackDist keeps
            // just the margin and grows with the target's width below.
            var attackDist = m_Unit.UnitData.AtkArea - Fix64.DECIMAL_DOT_3;
            var originAttackDist = attackDist;
            attackDist -= m_Unit.FullBodyWidth;

            // A negative attackDist is logged with the battle analysis log, but the method carries
            // on with the negative value.
            if (attackDist < 0)
            {
                Log.Error($"[{m_Unit.UnitId}] 设置了小于身体宽度[{m_Unit.FullBodyWidth}] 的攻击范围: {m_Unit.UnitData.AtkArea} ~~ {attackDist}  {IsDisposed}");
                if (BattleField?.BattleInfo!=null)
                {
                    Log.Error($"{BattleField.FrameTimer?.FrameCount??0}帧： {BattleField.BattleInfo.ExportAnalyzeLog()}");
                }
            }

            //攻击目标身体宽度 减去当前身体宽度 即为 实际攻击距离
            var toLeft = tarX < m_Unit.Position.x;

            // GetMapLimit is called with the travel flag and with its negation. The results act as
            // the floor and ceiling of the goal x, and their roles swap when the unit moves right.
            var nearRightLimit = m_Unit.GetMapLimit(!toLeft, true, isClose && m_Unit.UnitData.Site == 1);
            var nearLeftLimit = m_Unit.GetMapLimit(toLeft, true, isClose && m_Unit.UnitData.Site == 1);

            // A melee unit attacking a castle shifts its goal by its own display width and widens
            // its reach by the absolute value of that width.
            if (isCastleTarget && isClose)
            {
                var ctw = m_Unit.UnitData.DisplayCfg.CurWidth;

                tarX += ctw;

                if (ctw != 0)
                {
                    originAttackDist += Fix64.Abs(ctw);
                }
            }
            else
            {
                // For other targets the goal moves toward this unit by the target width, reduced
                // by DefaultBody for non-castles, and the reach grows by the same amount. For
                // example, an adjusted width of 1 with the target on the right turns tarX 10 into
                // 9 and adds 1 to originAttackDist.
                var tabw = targetUnit.FullBodyWidth;
                if (tabw > 0)
                {
                    if (!isCastleTarget)
                    {
                        tabw -= GlobalConstant.DefaultBody;
                    }

                    tarX += tabw* (targetPos.x >= m_Unit.Position.x ? -1 : 1);

                    if (tabw > 0)
                    {
                        originAttackDist += tabw;
                    }
                }
            }

            // Ranged units, melee units already within CloseYOffset on y, and targets with the
            // AllSite option all keep their own y, so they walk along a straight horizontal line.
            var tarY = targetPos.y;

            //自己是近战，目标与自己的y轴差距小于近战y轴偏差值或者这两种技能类型可以无视y轴偏差
            if (!isClose || 
                Fix64.Abs(tarY - m_Unit.Position.y) <= GlobalConstant.CloseYOffset || 
                targetUnit.RefData.Other.QueryBoolean("AllSite", false))
            {
                //y轴偏差等于自己的y轴位置 就是不偏移 直线几点
                tarY = m_Unit.Position.y;
            }

            //小兵攻击高速大目标时  由于目标原点是在中心，最终判断距离是skin中心点去判断的 所以 需要给个偏移量 不知道为啥后面就会位置错乱

            if (!targetUnit.IsCharger &&
                m_Unit.IsCharger)
            {
                // A charger chasing a non-charger aims slightly lower on y.
                tarY -= 0.12f;
            }

            
            //和目标的x轴位置小于或等于 最大的攻击距离 就停止移动
            if (Fix64.Abs(m_Unit.Position.x - targetPos.x) <= originAttackDist)
            {
                // The reach test uses the target's real x, not the adjusted tarX. In range, a
                // ranged unit, or a melee unit lined up on y, flags WaitAttack and stops.
                if (!isClose || Fix64.Abs(tarY - m_Unit.Position.y) <= GlobalConstant.CloseYOffset)
                {
                    m_Unit.AtkComponent.WaitAttack = true;
                    StopMove();
                    return GlobalConstant.DefaultFix3;
                }
            }

            // The goal x is kept at least reach away from the target and inside the map limits.
            // The castle-and-melee case uses the limit offset by attackDist instead.
            Fix64 limitX;
            if (toLeft)
            {
                if (isCastleTarget && isClose)
                {
                    limitX = nearLeftLimit + attackDist;
                }
                else
                {
                    // Moving left, for example with the target at x 3 and reach 2, the goal cannot
                    // go below 5 or below nearLeftLimit, and it is then capped by nearRightLimit.
                    limitX = Fix64.Max(targetPos.x + originAttackDist, nearLeftLimit);
                }

                //目标点
                tarX = Fix64.Max(tarX, limitX);
                tarX = Fix64.Min(tarX, nearRightLimit);
            }
            else
            {
                if (isCastleTarget && isClose)
                {
                    limitX = nearLeftLimit - attackDist;
                }
                else
                {
                    // Moving right mirrors the left case: the goal is at most target x minus the
                    // reach and is floored by nearRightLimit.
                    limitX = Fix64.Min(targetPos.x - originAttackDist, nearLeftLimit);
                }

                //目标点
                tarX = Fix64.Min(tarX, limitX);
                tarX = Fix64.Max(tarX, nearRightLimit);
            }


            //最终的目标位置
            var targetPosition = Fix3.New(tarX, tarY, m_Unit.Position.z);

            //有些兵种是传送攻击类型  不需要移动  将直接发射技能
            if (m_Unit.UnitData.RaceTeleport)
            {
                // A teleporting race jumps straight to the goal instead of walking when magnitude2
                // of the offset exceeds 1.2. If it cannot attack yet, it waits in place that
                // frame.
                if ((m_Unit.Position - targetPosition).magnitude2 > 1.2f)
                {
                    if (!m_Unit.AtkComponent.CanAttack)
                    {
                        return GlobalConstant.DefaultFix3;
                    }

                    m_Unit.SetFlipX(toLeft);



                    // The position is written and refreshed directly, bypassing RefreshBefore and
                    // the Run state.
                    m_Unit.Position = targetPosition;
                    m_Unit.RefreshPos();
                    m_Unit.AtkComponent.WaitAttack = true;

                    StopMove();
                    return GlobalConstant.DefaultFix3;
                }
            }

            var lastPos = m_Unit.Position;

            var distance = Fix64.Abs(lastPos.x - targetPosition.x);

            // && binds tighter than ||, so Line applies to castle targets, or to goals more than
            // inverse_1_2 away in x for units whose Site is not 2. Line moves only x, while Bias
            // moves along the full vector and measures distance with magnitude2.
            var moveType = isCastleTarget || distance > Fix64.inverse_1_2 && m_Unit.UnitData.Site != 2 ? MoveType.Line : MoveType.Bias;

            if (moveType == MoveType.Bias)
            {
                distance = (lastPos - targetPosition).magnitude2;
            }

            // Goals closer than DECIMAL_DOT_4 count as reached, which keeps the unit from
            // jittering around its goal.
            if (distance <= Fix64.DECIMAL_DOT_4)
            {
                StopMove();
                return GlobalConstant.DefaultFix3;
            }

            // The fraction covered this frame is 0.2 / (distance / speed). For distance 4 and
            // speed 5 this is 0.2 / 0.8 = 0.25, so the unit moves 1 unit. For distance 0.5 the
            // result 2 is clamped to 1 and the unit lands exactly on the goal.
            var realTime = distance / speed;
            var frameProgress = Fix64.Clamp01(0.2f / realTime);

            var resPos = Fix3.zero;
            if (moveType == MoveType.Line)
            {
                resPos.x = frameProgress * (targetPosition.x - m_Unit.Position.x);
            }
            else if (moveType == MoveType.Bias)
            {
                var biasY = targetPosition;
                if (isCastleTarget &&
                    m_Unit.BattleField.BattleKind == BattleKind.Against)
                {
                    biasY += Fix3.up * 0.5f;
                }

                // A Bias step interpolates x and y together toward the goal.
                resPos = frameProgress * (biasY - m_Unit.Position);
            }

            resPos += m_Unit.Position;


            //检查Y轴上下限
            if (m_Unit.UnitData.SkillSite != SkillSite.All)
            {
                // Unless the skill site is All, y is kept inside the band that GetSiteLimit
                // returns for the unit's site.
                var limitY = m_Unit.BattleField.BattleInfo.GetSiteLimit(m_Unit.UnitData.Site, m_Unit.RefData.GetIsMiddle());
                resPos.y = Fix64.Clamp(resPos.y, limitY.x, limitY.y);
            }

            m_Unit.SetFlipX(toLeft);
            return resPos;
        }

        /// <summary>
        /// Ends the walk and drops the unit from Run to Idle. Other states are left untouched.
        /// </summary>
        private void StopMove()
        {
            if (m_Unit.UnitState == UnitState.Run)
            {
                m_Unit.SetUnitState(UnitState.Idle);
            }

            IsMoving = false;
        }

        /// <summary>
        /// Callback for RefreshBefore. It clears only IsMoving and, unlike StopMove, leaves the
        /// unit state alone.
        /// </summary>
        public void MoveDone()
        {
            IsMoving = false;
        }

        /// <summary>
        /// Starts or retargets a walk. It replaces the base speed, while the buff percent stays as
        /// it was.
        /// </summary>
        public void SetMoveTarget(long targetId, Fix64 speedValue)
        {
            TargetId = targetId;

            m_Speed = speedValue;

            IsMoving = true;
        }

        /// <summary>
        /// Positive values add to the up sum and non-positive values to the slow sum. Passing isAdd
        /// false with the same value removes an earlier buff exactly.
        /// </summary>
        public void RefreshBuffSpeed(Fix64 value, bool isAdd)
        {
            if (value > 0)
            {
                m_UpSpeedPercent += value * (isAdd ? 1 : -1);
            }
            else
            {
                m_SlowSpeedPercent += value * (isAdd ? 1 : -1);
            }
            
            RefreshSpeed();
        }

        private void RefreshSpeed()
        {
            // The two sums combine by multiplication. For example, up 0.2 and slow -0.5 give 1.2 ×
            // 0.5 = 0.6.
            m_SpeedPercent = (1 + m_UpSpeedPercent) * (1 + m_SlowSpeedPercent);
        }

        /// <summary>
        /// Overrides the buff-derived percent until the next RefreshBuffSpeed recomputes it.
        /// </summary>
        public void SetSpeedPercent(Fix64 percent)
        {
            m_SpeedPercent = percent;
        }

        /// <summary>
        /// Effective walking speed, equal to m_Speed × m_SpeedPercent. Escape movement does not use
        /// it.
        /// </summary>
        public Fix64 MoveSpeed
        {
            get
            {
                var fix = Fix64.one;
                var speed = m_Speed * m_SpeedPercent * fix;
                return speed;
            }
        }


        /// <summary>
        /// Checks a hit back at the default distance inverse_1_2.
        /// </summary>
        public bool CanHitBack()
        {
            return CanHitBack(Fix64.inverse_1_2);
        }

        /// <summary>
        /// 是否可以击退
        /// </summary>
        public bool CanHitBack(Fix64 dist)
        {
            // A unit with ResistHitBack is never pushed.
            if (m_Unit.UnitData.ResistHitBack)
            {
                return false;
            }

            // From inverse_1_2 upward, a missing buff component or an active control of the chosen
            // buff type blocks the push. Shorter pushes skip the buff check.
            if (dist >= Fix64.inverse_1_2)
            {
                if (unitBuffComponent == null ||
                    unitBuffComponent.GetControl(null, dist <= 0.49f ? BuffType.CantAtk : BuffType.BigSkillHitBack))
                {
                    return false;
                }
            }

            // While a push is running, only a longer one may replace it.
            if (IsHitBack && dist <= m_LastHitDist)
            {
                return false;
            }

            // A unit with zero base speed counts as immovable for pushes.
            if (m_Speed == Fix64.zero)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clamps y to the unit's site band. Units with Site 2 and SkillSite All use the band for
        /// site 1 and get only a floor on y, with no ceiling.
        /// </summary>
        public Fix3 CheckYLimit(Fix3 pos)
        {
            var about = m_Unit.UnitData.Site == 2 && m_Unit.UnitData.SkillSite == SkillSite.All;
            var limit = m_Unit.BattleField.BattleInfo.GetSiteLimit(about ? 1 : m_Unit.UnitData.Site, m_Unit.RefData.GetIsMiddle());
            if (about)
            {
                pos.y = Fix64.Max(pos.y, limit.x);
            }
            else
            {
                pos.y = Fix64.Clamp(pos.y, limit.x, limit.y);
            }

            return pos;
        }

        
        
        /// <summary>
        /// 被击退
        /// </summary>
        public bool PlayHitBack(long fromId=0)
        {
            return PlayHitBack(Fix64.inverse_1_2,0,fromId);
        }

        /// <summary>
        /// Pushes the unit horizontally. The direction is given by the caller or is the opposite of
        /// Forward. A boss's distance is halved before the checks.
        /// </summary>
        public bool PlayHitBack(Fix64 dist, int dircetion = 0, long fromId=0)
        {
            if (m_Unit.IsBoss)
            {
                dist /= 2;
            }

            if (!CanHitBack(dist))
            {
                return false;
            }

            BattleField.MsgManager.Publish(BattleEvent.UnitAllControled, fromId, m_Unit.Id);
            BattleField.MsgManager.Publish(BattleEvent.UnitLimitControled, m_Unit.Id);

            // The flag and the last distance are set before StopHitBack runs. StopHitBack only
            // cancels the old tween, so IsHitBack stays true for the new one.
            IsHitBack = true;
            m_LastHitDist = dist;

            StopHitBack();
            m_Cancel = BattleComponent.Create<BattleCancellationTokenSource>(BattleField);

            // With direction 0 the unit is pushed opposite its Forward, that is, backwards.
            var dir = dircetion != 0 ? dircetion : -m_Unit.Forward;
            var oldPos = m_Unit.Position;
            Fix3 moveDirect = Fix3.right * dir;

            var toPos = oldPos + moveDirect * dist;

            toPos.x = (Fix64)Fix64.Clamp(toPos.x, m_Unit.LeftLimit, m_Unit.RightLimit).flt_value;

            toPos= CheckYLimit(toPos);

            // The distance is remeasured after clamping to the unit's x limits and y band, so the
            // tween covers only the reachable distance. The duration is 0.5 × dist limited to
            // 0.3–0.8: dist 1 gives 0.5, and dist 2 gives 0.8.
            dist = Fix3.Distance2(toPos, oldPos);

            //TweenValueWithDuration
            //局部的Tween id 因为多了路障 单位类型的 不能用全局的


            var dur = Fix64.Clamp((Fix64)0.5f * dist, (Fix64)0.3f, (Fix64)0.8f);
            Fix64 lastTime = Fix64.zero;
            TweenHandle.TweenType(m_Unit.BattleField.TweenComponent.Create(), AnimationType.HitBackSpeed)
                    .From(0f).To(dist.flt_value)
                    .Duration(dur.flt_value).CancelToken(m_Cancel.Token).UpdateAction((percent, value) =>
                {
                    // On the final update the push only clears IsHitBack and returns, which
                    // re-enables walking.
                    if (percent >= 1)
                    {
                        IsHitBack = false;
                        return;
                    }

                    // The tween value grows from 0 to dist, and each update moves by its increase
                    // since the previous update. Adding the increment to the current position
                    // keeps other position changes that happen during the push.
                    var pos = m_Unit.Position + moveDirect * (value - lastTime);
                    lastTime = value;

                    pos.x = (Fix64)Fix64.Clamp(pos.x, m_Unit.LeftLimit, m_Unit.RightLimit).flt_value;
                    pos= CheckYLimit(pos);

                    m_Unit.RefreshBefore(pos, null);

                }).Start();


            return true;
        }


        /// <summary>
        /// 被击退
        /// </summary>
        public bool PlayHitBack(Fix64 dist, Fix3 hitPos, long fromId = 0)
        {
            // Pushes the unit away from hitPos. Zero or negative distances are rejected.
            if (dist <= 0)
            {
                return false;
            }

            // Before any boss halving, distances under inverse_1_2 count as a plain attack nudge
            // and publish no control events.
            var isAtk = dist < Fix64.inverse_1_2;
            if (m_Unit.IsBoss)
            {
                dist /= 2;
            }

            if (!CanHitBack(dist))
            {
                return false;
            }

            if (!isAtk)
            {
                BattleField.MsgManager.Publish(BattleEvent.UnitAllControled, fromId, m_Unit.Id);
                BattleField.MsgManager.Publish(BattleEvent.UnitLimitControled, m_Unit.Id);
            }

            IsHitBack = true;
            m_LastHitDist = dist;

            StopHitBack();
            m_Cancel = BattleComponent.Create<BattleCancellationTokenSource>(BattleField);

           
            var oldPos = m_Unit.Position;
            hitPos.z = oldPos.z;

            // z is copied from the unit so the push stays in the x–y plane.
            Fix3 moveDirect = (oldPos - hitPos).normalized;
            if (moveDirect == Fix3.zero)
            {
                // When hitPos equals the unit position, the unit is pushed along Fix3.left times
                // Forward.
                moveDirect = Fix3.left * m_Unit.Forward;
            }

            var toPos = oldPos + moveDirect * dist;

            toPos.x = Fix64.Clamp(toPos.x, m_Unit.LeftLimit, m_Unit.RightLimit);
            toPos= CheckYLimit(toPos);

            dist = Fix3.Distance2(toPos, oldPos);

            //TweenValueWithDuration
            //局部的Tween id 因为多了路障 单位类型的 不能用全局的


            var dur = Fix64.Clamp((Fix64)0.5f * dist, (Fix64)0.3f, (Fix64)0.8f);
            Fix64 lastTime = Fix64.zero;
            TweenHandle.TweenType(m_Unit.BattleField.TweenComponent.Create(), AnimationType.HitBackSpeed)
                    .From(0f).To(dist.flt_value)
                    .Duration(dur.flt_value).CancelToken(m_Cancel.Token).UpdateAction((percent, value) =>
            {
                if (percent >= 1)
                {
                    IsHitBack = false;
                    return;
                }

                var pos = m_Unit.Position + moveDirect * (value - lastTime);
                lastTime = value;
                pos.x = (Fix64)Fix64.Clamp(pos.x, m_Unit.LeftLimit, m_Unit.RightLimit).flt_value;
                pos= CheckYLimit(pos);

                m_Unit.RefreshBefore(pos, null);

            }).Start();

            return true;
        }

        private void StopHitBack()
        {
            if (m_Cancel != null)
            {
                m_Cancel.Cancel();
                m_Cancel = null;
            }
        }


        //逃跑
        public bool CanEscape(Fix64 time)
        {
            // Escape is blocked by a missing buff component or an active Dread control, by a
            // running escape that is at least as long, or by zero base speed.
            if (unitBuffComponent == null ||
                unitBuffComponent.GetControl(null, BuffType.Dread))
            {
                return false;
            }

            if (m_IsEscape && time <= m_LastEscape)
            {
                return false;
            }

            if (m_Speed == Fix64.zero)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 逃跑
        /// </summary>
        public bool PlayEscape(Fix64 time, int dircetion=0)
        {
            // The escape runs for `time` in a fixed direction at base speed m_Speed. A boss
            // escapes for half as long.
            if (time <= 0)
            {
                return false;
            }

            if (m_Unit.IsBoss)
            {
                time /= 2;
            }

            if (!CanEscape(time))
            {
                return false;
            }

            m_IsEscape = true;
            m_LastEscape = time;

            StopEscape();
            m_EscapeCancel = BattleComponent.Create<BattleCancellationTokenSource>(BattleField);

            var dir = dircetion != 0 ? dircetion : -m_Unit.Forward;
            Fix3 moveDirect = Fix3.right * dir;

            // The unit faces the way it flees.
            m_Unit.SetFlipX(moveDirect.x < 0);

            Fix64 lastTime = Fix64.zero;

            TweenHandle.TweenType(m_Unit.BattleField.TweenComponent.Create(), AnimationType.Line)
                    .From(0f).To(time.flt_value)
                    .Duration(time.flt_value).CancelToken(m_EscapeCancel.Token).UpdateAction((percent, value) =>
            {
                if (percent >= 1)
                {
                    m_IsEscape = false;
                    return;
                }

                // Movement equals the elapsed tween time × m_Speed. For example, time 2 and
                // m_Speed 3 give 6 units before clamping.
                var pos = m_Unit.Position + moveDirect * ((value - lastTime) * m_Speed);
                lastTime = value;
                pos.x = Fix64.Clamp(pos.x, m_Unit.LeftLimit, m_Unit.RightLimit);
                pos= CheckYLimit(pos);

                m_Unit.RefreshBefore(pos, null);

            }).Start();

            return true;
        }


        /// <summary>
        /// Same as the escape above, but the direction points away from hitPos. When the unit
        /// stands on hitPos it falls back to Fix3.left times Forward.
        /// </summary>
        public bool PlayEscape(Fix64 time, Fix3 hitPos)
        {
            if (time <= 0)
            {
                return false;
            }

            if (m_Unit.IsBoss)
            {
                time /= 2;
            }

            if (!CanEscape(time))
            {
                return false;
            }

            m_IsEscape = true;
            m_LastEscape = time;

            StopEscape();
            m_EscapeCancel = BattleComponent.Create<BattleCancellationTokenSource>(BattleField);

            var oldPos = m_Unit.Position;
            hitPos.z = oldPos.z;

            Fix3 moveDirect = (oldPos - hitPos).normalized;
            if (moveDirect == Fix3.zero)
            {
                moveDirect = Fix3.left * m_Unit.Forward;
            }

            m_Unit.SetFlipX(moveDirect.x < 0);

            Fix64 lastTime = Fix64.zero;

            TweenHandle.TweenType(m_Unit.BattleField.TweenComponent.Create(), AnimationType.Line)
                    .From(0f).To(time.flt_value)
                    .Duration(time.flt_value).CancelToken(m_EscapeCancel.Token).UpdateAction((percent, value) =>
                    {
                        if (percent >= 1)
                        {
                            m_IsEscape = false;
                            return;
                        }

                        var pos = m_Unit.Position + moveDirect * ((value - lastTime) * m_Speed);
                        lastTime = value;
                        pos.x = Fix64.Clamp(pos.x, m_Unit.LeftLimit, m_Unit.RightLimit);
                        pos= CheckYLimit(pos);

                        m_Unit.RefreshBefore(pos, null);

                    }).Start();

            return true;
        }

        private void StopEscape()
        {
            if (m_EscapeCancel != null)
            {
                m_EscapeCancel.Cancel();
                m_EscapeCancel = null;
            }
        }


        //击飞
        public bool CanHitFly(Fix64 dist)
        {
            // Hit fly is blocked by a missing buff component or an active HitFly control, by a
            // running hit fly that is at least as long, or by zero base speed.
            if (unitBuffComponent == null ||
                unitBuffComponent.GetControl(null, BuffType.HitFly))
            {
                return false;
            }

            if (IsHitFly && dist <= m_LastHitFly)
            {
                return false;
            }

            if (m_Speed == Fix64.zero)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Knocks the unit along x while lifting it on an arc of height `high`. Unlike a hit back
        /// it also publishes UnitStrongControled, and it has no resistance check.
        /// </summary>
        public bool PlayHitFly(Fix64 dist, Fix64 high, int dircetion = 0, long fromId=0)
        {
            if (m_Unit.IsBoss)
            {
                dist /= 2;
            }

            if (!CanHitFly(dist))
            {
                return false;
            }

            BattleField.MsgManager.Publish(BattleEvent.UnitAllControled, fromId, m_Unit.Id);
            BattleField.MsgManager.Publish(BattleEvent.UnitLimitControled, m_Unit.Id);
            BattleField.MsgManager.Publish(BattleEvent.UnitStrongControled, m_Unit.Id);

            IsHitFly = true;
            m_LastHitFly = dist;

            StopHitFly();
            m_HitFlyCancel = BattleComponent.Create<BattleCancellationTokenSource>(BattleField);

            var dir = dircetion != 0 ? dircetion : -m_Unit.Forward;
            var oldPos = m_Unit.Position;
            Fix3 moveDirect = Fix3.right * dir;

            var toPos = oldPos + moveDirect * dist;

            toPos.x = (Fix64)Fix64.Clamp(toPos.x, m_Unit.LeftLimit, m_Unit.RightLimit).flt_value;
            toPos= CheckYLimit(toPos);

            // The duration is the clamped distance itself, limited to 0.3–0.8, without the 0.5
            // factor used for a hit back.
            dist = Fix3.Distance2(toPos, oldPos);

            //TweenValueWithDuration
            var dur = Fix64.Clamp(dist, (Fix64)0.3f, (Fix64)0.8f);
            Fix64 lastTime = Fix64.zero;

            Fix64 lastY = Fix64.zero;

            TweenHandle.TweenType(m_Unit.BattleField.TweenComponent.Create(), AnimationType.HitFly)
                    .From(0f).To(dist.flt_value)
                    .Duration(dur.flt_value).CancelToken(m_HitFlyCancel.Token).UpdateAction((percent, value) =>
                    {
                        // The horizontal part advances by the tween increment, as in a hit back.
                        var pos = m_Unit.Position + moveDirect * (value - lastTime);
                        lastTime = value;

                        pos.x = (Fix64)Fix64.Clamp(pos.x, m_Unit.LeftLimit, m_Unit.RightLimit).flt_value;

                        // The height added on the previous update is removed first, so the y-band
                        // clamp and FlyPos see the ground position.
                        pos.y -= lastY;
                        pos= CheckYLimit(pos);
                        FlyPos = pos;

                        // The new height is taken from TweenUtil.Sin over the InQuart-eased
                        // percent and added back after FlyPos is stored.
                        lastY = (Fix64)TweenUtil.Sin(0f, high.flt_value, TweenUtil.InQuart(0f, 1f, percent));



                        pos.y += lastY;

                        m_Unit.RefreshBefore(pos, null);

                        // Unlike a hit back, the final update still moves the unit and only then
                        // clears IsHitFly.
                        if (percent >= 1)
                        {
                            IsHitFly = false;
                        }
                    }).Start();

            return true;
        }


        /// <summary>
        /// Same as the directional hit fly, but the unit is knocked away from hitPos. Non-positive
        /// distances are rejected before the boss halving.
        /// </summary>
        public bool PlayHitFly(Fix64 dist, Fix64 high, Fix3 hitPos, long fromId = 0)
        {
            if (dist <= 0)
            {
                return false;
            }

            if (m_Unit.IsBoss)
            {
                dist /= 2;
            }

            if (!CanHitFly(dist))
            {
                return false;
            }

            BattleField.MsgManager.Publish(BattleEvent.UnitAllControled, fromId, m_Unit.Id);
            BattleField.MsgManager.Publish(BattleEvent.UnitLimitControled, m_Unit.Id);
            BattleField.MsgManager.Publish(BattleEvent.UnitStrongControled, m_Unit.Id);

            IsHitFly = true;
            m_LastHitFly = dist;

            StopHitFly();
            m_HitFlyCancel = BattleComponent.Create<BattleCancellationTokenSource>(BattleField);

      

            var oldPos = m_Unit.Position;
            hitPos.z = oldPos.z;

            Fix3 moveDirect = (oldPos - hitPos).normalized;
            if (moveDirect == Fix3.zero)
            {
                moveDirect = Fix3.left * m_Unit.Forward;
            }

            var toPos = oldPos + moveDirect * dist;

            toPos.x = Fix64.Clamp(toPos.x, m_Unit.LeftLimit, m_Unit.RightLimit);
            toPos= CheckYLimit(toPos);

            dist = Fix3.Distance2(toPos, oldPos);

            //TweenValueWithDuration
            var dur = Fix64.Clamp(dist, (Fix64)0.3f, (Fix64)0.8f);
            Fix64 lastTime = Fix64.zero;

            Fix64 lastY = Fix64.zero;

            TweenHandle.TweenType(m_Unit.BattleField.TweenComponent.Create(), AnimationType.HitFly)
                    .From(0f).To(dist.flt_value)
                    .Duration(dur.flt_value).CancelToken(m_HitFlyCancel.Token).UpdateAction((percent, value) =>
                    {
                        var pos = m_Unit.Position + moveDirect * (value - lastTime);
                        lastTime = value;

                        pos.x = (Fix64)Fix64.Clamp(pos.x, m_Unit.LeftLimit, m_Unit.RightLimit).flt_value;

                        pos.y -= lastY;
                        pos = CheckYLimit(pos);
                        FlyPos = pos;

                        lastY = (Fix64)TweenUtil.Sin(0f, high.flt_value, TweenUtil.InQuart(0f, 1f, percent));
                        pos.y += lastY;

                        m_Unit.RefreshBefore(pos, null);

                        if (percent >= 1)
                        {
                            IsHitFly = false;
                        }
                    }).Start();

            return true;

        }

        private void StopHitFly()
        {
            if (m_HitFlyCancel != null)
            {
                m_HitFlyCancel.Cancel();
                m_HitFlyCancel = null;
                // FlyPos is reset only when a hit-fly tween was actually cancelled.
                FlyPos = GlobalConstant.DefaultFix3;
            }
        }

        #region 吸引

        /// <summary>
        /// Adsorb is blocked by a missing buff component or an active Adsorb control, by a running
        /// pull that is at least as long, or by zero base speed.
        /// </summary>
        public bool CanAdsorb(Fix64 time)
        {
            if (unitBuffComponent == null||
                unitBuffComponent.GetControl(null, BuffType.Adsorb))
            {
                return false;
            }

            if (m_IsAdsorb && time <= m_LastAdsorb)
            {
                return false;
            }

            if (m_Speed == Fix64.zero)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Converts a pull distance into a duration at the given speed. For example, dist 3 at
        /// speed 6 lasts 0.5.
        /// </summary>
        public bool PlayAdsorbByDist(Fix64 dist, Fix64 speed, Fix3 hitPos, long fromId)
        {
            if (dist <= 0)
            {
                return false;
            }
            Fix64 time = dist / speed;
            return PlayAdsorb(time, speed, hitPos, fromId);
        }

        /// <summary>
        /// Pulls the unit toward hitPos at the caller's speed for `time`. For a boss the halved
        /// time also halves the pull distance.
        /// </summary>
        public bool PlayAdsorb(Fix64 time,Fix64 speed,Fix3 hitPos, long fromId)
        {
            if (time <= 0)
            {
                return false;
            }

            if (m_Unit.IsBoss)
            {
                time /= 2;
            }

            if (!CanAdsorb(time))
            {
                return false;
            }

            BattleField.MsgManager.Publish(BattleEvent.UnitAllControled,fromId, m_Unit.Id);
            BattleField.MsgManager.Publish(BattleEvent.UnitLimitControled, m_Unit.Id);

            m_IsAdsorb = true;
            m_LastAdsorb = time;

            StopAdsorb();
            m_AdsorbCancel = BattleComponent.Create<BattleCancellationTokenSource>(BattleField);

            var oldPos = m_Unit.Position;
            hitPos.z = oldPos.z;

            // The direction points toward hitPos, the reverse of the push methods.
            Fix3 moveDirect = (hitPos - oldPos).normalized;
            if (moveDirect == Fix3.zero)
            {
                // When the unit stands on hitPos, the fallback is Fix3.left times the negated
                // Forward, the opposite of the push fallbacks.
                moveDirect = Fix3.left*-m_Unit.Forward;
            }

            Fix64 lastTime = Fix64.zero;

            TweenHandle.TweenType(m_Unit.BattleField.TweenComponent.Create(), AnimationType.Adsorb)
                    .From(0f).To(time.flt_value)
                    .Duration(time.flt_value).CancelToken(m_AdsorbCancel.Token)
                .UpdateAction((percent, value) =>
                {
                    if (percent >= 1)
                    {
                        m_IsAdsorb = false;
                        return;
                    }

                    // Each update moves by the elapsed tween time × the given speed, not m_Speed.
                    var pos = m_Unit.Position + moveDirect * ((value - lastTime) * speed);
                    lastTime = value;
                    pos.x = Fix64.Clamp( pos.x, m_Unit.LeftLimit, m_Unit.RightLimit);
                    pos= CheckYLimit(pos);

                    m_Unit.RefreshBefore(pos, null);

                }).Start();

            return true;
        }

        /// <summary>
        /// Cancels the running pull. m_IsAdsorb is cleared only by the pull's final tween update.
        /// </summary>
        private void StopAdsorb()
        {
            if (m_AdsorbCancel != null)
            {
                m_AdsorbCancel.Cancel();
                m_AdsorbCancel = null;
            }
        }

        #endregion

        public void LockZ(Fix64 value)
        {
        }
    }
}
