namespace ETModel
{
    /// <summary>
    /// Values of the whole zone, stored under "p2": the zone world owns and saves them, and each
    /// game world holds a replica. No file names keys for them, so the keys are this
    /// file's own.
    /// </summary>
    public class ZoneWorldProfile : AServerObject
    {
        /// <summary>
        /// Must equal WorldSaveKeys.ZoneProfile.
        /// </summary>
        public override string DataKey => WorldSaveKeys.ZoneProfile;

        /// <summary>
        /// Day starts of the opening of the zone's first and latest game servers.
        /// </summary>
        public long ZoneFirstTime { get => GetLong("zft"); set => SetLong("zft", value); }
        public long ZoneLastTime { get => GetLong("zlt"); set => SetLong("zlt", value); }

        public long DailyBossDamage { get => GetLong("dbd"); set => SetLong("dbd", value); }
        public int DailyBossTargetId { get => GetInt("dbt"); set => SetInt("dbt", value); }

        public bool HasGodHost { get => GetBoolean("ggh"); set => SetBoolean("ggh", value); }
        public bool HasGodRegion { get => GetBoolean("ggr"); set => SetBoolean("ggr", value); }

        public ZoneWorldProfile(DDomain domain, DData db, bool isReplica) : base(domain, db, isReplica) { }

        /// <summary>
        /// The day count of the latest server at time (now when negative), its opening day being
        /// day 1.
        /// </summary>
        public int GetZoneLastDays(long time = -1)
        {
            if (time < 0)
            {
                time = DateMgr.Game.Now;
            }
            return DateMgr.Game.GetDaySpan(ZoneLastTime, time) + 1;
        }
    }
}
