/*
 * Theme module named "ThemeRush" on the "Common" Redis connection. Its record keeps a progress
 * value under the field "pv".
 */
namespace ETModel
{
    public class ThemeRushModule : DistThemeModule<ThemeRushData>
    {
        public override string Name => "ThemeRush";

        protected override ThemeRushData Create(string key, DData data, bool markAsDirty)
        {
            return new ThemeRushData(key, data, markAsDirty);
        }
    }

    public class ThemeRushData : ThemeModuleData
    {
        public int ProgValue
        {
            get { return GetInt("pv"); }
            // Besides storing the value, the setter adds the record to the owning module's
            // SyncDirties set.
            set { SetInt("pv", value); Owner.SetSyncDirty(this); }
        }

        public ThemeRushData(string index, DData data, bool markAsDirty = false) : base(index, data, markAsDirty)
        {

        }
    }
}
