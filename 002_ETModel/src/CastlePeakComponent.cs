using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// Castle peak state of one game server: the season data, the season and god-region timers,
    /// the running battles by id and the actors busy in one.
    /// </summary>
    public class CastlePeakComponent : SingleComponent<CastlePeakComponent>
    {
        public CastlePeak Data;
        public ChainTimer Timer;
        public ChainTimer GodTimer;
        public Dictionary<long, CastlePeakBattle> Battles = new Dictionary<long, CastlePeakBattle>();
        public HashSet<long> BusyList = new HashSet<long>();
    }
}
