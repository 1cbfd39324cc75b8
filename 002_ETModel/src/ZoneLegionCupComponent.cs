/*
 * Holds the legion cup data and its timer. Disposal releases the timer, then the data, clears both
 * fields and then runs the base cleanup.
 */
namespace ETModel
{
    public class ZoneLegionCupComponent: SingleComponent<ZoneLegionCupComponent>
    {
        public ZoneLegionCup Data; // 数据
        public ChainTimer Timer; // 匹配倒计时

        protected override void OnDisposed()
        {
            Timer?.Dispose();
            Timer = null;

            Data?.Dispose();
            Data = null;

            base.OnDisposed();
        }
    }
}
