/*
 * Holds one zone's race data with the same layout as WildRoarData: a profile under "p1" and a
 * legion container under "p2", both created in Import. IsJoin reports whether the container has an
 * entry keyed by the given legion id, and LegionCount is its number of entries.
 */
using System;
using System.Linq;

namespace ETModel
{
    /// <summary>
    /// 星球大冲刺数据
    /// </summary>
    public class ZoneWildRoarData : ZoneGameplayDomain
    {
        public class SaveKey
        {
            public const string Profile = "p1";
            public const string Legions = "p2";

            public static readonly string[] All = new[]
                { Profile, Legions };
        }

        public WildRoarProfile Profile;

        /// <summary>
        /// 战队列表
        /// </summary>
        public WildRoarLegionContainer Legions;

        public int LegionCount => Legions.Count;

        protected override string[] DataKeys => SaveKey.All;

        public ZoneWildRoarData() : base(nameof(ZoneWildRoarData))
        {
        }

        protected override void Import(DData data)
        {
            Profile = AddDObject(new WildRoarProfile(this, data));
            Legions = AddDContainer(new WildRoarLegionContainer(this, data));
        }

        public bool IsJoin(string legion)
        {
            return Legions.Contains(legion);
        }
    }
}
