using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// World-wide values of one game server, stored under "p1" of the world. No other file fixes
    /// their keys; the keys are this file's own.
    /// </summary>
    public class GameWorldProfile : AServerObject
    {
        /// <summary>
        /// Must equal WorldSaveKeys.GameProfile.
        /// </summary>
        public override string DataKey => WorldSaveKeys.GameProfile;

        public long OpenTime { get => GetLong("open"); set => SetLong("open", value); }

        /// <summary>
        /// The start of the area-train period the levels below belong to.
        /// </summary>
        public long AreaTrainTime { get => GetLong("att"); set => SetLong("att", value); }

        /// <summary>
        /// Level bounds of the area-train services; null until a period sets them.
        /// </summary>
        public int[] AreaTrainLevel { get => GetIntArray("atl"); set => Set("atl", value); }

        /// <summary>
        /// Yesterday's top ladder players. The list read is the stored one, so after changing it
        /// callers set it again to mark it dirty.
        /// </summary>
        public List<long> LadderTopPlayer { get => GetLongList("ltop"); set => Set("ltop", value); }

        /// <summary>
        /// Highest trial-tower storeys on the ranks, single-role and all-roles.
        /// </summary>
        public int TrialTowerSingle { get => GetInt("tts"); set => SetInt("tts", value); }
        public int TrialTowerAll { get => GetInt("tta"); set => SetInt("tta", value); }

        public GameWorldProfile(DDomain domain, DData db) : base(domain, db) { }
    }
}
