/*
 * Mostly read-only view of a friend entry: the guid is the entity index, profile values such as
 * name, level and power are getter-only reads, and Time is the only writable value.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class Friend : IRoleEntity
    {
        /// <summary>
        /// Two shared bit-flag descriptors on separate keys, "0a" and "0b".
        /// </summary>
        public static readonly BitFlagValue32 DailyFlags = new BitFlagValue32("0a",1);
        public static readonly BitFlagValue32 StateFlags = new BitFlagValue32("0b", 1);

        public string Guid => this.Index; 

        public long Time { get => this.GetLong("time"); set => this.SetLong("time", value); }

        public int DistId => this.GetInt("dist");

        public string Name => this.GetString("n");

        public int Level => this.GetInt("lv");

        public long Power => this.GetLong("mpw");

        public int Icon => this.GetInt("ic");

        public int Frame => this.GetInt("hf");

        public long LastOfflineTime => this.GetLong("loft");

        public long LastOnlineTime => this.GetLong("lont");

        /// <summary>
        /// Returns an empty array, replacing whatever keys the base class lists.
        /// </summary>
        protected override IList<string> FilterKeys => System.Array.Empty<string>();

        public Friend(DContainer container, string index, DData db)
            : base(container, index, db, true)
        {
        }
    }
}
