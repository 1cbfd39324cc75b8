/*
 * Connects a theme handler to the module of type T named by ModuleName in the ZoneThemeComponent
 * singleton. The module is fetched in OnInitialized, before the scheduler starts, so start, stop
 * and Reset can use it. Starting begins the module for ID and StartTime before OnStartModule runs.
 */
using ETModel;

namespace ETHotfix
{
    public abstract class AZoneThemeModuleHandler<T> : AZoneThemeHandler where T : ThemeModule
    {
        protected abstract string ModuleName { get; }

        public T Module { get; protected set; }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            Module = ZoneThemeComponentSystem.GetModule<T>(SingleComponent<ZoneThemeComponent>.Instance, ModuleName);
        }

        protected virtual void OnStartModule()
        {
        }

        protected override void OnStart(TimeScheduler scheduler)
        {
            Module.Start(ID, StartTime);
            OnStartModule();
        }

        protected override void OnStop(TimeScheduler scheduler)
        {
            Module.Stop(ID);
        }

        public override void Reset()
        {
            Module.Clear();
            base.Reset();
        }
    }
}
