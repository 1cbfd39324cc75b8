/*
 * Rebuilds the player's cultivation-wide attribute groups, one keyed group per source such as
 * collections, collection stele and origin altar maps, VIP, bless, shapes, zodiac, dress, titles,
 * fishing, drones and hero spirit, and copies them onto a character. RefreshAllAttr runs every
 * per-source refresh in a fixed order. Many refreshes clear their group key before refilling it,
 * so repeated calls replace values instead of stacking them. Several check a feature unlock on
 * Domain and return early, which leaves that group as it was. Sources that combine many config
 * rows first sum them into a temporary dictionary and pass it to Groups in one call.
 */
namespace ETHotfix
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using ETModel;

    public static class PlayerCultivateDataExtensions
    {
        /// <summary>
        /// Calls to this method are compiled only when the GAMEDEBUG symbol is defined.
        /// </summary>
        [Conditional("GAMEDEBUG")]
        private static void RefreshAttrLog(string tag, bool isStart, int unitId, bool isEnemy = false)
        {
        }

        /// <summary>
        /// Pushes each attribute of each group onto the character by key. It reads the groups as
        /// they currently stand, so the per-source refreshes must run before it for the values to
        /// be current.
        /// </summary>
        public static void UpdateGroupsToHero(this RoleCultivateData self, Charater charater, int unitId = 0)
        {
            foreach (var groupKey in self.Groups.Groups.Keys)
            {
                foreach (var item in self.Groups.Groups[groupKey].Attrs)
                {
                    charater.Refresh(item.Key, item.Value);
                }
            }
        }
        
        public static void RefreshAllAttr(this RoleCultivateData self)
        {
            // Each call writes its own group. For stele and origin altar, the batch variants used
            // here loop over maps 1..MaxMap and do not clear map groups above MaxMap.
            self.RefreshCollectAttr();
            self.RefreshCollectValueAttr();
            self.RefreshPictureAttr();
            self.RefreshVIPAttr();
            self.RefreshBlessAttr();
            self.RefreshEngineAttr();
            self.RefreshShapesAttr();
            self.RefreshShapeFetter();
            self.RefreshZodiacAttr();
            self.RefreshPartAddtionAttr();
            self.RefreshDressAddtionAttr();
            self.RefreshAppellationAddtionAttr();
            self.RefreshPlayerImageAttr();
            self.RefreshCastlePeakGodAttr();
            self.RefreshWorldTreeAttr();
            self.RefreshThroneFetter();
            self.RefreshEngineTalent();
            self.RefreshFishingAttr();
            self.RefreshFishRodAttr();
            self.RefreshFishsAttr();
            self.RefreshTitleLevelAttr();
            self.RefreshDrone();
            self.RefreshHeroSpirit();
            self.RefresshCollectSteleAttr();
            self.RefreshOriginAltarAttr();
        }

        public static void RefreshCollectAttr(this RoleCultivateData self)
        {
            // One AttribCfg is shared by all active collections and disposed by the using block.
            // Because it is passed in, the per-collection overload does not dispose it.
            using (AttribCfg attribCfg = AttribCfg.Create())
            {
                foreach (CollectionEns collection in self.Domain.Collections.Values)
                {
                    // Inactive collections are skipped, and their existing groups are not cleared
                    // here.
                    if (collection.IsActive)
                    {
                        self.RefreshCollectAttr(collection, attribCfg);
                    }
                }
            }
        }

        public static void RefreshCollectValueAttr(this RoleCultivateData self)
        {
            // All collect-value bonuses share one Collage key without a sub key. It is cleared
            // once before the loop, so each bonus row that applies adds to the same group.
            var attribType = AttrType.BuildKey(AttrTypeDefine.Collage);
            self.Groups.Clear(attribType);
            using (AttribCfg attribCfg = AttribCfg.Create())
            {
                foreach (var attr in CollectValueAttrConfigCategory.Instance.Values)
                {
                    if (self.Domain.Profile.IsCollectAttrBonus(attr.Id))
                    {
                        attribCfg.AttribType = attribType;
                        attribCfg.IsEvent = true;
                        attribCfg.SubKey = 0;
                        ExtTeamAttrHelper.RefreshCollectValue(self.Groups, attribCfg, attr.Value, attr.Attr);
                    }
                }
            }
        }

        public static void RefreshCollectAttr(this RoleCultivateData self, GlobalAttrRequire gaRequire)
        {
            // Only the collections that config lists for this requirement are refreshed. Ids with
            // no collection in Domain, or with an inactive one, are skipped.
            var collections = CollectionConfigCategory.Instance.GetAttrCollections((int)gaRequire);
            if (collections != null)
            {
                foreach (var cid in collections.Keys)
                {
                    var collection = self.Domain.Collections.Get(cid);
                    if (collection != null && collection.IsActive)
                    {
                        self.RefreshCollectAttr(collection);
                    }
                }
            }
        }

        public static void RefreshCollectAttr(this RoleCultivateData self, CollectionEns collection, AttribCfg cfg = null)
        {
            // The unlock check comes before Clear, so while Collage is locked the collection's old
            // group is kept.
            if (!self.Domain.IsUnlock(RedPointDefine.Collage)) return;
            // isPush records whether this call created cfg. Only then is cfg disposed at the end,
            // which keeps a config shared by a batch caller alive for the next collection.
            var isPush = cfg == null;
            if (cfg == null) cfg = AttribCfg.Create();
            var attribType = AttrType.BuildKey(AttrTypeDefine.Collage, collection.ID);
            self.Groups.Clear(attribType);
            cfg.AttribType = attribType;
            cfg.IsEvent = true;
            self.Groups.RefreshCollection(cfg, collection,
                attrRequire => self.Domain.GetRecord(RecordKey.GlobalAttr, (int)attrRequire));
            if (isPush && cfg != null) cfg.Dispose();
        }

        public static void RefresshCollectSteleAttr(this RoleCultivateData self)
        {
            using (AttribCfg attribCfg = AttribCfg.Create())
            {
                // Maps 1..MaxMap inclusive reuse one config. Unlike the parameterless
                // RefreshCollectSteleMapAttr, this does not clear groups for maps above MaxMap.
                for (var i = 1; i <= self.Domain.CollectionStele.MaxMap; ++i)
                {
                    self.RefreshCollectSteleMapAttr(i, attribCfg);
                }
            }
        }

        public static void RefreshCollectSteleMapAttr(this RoleCultivateData self)
        {
            for (var i = 1; i <= self.Domain.CollectionStele.MaxMap; ++i)
            {
                self.RefreshCollectSteleMapAttr(i);
            }

            // The clearing range runs from MaxMap + 1 up to but not including maxId. For example,
            // MaxMap 3 and MaxId 6 clear maps 4 and 5.
            var maxId = CollectionSteleConfigCategory.Instance.MaxId;
            // 清掉未激活的
            for (var i = self.Domain.CollectionStele.MaxMap + 1; i < maxId; ++i)
            {
                var attribType = AttrType.BuildKey(AttrTypeDefine.CollectionStele, i);
                self.Groups.Clear(attribType);
            }
        }

        public static void RefreshCollectSteleMapAttr(this RoleCultivateData self, int map, AttribCfg cfg = null)
        {
            // A locked feature returns before Clear, so the map's previous group stays in place.
            if (!self.Domain.IsUnlock(RedPointDefine.CollectionStele))
                return;
            var attribType = AttrType.BuildKey(AttrTypeDefine.CollectionStele, map);
            self.Groups.Clear(attribType);
            var empty = cfg == null;
            if (empty) cfg = AttribCfg.Create();
            cfg.AttribType = attribType;
            cfg.IsEvent = true;
            var mapInfo = CollectionSteleMapConfigCategory.Instance.GetMapInfo(map);
            // Only nodes whose key, built from the map and the node coordinate, is marked active
            // contribute to the map's group.
            foreach (var nodeInfo in mapInfo.Nodes.Values)
            {
                var nodeKey = CollageHelper.GetNodeKey(map, nodeInfo.Coordinate());
                if (self.Domain.CollectionStele.IsNodeActive(nodeKey))
                {
                    self.Groups.RefreshCollectionStele(cfg, nodeKey);
                }
            }

            if (empty && cfg != null) cfg.Dispose();
        }

        /// <summary>
        /// 刷新照片属性
        /// </summary>
        /// <param name="self"></param>
        public static void RefreshPictureAttr(this RoleCultivateData self)
        {
            if (!self.Domain.IsUnlock(RedPointDefine.Photo)) return;
            // The pooled dictionary accumulates values under keys formed from the UnitType.Hero
            // name followed by the attribute name, summed across heroes. It is returned to the
            // pool after Groups has consumed it.
            var temp = Pools.GetDict<string, Fix64>();
            var unitTypePrefix = $"{UnitType.Hero}";
            var heroIdList = UnitConfigCategory.Instance.GetAllHero();
            foreach (var unitId in heroIdList)
            {
                // 已领取的照片id
                var objId = self.Domain.GetRecord(RecordKey.HeroPictureLv, unitId);
                // A record of zero means the hero has no claimed picture, and that hero adds
                // nothing.
                if (objId != 0)
                {
                    temp.AddValue(unitTypePrefix + GlobalAttrDefine.Hp, UnitPictureConfigCategory.Instance.GetPictureValue(unitId, PictureValueType.Hp, objId));
                    temp.AddValue(unitTypePrefix + GlobalAttrDefine.Atk, UnitPictureConfigCategory.Instance.GetPictureValue(unitId, PictureValueType.Attack, objId));
                    temp.AddValue(unitTypePrefix + "Defend", UnitPictureConfigCategory.Instance.GetPictureValue(unitId, PictureValueType.Defend, objId));
                }
            }
            self.Groups.RefreshPictureAttr(temp);
            Pools.Release(temp);
        }

        public static void RefreshOriginAltarAttr(this RoleCultivateData self)
        {
            // Same batch pattern as the collection stele: one shared config for maps 1..MaxMap,
            // with no clearing of maps above MaxMap.
            using (var attribCfg = AttribCfg.Create())
            {
                for (var i = 1; i <= self.Domain.OriginAltarInfo.MaxMap; ++i)
                {
                    self.RefreshOriginAltarMapAttr(i, attribCfg);
                }
            }
        }

        public static void RefreshOriginAltarMapAttr(this RoleCultivateData self)
        {
            for (var i = 1; i <= self.Domain.OriginAltarInfo.MaxMap; ++i)
            {
                self.RefreshOriginAltarMapAttr(i);
            }

            // As with the stele, maps from MaxMap + 1 up to MaxId - 1 have their groups cleared.
            var maxId = OriginAltarMapConfigCategory.Instance.MaxId;
            // 清掉未激活的
            for (var i = self.Domain.OriginAltarInfo.MaxMap + 1; i < maxId; ++i)
            {
                var attribType = AttrType.BuildKey(AttrTypeDefine.OriginAltar, i);
                self.Groups.Clear(attribType);
            }
        }

        public static void RefreshOriginAltarMapAttr(this RoleCultivateData self, int map, AttribCfg cfg = null)
        {
            // While OriginAltarSystem is locked, this returns before Clear and the old group is
            // kept.
            if (!self.Domain.IsUnlock(RedPointDefine.OriginAltarSystem))
                return;
            var attribType = AttrType.BuildKey(AttrTypeDefine.OriginAltar, map);
            self.Groups.Clear(attribType);
            var empty = cfg == null;
            if (empty) cfg = AttribCfg.Create();
            cfg.AttribType = attribType;
            cfg.IsEvent = true;
            var mapInfo = OriginAltarMapConfigCategory.Instance.GetMapInfo(map);
            foreach (var nodeInfo in mapInfo.Nodes.Values)
            {
                var nodeKey = OriginAltarMapInfo.GetNodeKey(map, nodeInfo.Coordinate());
                if (self.Domain.OriginAltarInfo.IsNodeActive(nodeKey))
                {
                    self.Groups.RefreshOriginAltar(cfg, nodeKey);
                }
            }

            if (empty && cfg != null) cfg.Dispose();
        }

        /// <summary>
        /// 刷新会员属性
        /// </summary>
        public static void RefreshVIPAttr(this RoleCultivateData self)
        {
            self.Groups.Clear(AttrTypeDefine.VipAttr);
            // The group is cleared and then rebuilt from the charge level alone.
            self.Groups.RefreshVipAttr(self.Domain.Charge.Level);
        }

        /// <summary>
        /// 刷新仙缘属性
        /// </summary>
        public static void RefreshBlessAttr(this RoleCultivateData self)
        {
            self.Groups.Clear(AttrTypeDefine.Bless);
            self.Groups.RefreshBlessAttr(self.Domain.Profile.BlessLevel);
        }

        public static void RefreshPartAddtionAttr(this RoleCultivateData self)
        {
            // Maps each optimal Flag part's unit id, as a string, to its quality for the part
            // bonus lookup.
            var addtions = new DData();
            var parts = self.Domain.UnitContainer.GetOptimalParts(UnitType.Flag);
            for (int i = 0; i < parts.Count; i++)
            {
                addtions.Add(parts[i].UnitId.ToString(), parts[i].Quality);
            }
            self.Groups.RefreshPartAddtionAttr(addtions);
        }

        public static void RefreshEngineAttr(this RoleCultivateData self)
        {
            // No Clear precedes this call, unlike the VIP and bless refreshes.
            self.Groups.RefreshEngineAttr(self.Domain.Profile.EngineLevel);
        }

        public static void RefreshShapesAttr(this RoleCultivateData self)
        {
            // Attributes from every owned shape and the artisan level are combined in one
            // dictionary and applied under Shape in a single call.
            var attrs = new Dictionary<string, Fix64>();
            foreach (ShapeEns shapeEns in self.Domain.ShapeContainer.Values)
            {
                self.RefreshOwenShapeAttr(shapeEns, attrs);
            }

            // While Artisan is locked, the level passed on is 0.
            int artisanLevel = self.Domain.IsUnlock(RedPointDefine.Artisan) ? self.Domain.Profile.ArtisanLevel : 0;

            SingleComponent<CastleHelper>.Instance.FillArtisanAttr(artisanLevel, attrs);
            self.Groups.RefreshShapeAttr(AttrTypeDefine.Shape, attrs);
        }

        public static void RefreshOwenShapeAttr(this RoleCultivateData self, ShapeEns shapeEns, Dictionary<string, Fix64> attrs)
        {
            // While Artisan is locked, a shape contributes nothing, although the caller still
            // fills artisan attributes for level 0.
            if (!self.Domain.IsUnlock(RedPointDefine.Artisan))
                return;

            // 机甲兑换比例修正
            Fix64 artisanLevelAttrAdjust = (Fix64)(ShapeFactoryConfigCategory.Instance.Get(self.Domain.Profile.ArtisanLevel)?.Exchange ?? 0);
            // The adjustment is the Exchange value of the ShapeFactory row for the current artisan
            // level, or 0 when there is no row.
            SingleComponent<CastleHelper>.Instance.GetShapeAttrs(shapeEns.ClassId, shapeEns, artisanLevelAttrAdjust, attrs);
            // 异兽星
            var shapeStarConfig = ShapesConfigCategory.Instance.Get(shapeEns.ClassId).GetStarConfig(shapeEns.Star);
            // Extra attributes from the shape's star row are added to the same dictionary.
            shapeStarConfig.GetExtAttrs(attrs);
        }

        public static void RefreshShapeFetter(this RoleCultivateData self)
        {
            int fetterLevel = 0;
            var allAttrs = new Dictionary<string, Fix64>();
            foreach (var key in ShapeFetterConfigCategory.Instance.Keys)
            {
                fetterLevel = self.Domain.Profile.GetShapeFetterLevel(key);
                // Only fetters with a positive level contribute, and the level is used directly as
                // the attribute row key. The throne fetter instead uses level - 1.
                if (fetterLevel > 0)
                {
                    var attrInfos = ShapeFetterAttrConfigCategory.Instance.GetConfig(key, fetterLevel).GetAttrs();
                    foreach (var attrInfo in attrInfos)
                    {
                        allAttrs.AddValue(attrInfo.Attr, attrInfo.Value);
                    }
                }
            }
            self.Groups.RefreshShapeAttr(AttrTypeDefine.ShapeFetter, allAttrs);
        }

        public static void RefreshZodiacAttr(this RoleCultivateData self)
        {
            foreach (var job in GlobalConstant.ZodiacJobs)
            {
                self.RefreshZodiacJobAttr(job);
            }

            self.RefreshZodiacSteleAttr();
        }

        public static void RefreshZodiacJobAttr(this RoleCultivateData self, UnitJob job)
        {
            if (!self.Domain.IsUnlock(RedPointDefine.ZodiacMap))
                return;

            var attribType = AttrType.BuildKey(AttrTypeDefine.Zodiac, (int)job);
            self.Groups.Clear(attribType);
            var configs = ZodiacConfigCategory.Instance.GetJobAttrs(job);
            // Entries with level 0, and SkillStar entries, are skipped. Each job has its own group
            // built from the Zodiac key plus the job.
            foreach (var cfg in configs)
            {
                var lv = self.Domain.Zodiac.GetLevel(cfg.Id);
                if (lv > 0 && cfg.Type != ZodiacType.SkillStar)
                {
                    self.Groups.RefreshZodiac(attribType, cfg.Job, cfg.Group, lv);
                }
            }
        }

        public static void RefreshZodiacSteleAttr(this RoleCultivateData self)
        {
            if (!self.Domain.IsUnlock(RedPointDefine.ZodiacMap))
                return;

            // The stele group uses the plain Zodiac key, apart from the per-job keys built by
            // RefreshZodiacJobAttr.
            self.Groups.Clear(AttrTypeDefine.Zodiac);
            foreach (var cfg in ZodiacSteleConfigCategory.Instance.Values)
            {
                // The first row whose Level exceeds SteleLevel ends the whole method, so rows
                // after it are never reached, whatever their Level.
                if (self.Domain.Zodiac.SteleLevel < cfg.Level) 
                    return;
                // The step level is capped by StepLv. With SteleLevel 12, a row at Level 10 with
                // StepLv 5 gives 2, while a row at Level 12 gives 0 and is skipped.
                var lv = System.Math.Min(cfg.StepLv, self.Domain.Zodiac.SteleLevel - cfg.Level);
                if (lv > 0)
                {
                    self.Groups.RefreshZodiac(AttrTypeDefine.Zodiac, cfg.Group, lv);
                }
            }
        }

        /// <summary>
        /// 刷新装扮属性
        /// </summary>
        /// <param name="self"></param>
        public static void RefreshDressAddtionAttr(this RoleCultivateData self)
        {
            var unitDressIdList = self.Domain.Profile.GetAllUnitDress();
            var allAdds = new Dictionary<string, Fix64>();
            foreach (var dressId in unitDressIdList)
            {
                var dressCfg = UnitDressConfigCategory.Instance.Get(dressId);
                // Dress ids with no config row are skipped.
                if (dressCfg == null) continue;
                var cfg = dressCfg.GetHaveAdd();
                foreach (var item in cfg)
                {
                    // Values are summed per attribute key. Two dresses giving Atk 5 and 3 yield
                    // Atk 8.
                    if (!allAdds.ContainsKey(item.Key)) allAdds.Add(item.Key, Fix64.zero);
                    allAdds[item.Key] += item.Value;
                }
            }
            self.Groups.RefreshDressAttr(allAdds);
        }

        /// <summary>
        /// 刷新称谓属性
        /// </summary>
        /// <param name="self"></param>
        public static void RefreshAppellationAddtionAttr(this RoleCultivateData self)
        {
            var figureAppellationIdList = self.Domain.Appellation.GetAllAdditive();
            var allAdds = new Dictionary<string, Fix64>();
            foreach (var figureId in figureAppellationIdList)
            {
                var appellationCfg = FigureItemConfigCategory.Instance.Get(figureId);
                if (appellationCfg == null) continue;

                // A fresh dictionary is built per title. If Attr1 and Attr2 name the same
                // attribute, Dictionary.Add throws an ArgumentException.
                Dictionary<string, float> cfg = new Dictionary<string, float>();
                // 直接添加属性加成字典是兼容性设计，以后尽量避免这样的做法
                if (appellationCfg.Attr1 != null) cfg.Add(appellationCfg.Attr1, appellationCfg.AttrValue1);
                if (appellationCfg.Attr2 != null) cfg.Add(appellationCfg.Attr2, appellationCfg.AttrValue2);
                foreach (var item in cfg)
                {
                    if (!allAdds.ContainsKey(item.Key)) allAdds.Add(item.Key, Fix64.zero);
                    allAdds[item.Key] += item.Value;
                }
            }

            self.Groups.RefreshAppellationAttr(allAdds);
        }

        /// <summary>
        /// 刷新头像框属性
        /// </summary>
        /// <param name="self"></param>
        public static void RefreshPlayerImageAttr(this RoleCultivateData self)
        {
            // Same summing scheme as titles, applied to the avatar frames that config reports for
            // this player.
            var imageList = FigureItemConfigCategory.Instance.GetPlayerImage(self.Domain.Player);
            var allAdds = new Dictionary<string, Fix64>();
            foreach (var figureId in imageList)
            {
                var cfg = FigureItemConfigCategory.Instance.Get(figureId);
                if (cfg == null) continue;

                Dictionary<string, float> attrsCfg = new Dictionary<string, float>();
                // 直接添加属性加成字典是兼容性设计，以后尽量避免这样的做法
                if (cfg.Attr1 != null) attrsCfg.Add(cfg.Attr1, cfg.AttrValue1);
                if (cfg.Attr2 != null) attrsCfg.Add(cfg.Attr2, cfg.AttrValue2);
                foreach (var item in attrsCfg)
                {
                    if (!allAdds.ContainsKey(item.Key)) allAdds.Add(item.Key, Fix64.zero);
                    allAdds[item.Key] += item.Value;
                }
            }

            self.Groups.RefreshPlayerImageAttr(allAdds);
        }

        public static void RefreshCastlePeakGodAttr(this RoleCultivateData self)
        {
            self.Groups.RefreshCastlePeakGodAttr(self.Domain.CastlePeakInfo.God);
        }

        public static void RefreshWorldTreeAttr(this RoleCultivateData self)
        {
            self.Groups.RefreshWorldTreeAttr(self.Domain.Profile.WorldTreeLevel);
        }

        /// <summary>
        /// 刷新宝座羁绊属性
        /// </summary>
        /// <param name="self"></param>
        public static void RefreshThroneFetter(this RoleCultivateData self)
        {
            int fetterLevel = 0;
            var allAttrs = new Dictionary<string, Fix64>();
            foreach (var key in ThroneFetterConfigCategory.Instance.Keys)
            {
                fetterLevel = self.Domain.Profile.GetThroneFetterLevel(key);
                if (fetterLevel > 0)
                {
                    // Throne fetter rows are keyed by level - 1, so fetter level 1 reads row 0.
                    var attrInfos = ThroneFetterAttrConfigCategory.Instance.GetConfig(key, fetterLevel - 1).GetAttrs();
                    foreach (var attrInfo in attrInfos)
                    {
                        allAttrs.AddValue(attrInfo.Attr, attrInfo.Value);
                    }
                }
            }

            self.Groups.RefreshThroneAttr(AttrTypeDefine.ThroneFetterAttr, allAttrs);
        }

        public static void RefreshEngineTalent(this RoleCultivateData self)
        {
            int talentLevel = 0;
            var allAttrs = new Dictionary<string, Fix64>();
            foreach (var key in EngineTalentConfigCategory.Instance.Keys)
            {
                talentLevel = self.Domain.EngineTalentInfo.GetLevel(key);
                if (talentLevel > 0)
                {
                    // Each talent with a positive level adds the attribute infos for that level,
                    // summed per key.
                    var attrInfos = EngineTalentConfigCategory.Instance.Get(key).GetAttrInfos(talentLevel);
                    foreach (var attrInfo in attrInfos)
                    {
                        allAttrs.AddValue(attrInfo.Attr, attrInfo.Value);
                    }
                }
            }
            self.Groups.RefreshEngineTalent(AttrTypeDefine.EngineTalentAttr, allAttrs);
        }

        public static void RefreshFishingAttr(this RoleCultivateData self)
        {
            // While Fishing is locked, the level is 0, but the rod star is still passed as stored.
            int fishingLevel = self.Domain.IsUnlock(RedPointDefine.Fishing) ? self.Domain.FishingInfo.FishingLevel : 0;
            self.Groups.Clear(AttrTypeDefine.Fishing);
            self.Groups.RefreshFishingAttr(fishingLevel, self.Domain.FishingInfo.FishingRodStar);
        }

        public static void RefreshFishRodAttr(this RoleCultivateData self)
        {
            int fishingRodLevel = self.Domain.IsUnlock(RedPointDefine.Fishing) ? self.Domain.FishingInfo.FishingRodLevel : 0;
            self.Groups.Clear(AttrTypeDefine.FishRod);
            // Same pattern as RefreshFishingAttr, using the rod level.
            self.Groups.RefreshFishRodAttr(fishingRodLevel, self.Domain.FishingInfo.FishingRodStar);
        }

        public static void RefreshFishsAttr(this RoleCultivateData self)
        {
            self.Groups.Clear(AttrTypeDefine.Fish);
            var allAttrs = new Dictionary<string, Fix64>();
            foreach (FishEns item in self.Domain.Fishs.Values)
            {
                // Each fish's attribute config at its level is turned into pairs through the Attr
                // and AttrValue field names, and the pairs are summed across all fish.
                var unitDict = EquipHelper.BuildMulti(FishConfigCategory.Instance.Get(item.FishId).GetAttrConfig(item.FishLevel), "Attr", "AttrValue");
                foreach (var pair in unitDict)
                {
                    allAttrs.AddValue(pair.Key, pair.Value);
                }
            }
            self.Groups.RefreshFishsAttr(AttrTypeDefine.Fish, allAttrs);
        }

        public static void RefreshTitleLevelAttr(this RoleCultivateData self)
        {
            int titleLevel = self.Domain.IsUnlock(RedPointDefine.FigureTitle) ? self.Domain.Figure.TitleLevel : 0;
            self.Groups.Clear(AttrTypeDefine.ExcatTitle);
            self.Groups.RefreshTitleLevelAttr(titleLevel);
        }

        public static void RefreshDrone(this RoleCultivateData self)
        {
            self.Groups.Clear(AttrTypeDefine.Drone);
            var attrs = new Dictionary<string, Fix64>();
            var cfgKeys = DroneConfigCategory.Instance.GetKeys();
            foreach (var key in cfgKeys)
            {
                // Keys for which GetDrone returns null are skipped. The other drones add their
                // level, break and star attributes into the shared dictionary.
                var result = self.Domain.DroneContainer.GetDrone(key, false);
                if (result != null)
                {
                    SingleComponent<DroneHelper>.Instance.GetDroneAttr(self.Domain, key, result.Level, result.BreakLevel, result.StarLevel, true, false, attrs);
                }
            }

            self.Groups.RefreshDroneAttr(AttrTypeDefine.Drone, attrs);
        }

        public static void RefreshHeroSpirit(this RoleCultivateData self)
        {
            self.Groups.Clear(AttrTypeDefine.HeroSpirit);
            var attrs = self.Domain.HeroSpiritContainer.GetTotalAttr(self.Domain.HeroSpiritInfo.Plan);
            // The group is cleared first, so a null or empty total leaves the hero spirit group
            // empty.
            if (attrs != null && attrs.Count > 0)
            {
                self.Groups.Refresh(AttrTypeDefine.HeroSpirit, (attr) =>
                {
                    foreach (var attrKey in attrs.Keys)
                    {
                        var isIntAttr = SingleComponent<GlobalAttrHelper>.Instance.GetAttrIsInt(attrKey);
                        // Integer attributes are added unchanged, while others are divided by 100.
                        // A value of 25 for a non-integer attribute becomes 0.25.
                        attr.AddAttr(attrKey, attrs.QueryFix64(attrKey) / (isIntAttr ? Fix64.one : Fix64.hundred));
                    }
                });
            }
        }
    }
}
