/*
 * Gives a theme handler a typed domain model: OnInitialized fetches it from the service by theme
 * ID, LoadAsync loads that same data, and Reset clears it before the scheduler reset.
 */
using ETModel;

namespace ETHotfix
{
    public abstract class AAreaThemeDomainHandler<T> : AAreaThemeHandler where T : AreaGameplayDomain, new()
    {
        /// <summary>
        /// 领域模型
        /// </summary>
        public T Domain { get; protected set; }

        protected override void OnInitialized()
        {
            Domain = Service.GetData<T>(ID);
        }

        public override ETTask LoadAsync()
        {
            return Service.LoadDataAsync<T>(ID);
        }

        public override void Reset()
        {
            Domain?.Clear();
            base.Reset();
        }

        /// <summary>
        /// Both the scheduling step and every start event call StartTimer, so a subclass timer must
        /// cope with being restarted.
        /// </summary>
        protected override void OnScheduled(bool runInitEvent)
        {
            StartTimer();
        }

        protected override void OnStart(TimeScheduler scheduler)
        {
            StartTimer();
        }

        protected virtual void StartTimer()
        {

        }
    }
}
