/*
 * Loads unit picture rows and groups them by Quality, then answers level, stat and upgrade
 * questions for a unit from the player's records. OnInitialized fills one list holding every row
 * and four lists for qualities 0 to 3. Every lookup goes through GetPictureConfigs, which picks
 * one of those lists. Stat totals add up the Atk, Hp, Def or Score of rows at or below a level,
 * and the event and max-level checks compare ToQuality against quality values read with
 * Player.GetRecord. Instance is assigned only in EndInit, so static callers see null before that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;
namespace ETHotfix
{
    [Config(-1073741568)]
    public class UnitPictureConfigCategory : ACategory<UnitPictureConfig>
    {
        /// <summary>
        /// Record kinds passed to Player.GetRecord together with a unit id. They read ownership,
        /// picture level, unit quality and merge quality.
        /// </summary>
        private const int UnitLvRecord = 1509;
        private const int PictureLvRecord = 1527;
        private const int UnitQualityRecord = 1528;
        private const int MergeQualityRecord = 1529;

        private List<UnitPictureConfig> m_PictureList;
        private List<UnitPictureConfig> m_SuitableListGreen;
        private List<UnitPictureConfig> m_SuitableListBlue;
        private List<UnitPictureConfig> m_SuitableListPurple;
        private List<UnitPictureConfig> m_SuitableListOrange;

        public static UnitPictureConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // The lists are rebuilt here from dict. A row whose Quality is outside 0 to 3 ends up
            // only in m_PictureList.
            m_PictureList = new List<UnitPictureConfig>();
            m_SuitableListGreen = new List<UnitPictureConfig>();
            m_SuitableListBlue = new List<UnitPictureConfig>();
            m_SuitableListPurple = new List<UnitPictureConfig>();
            m_SuitableListOrange = new List<UnitPictureConfig>();
            dict.Foreach((key, value) =>
            {
                m_PictureList.Add(value);
                if (value.Quality == 0)
                {
                    m_SuitableListGreen.Add(value);
                }
                if (value.Quality == 1)
                {
                    m_SuitableListBlue.Add(value);
                }
                if (value.Quality == 2)
                {
                    m_SuitableListPurple.Add(value);
                }
                if (value.Quality == 3)
                {
                    m_SuitableListOrange.Add(value);
                }
            });
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so a caller that edits it changes this
        /// category. Any quality other than 0 to 3 gets every row.
        /// </summary>
        public List<UnitPictureConfig> GetPictureConfigs(int quality)
        {
            switch (quality)
            {
                case 0:
                    return m_SuitableListGreen;
                case 1:
                    return m_SuitableListBlue;
                case 2:
                    return m_SuitableListPurple;
                case 3:
                    return m_SuitableListOrange;
                default:
                    return m_PictureList;
            }
        }

        /// <summary>
        /// Returns null when pictureLv is above the group's highest Lv. Otherwise Find returns the
        /// first row with that Lv, or null if none matches. Example: rows Lv 1 to 5; pictureLv 6
        /// gives null and pictureLv 3 gives the Lv 3 row.
        /// </summary>
        public UnitPictureConfig GetNewConfig(int quality, int pictureLv)
        {
            if (pictureLv > GetPictureConfigs(quality).Max(a => { return a.Lv; }))
            {
                return null;
            }
            return GetPictureConfigs(quality).Find(a => { return a.Lv == pictureLv; });
        }

        public List<UnitPictureConfig> GetOldPictureConfigs(int quality, int pictureLv)
        {
            return GetPictureConfigs(quality).FindAll(a => { return a.Lv <= pictureLv; });
        }

        /// <summary>
        /// Starts from addValue and adds the chosen field of each row. A type not handled by the
        /// switch returns addValue unchanged. Example: Atk 10 and 15 with addValue 5 gives 30.
        /// </summary>
        public int GetOldValue(List<UnitPictureConfig> configs, int addValue, PictureValueType type)
        {
            int value = addValue;
            for (int i = 0; i < configs.Count; i++)
            {
                switch (type)
                {
                    case PictureValueType.Attack:
                        value = value + configs[i].Atk;
                        break;
                    case PictureValueType.Hp:
                        value = value + configs[i].Hp;
                        break;
                    case PictureValueType.Defend:
                        value = value + configs[i].Def;
                        break;
                    case PictureValueType.Score:
                        value = value + configs[i].Score;
                        break;
                    default:
                        break;
                }
            }
            return value;
        }

        /// <summary>
        /// Single-row form of the sum above.
        /// </summary>
        public int GetOldValue(UnitPictureConfig config, int addValue, PictureValueType type)
        {
            int value = addValue;
            switch (type)
            {
                case PictureValueType.Attack:
                    value = value + config.Atk;
                    break;
                case PictureValueType.Hp:
                    value = value + config.Hp;
                    break;
                case PictureValueType.Defend:
                    value = value + config.Def;
                    break;
                case PictureValueType.Score:
                    value = value + config.Score;
                    break;
                default:
                    break;
            }
            return value;
        }


        /// <summary>
        /// Sums the field over every row of the unit's quality group whose Lv is at or below
        /// prictureLv. Example: Atk rows Lv1 = 10, Lv2 = 15, Lv3 = 20 at level 2 give 25.
        /// </summary>
        public int GetPictureValue(int id, PictureValueType type, int prictureLv)
        {
            int value = 0;
            UnitConfig config = UnitConfigCategory.Instance.Get(id);
            var configs = GetPictureConfigs(config.Quality);
            for (int j = 0; j < configs.Count; j++)
            {
                UnitPictureConfig pictureConfig = configs[j];
                if (pictureConfig.Lv <= prictureLv)
                {
                    value = value + GetOldValue(pictureConfig, 0, type);
                }
            }
            return value;
        }

        /// <summary>
        /// Each key from UnitPictureSortConfigCategory is used as a unit id, paired with the
        /// player's picture level for that key.
        /// </summary>
        public int GetPictureValueAll(PictureValueType type, Player player)
        {
            int[] keys = UnitPictureSortConfigCategory.Instance.GetKeys();
            int value = 0;
            for (int i = 0; i < keys.Length; i++)
            {
                value += GetPictureValue(keys[i], type, player.GetRecord(PictureLvRecord, keys[i]));
            }
            return value;
        }

        /// <summary>
        /// isNext looks one level ahead. Example: level 4 becomes 5, and if 5 is past the highest
        /// Lv of 4, the Lv 4 row is used. A nonzero ToQuality wins over the row's own Quality.
        /// </summary>
        public Quality GetPictureStar(UnitConfig unit, int pictureLv, bool isNext = false)
        {
            if (isNext)
            {
                pictureLv += 1;
            }
            var config = GetPictureConfigs(unit.Quality);
            // A level past the group's highest uses the highest row.
            if (config.Count == 0 || pictureLv == 0)
            {
                if (pictureLv == 0 && config.Count > 0)
                {
                    return (Quality)config[0].Quality;
                }
                return Quality.Green;
            }
            var newConfig = GetNewConfig(unit.Quality, pictureLv) ?? GetNewConfig(unit.Quality, config.Max(a => a.Lv));
            if (newConfig.ToQuality != 0)
            {
                return (Quality)newConfig.ToQuality;
            }
            return (Quality)newConfig.Quality;
        }

        /// <summary>
        /// Returns the index of the first owned unit that has an event, or -1 if none has one. An
        /// owned unit has an event when its picture level is 0, or when its recorded quality is
        /// above its base quality and the row at its level converts to a lower quality.
        /// </summary>
        public int GetHaveEventIndex(int[] units, Player player)
        {
            for (int i = 0; i < units.Length; i++)
            {
                UnitConfig config = UnitConfigCategory.Instance.Get(units[i]);
                bool haveUnit = player.GetRecord(UnitLvRecord, units[i]) > 0;
                int pictureLv = player.GetRecord(PictureLvRecord, units[i]);
                int quality = player.GetRecord(UnitQualityRecord, units[i]);
                if (config.UnitType == UnitType.Charger)
                {
                    quality = player.GetRecord(MergeQualityRecord, units[i]);
                }
                if (haveUnit)
                {
                    if (pictureLv == 0)
                    {
                        return i;
                    }
                    if (quality.IsQualityGreater(config.Quality) && GetNewConfig(config.Quality, pictureLv).ToQuality.IsQualitySmaller(quality))
                    {
                        return i;
                    }
                }

            }
            return -1;
        }

        /// <summary>
        /// Same test as GetHaveEventIndex for one unit, but without the check that recorded quality
        /// is above the base quality. An unowned unit returns false before any other record is
        /// read.
        /// </summary>
        public bool GetUnitIsHaveEvent(int id, Player player)
        {
            UnitConfig config = UnitConfigCategory.Instance.Get(id);
            bool haveUnit = player.GetRecord(UnitLvRecord, id) > 0;
            if (!haveUnit) { return false; }
            int pictureLv = player.GetRecord(PictureLvRecord, id);
            int quality = player.GetRecord(UnitQualityRecord, id);
            if (config.UnitType == UnitType.Charger)
            {
                quality = player.GetRecord(MergeQualityRecord, id);
            }
            if (haveUnit)
            {
                if (pictureLv == 0 || GetNewConfig(config.Quality, pictureLv).ToQuality.IsQualitySmaller(quality))
                {
                    return true;
                }
            }
            return false;
        }
        //图鉴的是否已经最大等级
        public bool GetIsMaxLv(int unitID,int quality,int pictureLv)
        {
            if (pictureLv == 0)
            {
                return false;
            }
            int maxQuality = UnitQualityConfigCategory.Instance.GetMaxQuality(unitID);
            var configs = GetPictureConfigs(quality);
            if (configs.Count <= 1)
            {
                return true;
            }
            foreach (var item in configs)
            {
                if (item.ToQuality == maxQuality && item.Lv == pictureLv)
                {
                    return true;
                }
            }
            return false;
        }
        //图鉴是否需要培养
        public bool GetIsNeedUp(int quality, int pictureLv,int maxQuality)
        {
            if (pictureLv == 0)
            {
                return false;
            }
            var configs = GetPictureConfigs(quality);
            foreach (var item in configs)
            {
                if (item.ToQuality == maxQuality &&item.Lv>pictureLv)
                {
                    return true;
                }
            }
            return false;
        }
        //图鉴是需要培养或者可激活
        public bool GetIsNeedUpOrAct(int quality, int pictureLv, int maxQuality)
        {
            var configs = GetPictureConfigs(quality);
            foreach (var item in configs)
            {
                if (item.ToQuality == maxQuality && item.Lv > pictureLv)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Next level, clamped to the highest Lv in the group. Example: with max 5, level 2 gives 3
        /// and level 5 stays 5.
        /// </summary>
        public int GetNextLv(int quality, int pictureLv)
        {
            pictureLv++;
            if (pictureLv > GetPictureConfigs(quality).Max(a => { return a.Lv; }))
            {
                pictureLv = GetPictureConfigs(quality).Max(a => { return a.Lv; });
            }
            return pictureLv;
        }

        /// <summary>
        /// Counts sort keys whose recorded picture level is nonzero.
        /// </summary>
        public int GetActivation(Player player)
        {
            int num = 0;
            var array = UnitPictureSortConfigCategory.Instance.GetKeys();
            foreach (var item in array)
            {
                num += player.GetRecord(PictureLvRecord, item) == 0 ? 0 : 1;
            }
            return num;
        }

        public override Type ConfigType { get { return typeof(UnitPictureConfig); } }
        public override string ConfigFile { get { return "Unit/UnitPictureConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            // Set after base.EndInit so the static accessor is exposed only once loading has
            // finished.
            Instance = this;
        }
    }
}
