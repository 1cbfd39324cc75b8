/*
 * Singleton component that only holds a version number; disposal adds nothing to the base
 * behaviour.
 */
namespace ETModel
{
    public class DailyBossComponent : SingleComponent<DailyBossComponent>
    {
        public long Version;

        protected override void OnDisposed()
        {
            base.OnDisposed();
        }
    }
}
