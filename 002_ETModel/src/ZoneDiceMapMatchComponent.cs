/*
 * Holds the dice-map match data. Disposal releases it, clears the field and then runs the base
 * cleanup.
 */
namespace ETModel
{
    public class ZoneDiceMapMatchComponent: SingleComponent<ZoneDiceMapMatchComponent>
    {
        public ZoneDiceMapMatch Data; // 数据

        protected override void OnDisposed()
        {
            Data?.Dispose();
            Data = null;

            base.OnDisposed();
        }
    }
}
