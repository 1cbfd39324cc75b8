/*
 * Exposes a player figure's profile as typed properties stored under short keys in the base
 * object's key-value data, with each getter returning a default when its key is absent. Setters
 * write straight through the base helpers. On flush, the figure first publishes its exported data
 * to the figure-flush event, then continues with the base flush.
 */
using System;

namespace ETModel
{
    public class FigureInfo : IRoleObject
    {
        public override string DataKey { get { return "fi"; } }

        public FigureInfo(DDomain domain, DData db) : base(domain, db, true, true)
        {
        }

        public string Name
        {
            get { return GetString("n", null); }
            set { SetString("n", value); }
        }

        public int Level
        {
            // An absent key reads as level 1 rather than zero, as does TitleLevel below.
            get { return GetInt("lv", 1); }
            set { SetInt("lv", value); }
        }

        public long MaxPower
        {
            get { return GetLong("mpw", 0); }
            set { SetLong("mpw", value); }
        }

        public int Icon
        {
            // An absent key yields 30001 instead of zero, so an unset icon still reads as a
            // specific value.
            get { return GetInt("ic", 30001); }
            set { SetInt("ic", value); }
        }

        public int Shape
        {
            get { return GetInt("sp", 0); }
            set { SetInt("sp", value); }
        }

        public int Frame
        {
            // The unset default here is 36001, not zero.
            get { return GetInt("hf", 36001); }
            set { SetInt("hf", value); }
        }

        public int[] Artifacts
        {
            get { return GetIntArray("af"); }
            // The array goes through the generic Set, while reads use GetIntArray on the same key.
            set { Set("af", value); }
        }

        public long CreateTime
        {
            get { return GetLong("ct", 0); }
            set { SetLong("ct", value); }
        }

        public long LastOfflineTime
        {
            get { return GetLong("loft", 0); }
            set { SetLong("loft", value); }
        }

        public long LastOnlineTime
        {
            get { return GetLong("lont", 0); }
            set { SetLong("lont", value); }
        }

        public int DailyOnlineTime
        {
            get { return GetInt("dont", 0); }
            set { SetInt("dont", value); }
        }

        public int TotalOnlineTime
        {
            get { return GetInt("tont", 0); }
            set { SetInt("tont", value); }
        }

        public long LastOnlineBalance
        {
            get { return GetLong("lonb", 0); }
            set { SetLong("lonb", value); }
        }

        public int[] Relics
        {
            get { return GetIntArray("re"); }
            set { Set("re", value); }
        }

        public int DistId
        {
            get { return GetInt("dist", 0); }
            set { SetInt("dist", value); }
        }

        public int Title
        {
            get { return GetInt("tl", 0); }
            set { SetInt("tl", value); }
        }

        public int ZoneHero
        {
            get { return GetInt("hero", 0); }
            set { SetInt("hero", value); }
        }

        public int[] LuckHeros
        {
            get { return GetIntArray("l"); }
            set { Set("l", value); }
        }

        public int[] LuckWeekHeros
        {
            get { return GetIntArray("w"); }
            set { Set("w", value); }
        }

        public int TitleLevel
        {
            get { return GetInt("tlv", 1); }
            set { SetInt("tlv", value); }
        }

        public long PvpPower
        {
            // Falls back to the "mpw" value until "pvp" has been written. For example, with mpw
            // 5000 and no pvp key, this returns 5000. After a set of 4200 it returns 4200, even if
            // MaxPower changes later. Setting never touches "mpw".
            get { return Contains("pvp") ? GetLong("pvp", 0) : GetLong("mpw", 0); }
            set { SetLong("pvp", value); }
        }

        protected override async ETTask OnFlushAsync()
        {
            // Awaits the figure-flush subscribers, passing them ExportToSync's result, before the
            // base flush runs.
            await AsyncEvent.RoleFigureFulsh.Publish(this, ExportToSync());
            await base.OnFlushAsync();
        }
    }
}
