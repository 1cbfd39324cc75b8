/*
 * Singleton component that keeps cup-match state (a chain timer, version and number counters, a
 * vote list and a vote cookie) and resets all of it on disposal.
 */
namespace ETModel
{
    public class CupMatchComponent : SingleComponent<CupMatchComponent>
    {
        public ChainTimer Timer;
        public long Version;
        public int Number;
        public int LastNumber;
        public DData[] VoteList;
        public long VoteCookie;

        protected override void DoDispose()
        {
            // The null check lets disposal run when no timer was ever assigned; the field is then
            // cleared so the timer is not disposed twice.
            Timer?.Dispose();
            Timer = null;

            Number = 0;
            Version = 0;
            LastNumber = 0;
            VoteCookie = 0;
            VoteList = null;
            base.DoDispose();
        }
    }
}
