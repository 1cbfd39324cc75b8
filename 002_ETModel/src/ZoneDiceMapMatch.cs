/*
 * Holds one zone's dice-map matching data in two parts: player levels under "p1" and match counts
 * under "p2", each key matching the DataKey its part declares. Import creates both parts from the
 * loaded data.
 */
namespace ETModel
{
    /// <summary>
    /// 掷色子地图匹配数据
    /// </summary>
    public class ZoneDiceMapMatch : ZoneGameplayDomain
    {
        public class SaveKey
        {
            public const string PlayerLevel = "p1";
            public const string MatchCount = "p2";

            public static readonly string[] All = new[] { PlayerLevel, MatchCount };
        }

        public DiceMapPlayerLevel PlayerLevel;

        public DiceMapMatchCount MatchCount;

        protected override string[] DataKeys => SaveKey.All;

        public ZoneDiceMapMatch() : base(nameof(ZoneDiceMapMatch))
        {
        }

        protected override void Import(DData data)
        {
            PlayerLevel = AddDObject(new DiceMapPlayerLevel(this, data));
            MatchCount = AddDObject(new DiceMapMatchCount(this, data));
        }
    }
}
