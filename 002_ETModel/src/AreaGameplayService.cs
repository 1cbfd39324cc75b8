/*
 * Holds per-area theme data and theme handlers, each keyed by an int id, with typed lookups that
 * return null for a missing id or a type mismatch. IAreaThemeHandler is the base each handler
 * derives from; its start and end times come from its TimeScheduler, and Dispose disposes the
 * scheduler before calling the subclass hook.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class AreaThemeService : IPlayService
    {
        public int Id { get; init; }

        public Dictionary<int, AreaGameplayDomain> Datas = new Dictionary<int, AreaGameplayDomain>();
        public Dictionary<int, IAreaThemeHandler> Handlers = new Dictionary<int, IAreaThemeHandler>();

        public async ETTask LoadDataAsync<T>(int id) where T : AreaGameplayDomain, new()
        {
            // Dictionary.Add throws if the id is already loaded, so each id can be loaded once.
            Datas.Add(id, await GameplayDomain.Create<T>(id));
        }

        public T GetData<T>(int id) where T : AreaGameplayDomain
        {
            return Datas.TryGetValue(id, out var result) ? result as T : null;
        }

        public IAreaThemeHandler GetHandler(int id)
        {
            return Handlers.TryGetValue(id, out var result) ? result : null;
        }

        public T GetHandler<T>(int id) where T : IAreaThemeHandler
        {
            return Handlers.TryGetValue(id, out var result) ? result as T : null;
        }
    }

    public abstract class IAreaThemeHandler
    {
        public TimeScheduler Scheduler;
        public int ID { get; protected set; }
        public string Name { get; protected set; }
        public string Index { get; protected set; }
        public int ThemeId { get; protected set; }
        /// <summary>
        /// A negative scheduler start is reported as 0.
        /// </summary>
        public long StartTime => Scheduler.StartTime >= 0 ? Scheduler.StartTime : 0;
        public long EndTime => Scheduler.EndTime;
        public abstract bool IsOpening();
        public abstract void Start(bool runInitEvent);
        public void Dispose()
        {
            // Scheduler must be set before Dispose is called, or this throws.
            Scheduler.Dispose();
            OnDispose();
        }

        protected virtual void OnDispose()
        {
        }

        public abstract ETTask LoadAsync();
        public abstract void Reset();
    }
}
