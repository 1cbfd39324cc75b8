/*
 * Declares two theme modules stored on the "Common" Redis connection, plus the record type for one
 * of them. Each module's Create wraps a stored DData entry under its key in the module's record
 * type. The module's Name is the key its records are loaded from and saved under. RallyRushData
 * exposes state, time and a seed array as typed properties over named fields of the underlying
 * data.
 */
namespace ETModel
{
    public class RallyRushModule : DistThemeModule<RallyRushData>
    {
        public override string Name => "RallyRush";

        protected override RallyRushData Create(string key, DData data, bool markAsDirty)
        {
            return new RallyRushData(key, data, markAsDirty);
        }
    }

    public class RallyRushData : ThemeModuleData
    {
        public const string KeyTime = "time";
        public const string KeySeed = "seed";
        public const string KeyState = "state";
        /// <summary>
        /// Lists the three field names that the typed properties below read and write.
        /// </summary>
        public static System.Collections.Generic.HashSet<string> ReservedKeys = new System.Collections.Generic.HashSet<string>
        {
            KeyTime, KeySeed, KeyState
        };

        public int State
        {
            get { return GetInt(KeyState); }
            set { SetInt(KeyState, value); }
        }

        public long Time
        {
            get { return GetLong(KeyTime); }
            set { SetLong(KeyTime, value); }
        }

        public int[] Seeds
        {
            get { return GetIntArray(KeySeed); }
            // Unlike the other two setters, Seeds is written through the generic Set rather than a
            // typed setter.
            set { Set(KeySeed, value); }
        }

        public RallyRushData(string index, DData data, bool markAsDirty = false) : base(index, data, markAsDirty)
        {

        }

    }

    public class RallySingleMatchModule : DistThemeModule<RallyMatchData>
    {
        public override string Name => "RallySingleMatch";

        /// <summary>
        /// The Name differs from RallyRush, so the two modules persist their records under separate
        /// Redis keys.
        /// </summary>
        protected override RallyMatchData Create(string key, DData data, bool markAsDirty)
        {
            return new RallyMatchData(key, data, markAsDirty);
        }
    }
}
