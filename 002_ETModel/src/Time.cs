/*
 * Keeps a frame clock in static fields. Update measures real time since the stored Ticks baseline
 * in whole milliseconds, adds it to UnscaleGameTime, and scales it by TimeScale into DeltaTimeMs
 * and GameTime unless paused. Init must run first, since a zero Ticks baseline would make the
 * first delta span all time since year one. Pause, Resume and ChangeScale share TimeScale,
 * LastTimeScale and IsPause, so Resume can bring back the scale from before the pause.
 */
using System;

namespace ETModel
{
    public static class Time
    {
        /// <summary>
        /// 时间加速器
        /// </summary>
        public static float TimeScale;

        /// <summary>
        /// 缩放情况下两帧时间差
        /// </summary>
        public static float DeltaTime;

        /// <summary>
        /// 非缩放情况下两帧时间差
        /// </summary>
        public static float UnscaleDeltaTime;

        /// <summary>
        /// 缩放情况下两帧时间差
        /// </summary>
        public static long DeltaTimeMs;

        /// <summary>
        /// 非缩放情况下两帧时间差
        /// </summary>
        public static long UnscaleDeltaTimeMs;

        /// <summary>
        /// 当前UTC时间戳
        /// </summary>
        public static long Ticks;

        /// <summary>
        /// 累计游戏时间
        /// </summary>
        public static long GameTime;

        /// <summary>
        /// 累计激活状态的游戏时间
        /// </summary>
        public static long UnscaleGameTime;
        
        /// <summary>
        /// 上个时间加速
        /// </summary>
        public static float LastTimeScale;

        /// <summary>
        /// 是否已经暂停
        /// </summary>
        private static bool IsPause;

        public static void Init()
        {
            TimeScale = 1;
            GameTime = 0;
            UnscaleGameTime = 0;
            Ticks = DateTime.UtcNow.Ticks;
        }

        /// <summary>
        /// 每帧调用这个进行计时
        /// </summary>
        public static void Update(bool hibernate = false)
        {
            if (hibernate)
            {
                // Hibernation zeroes every delta and moves the baseline to now, so the skipped
                // time never reaches GameTime or UnscaleGameTime.
                DeltaTime = 0;
                DeltaTimeMs = 0;
                UnscaleDeltaTime = 0;
                UnscaleDeltaTimeMs = 0;
                Ticks = DateTime.UtcNow.Ticks;
                return;
            }

            // 10000 ticks make one millisecond, and the remainder carries into the next frame. For
            // example, 165000 ticks gives 16 ms.
            UnscaleDeltaTimeMs = (DateTime.UtcNow.Ticks - Ticks) / 10000;
            UnscaleDeltaTime = UnscaleDeltaTimeMs / 1000f;
            UnscaleGameTime += UnscaleDeltaTimeMs;

            if (IsPause)
            {
                DeltaTime = 0;
                DeltaTimeMs = 0;
            }
            else
            {
                // The product is truncated: 15 ms at scale 0.5 gives 7 ms, and the lost half
                // millisecond is not carried over.
                DeltaTimeMs = (long)(UnscaleDeltaTimeMs * TimeScale);
                DeltaTime = DeltaTimeMs / 1000.0f;
                GameTime += DeltaTimeMs;
            }
            
            Ticks += UnscaleDeltaTimeMs * 10000;
        }

        /// <summary>
        /// 软暂停游戏
        /// </summary>
        public static void Pause()
        {
            if (IsPause)
            {
                return;
            }

            // Called while IsPause is still false, so LastTimeScale keeps the running scale; with
            // scale 2, LastTimeScale becomes 2 and TimeScale becomes 0.
            ChangeScale(0);
            IsPause = true;

        }
        
        /// <summary>
        /// 软恢复游戏
        /// </summary>
        public static void Resume()
        {
            if (!IsPause)
            {
                return;
            }

            // Discards only the time since the last Update, because frames while paused still
            // added to UnscaleGameTime.
            Ticks = DateTime.UtcNow.Ticks;
            
            // IsPause is still true here, so LastTimeScale is set to the restored scale and not to
            // the 0 used while paused.
            ChangeScale(LastTimeScale);
            IsPause = false;
        }

        /// <summary>
        /// 改变游戏速度
        /// </summary>
        public static void ChangeScale(float scale)
        {
            // A scale within 0.00001 of the current one changes nothing, LastTimeScale included.
            if (UnityEngine.Mathf.Abs(TimeScale - scale) <= 0.00001f)
            {
                return;
            }
            
            LastTimeScale = IsPause ? scale : TimeScale;
            TimeScale = scale;
        }
    }
}
