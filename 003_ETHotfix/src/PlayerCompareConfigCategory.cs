/*
 * Computes a player's comparison score by looking up per-category scoring rows from config and
 * applying them to a player's team data. At load, the rows are indexed by Type and then Quality
 * into a nested dictionary, and every Get*Score method reads them through GetConfigByType. Each
 * score method takes the same DData team, reads one subsystem from it (heroes, ark shapes,
 * collections, equipment, thrones, emblems, holy items, world tree, zodiac, drones, hero spirit)
 * and returns an int total. Several methods reach the rows through the static Instance rather than
 * this, so EndInit must have run before any score is asked for.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// 玩家属性配置
    /// </summary>
    [ConfigAttribute(-1073741824)]
    public class PlayerCompareConfigCategory : ACategory<PlayerCompareConfig>
    {
        /// <summary>
        /// Type → Quality → row index, filled once in OnInitialized from the base dict. The Type
        /// code selects the subsystem (0 hero, 1 ark, 2 collection, 3 equip, 4 throne, 5 emblem, 6
        /// holy item, 7 world tree, 8 zodiac, 9 drone). Quality is usually an item quality, but it
        /// can also be 0 for a subsystem-wide row, a negative emblem skill level, or a drone id.
        /// </summary>
        Dictionary<int, Dictionary<int, PlayerCompareConfig>> m_TypeConfigs;

        /// <summary>
        /// 玩家属性配置组件
        /// </summary>
        public static PlayerCompareConfigCategory Instance;

        public override Type ConfigType => typeof(PlayerCompareConfig);

        public override string ConfigFile => "PlayerCompareConfig";

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Rebuilt from scratch, so a second initialization does not keep stale rows. If two
            // rows share the same Type and Quality, the later one in dict enumeration order
            // overwrites the earlier one.
            m_TypeConfigs = new Dictionary<int, Dictionary<int, PlayerCompareConfig>>();
            foreach (var config in dict.Values)
            {
                if (!m_TypeConfigs.ContainsKey(config.Type)) m_TypeConfigs[config.Type] = new Dictionary<int, PlayerCompareConfig>();
                m_TypeConfigs[config.Type][config.Quality] = config;
            }
        }

        public override void EndInit()
        {
            base.EndInit();
            // Publishing the singleton only after base.EndInit means Instance stays null until
            // loading has finished, and the score methods below depend on it.
            Instance = this;
        }

        public Dictionary<int, PlayerCompareConfig> GetConfigs(int type)
        {
            if (m_TypeConfigs.TryGetValue(type, out var configs)) return configs;
            // On an unknown type this returns a fresh empty dictionary that is not stored, so
            // callers always get a non-null result but anything added to it is lost.
            return new Dictionary<int, PlayerCompareConfig>();
        }

        /// <summary>
        /// Returns null when either the type or the quality has no row. Callers guard against this
        /// with ?. and ?? 0 so a missing row scores nothing.
        /// </summary>
        public PlayerCompareConfig GetConfigByType(int type, int quality)
        {
            var configs = GetConfigs(type);
            if (configs.TryGetValue(quality, out var config)) return config;
            return null;
        }

        /// <summary>
        /// 获取英雄分
        /// </summary>
        public int GetHeroScore(DData team)
        {
            int total = 0;
            // Walks the team's slot list. For each slot holding a hero, it adds fixed, level, star
            // and awaken terms taken from the type 0 row that matches the hero's effective
            // quality.
            var heros = team.QueryData("team").QueryDataList("SlotInfos");
            foreach (var hero in heros)
            {
                int unitId = hero.QueryInt("UnitId");
                var config = UnitConfigCategory.Instance.Get(unitId);
                // Units that are unknown to the unit config, or are not heroes, contribute
                // nothing.
                if (config == null || !config.IsHero) continue;
                int quality = config.Quality;
                // An SS or SSS extra quality replaces the base quality with 4 or 5, so those
                // heroes are scored on a higher row than their base Quality alone would select.
                if (config.ExQuality == ExQuality.SS) 
                {
                    quality = 4;
                }
                else if (config.ExQuality == ExQuality.SSS) 
                {
                    quality = 5;
                }
                var heroConfig = GetConfigByType(0, quality);   // 0表示英雄
                total += heroConfig?.UpScore[0] ?? 0;
                // In the expression heroConfig?.X[0] * n, the multiplication is lifted to int?, so
                // a null row gives null and ?? 0 turns it into 0. For example, LevelScore[0] = 2
                // and Level = 10 add 20.
                total += heroConfig?.LevelScore[0] * hero.QueryInt("Level") ?? 0;
                // The star count is derived from the slot's Quality value through CollectionUtil,
                // not read directly. That count multiplies StarScore[0].
                total += heroConfig?.StarScore[0] * SingleComponent<CollectionUtil>.Instance.GetHeroQualityStar(hero.QueryInt("Quality")) ?? 0;
                total += heroConfig?.AwakonScore[0] * hero.QueryInt("Awaken") ?? 0;
                // Demigod and Darkin heroes add a second full set of terms from index 1 of the
                // same row's arrays, so their rows need at least two entries in each array.
                if (config.UnitRace == UnitRace.Demigod || config.UnitRace == UnitRace.Darkin)
                {
                    total += heroConfig?.UpScore[1] ?? 0;
                    total += heroConfig?.LevelScore[1] * hero.QueryInt("Level") ?? 0;
                    total += heroConfig?.StarScore[1] * SingleComponent<CollectionUtil>.Instance.GetHeroQualityStar(hero.QueryInt("Quality")) ?? 0;
                    total += heroConfig?.AwakonScore[1] * hero.QueryInt("Awaken") ?? 0;
                }
            }

            return total;
        }

        /// <summary>
        /// 方舟实验室分
        /// </summary>
        public int GetArkLabScore(DData team)
        {
            int total = 0;
            // The Shapes entries are keyed by shape id as a decimal string. Int32.Parse throws on
            // a key that is not numeric. Ids that are not found in the shape config are skipped.
            var shapes = team.QueryData("Shapes");
            if (shapes != null)
            {
                foreach (var shape in shapes)
                {
                    var config = ShapesConfigCategory.Instance.Get(Int32.Parse(shape.Key));
                    if (config == null) continue;
                    var shapeConfig = PlayerCompareConfigCategory.Instance.GetConfigByType(1, config.Quality);   // 1表示方舟
                    total += shapeConfig?.UpScore[0] ?? 0;
                    // Each shape's "st" value counts its stars, and the fixed UpScore is added
                    // once per owned shape.
                    total += shapeConfig?.StarScore[0] * (shape.Value as DData).QueryInt("st") ?? 0;
                }
            }

            var shapeFetters = team.QueryData("ShapeFetter");
            if (shapeFetters != null)
            {
                // Every fetter defined in config is checked against the player's fetter data. Only
                // fetters with a level above 0 score, at AtlasScore × level, and the row is chosen
                // by the quality of the fetter's first listed shape.
                foreach (var key in ShapeFetterConfigCategory.Instance.Keys)
                {
                    int level = PlayerProfile.ShapeFetters.Get(shapeFetters, key);
                    if (level > 0)
                    {
                        var shapeFetterConfig = ShapeFetterConfigCategory.Instance.Get(key);
                        if (shapeFetterConfig != null && shapeFetterConfig.Shapes.Length > 0)
                        {
                            var shapeConfig = ShapesConfigCategory.Instance.Get(shapeFetterConfig.Shapes[0]);
                            if (shapeConfig != null)
                            {
                                var shapeConfig2 = PlayerCompareConfigCategory.Instance.GetConfigByType(1, shapeConfig.Quality);    // 1表示方舟
                                total += shapeConfig2 == null ? 0 : shapeConfig2.AtlasScore * level;
                            }
                        }
                    }
                }
            }
            var shapeLv = team.QueryInt("ShapeLv");
            // The overall ark star is one per 20 levels plus one, and it is forced to 0 at level
            // 0. For example, level 19 gives 1, level 45 gives 2 + 1 = 3, and level 0 gives 0. Max
            // clamps a negative result, such as level −40 giving −1, up to 0.
            var shapeStar = UnityEngine.Mathf.Max(0, shapeLv / 20 + 1);
            if (shapeLv == 0) shapeStar = 0;
            // The type 1, quality 0 row holds the account-wide ark per-level and per-star values,
            // separate from the per-shape quality rows above.
            var allShapeConfig = PlayerCompareConfigCategory.Instance.GetConfigByType(1, 0);    // 1表示方舟
            total += shapeLv * allShapeConfig.LevelScore[0];
            total += shapeStar * allShapeConfig.StarScore[0];

            return total;
        }

        /// <summary>
        /// 星座分
        /// </summary>
        public int GetCollectionsScore(DData team)
        {
            int total = 0;
            var collections = team.QueryData("Collections");
            if (collections != null)
            {
                foreach (var collection in collections)
                {
                    // Collection keys are parsed as ids. Each known collection adds UpScore plus
                    // star × StarScore plus level × LevelScore from the type 2 row for its
                    // quality.
                    var config = CollectionConfigCategory.Instance.Get(Int32.Parse(collection.Key));
                    if (config == null) continue;
                    int lv = (collection.Value as DData).QueryInt("lv");
                    int star = (collection.Value as DData).QueryInt("st");
                    var collConfig = PlayerCompareConfigCategory.Instance.GetConfigByType(2, config.Quality);   // 2表示星座
                    total += collConfig?.UpScore[0] ?? 0;
                    total += collConfig?.StarScore[0] * star ?? 0;
                    total += collConfig?.LevelScore[0] * lv ?? 0;
                }
            }

            var skills = team.QueryIntList("CollectionSkills");
            if (skills != null)
            {
                foreach (var skillId in skills)
                {
                    // Each unlocked collection skill adds that quality row's SuitScore once, with
                    // the quality taken from the skill's group config. Skill ids that no group
                    // knows are skipped.
                    var config = CollectionGroupConfigCategory.Instance.GetSkillGroupConfig(skillId);
                    if (config == null) continue;
                    var collConfig = PlayerCompareConfigCategory.Instance.GetConfigByType(2, config.SkillQuality);
                    total += collConfig?.SuitScore ?? 0;
                }
            }

            return total;
        }

        /// <summary>
        /// 获得装备分
        /// </summary>
        public int GetEquipScore(DData team)
        {
            int total = 0;
            // Equipment is bucketed by its "er" value so that set bonuses can be judged per group
            // after every item has been scored individually.
            Dictionary<long, List<DData>> allEquipClassGroup = new Dictionary<long, List<DData>>();
            var equips = team.QueryData("Equips");
            Dictionary<long, Dictionary<int, int>> allEquipStarGroup = new Dictionary<long, Dictionary<int, int>>();
            if (equips != null)
            {
                foreach (var equipObj in equips.Values)
                {
                    var equip = equipObj as DData;
                    int  ClassId = equip.QueryInt("ClassId");
                    long groupId = equip.QueryLong("er");
                    if (!allEquipClassGroup.ContainsKey(groupId))
                    {
                        allEquipClassGroup[groupId] = new List<DData>();
                    }
                    allEquipClassGroup[groupId].Add(equip);

                    var config = ItemConfigCategory.Instance.Get(ClassId);
                    if (config != null)
                    {
                        var eqpConfig = PlayerCompareConfigCategory.Instance.GetConfigByType(3, config.Quality);   // 3表示装备
                        // Every item with a known item config gets its quality row's UpScore[0] if
                        // that array is non-empty. Items of unknown class are still put into a
                        // group but score nothing alone.
                        if (eqpConfig.UpScore != null && eqpConfig.UpScore.Length > 0)
                        {
                            total += eqpConfig.UpScore[0];
                        }
                        // Only quality 5 items add GoldScore indexed by their star count, plus
                        // RefineScore × "slv" and SoulScore × "ak". The GoldScore array therefore
                        // needs an entry for every star value that can occur.
                        if (config.Quality == 5)
                        {
                            int star = equip.QueryInt("st");
                            int sLv = equip.QueryInt("slv");
                            int aken = equip.QueryInt("ak");
                            total += eqpConfig?.GoldScore[star] ?? 0;
                            total += eqpConfig?.RefineScore * sLv ?? 0;
                            total += eqpConfig?.SoulScore * aken ?? 0;

                            if (!allEquipStarGroup.ContainsKey(groupId))
                            {
                                allEquipStarGroup[groupId] = new Dictionary<int, int>();
                            }
                            allEquipStarGroup[groupId][ClassId] = star;
                        }
                    }
                }
            }
            if (allEquipClassGroup.Count > 0)
            {
                foreach (var value in allEquipClassGroup.Values)
                {
                    // For each group, the group attributes computed from its items are checked
                    // against every known attribute type. Each attribute found adds SuitScore from
                    // the type 3 row whose quality is the attribute's Item2.
                    var groupAttrs = EquipGroupAttrConfigCategory.Instance.GetEquipGroupAttrs(value);
                    foreach (var key in EquipGroupAttrConfigCategory.s_AttrTypes)
                    {
                        if (groupAttrs.TryGetValue(key, out var attrGroup))
                        {
                            var eqpConfig = PlayerCompareConfigCategory.Instance.GetConfigByType(3, attrGroup.Item2);   // 3表示装备
                            total += eqpConfig?.SuitScore ?? 0;
                        }
                    }
                }
                foreach (var value in allEquipClassGroup)
                {
                    int num = 0;
                    foreach (var item in value.Value)
                    {
                        int ClassId = item.QueryInt("ClassId");
                        // Counts the quality 5 items in the group. The gold-suit bonus is added
                        // only when the count is exactly four, so a group with three or five gold
                        // items gets no GoldSuitScore.
                        if (ItemConfigCategory.Instance.Get(ClassId).Quality == 5)
                        {
                            num++;
                        }
                    }
                    if (num == 4)
                    {
                        var eqpConfig = PlayerCompareConfigCategory.Instance.GetConfigByType(3, 5);   // 3表示装备
                        total += eqpConfig?.GoldSuitScore[0] ?? 0;
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// 获得王座分
        /// </summary>
        public int GetThroneScore(DData team)
        {
            int total = 0;
            var thrones = team.QueryData("Thrones");
            if (thrones != null)
            {
                foreach (var throne in thrones)
                {
                    // A throne scores only when its "us" array holds at least one id greater than
                    // 0. Despite its name, isZero becomes true exactly in that case.
                    long[] uids = (throne.Value as DData).QueryLongArray("us");
                    if (uids != null && uids.Length > 0)
                    {
                        bool isZero = false;
                        foreach (var uid in uids)
                        {
                            if (uid > 0)
                            {
                                isZero = true;
                                break;
                            }
                        }
                        // Throne keys are parsed as ids. The throne's quality selects the type 4
                        // row, which then gives the fixed, level and star terms.
                        int id = Int32.Parse(throne.Key);
                        var config = ThroneConfigCategory.Instance.Get(id);
                        if (config != null && isZero)
                        {
                            var throneConfig = PlayerCompareConfigCategory.Instance.GetConfigByType(4, config.Quality);   // 4表示王座
                            total += throneConfig?.UpScore[0] ?? 0;
                            total += throneConfig?.LevelScore[0] * (throne.Value as DData).QueryInt("lv") ?? 0;
                            total += throneConfig?.StarScore[0] * (throne.Value as DData).QueryInt("st") ?? 0;
                            // 计算额外的加成
                            int extraId = (throne.Value as DData).QueryInt("it");
                            // A positive "it" value names another throne in the same Thrones data.
                            // That throne's fixed, level and star terms, worked out from its own
                            // row, are added at 25%, with the fraction dropped by the int cast.
                            // For example, 10 + 3×4 + 5×2 = 32 gives 8.
                            if (extraId > 0)
                            {
                                var extraThroneObj = thrones.QueryData(extraId.ToString());
                                if (extraThroneObj != null)
                                {
                                    var extraConfig = ThroneConfigCategory.Instance.Get(extraId);
                                    if (extraConfig != null)
                                    {
                                        var extraThroneConfig = PlayerCompareConfigCategory.Instance.GetConfigByType(4, extraConfig.Quality);   // 4表示王座
                                        int bonusScore = 0;
                                        bonusScore += extraThroneConfig?.UpScore[0] ?? 0;
                                        bonusScore += extraThroneConfig?.LevelScore[0] * extraThroneObj.QueryInt("lv") ?? 0;
                                        bonusScore += extraThroneConfig?.StarScore[0] * extraThroneObj.QueryInt("st") ?? 0;
                                        bonusScore = (int)(bonusScore * 0.25f);
                                        total += bonusScore;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // 图鉴额外加成
            if (thrones != null)
            {
                // The second pass adds AtlasScore × stars for every known throne, whether occupied
                // or not. This is separate from the occupancy-gated scoring above.
                foreach (var throne in thrones)
                {
                    int id = Int32.Parse(throne.Key);
                    var config = ThroneConfigCategory.Instance.Get(id);
                    if (config != null)
                    {
                        var throneConfig = PlayerCompareConfigCategory.Instance.GetConfigByType(4, config.Quality);   // 4表示王座
                        total += throneConfig?.AtlasScore * (throne.Value as DData).QueryInt("st") ?? 0;
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// 获得纹章分
        /// </summary>
        public int GetEmblemScore(DData team)
        {
            int total = 0;
            var emblems = team.QueryData("Emblems");
            if (emblems != null)
            {
                // Each emblem with a known class adds its quality row's UpScore. Then each entry
                // in its "s" array is decoded into a skill id and a base level, and each one adds
                // a further bonus.
                foreach (var emblemObj in emblems.Values)
                {
                    var emblem = emblemObj as DData;
                    int  ClassId = emblem.QueryInt("ClassId");
                    var config = EmblemConfigCategory.Instance.Get(ClassId);
                    if (config != null)
                    {
                        var emblemConfig = PlayerCompareConfigCategory.Instance.GetConfigByType(5, config.Quality);   // 5表示纹章
                        total += emblemConfig?.UpScore[0] ?? 0;
                        var ens = emblem.QueryIntArray("s");
                        if (ens != null && ens.Length > 0)
                        {
                            int lv = emblem.QueryInt("lv");
                            for (int i = 0; i < ens.Length; i++)
                            {
                                int skillId = EmblemEnsExtension.GetSkillId(ens[i]);
                                // The effective skill level is the decoded level plus the emblem's
                                // own level, capped at the skill's MaxLevel. For example, decoded
                                // 2 plus emblem level 3 with a cap of 4 gives 4.
                                int skillLv = System.Math.Min((EmblemSkillConfigCategory.Instance.Get(skillId)).MaxLevel, EmblemEnsExtension.GetSkillLevel(ens[i]) + lv);
                                // The bonus row sits at the negated skill level within type 5, so
                                // level 4 reads quality −4. These negative qualities never collide
                                // with the emblem's own quality rows.
                                var emblemConfig2 = PlayerCompareConfigCategory.Instance.GetConfigByType(5, -skillLv);   // 5表示纹章;负数表示额外增益
                                total += emblemConfig2?.UpScore[0] ?? 0;
                            }
                        }
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// 获得神物分
        /// </summary>
        public int GetHolyItemScore(DData team)
        {
            int total = 0;
            var holyItems = team.QueryData("HolyItems");
            if (holyItems != null)
            {
                // Holy items are only scored for heroes currently in the team slots. The item data
                // is keyed by the hero's unit id as a string.
                var heros = team.QueryData("team").QueryDataList("SlotInfos");
                foreach (var hero in heros)
                {
                    int unitId = hero.QueryInt("UnitId");
                    var config = UnitConfigCategory.Instance.Get(unitId);
                    if (config == null || !config.IsHero) continue;

                    var holyItemData = holyItems.QueryData(unitId.ToString());
                    if (holyItemData != null)
                    {
                        // The row is chosen by the hero's ExQuality enum value cast to int, not by
                        // its base Quality as in GetHeroScore.
                        var holyItemConfig = PlayerCompareConfigCategory.Instance.GetConfigByType(6, (int)config.ExQuality);    // 6表示神物
                        total += holyItemConfig?.UpScore[0] ?? 0;
                        // A stored level of 0 still counts as one level here, so a level 0 item
                        // scores UpScore + LevelScore[0].
                        int lv = holyItemData.QueryInt("lv") + 1;   // 等级要加1
                        total += holyItemConfig != null ? holyItemConfig.LevelScore[0] * lv : 0;
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// 获取世界之树分
        /// </summary>
        public int GetWorldTreeScore(DData team)
        {
            // The world tree level is scaled by LevelScore[0] of the single type 7, quality 0 row.
            int level = team.QueryInt("WorldTree");
            var worldTreeConfig = PlayerCompareConfigCategory.Instance.GetConfigByType(7, 0);    // 7表示世界之树
            return level * worldTreeConfig.LevelScore[0];
        }

        /// <summary>
        /// 获得黄道十二宫分
        /// </summary>
        public int GetZodiacScore(DData team)
        {
            int total = 0;
            // One shared type 8, quality 0 row prices every zodiac star. Skill-type zodiacs use
            // LevelScore[0] per star, and all other types use PassiveScore per star.
            var zodiacConfig = PlayerCompareConfigCategory.Instance.GetConfigByType(8, 0);    // 8表示黄道十二宫
            var zodiacsData = team.QueryData("Zodiac");
            if (zodiacsData != null && zodiacsData.Count > 0)
            {
                var starValue = ZodiacInfo.s_StarValue;
                // Every configured zodiac id is looked up in the player's zodiac data through the
                // star-value accessor, and ids with no stars add nothing. The loop is skipped
                // entirely when the data is missing or empty.
                foreach (var config in ZodiacConfigCategory.Instance.Values)
                {
                    int star = starValue.Get(zodiacsData, config.Id);
                    if (star > 0)
                    {
                        if (config.Type != ZodiacType.SkillStar)    // 非技能星座
                        {
                            total += star * zodiacConfig.PassiveScore;
                        }
                        else
                        {
                            total += star * zodiacConfig.LevelScore[0];
                        }
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// 获得无人机分
        /// </summary>
        public int GetDroneScore(DData team)
        {
            int total = 0;
            var drones = team.QueryData("Drones");
            if (drones != null)
            {
                foreach (var drone in drones)
                {
                    var id = Int32.Parse(drone.Key);
                    if (DroneConfigCategory.Instance.Get(id) != null)
                    {
                        var droneData = (DData)drone.Value;
                        // Each drone entry is wrapped in a DroneEns built from its key and data to
                        // read its level, break level and star level. Unknown drone ids are
                        // skipped before this step.
                        DroneEns drones2 = DroneEns.Create(null, drone.Key, droneData, false);
                        // For drones, the type 9 lookup's second key is the drone id itself, not a
                        // quality, so every drone needs its own row. The break level is priced by
                        // AwakonScore.
                        var droneConfig = PlayerCompareConfigCategory.Instance.GetConfigByType(9, id);    // 9表示无人机
                        total += drones2.Level * droneConfig.LevelScore[0];
                        total += drones2.BreakLevel * droneConfig.AwakonScore[0];
                        total += drones2.StarLevel * droneConfig.StarScore[0];
                    }
                }
            }

            return total;
        }

        /// <summary>
        /// 获得英雄精神分
        /// </summary>
        public int GetHeroSpiritScore(DData team)
        {
            // The hero spirit score is taken as already stored on the team under "HeroSpirit_0",
            // and a null team gives 0.
            return team?.QueryInt("HeroSpirit_0") ?? 0;
        }
    }
}
