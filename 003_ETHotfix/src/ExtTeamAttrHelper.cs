/*
 * Extension methods that turn config tables and caller-supplied dictionaries into attribute
 * entries on an AttrGroups, with one attribute category per method. There are two write paths. The
 * first fills an AttribCfg with the category and IsEvent, then sends each name/value pair through
 * RefreshAttr, which hands the cfg to GlobalAttrHelper.Invoke. The second calls groups.Refresh
 * with a callback that writes straight into an AttrGroup through SetAttr or AddAttr. Collection
 * attributes go RefreshCollection → RefreshCollectionAttr → CalculateConditionAttr. Several
 * methods catch exceptions and log the offending key instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public static class ExtTeamAttrHelper
	{
        #region 收藏

        /// <summary>
        /// Does nothing for an inactive collection, or when its config is missing or disabled. The
        /// owned Star and Level pick the values for both the base and the fixed attribute lists.
        /// The caller's cfg keeps its AttribType and IsEvent for every entry. A null attrCallback
        /// makes CalculateConditionAttr use the callback-free GetMultiply overload.
        /// </summary>
        public static void RefreshCollection(this AttrGroups groups, AttribCfg cfg, CollectionEns collection, Func<GlobalAttrRequire, int> attrCallback)
        {
            try
            {
                if (!collection.IsActive)
                    return;
                CollectionConfig config = CollectionConfigCategory.Instance.Get(collection.ID);
                if (config==null || config.Disable)
                    return;
                RefreshCollectionAttr(groups, cfg, config.BaseAttr, collection.Star, collection.Level,attrCallback);
                RefreshCollectionAttr(groups, cfg, config.FixedAttr, collection.Star, collection.Level, attrCallback);
            }
            catch (Exception ex)
            {
                // Swallowed and logged with the collection id and item name. If the fixed list
                // fails, the base list has already been applied.
                Log.Error($"收藏品[{collection.ID}_{SingleComponent<ItemHelper>.Instance.GetItemName(collection.ID)}]刷新属性错误\n{ex}");
            }
        }

        /// <summary>
        /// Single name/value pass-through to RefreshAttr; any failure is logged with the name and
        /// value and not rethrown.
        /// </summary>
        public static void RefreshCollectValue(this AttrGroups groups, AttribCfg cfg, Fix64 value, string attr)
        {
            try
            {
                RefreshAttr(groups, cfg, value, attr);
            }
            catch (Exception ex)
            {
                Log.Error($"收藏品[{attr}_{value}]刷新属性错误\n{ex}");
            }
        }

        /// <summary>
        /// For each id, entries that are missing, are not a CollectionAttrConfig (the `as` cast
        /// gives null), or are flagged by IsPlayerAttr are skipped. The others take their value
        /// from level and star, and Condition entries are then scaled.
        /// </summary>
        private static void RefreshCollectionAttr(AttrGroups groups, AttribCfg cfg, int[] attrIds, int star, int level, Func<GlobalAttrRequire, int> attrCallback)
        {
            if (attrIds == null || attrIds.Length == 0)
                return;

            foreach (int id in attrIds)
            {
                CollectionAttrConfig attrCfg = CollectionAttrConfigCategory.Instance.Get(id) as CollectionAttrConfig;
                if (attrCfg == null || PlayerAttrConfigCategory.Instance.IsPlayerAttr(attrCfg.Attr))
                    continue;
                 Fix64 attrValue=attrCfg.GetValue(level, star);
                if(attrCfg.Type == ArtifactAttrType.Condition)
                {
                    attrValue = CalculateConditionAttr(star, attrValue, attrCfg, attrCallback);
                }
                // Only positive results are applied. A condition factor of 0 turns a base value of
                // 5 into 0, so that entry writes nothing.
                if(attrValue > 0)
                   RefreshAttr(groups, cfg, attrValue, attrCfg.Attr);
            }
        }

        /// <summary>
        /// The key packs a map and x/y position, as the log's GetMap/GetX/GetY calls show. The map
        /// gives a node type, and that node config's Attr/AttrValue fields are collected by
        /// BuildMulti into name/value pairs, each of which is applied.
        /// </summary>
        public static void RefreshCollectionStele(this AttrGroups groups, AttribCfg cfg, int key)
        {
            try
            {
                int nodeType = CollectionSteleMapConfigCategory.Instance.GetMapNodeType(key);
                var d = EquipHelper.BuildMulti(CollectionSteleNodeConfigCategory.Instance.Get(nodeType), "Attr", "AttrValue");
                foreach (var kv in d)
                {
                    RefreshAttr(groups, cfg, kv.Value, kv.Key);
                }
            }
            catch (Exception ex)
            {
                Log.Error($"收藏品方碑节点:[{CollectionSteleExtension.GetMap(key)}_{CollectionSteleExtension.GetX(key)}_{CollectionSteleExtension.GetY(key)}]刷新属性错误\n{ex}");
            }
        }

        /// <summary>
        /// Looks up the condition by attrCfg.Cond. GetMultiply then turns the condition, Require
        /// and the star's limit into an integer factor that multiplies the value. For example, a
        /// value of 2 with a factor of 3 returns 6.
        /// </summary>
        public static Fix64 CalculateConditionAttr(int star, Fix64 value, CollectionAttrConfig attrCfg, Func<GlobalAttrRequire, int> attrCallback)
        {
            var config = CollectionConditionConfigCategory.Instance.GetCollectionCondition(attrCfg.Cond);
            int factor = 0;
            if (attrCallback == null)
             factor = SingleComponent<GlobalAttrHelper>.Instance.GetMultiply(config, attrCfg.Require, attrCfg.GetLimit(star));
            else
             factor = SingleComponent<GlobalAttrHelper>.Instance.GetMultiply(config, attrCfg.Require, attrCfg.GetLimit(star), attrCallback);
            value *= factor;
            return value;
        }

        #endregion 收藏

        #region 通用刷新方法
        /// <summary>
        /// Replaces the attribType group only when the dictionary has entries. A null or empty
        /// dictionary returns before Clear, so the previous entries stay. The single cfg is reused
        /// for every key and disposed afterwards.
        /// </summary>
        public static void RefreshShapeAttr(this AttrGroups groups, long attribType, Dictionary<string, Fix64> attrs)
        {
            if (attrs != null && attrs.Count > 0)
            {
                groups.Clear(attribType);
                AttribCfg cfg = AttribCfg.Create();
                cfg.AttribType = attribType;
                cfg.IsEvent = true;
                attrs.Foreach((string key) =>
                {
                    RefreshAttr(groups, cfg, attrs[key], key);
                });
                cfg?.Dispose();
            }
        }
        #endregion

        #region Vip属性
        /// <summary>
        /// The VIP level indexes AdventureConfig, and each battle attribute is applied under the
        /// Vip category. The using block disposes cfg even if Invoke throws. There is no Clear
        /// here, unlike RefreshShapeAttr.
        /// </summary>
        public static void RefreshVipAttr(this AttrGroups groups, int level)
        {
            var config = AdventureConfigCategory.Instance.Get(level);
            if(config != null)
            {
                var attrs = config.GetBattleAttrs();
                if(attrs!=null && attrs.Count > 0)
                {
                    using(var cfg = AttribCfg.Create())
                    {
                        cfg.AttribType = AttribType.Vip;
                        cfg.IsEvent = true;
                        foreach (var attr in attrs)
                            RefreshAttr(groups, cfg, attr.Value, attr.Attr);
                    }
                }
            }
        }
        #endregion

        #region 祈福属性
        /// <summary>
        /// Flat stats scale with level: 300 Hp and 20 each of Atk, Def and Res per level.
        /// </summary>
        public static void RefreshBlessAttr(this AttrGroups groups, int level)
        {
            groups.Refresh(AttribType.Bless, (AttrGroup attr) =>
            {
                attr.SetAttr($"{PlayerAttrConst.Hp}",  level *300);
                attr.SetAttr($"{PlayerAttrConst.Atk}", level * 20);
                attr.SetAttr($"{PlayerAttrConst.Def}", level * 20);
                attr.SetAttr($"{PlayerAttrConst.Res}", level * 20);
                // Integer division first, then /100f. Level 60 gives 60/25 = 2, so 0.02. Levels
                // 0–24 give 0, and the percent stats are then not set.
                float num = level / 25 / 100f;
                if (num > 0f)
                {
                    attr.SetAttr(PlayerAttrConst.G_AtkPercent, num);
                    attr.SetAttr(PlayerAttrConst.G_DefendPercent, num);
                    attr.SetAttr(PlayerAttrConst.G_HpPercent, num);
                }

            });
        }
        #endregion

        #region 星座属性
        //兵团星座属性刷新
        public static void RefreshZodiac(this AttrGroups attrGroups, long attributeType, UnitJob job, int group, int level)
        {
            // Each zodiac entry is added under a key prefixed with the job. Integer attributes are
            // stored raw, and the rest are divided by 100, so 150 becomes 1.5.
            var config = ZodiacAttrConfigCategory.Instance.GetConfig(group, level);
            if (config.Infos != null)
            {
                AttrGroup attrGroup = attrGroups.GetGroup(attributeType, true);
                foreach (var info in config.Infos)
                {
                    var isInt = SingleComponent<GlobalAttrHelper>.Instance.GetAttrIsInt(info.Attr);
                    attrGroup.AddAttr($"{job}{info.Attr}", isInt ? info.Value : info.Value / 100f);
                }
            }
        }
        //英雄星座属性刷新
        public static void RefreshZodiac(this AttrGroups attrGroups, long attributeType, int group, int level)
        {
            // Same as the job overload, but keys are prefixed with UnitType.Hero.
            var config = ZodiacAttrConfigCategory.Instance.GetConfig(group, level);
            if (config.Infos != null)
            {
                AttrGroup attrGroup = attrGroups.GetGroup(attributeType, true);
                foreach (var info in config.Infos)
                {
                    var isInt = SingleComponent<GlobalAttrHelper>.Instance.GetAttrIsInt(info.Attr);
                    attrGroup.AddAttr($"{UnitType.Hero}{info.Attr}", isInt ? info.Value : info.Value / 100f);
                }
            }
        }

        #endregion

        #region 画像

        /// <summary>
        /// A null dictionary leaves category 22 untouched. Values are added as their integer part
        /// through int_value.
        /// </summary>
        public static void RefreshPictureAttr(this AttrGroups attrs, Dictionary<string, Fix64> picture)
        {
            if (picture == null)
                return;

            attrs.Refresh(22, (AttrGroup attr) =>
            {
                foreach (var kv in picture)
                    attr.AddAttr(kv.Key, kv.Value.int_value);
            });
        }
        #endregion

        #region 起源圣坛
        /// <summary>
        /// Same node lookup as RefreshCollectionStele, but against the origin-altar map and node
        /// tables; failures are logged with map, x and y.
        /// </summary>
        public static void RefreshOriginAltar(this AttrGroups groups, AttribCfg cfg, int key)
        {
            try
            {
                int nodeType = OriginAltarMapConfigCategory.Instance.GetMapNodeType(key);
                var d = EquipHelper.BuildMulti(OriginAltarNodeConfigCategory.Instance.Get(nodeType), "Attr", "AttrValue");
                foreach (var kv in d)
                {
                    RefreshAttr(groups, cfg, kv.Value, kv.Key);
                }
            }
            catch (Exception ex)
            {
                Log.Error($"起源圣坛节点:[{OriginAltarInfoExtension.GetMap(key)}_{OriginAltarInfoExtension.GetX(key)}_{OriginAltarInfoExtension.GetY(key)}]刷新属性错误\n{ex}");
            }
        }
        #endregion

        #region 通用刷新方法

        /// <summary>
        /// SubKey is reset to 0 so no earlier subkey carries into this entry. Value and KeyStr are
        /// overwritten, while the caller's AttribType and IsEvent are left as set.
        /// </summary>
        private static void RefreshAttr(AttrGroups groups, AttribCfg cfg, Fix64 value, string attr)
        {
            cfg.SubKey = 0; 
            cfg.Value = value;
            cfg.KeyStr = attr;
            SingleComponent<GlobalAttrHelper>.Instance.Invoke(groups, cfg);
        }
        #endregion

        #region 种族加成
        /// <summary>
        /// Writes into BattleData rather than AttrGroups. The key combines the Race category with
        /// the config id, so bonuses from different configs stay apart. Up to two attributes are
        /// applied, and null or empty names are skipped. Exceptions are logged with the config id.
        /// </summary>
        public static void RefreshRaceBonus(BattleData battleData, UnitRaceBonusConfig config)
        {
            try
            {
                if (config == null)
                    return;

                long key = AttrType.BuildKey(AttribType.Race, config.Id);
                if (config.AttrType1 != null && config.AttrType1 != string.Empty)
                    SingleComponent<GlobalAttrHelper>.Instance.Invoke(battleData, config.AttrType1, ArtifactAttrPart.Race, config.Value1, key);
                if (config.AttrType2 != null && config.AttrType2 != string.Empty)
                    SingleComponent<GlobalAttrHelper>.Instance.Invoke(battleData, config.AttrType2, ArtifactAttrPart.Race, config.Value2, key);
            }
            catch (Exception)
            {
                Log.Error($"尝试刷新UnitRaceBonusConfig种族加成属性失败：【configID:{config?.Id}】");
            }
        }
        #endregion

        #region 英雄部件
        /// <summary>
        /// Clears the Part group, then sums each part's Hp/Atk/Def addition. Part keys are parsed
        /// with int.Parse, which throws on a non-numeric key, and values are cast to int. The three
        /// totals land on hero-prefixed percent keys.
        /// </summary>
        public static void RefreshPartAddtionAttr(this AttrGroups groups, ETModel.DData partData)
        {
            if (partData == null)
                return;
            groups.Clear(AttribType.Part);
            Fix64 hp = 0;
            Fix64 atk = 0;
            Fix64 def = 0;
            var subkey = $"{UnitType.Hero}";

            foreach (var part in partData)
            {
                hp = hp + UnitPowerConfigCategory.Instance.GetAddition(int.Parse(part.Key), (int)part.Value, UnitAttribute.Hp);
                atk = atk + UnitPowerConfigCategory.Instance.GetAddition(int.Parse(part.Key), (int)part.Value, UnitAttribute.Atk);
                def = def + UnitPowerConfigCategory.Instance.GetAddition(int.Parse(part.Key), (int)part.Value, UnitAttribute.Def);
            }
            groups.RefreshGroup($"{subkey}G_HpPercent", hp, AttribType.Part);
            groups.RefreshGroup($"{subkey}G_AtkPercent", atk, AttribType.Part);
            groups.RefreshGroup($"{subkey}G_DefendPercent", def, AttribType.Part);
        }
        #endregion

        #region 引擎属性
        /// <summary>
        /// A level of 0 or less returns before Refresh, so the engine group is left as it was. Flat
        /// stats get the hero prefix.
        /// </summary>
        public static void RefreshEngineAttr(this AttrGroups attr, int lv)
        {
            if (lv <= 0)
                return;
            var subKey = $"{UnitType.Hero}";
            attr.Refresh(AttribType.Engine, (attrs) =>
            {
                (int hp, int atn, int inte, int def, int res) values = EngineLevelConfigCategory.Instance.GetAddition(lv);
                attrs.AddAttr(subKey + PlayerAttrConst.Hp, values.hp);
                attrs.AddAttr(subKey + PlayerAttrConst.Atn, values.atn);
                attrs.AddAttr(subKey + PlayerAttrConst.Int, values.inte);
                attrs.AddAttr(subKey + PlayerAttrConst.Def, values.def);
                attrs.AddAttr(subKey + PlayerAttrConst.Res, values.res);
            

                // Step bonuses reached at this level add Attr1/Attr2 as named, without the hero
                // prefix, and empty names are skipped.
                var arrive = EngineStepConfigCategory.Instance.GetCompliances(lv);
                if(arrive!=null && arrive.Count>0)
                {
                    foreach(var a in arrive)
                    {
                        if(!string.IsNullOrEmpty(a.Attr1))
                            attrs.AddAttr(a.Attr1, a.Value1);
                        if (!string.IsNullOrEmpty(a.Attr2))
                            attrs.AddAttr(a.Attr2, a.Value2);
                    }
                }
            });
        }
        #endregion

        #region 附加属性
        /// <summary>
        /// Entries are added exactly as keyed. A null dictionary skips Refresh, while an empty one
        /// refreshes with nothing added.
        /// </summary>
        public static void RefreshDressAttr(this AttrGroups attrs, Dictionary<string, Fix64> dic)
        {
            if (dic == null)
                return;
            attrs.Refresh(AttribType.DressUp, (attr) =>
            {
                foreach (var kv in dic)
                    attr.AddAttr(kv.Key, kv.Value);
            });
        }
        #endregion

        #region 称号属性
        /// <summary>
        /// Same pattern as RefreshDressAttr, for the Appellation category.
        /// </summary>
        public static void RefreshAppellationAttr(this AttrGroups attrs, Dictionary<string, Fix64> dic)
        {
            if (dic == null)
                return;
            attrs.Refresh(AttribType.Appellation, (attr) =>
            {
                foreach (var kv in dic)
                    attr.AddAttr(kv.Key, kv.Value);
            });
        }
        #endregion

        #region 画像属性
        /// <summary>
        /// Same pattern as RefreshDressAttr, for PlayerImageAttr.
        /// </summary>
        public static void RefreshPlayerImageAttr(this AttrGroups attrs, Dictionary<string, Fix64> dic)
        {
            if (dic == null)
                return;
            attrs.Refresh(AttribType.PlayerImageAttr, (attr) =>
            {
                foreach (var kv in dic)
                    attr.AddAttr(kv.Key, kv.Value);
            });
        }
        #endregion


        #region 巅峰神点属性
        /// <summary>
        /// A level of 0 or less returns early. A missing level row refreshes the group with nothing
        /// added. Flat and percent Atk/Hp use the hero prefix.
        /// </summary>
        public static void RefreshCastlePeakGodAttr(this AttrGroups attr, int lv)
        {
            if (lv <= 0)
                return;
            var subKey = $"{UnitType.Hero}";
            attr.Refresh(AttribType.CastlePeakGod, (attrs) =>
            {
                var values = CastlePeakGodConfigCategory.Instance.Get(lv);
                if(values!=null)
                {
                    attrs.AddAttr(subKey + PlayerAttrConst.Atk, values.Atk);
                    attrs.AddAttr(subKey + PlayerAttrConst.G_AtkPercent, values.AtkP);
                    attrs.AddAttr(subKey + PlayerAttrConst.Hp, values.Hp);
                    attrs.AddAttr(subKey + PlayerAttrConst.G_HpPercent, values.HpP);
                }
            });
        }
        #endregion

        #region 世界树属性
        /// <summary>
        /// Writes category 38 from up to six name/value slots of the level row, skipping empty
        /// names.
        /// </summary>
        public static void RefreshWorldTreeAttr(this AttrGroups attr, int lv)
        {
            if (lv <= 0)
                return;
           attr.Refresh(38, (attrs) =>
            {
                var values = WorldTreeConfigCategory.Instance.Get(lv);
                if (values != null)
                {
                    if(!string.IsNullOrEmpty(values.Attr1))
                        attrs.AddAttr(values.Attr1 , values.Value1);
                    if (!string.IsNullOrEmpty(values.Attr2))
                        attrs.AddAttr(values.Attr2 , values.Value2);
                    if (!string.IsNullOrEmpty(values.Attr3))
                        attrs.AddAttr(values.Attr3 , values.Value3);
                    if (!string.IsNullOrEmpty(values.Attr4))
                        attrs.AddAttr(values.Attr4 , values.Value4);
                    if (!string.IsNullOrEmpty(values.Attr5))
                        attrs.AddAttr(values.Attr5 , values.Value5);
                    if (!string.IsNullOrEmpty(values.Attr6))
                        attrs.AddAttr(values.Attr6 , values.Value6);
                }
            });
        }
        #endregion

        #region 王位属性
        /// <summary>
        /// Same clear-only-when-non-empty behaviour as RefreshShapeAttr.
        /// </summary>
        public static void RefreshThroneAttr(this AttrGroups groups, long attribType, Dictionary<string, Fix64> attrs)
        {
            if (attrs != null && attrs.Count > 0)
            {
                groups.Clear(attribType);
                AttribCfg cfg = AttribCfg.Create();
                cfg.AttribType = attribType;
                cfg.IsEvent = true;
                attrs.Foreach((string key) =>
                {
                    RefreshAttr(groups, cfg, attrs[key], key);
                });
                cfg?.Dispose();
            }
        }
        #endregion

        #region 英雄天赋
        /// <summary>
        /// Clears before checking the input, so a null or empty dictionary leaves the group empty,
        /// unlike RefreshThroneAttr.
        /// </summary>
        public static void RefreshEngineTalent(this AttrGroups groups, long attribType, Dictionary<string, Fix64> attrs)
        {
            groups?.Clear(attribType);
            if (attrs != null && attrs.Count > 0)
            {
                groups.Clear(attribType);
                AttribCfg cfg = AttribCfg.Create();
                cfg.AttribType = attribType;
                cfg.IsEvent = true;
                attrs.Foreach((string key) =>
                {
                    RefreshAttr(groups, cfg, attrs[key], key);
                });
                cfg?.Dispose();
            }
        }
        #endregion

        #region 鱼竿属性
        /// <summary>
        /// The star bonus row is read at star + 1. Each level attribute is multiplied by 1 +
        /// AttrValue/100. A missing level row returns from the callback with nothing set.
        /// </summary>
        public static void RefreshFishingAttr(this AttrGroups groups, int level, int star)
        {
            groups.Refresh(AttribType.FishingAttr, (AttrGroup attr) =>
            {
                FishLevelConfig cfg = FishLevelConfigCategory.Instance.Get(level);
                if (cfg == null)
                    return;
                FishRodStarConfig starCfg = FishRodStarConfigCategory.Instance.Get(star+1);
                var d = EquipHelper.BuildMulti(cfg, "Attr", "AttrValue");
                foreach (var kv in d)
                    attr.SetAttr(kv.Key, kv.Value * (1+starCfg.AttrValue/100));
            });
        }

        #endregion

        #region 钓鱼竿
        /// <summary>
        /// Same star scaling as RefreshFishingAttr, using the rod-level table instead.
        /// </summary>
        public static void RefreshFishRodAttr(this AttrGroups groups, int level, int star)
        {
            groups.Refresh(AttribType.FishRod, (AttrGroup attr) =>
            {
                FishRodStarConfig starCfg = FishRodStarConfigCategory.Instance.Get(star + 1);
                FishRodLevelConfig cfg = FishRodLevelConfigCategory.Instance.Get(level);
                if (cfg != null)
                {
                    var d = EquipHelper.BuildMulti(cfg, "Attr", "AttrValue");
                    foreach (var kv in d)
                        attr.SetAttr(kv.Key, kv.Value * (1 + starCfg.AttrValue / 100));
                }
            });
        }
        
        #endregion

        #region 鱼属性
        /// <summary>
        /// Same as RefreshEngineTalent: the group is emptied even when no attributes are given.
        /// </summary>
        public static void RefreshFishsAttr(this AttrGroups groups, long attribType, Dictionary<string, Fix64> attrs)
        {
            groups?.Clear(attribType);
            if (attrs != null && attrs.Count > 0)
            {
                groups.Clear(attribType);
                AttribCfg cfg = AttribCfg.Create();
                cfg.AttribType = attribType;
                cfg.IsEvent = true;
                attrs.Foreach((string key) =>
                {
                    RefreshAttr(groups, cfg, attrs[key], key);
                });
                cfg?.Dispose();
            }
        }
        #endregion

        #region 称号升级属性
        /// <summary>
        /// Integer attributes from the title-level row are set raw, and others are divided by 100.
        /// A missing row sets nothing.
        /// </summary>
        public static void RefreshTitleLevelAttr(this AttrGroups groups, int level)
        {
            groups.Refresh(AttribType.TitleLevel, (AttrGroup attr) =>
            {
                var cfg = TitleLevelConfigCategory.Instance.Get(level);
                if (cfg is null)
                    return;
                var d = EquipHelper.BuildMulti(cfg, "Attr", "AttrValue");
                foreach (var kv in d)
                {
                    var isInt = SingleComponent<GlobalAttrHelper>.Instance.GetAttrIsInt(kv.Key);
                    attr.SetAttr(kv.Key, isInt ? kv.Value : kv.Value / 100f);
                }
            });
        }
        #endregion

        #region 无人机属性
        /// <summary>
        /// Clears once up front, so an empty input leaves the drone group empty.
        /// </summary>
        public static void RefreshDroneAttr(this AttrGroups groups, long attribType, Dictionary<string, Fix64> attrs)
        {
            groups?.Clear(attribType);
            if (attrs != null && attrs.Count > 0)
            {
                AttribCfg cfg = AttribCfg.Create();
                cfg.AttribType = attribType;
                cfg.IsEvent = true;
                attrs.Foreach((string key) =>
                {
                    RefreshAttr(groups, cfg, attrs[key], key);
                });
                cfg?.Dispose();
            }
        }

        #endregion
    }
}
