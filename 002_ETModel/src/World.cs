/*
 * Defines the short data keys under which world profiles are saved, plus the key groups that
 * decide which profiles each world loads and which it exports. GameKeys is what GameWorld returns
 * as its DataKeys, and ClientKeys filters what GameWorld exports. World itself only holds the
 * game, zone and charge profile fields that a subclass fills in.
 */
using MongoDB.Bson;
using System.Collections.Generic;

namespace ETModel
{
    public class WorldSaveKeys
    {
        public const string GameProfile = "p1";
        public const string ZoneProfile = "p2";
        public const string AreaProfile = "p3";
        /// <summary>
        /// The same value as GameMiscProfile.DataKey. It is part of GameKeys and ZoneKeys but not
        /// of ClientKeys.
        /// </summary>
        public const string MiscProfile = "p6";
        public const string ChargeProfile = "p7";

        public static readonly string[] GameKeys = { 
                                                    GameProfile, 
                                                    MiscProfile, 
                                                    ChargeProfile 
                                                   };

        /// <summary>
        /// A HashSet, so GameWorld's per-key Contains checks are lookups rather than scans.
        /// GameWorld also uses its Count to size the exported DData.
        /// </summary>
        public static readonly HashSet<string> ClientKeys = new HashSet<string>() 
                                                   { 
                                                    GameProfile, 
                                                    ZoneProfile,
                                                    ChargeProfile 
                                                   };
    
        /// <summary>
        /// Pairs the zone profile key with the misc key. ZoneReplicas below holds only the zone
        /// profile key.
        /// </summary>
        public static readonly string[] ZoneKeys = { 
                                                    ZoneProfile, 
                                                    MiscProfile
                                                   };

        public static readonly HashSet<string> ZoneReplicas = new HashSet<string> {
                                                    ZoneProfile
                                                   };
    }

    /// <summary>
    /// The three profile fields start as null and are filled by a subclass, as GameWorld.Import
    /// does.
    /// </summary>
    public abstract class World : ServerDomain
    {
        public GameWorldProfile Game;
        public ZoneWorldProfile Zone;
        public GameChargeProfile Charge;

        protected World(string domainKey) : base(domainKey)
        {
        }
    }
}
