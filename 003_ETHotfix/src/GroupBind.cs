/*
 * Extension tests on UnitType plus two tables that map shield buff types to numeric ids. Is widens
 * Hero to also match Summoned and Suming, and Part to match Army, Engine and EngineSkill. Every
 * other type must match exactly.
 */
using ETModel;
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
    public static class UnitTypeExtensions
    {
        /// <summary>
        /// The switch is on the receiver, not the argument. UnitType.Hero.Is(UnitType.Summoned) is
        /// true, but UnitType.Summoned.Is(UnitType.Hero) is false, because Summoned falls to the
        /// exact-match arm.
        /// </summary>
        public static bool Is(this UnitType type, UnitType unitType)
        {
            return type switch
            {
                UnitType.Hero => IsHero(unitType),
                UnitType.Part => IsPart(unitType),
                _ => type == unitType,
            };
        }

        public static bool IsHero(this UnitType type)
        {
            return (type == UnitType.Hero || type == UnitType.Summoned || type == UnitType.Suming);
        }

        public static bool IsPart(this UnitType type)
        {
            return type == UnitType.Army || type == UnitType.Engine || type == UnitType.EngineSkill;
        }

        public static bool IsShpae(this UnitType type)
        {
            return type == UnitType.Castle;
        }
    }

    public static class SpecialBuff
    {
        /// <summary>
        /// Shields and SpecialShields are separate tables, so a lookup in one does not see the
        /// other's seven or two entries.
        /// </summary>
        public static Dictionary<BuffType, int> Shields = new Dictionary<BuffType, int>
        {
            { BuffType.HpShield,322},
            { BuffType.Dedicate,401},
        };

        public static Dictionary<BuffType, int> SpecialShields = new Dictionary<BuffType, int>
        {
            { BuffType.SkyShield,438},
            { BuffType.MagicShield,656},
            { BuffType.HighShield,672},
            { BuffType.Floor1Shield,673},
            { BuffType.Floor2Shield,674},
            { BuffType.Floor3Shield,675},
            { BuffType.PhysicsShield,676},
        };
    }
}
