/*
 * Stores one cup match as a container entry, with the two sides' ids and team data, a seed, the
 * winning side and how many users backed each side. Guid1 with Team1 forms side 1 and Guid2 with
 * Team2 forms side 2, the numbers that Winner uses.
 */
namespace ETModel
{
    /// <summary>
    /// 杯赛投票数据
    /// </summary>
    public class ZoneCupMatch : AGameplayEntity
    {
        /// <summary>
        /// 版本
        /// </summary>
        public int Version
        {
            // This int version belongs to the match alone and is separate from the profile's long
            // Version.
            get => GetInt("ver", 0);
            set => SetInt("ver", value);
        }

        /// <summary>
        /// 战队1ID
        /// </summary>
        public string Guid1
        {
            get => GetString("p1", null);
            set => SetString("p1", value);
        }

        /// <summary>
        /// 战队1组队信息
        /// </summary>
        public DData Team1
        {
            get => GetData("p2");
            set => SetData("p2", value);
        }

        /// <summary>
        /// 战队2ID
        /// </summary>
        public string Guid2
        {
            get => GetString("p3", null);
            set => SetString("p3", value);
        }

        /// <summary>
        /// 战队2组队信息
        /// </summary>
        public DData Team2
        {
            get => GetData("p4");
            set => SetData("p4", value);
        }

        /// <summary>
        /// 对战随机种子
        /// </summary>
        public long Seed
        {
            get => GetLong("p5", 0L);
            set => SetLong("p5", value);
        }

        /// <summary>
        /// 比赛赢家
        /// 0=未决出胜利者,1=1号位胜利者,2=2号位胜利者
        /// </summary>
        public int Winner
        {
            get => GetInt("p6", 0);
            set => SetInt("p6", value);
        }

        /// <summary>
        /// 竞猜1号位的人数
        /// </summary>
        public int Vote1
        {
            // Vote1 and Vote2 are written only through these setters; recording a user's vote in
            // ZoneCupVoteUsers does not change them, so both places have to be updated.
            get => GetInt("p7", 0);
            set => SetInt("p7", value);
        }

        /// <summary>
        /// 竞猜2号位的人数
        /// </summary>
        public int Vote2
        {
            get => GetInt("p8", 0);
            set => SetInt("p8", value);
        }

        public ZoneCupMatch(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty)
        {
        }
    }
}
