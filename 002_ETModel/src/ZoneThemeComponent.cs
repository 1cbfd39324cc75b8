/*
 * Holds a zone's theme modules keyed by name, its theme handlers keyed by int and a Scanner. Also
 * defines the base class for theme handlers. Each handler owns a TimeScheduler, and its StartTime
 * reads a negative scheduler start as 0. Reset and Dispose act on that scheduler.
 */
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// 区服主题组件
    /// </summary>
    public class ZoneThemeComponent : SingleComponent<ZoneThemeComponent>
    {
        /// <summary>
        /// 调度器
        /// </summary>
        public Scanner Scanner;

        // 主题模块
        public Dictionary<string, ThemeModule> Modules = new Dictionary<string, ThemeModule>();

        // 主题处理器
        public Dictionary<int, IZoneThemeHandler> Handlers = new Dictionary<int, IZoneThemeHandler>();

        protected override void OnDisposed()
        {
            // Here the base cleanup runs first, and the Scanner is disposed after it.
            base.OnDisposed();

            Scanner?.Dispose();
            Scanner = null;
        }
    }

    public abstract class IZoneThemeHandler
    {
        // 主题ID
        public int ID { get; protected set; }

        // 主题名称
        public string Name { get; protected set; }

        // 主题索引
        public string Index { get; protected set; }

        // 主题配置ID
        public int ThemeId { get; protected set; }

        // 调度器
        public TimeScheduler Scheduler;

        // 开始时间
        public long StartTime => Scheduler.StartTime >= 0 ? Scheduler.StartTime : 0;

        // 结束时间
        public long EndTime => Scheduler.EndTime;

        // 是否进行中
        public abstract bool IsWorking { get; }

        // 是否开始
        public abstract bool IsOpening();

        /// <summary>
        /// The scheduler is disposed before the OnDispose hook runs, so overrides see it already
        /// disposed.
        /// </summary>
        public void Dispose()
        {
            Scheduler.Dispose();
            OnDispose();
        }

        // 重置状态
        public virtual void Reset()
        {
            Scheduler.Reset();
        }

        protected virtual void OnDispose()
        {
        }
    }
}
