/*
 * Keeps orders grouped by string key, plus a small snapshot of each owner's role, with a shared
 * task. Owner can be built from a live role or restored from a data record, and Export writes it
 * back using the same four keys that Restore reads.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class OrderComponent : SingleComponent<OrderComponent>
    {
        /// <summary>
        /// Snapshot of an owner's account, guid, name and level. It round-trips through data using
        /// the keys account, guid, name and level.
        /// </summary>
        public class Owner
        {
            public string Account;
            public string Guid;
            public string Name;

            public int Level;

            /// <summary>
            /// Refresh fills every field. Its dirty result is ignored here, since a new owner has
            /// nothing to compare against.
            /// </summary>
            public static Owner Create(Role role)
            {
                var owner = new Owner();
                owner.Refresh(role);
                return owner;
            }

            /// <summary>
            /// Missing keys give null strings and level 0.
            /// </summary>
            public static Owner Restore(DData data)
            {
                return new Owner()
                {
                    Account = data.QueryString("account", null),
                    Guid = data.QueryString("guid", null),
                    Name = data.QueryString("name", null),
                    Level = data.QueryInt("level", 0),
                };
            }

            /// <summary>
            /// Account, guid and name are always overwritten, but only a level change counts as
            /// dirty. For example, a role going from level 5 to 6 returns true, while a rename at
            /// the same level returns false.
            /// </summary>
            public bool Refresh(Role role)
            {
                bool dirty = false;
                Account = role.Player.Account;
                Guid = role.Guid;
                Name = role.Name;
                int level = role.Level;
                if (Level != level)
                {
                    Level = level;
                    dirty = true;
                }
                return dirty;
            }

            /// <summary>
            /// Writes the same keys that Restore reads, so Restore(Export()) gives back equal field
            /// values.
            /// </summary>
            public DData Export()
            {
                var data = new DData();
                data.Set("account", Account);
                data.Set("guid", Guid);
                data.Set("name", Name);
                data.Set("level", Level);
                return data;
            }
        }

        public ShareTask Task;

        /// <summary>
        /// Outer and inner maps are both keyed by strings, and each inner value is a data record.
        /// </summary>
        public Dictionary<string, Dictionary<string, DData>> Orders = new Dictionary<string, Dictionary<string, DData>>();
        public Dictionary<string, Owner> Owners = new Dictionary<string, Owner>();
    }
}
