/*
 * Keeps one role's challenge dungeon progress under the "challengedg" data key: chapter, level,
 * whether the run is multiplayer and the challenge count. A shared reward FragmentValue sits
 * alongside these properties.
 */
namespace ETModel
{
    /// <summary>
    /// 挑战副本
    /// </summary>
    public class ChallengeDungeonInfo : IRoleObject
    {
        public override string DataKey { get { return "challengedg"; } }
        /// <summary>
        /// Built with a second argument of 1, unlike the one-argument FragmentValue fields in
        /// AbyssInfo.
        /// </summary>
        public static readonly FragmentValue RewardValue = new FragmentValue("0a", 1);

        /// <summary>
        /// 章节
        /// </summary>
        public int Chapter { get => GetInt("p1", 1); set => SetInt("p1", value); }

        /// <summary>
        /// 等级
        /// </summary>
        public int Level { get => GetInt("p2", 1); set => SetInt("p2", value); }

        /// <summary>
        /// 是否组队
        /// </summary>
        public bool IsMulti { get => GetBoolean("p3"); set => SetBoolean("p3", value); }

        /// <summary>
        /// 挑战次数
        /// </summary>
        public int ChallengeTimes { get => GetInt("p4"); set => SetInt("p4", value); }

        public ChallengeDungeonInfo(DDomain domain, DData db) : base(domain, db, true) { }

        /// <summary>
        /// Empty, so creation adds no dungeon-specific setup.
        /// </summary>
        protected override void OnCreated()
        {
        }
    }
}
