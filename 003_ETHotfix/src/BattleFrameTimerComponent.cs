/*
 * Drives a battle clock that advances in fixed 200 ms steps. A caller starts it with a time scale,
 * then calls UpdateFrame repeatedly, and each call that passes the running and scale checks
 * performs one FrameStep. FrameStep raises the frame count, the unscaled time and the millisecond
 * clock, runs the inherited Update, and then fires the skippable BattleFrameUpdate handlers
 * followed by the FixedBattleFrameUpdate handlers. Pause, Restore and Close only toggle IsRunning,
 * while Start and Awake also zero all counters through Reset.
 */
using ETModel;

namespace ETHotfix {
    public class BattleFrameTimerComponent : ABattleTimerComponent {

        public const float FIXED_DELTA_TIME = 0.2f;

        public delegate void EventBattleFrameUpdate();
        /// <summary>
        /// 战斗帧更新，在这个范围的代码都可以被跳帧
        /// </summary>
        public event EventBattleFrameUpdate BattleFrameUpdate;
        /// <summary>
        /// 固定战斗帧更新，这个范围的代码不会被跳帧
        /// </summary>
        public event EventBattleFrameUpdate FixedBattleFrameUpdate;

        /// <summary>
        /// 当前是否处在战斗帧更新 中
        /// </summary>
        public bool InBattleUpdate { get; private set; }

        /// <summary>
        /// Battle clock in milliseconds. It is also returned as the base class's Now, so the
        /// inherited timer logic sees battle time and not wall time.
        /// </summary>
        private long m_Now;

        protected override long Now {
            get {
                return m_Now;
            }
        }

        private float m_TimeScale;

        /// <summary>
        /// 是否启动中
        /// </summary>
        public bool IsRunning { get; private set; }
        /// <summary>
        /// 固定无时间加速帧间隔
        /// </summary>
        public float FixedUnscaledDeltaTime { get; private set; }
        /// <summary>
        /// 固定无时间加速时间
        /// </summary>
        public float FixedUnscaledTime { get; private set; }
        /// <summary>
        /// 渲染更新时间
        /// </summary>
        public float UpdateTime { get; private set; }
        /// <summary>
        /// 固定帧渲染时间间隔
        /// </summary>
        public float FixedTime {
            get {
                // For example, after three frames m_Now is 600, so FixedTime is 0.6.
                return m_Now / 1000f;
            }
        }
        public long FixedMSTime {
            get {
                return m_Now;
            }
        }
        /// <summary>
        /// 战斗帧
        /// </summary>
        public int FrameCount { get; set; }
        /// <summary>
        /// 战斗加速倍数
        /// </summary>
        public float TimeScale {
            get {
                return m_TimeScale;
            }
            set {
                // Negative values are clamped to 0. The unscaled step is the fixed step divided by
                // the scale, so a scale of 2 gives 0.1 and a scale of 0.5 gives 0.4. A scale of 0
                // falls back to 0.2 to avoid dividing by zero.
                m_TimeScale = System.Math.Max(value, 0);
                FixedUnscaledDeltaTime = TimeScale == 0 ? FIXED_DELTA_TIME : FIXED_DELTA_TIME / TimeScale;
            }
        }

        protected override void OnAwake() {
            Reset();
        }

        public void UpdateFrame(bool isLogic) {
            // A zero scale or a stopped timer produces no frame, so FrameCount and m_Now stay
            // frozen while paused.
            if (TimeScale <= 0 || !IsRunning)
                return;
            // UpdateTime is set to FixedUnscaledTime just before the comparison, so every call
            // that gets past the guard steps exactly one frame.
            UpdateTime = FixedUnscaledTime;
            if (UpdateTime >= FixedUnscaledTime) {
                FrameStep();
            }
        }

        public void Start(float timeScale) {
            // TimeScale is assigned before Reset, so Reset computes FixedUnscaledDeltaTime from
            // the new scale.
            TimeScale = timeScale;
            IsRunning = true;
            Reset();
        }
        public void Close() {
            IsRunning = false;
        }

        public void Pause()
        {
            IsRunning = false;
        }

        public void Restore()
        {
            IsRunning = true;
        }

        private void FrameStep() {
            #region 执行战斗逻辑帧
            FrameCount++;
            FixedUnscaledTime += FixedUnscaledDeltaTime;
            // 200 ms is FIXED_DELTA_TIME expressed in milliseconds, so FixedTime advances by 0.2
            // per frame whatever the TimeScale.
            m_Now += 200;
            // The inherited Update runs before the frame events, so it already sees the new m_Now
            // when the handlers fire.
            Update();
            OnBattleFrameUpdate();
            #endregion
        }

        private void Reset() {
            m_Now = 0;
            FrameCount = 0;
            UpdateTime = 0;
            FixedUnscaledTime = 0;
            FixedUnscaledDeltaTime = TimeScale == 0 ? FIXED_DELTA_TIME : FIXED_DELTA_TIME / TimeScale;
        }

        protected override void OnDisposed() {
            DoDisposed(true);
            IsRunning = false;
            // Setting TimeScale to 0 goes through the setter, which also resets
            // FixedUnscaledDeltaTime to 0.2. Clearing both events drops every subscriber that is
            // still attached.
            TimeScale = 0;
            BattleFrameUpdate = null;
            FixedBattleFrameUpdate = null;
        }

        protected virtual void OnBattleFrameUpdate() {
            // InBattleUpdate is true only while the skippable handlers run. The fixed handlers see
            // false.
            InBattleUpdate = true;
            BattleFrameUpdate?.Invoke();
            InBattleUpdate = false;
            FixedBattleFrameUpdate?.Invoke();
        }
    }
}
