namespace ETModel
{
    /// <summary>
    /// One running castle peak battle: both sides' actor, region, score, power and name as they
    /// stood when it began, and its outcome once settled.
    /// </summary>
    public class CastlePeakBattle
    {
        public long Id;

        public long Attacker; // 攻方
        public int AtkRegion;
        public int AtkScore;
        public long AtkPower;
        public string AtkName;

        public long Defender; // 守方
        public int DefRegion;
        public int DefScore;
        public long DefPower;
        public string DefName;

        /// <summary>
        /// A robot defender is not a player, so it is never marked busy nor given a record.
        /// </summary>
        public bool IsRobot;
        public bool IsWin;
    }
}
