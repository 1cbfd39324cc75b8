/*
 * Defines the theme boss module and its data. The data exposes the boss event's time, stage,
 * damage and target damage as typed properties over the keys time, step, damage and target. The
 * event counts as active once the stored time is above zero.
 */
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    public class ThemeBossModule : ZoneThemeModule<ThemeBossData>
    {
        public override string Name => "ThemeBoss";

        protected override ThemeBossData Create(string key, DData data, bool markAsDirty)
        {
            return new ThemeBossData(key, data, markAsDirty);
        }
    }

    [BsonIgnoreExtraElements(Inherited = true)]
    public class ThemeBossData : ThemeModuleData
    {
        // 是否开启
        public bool IsActive => ServerTime > 0;

        // 时间
        public long ServerTime
        {
            get => GetLong("time");
            set => CompareSetLong("time", value);
        }

        // 阶段
        public int Stage
        {
            // Stage is stored under the key step, not stage, so other readers of this data must
            // use that key.
            get => GetInt("step");
            set => CompareSetInt("step", value);
        }

        // 伤害
        public long Damage
        {
            get => GetLong("damage");
            set => CompareSetLong("damage", value);
        }

        // 目标
        public long TargetDamage
        {
            get => GetLong("target");
            set => CompareSetLong("target", value);
        }

        public ThemeBossData(string index, DData data, bool markAsDirty = false) : base(index, data, markAsDirty)
        {
        }
    }
}
