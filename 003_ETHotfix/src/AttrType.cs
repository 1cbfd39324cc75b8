using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Attribute ids and attribute group keys. An attribute name maps to the id of its AttrConfig
    /// row; a group key is an AttributeType source, optionally combined with an id of that source
    /// (a skill, a buff, a map index...) so each gets its own group.
    /// </summary>
    public static class AttrType
    {
        public const long UnitEquip = AttributeType.UnitEquip;
        public const long DressAttr = AttributeType.Dress;
        public const int HomeGuardEquip = AttributeType.HomeGuardEquip;
        public const long WorldTreeLevel = AttributeType.WorldTree;
        /// <summary>The camp bonus the job trial gives the player's units.</summary>
        public const int PlayerAddition = AttributeType.JobTrial;
        /// <summary>A home guard hero's level-up attack bonus (home guard sources run from 201).</summary>
        public const int AtkBuffUnit = AttributeType.HomeGuardBase + 1;

        /// <summary>
        /// The source sits in the high 32 bits, so a combined key never equals a plain source and
        /// two ids of one source never meet.
        /// </summary>
        public static long BuildKey(long type, int id = 0)
        {
            return (type << 32) | (uint)id;
        }

        /// <summary>
        /// The id of the attribute's config row; 0 when no row has that name.
        /// </summary>
        public static int GetType(string key)
        {
            return AttrConfigCategory.Instance.GetConfig(key)?.Id ?? 0;
        }

        /// <summary>
        /// The attribute name of a config row id; null for an unknown id.
        /// </summary>
        public static string GetName(int type)
        {
            return AttrConfigCategory.Instance.Get(type)?.Key;
        }

        public static bool ExistType(string key)
        {
            return AttrConfigCategory.Instance.GetConfig(key) != null;
        }

        private static readonly Dictionary<Type, int> s_EnumBands = new Dictionary<Type, int>
        {
            { typeof(UnitRace), 1000 },
            { typeof(UnitJob), 2000 },
            { typeof(MonsterType), 3000 },
            { typeof(AtkType), 4000 },
            { typeof(UnitType), 5000 },
            { typeof(UnitAtkKind), 6000 },
            { typeof(UnitFloor), 7000 },
        };

        /// <summary>
        /// The sub-key an ext attribute row names for one value of a unit property (race, job,
        /// monster type, attack type, unit type, melee/ranged, floor): the property's band plus
        /// the value, e.g. UnitJob.Mage (2) gives 2002. A unit's CharacterAttr holds these as its
        /// rules, so only ext attributes for its own race, job... apply to it.
        /// </summary>
        public static int GetEnumType<T>(T value) where T : Enum
        {
            return s_EnumBands[typeof(T)] + Convert.ToInt32(value);
        }
    }
}
