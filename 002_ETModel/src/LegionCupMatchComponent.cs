/*
 * Holds the singleton timer, counters and vote state for the legion cup match, and resets all of
 * them on dispose.
 */
namespace ETModel
{
    public class LegionCupMatchComponent : SingleComponent<LegionCupMatchComponent>
    {
        public ChainTimer Timer;

        public long Version;

        public int Number;

        public int LastNumber;

        public DData[] VoteList;

        public long VoteCookie;

        protected override void DoDispose()
        {
            // The timer is disposed before the reference is dropped, so it stops running.
            this.Timer?.Dispose();
            this.Timer = null;
            this.Number = 0;
            this.Version = 0;
            this.LastNumber = 0;
            this.VoteCookie = 0;
            this.VoteList = null;
            base.DoDispose();
        }
    }
}
