/*
 * State for a timed activity with a settlement step: its data, a chain timer, settlement
 * identifiers, unlock and join times, and a callback that ScanSettlement invokes.
 */
namespace ETModel
{
    public class WildRoarComponent : SingleComponent<WildRoarComponent>
    {
        public WildRoarData Data;
        public ChainTimer Timer;
        public long SettlementId;
        public string SettlementGuid;
        public System.Action SettlementTimer;
        public int UnlockDay;
        public long UnlockTime;
        public long JoinZoneTime;

        public void ScanSettlement()
        {
            // Does nothing when no callback has been assigned.
            SettlementTimer?.Invoke();
        }

        protected override void OnDisposed()
        {
            // Disposes the timer and then the data, nulling each one, before base disposal runs.
            Timer?.Dispose();
            Timer = null;
            Data?.Dispose();
            Data = null;
            base.OnDisposed();
        }
    }
}
