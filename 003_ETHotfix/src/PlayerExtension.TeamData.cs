/*
 * Builds DData snapshots of a player's battle-relevant state for team views and special modes, and
 * manages the per-team-type lists of shape and collection skill slots. BuildSimpleTeamData writes
 * a "team" section into the data, and mode builders such as the BossRise, GodFall and Maze ones
 * then rewrite or extend that section. BuildCommonData adds profile-wide data and reads "team" or
 * "teams" back to collect dress levels, so it must run after a team section is in place. Skill
 * slot lists live in Profile.SkillSlotsData and Profile.CollectionSkillsData, keyed by the team
 * type as a string. Team types that are not multi-skill mutex all share key "0", so the getters,
 * setters and free-slot checks must normalize team types the same way.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public static partial class PlayerExtension
    {
        #region View Builder

        /// <summary>
        /// Fills data with player-wide view fields: identity, containers, fetter and star dumps,
        /// equipped skill levels, charge buff, parts, dress data and feature blocks. Features gated
        /// by unlocks either write 0 (ShapeLv, CollectionValue) or leave their keys out entirely
        /// (fishing, title, resonance, drones, hero spirit).
        /// </summary>
        private static void BuildCommonData(this Player self, DData data, TeamType teamType)
        {
            data.Set("Name", self.Name);
            data.Set("Icon", self.Icon);
            data.Set("Frame", self.Frame);
            data.Set("Title", self.Title);
            data.Set("Dist", self.Figure.DistId);
            
            var records = self.Role.DumpRecord(1501, 73, 1);
            data.Set("Records", records);

            data.Set("Thrones", self.Thrones.GetReadOnlyData().CopyData());
            data.Set("Shapes", self.ShapeContainer.GetReadOnlyData().CopyData());
            // Written even while shapes are locked, so readers see 0 rather than a missing key.
            data.Set("ShapeLv", self.IsUnlock(UnlockKind.Shape) ? self.Profile.ArtisanLevel : 0);
            
            // One map holds both shape and collection skills, keyed by sid.UID() with the level as
            // value. A skill whose level is 0 (not owned) is left out even when it sits in a slot.
            var skills = new DData();
            var teamskills = self.GetSkillSlots((int) teamType);

            if (teamskills != null)
                for (int i = 0; i < teamskills.Count; i++)
                {
                    int sid = teamskills[i];
                    int level = self.GetShapeSkillLevel(sid);
                    if (level > 0)
                        skills.Add(sid.UID(), level);
                }

            // SkillSlots keeps the raw slot list, including 0 entries for empty slots, while
            // Skills above holds only owned, leveled skills.
            data.Set("SkillSlots", self.GetSkillSlots((int) teamType));

            var csKills = self.GetCollectionSkills((int) teamType);

            if (csKills != null)
            {
                for (int i = 0; i < csKills.Count; i++)
                {
                    int sid = csKills[i];
                    // A 0 entry marks an empty collection slot and is skipped before any level
                    // lookup.
                    if (sid != 0)
                    {
                        int level = self.GetCollectionSkillLevel(sid);
                        if (level > 0)
                            skills.Add(sid.UID(), level);
                    }
                }
            }

            data.Set("CollectionSkills", csKills);
            data.Set("CollectionValue",
                self.IsUnlock(UnlockKind.Collections) ? self.Profile.CollectValue : 0);
            
            data.Set("Skills", skills);

            // Each fetter dump is bounded by the MaxId of its own config table; the star variable
            // is reused for each dump before being stored under a different key.
            var star = PlayerProfile.ShapeFetters.Dump(self.Profile, ShapeFetterConfigCategory.Instance.MaxId);
            data.Set("ShapeFetter", star);

            star = PlayerProfile.ThroneFetters.Dump(self.Profile, ThroneFetterConfigCategory.Instance.MaxId);
            data.Set("ThroneFetter", star);

            var eStar = EngineTalentInfo.StarValue.Dump(self.EngineTalentInfo, EngineTalentConfigCategory.Instance.MaxId);

            data.Set("EngineTalent", eStar);

            data.Set("Collections", self.Collections.GetReadOnlyData().CopyData());
            data.Set("CollectionSt", self.CollectionStele.GetReadOnlyData().CopyData());
            
            star = PlayerProfile.CollectionGroups.Dump(self.Profile, CollectionGroupConfigCategory.Instance.MaxId);
            data.Set("CollectionGroups", star);

            star = PlayerProfile.CollectAttrFlagValue.Dump(self.Profile,
                CollectValueAttrConfigCategory.Instance.MaxId);
            data.Set("CollectionAttrs", star);
            
            data.Set("HolyItems", self.HolyItems.GetReadOnlyData().CopyData());
            data.Set("Zodiac", self.Zodiac.GetReadOnlyData().CopyData());

            var uData = new DData();
            
            
            // For every hero unit id, stores the HeroPictureLike record level under the id as a
            // string. Heroes with level 0 are omitted, so an empty map means no liked pictures.
            foreach (var bell in UnitConfigCategory.Instance.GetAllHero())
            {
                var lv = self.GetRecord(RedPointType.HeroPictureLike, bell);
                if (lv != 0)
                    uData.Add(bell.ToString(), lv);
            }
            
            data.Set("HeroPictureLv", uData);
            
            data.Set("OriginAltar", self.Role.OriginAltarInfo.GetReadOnlyData().CopyData());

            //玩家VIP等级
            data.SetInt("Vip", self.Charge.Level);
            //玩家祝福等级
            data.SetInt("Bless", self.Profile.BlessLevel);
            //充值战斗buff
            var buff = self.Role.GetChargeBuff(teamType);
            // Both buff keys are written only when the first value is positive. When it is not,
            // neither key appears, even if the second value is nonzero.
            if (buff.Item1 > 0)
            {
                data.SetFix64("ChargeBuff", buff.Item1);
                data.SetFix64("ChargeDecBuff", buff.Item2);
            }

            //玩家光环部件
            var upData = new DData();
            // Maps each optimal flag part's unit id to its quality. Because keys are unit ids, a
            // second part with the same id would collide.
            var parts = self.UnitContainer.GetOptimalParts(UnitType.Flag);
            for (int i = 0; i < parts.Count; i++)
            {
                upData.Add(parts[i].UnitId.ToString(), parts[i].Quality);
            }

            data.Set("PartData", upData);

            //工程坦克等级
            data.SetInt("EngineLevel", self.Profile.EngineLevel);

            //部件优化系统
            var pUnitData = new DData();
            
            // Dress levels come only from units already listed in a team section. "team" is the
            // single-team layout written by BuildSimpleTeamData. "teams" holds one child per team,
            // each with its own "team". Without either key, DressData is written as an empty map.
            if (data.ContainsKey("team"))
            {
                var slotInfos = data.Query<DData>("team")?.QueryDataList("SlotInfos");
                if (slotInfos != null)
                {
                    foreach (var slotInfo in slotInfos)
                    {
                        int uid = slotInfo.QueryInt("UnitId");
                        int lv = self.Profile.GetDress(uid);
                        if (lv != 0)
                            pUnitData.Add(uid.ToString(), lv);
                    }
                }
            }
            else if (data.ContainsKey("teams"))
            {
                // Children that are not DData, or that lack team/SlotInfos, yield null through the
                // ?. chain and are skipped.
                var multTeamData = data.QueryData("teams");
                foreach (var value in multTeamData.Values)
                {
                    var slotInfos = (value as DData)?.QueryData("team")?.QueryDataList("SlotInfos");
                    if (slotInfos != null)
                    {
                        foreach (var slotInfo in slotInfos)
                        {
                            int uid = slotInfo.QueryInt("UnitId");
                            int lv = self.Profile.GetDress(uid);
                            if (lv != 0)
                                pUnitData.Add(uid.ToString(), lv);
                        }
                    }
                }
            }

            // DressInfos is the owned-dress dump up to the config's max save key. DressData only
            // covers units in the team, with nonzero dress levels.
            var key = UnitDressConfigCategory.Instance.GetMaxSaveKey();
            var bigVal = PlayerProfile.HaveDress.Dump(self.Profile, key);
            data.Set("DressInfos", bigVal);
            data.Set("DressData", pUnitData);

            data.Set("HaveDressList", self.Profile.GetAllUnitDress());
            data.Set("AppellationList", self.Appellation.GetAllAdditive());
            data.Set("PlayerImageList", FigureItemConfigCategory.Instance.GetPlayerImage(self));

            //城堡巅峰之神
            data.Set("CastlePeakGod", self.CastlePeakInfo.God);
            
            //世界树等级
            data.Set("WorldTree", self.Profile.WorldTreeLevel);
            
            //钓鱼相关信息
            if (self.IsUnlock(UnlockKind.Fishing))
            {
                // Fishing fields are added only after fishing is unlocked. Otherwise the keys are
                // absent rather than set to zero.
                data.Set("FishRodStar", self.FishingInfo.FishingRodStar);
                data.Set("FishRodLv", self.FishingInfo.FishingRodLevel);
                data.Set("FishLv", self.FishingInfo.FishingLevel);
                data.Set("Fishs", self.Fishs.GetReadOnlyData().CopyData());
            }

            //称号
            if (self.IsUnlock(UnlockKind.PowerTitle))
            {
                data.Set("TitleLv", self.Figure.TitleLevel);
            }
            
            //伙伴系统
            self.RefreshTeamHeroSpirit(data);
            
            //小队共鸣
            if (self.IsUnlockResonance())
            {
                data.Set("resonance", self.ResonanceInfo.GetReadOnlyData().CopyData());
            }
            
            //无人机
            if (self.IsUnlock(UnlockKind.Drone))
            {
                //无人机信息
                data.Set("Drones", self.Role.DroneContainer.GetReadOnlyData().CopyData());
            }
        }

        /// <summary>
        /// Adds hero spirit data for the current plan. "HeroSpirit" holds the non-negative total
        /// attributes. "HeroSpiritSkill" holds the active skill ids. Each key is written only when
        /// it would be non-empty, and nothing is written while the feature is locked.
        /// </summary>
        private static void RefreshTeamHeroSpirit(this Player self, DData data)
        {
            if (!self.IsUnlock(UnlockKind.HeroSpirit))
                return;
            
            var key = "HeroSpirit";
            //解锁了伙伴功能
            int plan = self.HeroSpiritInfo.Plan;//伙伴方案
            //被动
            DData passive = new DData();
            //计算总属性
            DData attrDatas = self.HeroSpiritContainer.GetTotalAttr(plan);
            
            // Keys are copied into a list first so attributes can be read by index while building
            // passive.
            var attrs = new List<string>(attrDatas.Keys);

            if (attrs.Count > 0)
            {
                for (int i = 0; i < attrs.Count; i++)
                {
                    var attr = attrs[i];
                    var val = attrDatas.QueryFix64(attr);
                    // Negative totals are dropped; zero values are kept.
                    if (val >= Fix64.zero)
                    {
                        passive.SetFix64(attr, val);
                    }
                }

                if (passive.Count > 0)
                {
                    data.Set(key, passive);
                }
            }
                
            //主动技能
            List<int> skills = null;
            // Walks every chapter from 1 to MaxChapter and every row from 1 to RowmCnt. Grid cells
            // with no config or a disabled config are skipped.
            for (int chapter = 1; chapter <= HeroSpiritConfigCategory.Instance.MaxChapter; chapter++)
            {
                for (int row = 1; row <= HeroSpiritContainer.RowmCnt; row++)
                {
                    var conf = HeroSpiritConfigCategory.Instance.GetSkill(chapter, row);
                    if (conf == null || conf.Disable)
                        continue;
                    var ens = self.HeroSpiritContainer.GetEns(plan, conf.Id);
                    // A missing ens counts as star 0, meaning not unlocked for this plan.
                    int star = ens?.Star ?? 0;
                    if (star > 0)
                    {
                        var skillId = conf.GetSkillId();
                        // Above star 1 the star is appended as a final digit to select the talent
                        // variant. For example, skill 305 at star 3 becomes 3053, while at star 1
                        // it stays 305.
                        if (star > 1)
                            skillId = skillId * 10 + star;//解锁多一个技能解锁天赋
                        (skills ??= new List<int>()).Add(skillId);
                    }
                }
            }
            if (skills != null)
            {
                data.Set(key + "Skill", skills);
            }
        }

        /// <summary>
        /// Picks the team by number when no &gt; 0 and that team exists, otherwise the default team
        /// of teamType. It exports that team, adds the ids of all unlocked unit slots, and stores
        /// the result under "team".
        /// </summary>
        private static void BuildSimpleTeamData(this Player self, DData data, TeamType teamType, int no = 0)
        {
            TeamEns team = null;
            
            if (no > 0)  team = self.GetTeam(no);

            if (team == null) team = self.GetTeam(teamType);

            // A linked team is followed exactly one hop; the linked team's own LinkTeam is not
            // checked.
            if (team.LinkTeam > 0)
            {
                team = self.GetTeam(team.LinkTeam);
            }
            
                
            var teamDb = team.ExportInfos();
            
            var slots = new List<int>();
            
            // "slots" lists the config slot ids the player has unlocked, in config order, not the
            // slots the team occupies.
            foreach (var slot in UnitSlotConfigCategory.Instance.Values)
            {
                if (self.IsSlotUnlock(slot.Id))
                    slots.Add(slot.Id);
            }
            
            teamDb.Set("slots", slots);
            
            data.Set("team", teamDb);
        }
        
        /// <summary>
        /// Rewrites SlotInfos for BossRise. Only heroes whose config quality is Purple are boosted;
        /// every other entry is kept as is, and list order is preserved.
        /// </summary>
        private static void BuildBossRiseSlotInfos(this Player self, DData teamDb)
        {
            var slotInfos = teamDb.QueryDataList("SlotInfos");
            if (slotInfos != null)
            {
                var newSlotInfos = new List<DData>();
                foreach (var slotInfo in slotInfos)
                {
                    long iid = slotInfo.QueryLong("IID");
                    var unit = self.GetUnit(iid);

                    if (unit != null)
                    {
                        if (unit.IsHero())
                        {
                            var nowQuality = UnitConfigCategory.Instance.Get(unit.UnitId).Quality;
                            var quality = slotInfo.QueryInt("Quality");
                            var lv = slotInfo.QueryInt("Level");
                            // Quality is raised to at least Gold. Level becomes the larger of
                            // RiseBossUnitDefaultLV and the unit's own level; the slot's stored
                            // Level is overwritten, not compared. For example, with a default of
                            // 100, a unit at level 80 shows 100 and one at 120 shows 120.
                            if (nowQuality == (int)Quality.Purple)
                            {
                                quality = quality.IsQualitySmaller((int)Quality.Gold) ? (int)Quality.Gold : quality;
                                lv = Optifine.RiseBossUnitDefaultLV > unit.Level ? Optifine.RiseBossUnitDefaultLV : unit.Level;
                                slotInfo.Set("Quality", quality);
                                slotInfo.Set("Level", lv);
                                newSlotInfos.Add(slotInfo);
                            }
                            else
                            {
                                newSlotInfos.Add(slotInfo);
                            }
                        }
                        else
                        {
                            newSlotInfos.Add(slotInfo); 
                        }
                    }
                    else
                    {
                        newSlotInfos.Add(slotInfo); 
                    }
                }
                teamDb.Set("SlotInfos", newSlotInfos);
            }
        }

        /// <summary>
        /// Builds "BossRiseEquipDate": for each hero in SlotInfos, one entry per equip type in
        /// GlobalConstant.EquipTypes order, keyed by the unit IID as a string. Non-hero and unknown
        /// units get no entry.
        /// </summary>
        private static void BuildBossRiseEquipDates(this Player self, DData teamDb)
        {
            var slotInfos = teamDb.QueryDataList("SlotInfos");
            var equipDates = new DData();
            if (slotInfos != null)
            {
                foreach (var slotInfo in slotInfos)
                {
                    long iid = slotInfo.QueryLong("IID");
                    
                    var unit = self.GetUnit(iid);

                    if (unit != null && unit.IsHero())
                    {
                        int equipTempIndex = 0;
                        var EquipArrayDates = new List<DData>();
                        foreach (var equipType in GlobalConstant.EquipTypes)
                        {
                            int classId = 0;
                            int lv = 0;
                            int st = 0;
                            int ak = 0;

                            int slv = 0;
                            
                            var equipDate = new DData();
                            var equipEns = unit.GetEquipEns(equipType);
                            // Real equipment is shown only at Red quality or higher. Lower or
                            // missing equipment is replaced by a Red template item with level,
                            // star, awake and slv all 0.
                            if (equipEns != null && ItemConfigCategory.Instance.GetItemQuality(equipEns.ClassId).IsGreaterOrEqual(Quality.Red))
                            {
                                classId = equipEns.ClassId;
                                lv = equipEns.Level;
                                st = equipEns.Star;
                                ak = equipEns.Awake;
                                slv = equipEns.SLevel;
                            }
                            else
                            {
                                // The template is picked by the 1-based position of the equip type
                                // in EquipTypes, so the first type asks for template 1.
                                classId = ItemConfigCategory.Instance.GetHeroEquip(equipTempIndex + 1, Quality.Red);
                            }

                            equipDate.Set("EquipId", classId);
                            equipDate.Set("lv", lv);
                            equipDate.Set("st", st);
                            equipDate.Set("ak", ak);
                            equipDate.Set("slv", slv);
                            
                            EquipArrayDates.Add(equipDate);
                            equipTempIndex++;
                        }
                        
                        equipDates.Add(iid.ToString(), EquipArrayDates);
                    }
                }
            }
            teamDb.Add("BossRiseEquipDate", equipDates);
        }

        /// <summary>
        /// Expects playerTeam to already contain a "team" section for this chapter. If the
        /// HeroPoetry team holds the chapter's unit with Type 10, the chapter's holy item level is
        /// set on it as ThemeHeroHolyItemLv. The same DData is returned.
        /// </summary>
        public static DData GetHeroPoetryTeamDb(this Player self, DData playerTeam, int id)
        {
            var config = HeroPoetryChapterConfigCategory.Instance.Get(id);
            // ThemeHeroHolyItemLv                
            var teamEns = self.GetTeam(TeamType.HeroPoetry);
            var unitEns = teamEns.GetUnitByUnitId(config.UnitId);
            if (unitEns != null && unitEns.Type == 10)
            {
                var team = playerTeam.QueryData("team");
                team.Set("ThemeHeroHolyItemLv", config.holyItem);
                playerTeam.Set("team", team);
            }
            
            return playerTeam;
        }

        /// <summary>
        /// Rewrites SlotInfos for GodFall. Only heroes whose config quality is Purple are changed,
        /// and list order is preserved.
        /// </summary>
        private static void BuildGodFallSlotInfos(this Player self, DData teamDb)
        {
            var slotInfos = teamDb.QueryDataList("SlotInfos");
            if (slotInfos != null)
            {
                var newSlotInfos = new List<DData>();
                foreach (var slotInfo in slotInfos)
                {
                    long iid = slotInfo.QueryLong("IID");
                    var unit = self.GetUnit(iid);

                    if (unit != null)
                    {
                        if (unit.IsHero())
                        {
                            var nowQuality = UnitConfigCategory.Instance.Get(unit.UnitId).Quality;
                            var quality = slotInfo.QueryInt("Quality");
                            var lv = slotInfo.QueryInt("Level");
                            if (nowQuality == (int)Quality.Purple)
                            {
                                // The comparison uses the unit's current quality, not the slot's.
                                // Below Myth, quality becomes the Myth fix quality for this unit;
                                // otherwise the unit's own quality is used. Level is the larger of
                                // the fixed level for that quality and the unit's level.
                                quality = unit.Quality.IsQualitySmaller((int)Quality.Myth) ? UnitQualityConfigCategory.Instance.GetFixQuality(unit.UnitId,(int)Quality.Myth) : unit.Quality;
                                lv = Math.Max(UnitQualityConfigCategory.Instance.GetFixLevel(unit.UnitId, quality, GlobalConstant.MaxLevel), unit.Level);
                                slotInfo.Set("Quality", quality);
                                slotInfo.Set("Level", lv);
                                newSlotInfos.Add(slotInfo);
                            }
                            else
                            {
                                newSlotInfos.Add(slotInfo);
                            }
                        }
                        else
                        {
                            newSlotInfos.Add(slotInfo); 
                        }
                    }
                    else
                    {
                        newSlotInfos.Add(slotInfo); 
                    }
                }
                teamDb.Set("SlotInfos", newSlotInfos);
            }
        }

        /// <summary>
        /// Same equipment rule as the BossRise builder: Red or better is shown as is, otherwise a
        /// Red template is used by equip type position. The result is stored under
        /// "GodFallEquipDate".
        /// </summary>
        private static void BuildGodFallEquipDates(this Player self, DData teamDb)
        {
            var slotInfos = teamDb.QueryDataList("SlotInfos");
            var equipDates = new DData();
            if (slotInfos != null)
            {
                foreach (var slotInfo in slotInfos)
                {
                    long iid = slotInfo.QueryLong("IID");
                    
                    var unit = self.GetUnit(iid);

                    if (unit != null && unit.IsHero())
                    {
                        int equipTempIndex = 0;
                        var EquipArrayDates = new List<DData>();
                        foreach (var equipType in GlobalConstant.EquipTypes)
                        {
                            int classId = 0;
                            int lv = 0;
                            int st = 0;
                            int ak = 0;

                            int slv = 0;
                            
                            var equipDate = new DData();
                            var equipEns = unit.GetEquipEns(equipType);
                            if (equipEns != null && ItemConfigCategory.Instance.GetItemQuality(equipEns.ClassId).IsGreaterOrEqual(Quality.Red))
                            {
                                classId = equipEns.ClassId;
                                lv = equipEns.Level;
                                st = equipEns.Star;
                                ak = equipEns.Awake;
                                slv = equipEns.SLevel;
                            }
                            else
                            {
                                classId = ItemConfigCategory.Instance.GetHeroEquip(equipTempIndex + 1, Quality.Red);

                            }

                            equipDate.Set("EquipId", classId);
                            equipDate.Set("lv", lv);
                            equipDate.Set("st", st);
                            equipDate.Set("ak", ak);
                            equipDate.Set("slv", slv);
                            
                            EquipArrayDates.Add(equipDate);
                            equipTempIndex++;
                        }
                        
                        equipDates.Add(iid.ToString(), EquipArrayDates);
                    }
                }
            }
            teamDb.Add("GodFallEquipDate", equipDates);
        }
        
        /// <summary>
        /// Adds maze data: remaining count plus, for each Maze-type unit in SlotInfos, the
        /// equipment ids implied by the maze equip qualities and the maze holy item level.
        /// SlotInfos is iterated directly, so teamDb must already hold that list.
        /// </summary>
        private static void BuildMazeBattleDate(this Player self, DData teamDb)
        {
            teamDb.Set("Remains", self.MazeInfo.Remains);
            var builddata2 = new DData();
            foreach (var slotInfo in teamDb.QueryDataList("SlotInfos"))
            {
                var iid = slotInfo.QueryLong("IID");
                var unit = self.GetUnit(iid);

                if (unit != null && unit.Type == (int)UnitEnsType.Maze)
                {
                    // The n-th quality in EquipQulity fills position n-1 with the template-n
                    // equipment of that quality. The array has four positions, and unfilled ones
                    // stay 0. For example, qualities [a, b] give [tpl1(a), tpl2(b), 0, 0].
                    int qtemplate = 1;
                    int[] eqids = new[] {0,0,0,0};
                    foreach (var eqquality in self.MazeInfo.EquipQulity)
                    {
                        int eqid = ItemConfigCategory.Instance.GetHeroEquip(qtemplate, (Quality)eqquality);
                        eqids[qtemplate - 1] = eqid;
                        qtemplate++;
                    }
                    // Every maze unit gets the same equipment set, keyed by its IID string.
                    builddata2.Set(slotInfo.QueryLong("IID").ToString(), new DData("Eq", eqids, "Hl", self.MazeInfo.HolyItemLv));
                }
            }
            teamDb.Set("BuildEquipHoly", builddata2);
        }
        
        #endregion

        #region 造物系统

        /// <summary>
        /// The unlocked shape-skill slot count comes from the config row for the current artisan
        /// level. A missing row means 0 slots.
        /// </summary>
        public static int GetShapeUnlockSlot(this Player self)
        {
            var arkLab = ShapeFactoryConfigCategory.Instance.Get(self.Profile.ArtisanLevel);
            return arkLab?.Slot ?? 0;
        }

        /// <summary>
        /// Compares slot as a count. With 3 unlocked slots, values 0 to 3 return true.
        /// </summary>
        public static bool CheckShapeSlotUnlock(this Player self, int slot)
        {
            var unlockSlot = self.GetShapeUnlockSlot();
            return unlockSlot >= slot;
        }

        /// <summary>
        /// Returns the first failing error key in a fixed order (max level, shape exp, gold,
        /// diamond), or null when the upgrade may proceed. No cost is deducted here.
        /// </summary>
        public static string CheckArtisanUpgrade(this Player self)
        {
            // The config row count is treated as the top artisan level, so level rows are taken to
            // run 1..Count.
            var max = ShapeFactoryConfigCategory.Instance.Count;
            if (self.Profile.ArtisanLevel >= max)
            {
                return "ArkLab_Max_Level";
            }

            var next = ShapeFactoryConfigCategory.Instance.Get(self.Profile.ArtisanLevel + 1);
            if (!self.CheckCost(CurrencyType.ShapeExp, next.Exp))
            {
                return "ArkLab_Exp_NoEnough";
            }

            if (!self.CheckCost(CurrencyType.Gold, next.Gold))
            {
                return "NotEnough_Gold";
            }

            if (!self.CheckCost(CurrencyType.Diamond, next.Diamond))
            {
                return "NotEnough_Diamond";
            }

            return null;
        }

        #endregion
        #region 收藏系统

        /// <summary>
        /// Counts every threshold in CollectionSlots that CollectValue reaches, in any order. For
        /// example, thresholds [100, 300, 600] and value 350 unlock 2 slots.
        /// </summary>
        public static int GetCollectUnlockSlot(this Player self)
        {
            int unlock = 0;
            int value = self.Profile.CollectValue;
            for (int i = 0, max = CommonConfig.CollectionSlots.Length; i < max; i++)
            {
                if (value >= CommonConfig.CollectionSlots[i])
                {
                    unlock ++;
                }
            }

            return unlock;
        }

        /// <summary>
        /// Returns the slot index holding the skill, or -1 when it is not equipped.
        /// </summary>
        public static int GetSkillSlot(this Player self, int skill, int teamType)
        {
            return self.GetSkillSlots(teamType ) ?.IndexOf(skill) ?? -1;
        }

        /// <summary>
        /// Returns the skill at slot, or 0 when the slot is beyond the stored list.
        /// </summary>
        public static int GetSkill(this Player self, int slot, int teamType)
        {
            var skills = self.GetSkillSlots(teamType);
            if (skills != null && skills.Count > slot)
            {
                return skills[slot];
            }

            return 0;
        }

        /// <summary>
        /// Writes skill into slot of the team type's shape-skill list, creating the store and the
        /// list as needed.
        /// </summary>
        public static void SetSlotSkill(this Player self, int slot, int skill, int teamType)
        {
            if (self.Profile.SkillSlotsData == null)
                self.Profile.SkillSlotsData = new DData();
            
            // Team types without multi-skill mutex share one list under key "0". GetSkillSlots
            // applies the same folding, so reads and writes agree.
            if (!TeamConfig.IsMultiSkillMutex((TeamType)teamType))
            {
                teamType = 0;
            }
            List<int> skills;
            
            if (self.Profile.SkillSlotsData.ContainsKey(teamType.ToString()))
            {
                skills = self.Profile.SkillSlotsData.QueryIntList(teamType.ToString());
                if (skills == null)
                {
                    skills = new List<int>();
                }
            }
            else
            {
                skills = new List<int>();
            }
            
            // Pads with empty (0) slots up to the target index. For example, [5] with slot 3
            // becomes [5, 0, 0, skill].
            for (var i = skills.Count; i <= slot; i++)
            {
                skills.Add(0);
            }

            skills[slot] = skill;
            self.Profile.SkillSlotsData.Set(teamType.ToString(), skills);
            // Assigning the property to itself passes the in-place change through its setter
            // again.
            self.Profile.SkillSlotsData = self.Profile.SkillSlotsData;
        }

        /// <summary>
        /// Returns the first usable empty slot index, or -1 when none exists. Usable slots are
        /// limited by the shape unlock count and, when smaller and positive, by the team config's
        /// CastleSkill. With 3 usable slots: [7, 0] gives 1, [7, 8] gives 2 (append), and [7, 8, 9]
        /// gives -1.
        /// </summary>
        public static int GetFreeSlot(this Player self, int teamType)
        {
            var unlock = self.GetShapeUnlockSlot();
            var skills = self.GetSkillSlots(teamType);

            if (skills == null)
                return unlock > 0 ? 0 : -1;
            
            var conf = RoleTeamConfigCategory.Instance.GetConfig((TeamType)teamType); 
            
            // A CastleSkill of 0 means no extra cap; only a smaller positive value lowers the
            // limit.
            if (conf != null && conf.CastleSkill > 0 && conf.CastleSkill < unlock) unlock = conf.CastleSkill;
            
            var max = Math.Min(unlock, skills.Count);
		
            for (int i = 0; i < max; i++)
            {
                if (skills[i] <= 0)
                {
                    return i;
                }
            }

            if (skills.Count < unlock)
            {
                return skills.Count;
            }

            return -1;
        }

        /// <summary>
        /// Same limits as GetFreeSlot, but it only reports whether any usable slot is empty or not
        /// yet created.
        /// </summary>
        public static bool CheckEmptySlot(this Player self, int teamType)
        {
            var unlock = self.GetShapeUnlockSlot();
            var skills = self.GetSkillSlots(teamType);
            
            if (skills == null)
                return unlock > 0;
            
            var conf = RoleTeamConfigCategory.Instance.GetConfig((TeamType)teamType); 
            
            if (conf != null && conf.CastleSkill > 0 && conf.CastleSkill < unlock) unlock = conf.CastleSkill;
            
            if (skills.Count < unlock)
            {
                return true;
            }

            var max = Math.Min(unlock, skills.Count);
            for (int i = 0, count = max; i < count; i++)
            {
                if (skills[i] <= 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Shape skill level is the owning shape's star plus one. A star-0 shape gives level 1, and
        /// 0 means the shape is not owned.
        /// </summary>
        public static int GetShapeSkillLevel(this Player self, int skillId)
        {
            var shapeId = ShapesConfigCategory.Instance.GetShapeBySkill(skillId);
            var shape = self.ShapeContainer.Get(shapeId);
            if (shape == null)
            {
                return 0;
            }

            return shape.Star + 1;
        }

        /// <summary>
        /// Reads the team type's shape-skill list after the same non-mutex folding to key "0". An
        /// absent or null entry yields a new empty list. As a side effect, it creates the store if
        /// it is missing.
        /// </summary>
        public static List<int> GetSkillSlots(this Player self, int teamType)
        {
            if (self.Profile.SkillSlotsData == null)
                self.Profile.SkillSlotsData = new DData();
            
            if (!TeamConfig.IsMultiSkillMutex((TeamType)teamType))
            {
                teamType = 0;
            }
            if (self.Profile.SkillSlotsData.ContainsKey(teamType.ToString()))
            {
                var skillSlots = self.Profile.SkillSlotsData.QueryIntList(teamType.ToString());

                if (skillSlots == null)
                {
                    skillSlots = new List<int>();
                }
                return skillSlots;
            }

            return new List<int>();
        }

        /// <summary>
        /// Drops the stored list for a numbered team's type, but only for multi-skill mutex types.
        /// Folded non-mutex types share key "0" and are left intact.
        /// </summary>
        public static void DelSkillSlots(this Role self, int teamNo)
        {
            var teamType = TeamConfig.GetTeamType(teamNo);
            if (TeamConfig.IsMultiSkillMutex(teamType))
            {
                var db = self.Profile.SkillSlotsData;
                if (db != null)
                {
                    db.Remove(((int) teamType).ToString());
                    self.Profile.SkillSlotsData = db;
                }
            }
        }

        /// <summary>
        /// Validates equipping a shape skill and returns an error key or null. It checks, in order:
        /// skill owned, slot within unlocked count (slot is 0-based, so 3 unlocked allows 0 to 2),
        /// team CastleSkill cap, then group mutex.
        /// </summary>
        public static string CheckSetShapeSkill(this Player self, int slot, int skillId, int teamType)
        {
            if (self.GetShapeSkillLevel(skillId) <= 0)
            {
                return "ArkLab_SkillLock";
            }

            if (self.GetShapeUnlockSlot() <= slot)
            {
                return "ArkLab_Slot_Lock";    
            }

            var cfg = RoleTeamConfigCategory.Instance.GetConfig((TeamType)teamType);
            if (cfg != null)
            {
                if (cfg.CastleSkill > 0 && cfg.CastleSkill <= slot)
                {
                    return "ArkLab_Slot_Limit";
                }

                if (cfg.SkillMutex && self.CheckSkillSlotsMutex(teamType, skillId))
                {
                    return "ArkLab_Slot_Mutex";
                }
            }

            return null;
        }

        /// <summary>
        /// True when another team config in the same group as this team type already has skillId in
        /// its shape slots. The team's own config is skipped by id.
        /// </summary>
        public static bool CheckSkillSlotsMutex(this Player self, int teamType, int skillId)
        {
            var team = TeamConfig.GetTeam((TeamType)teamType);
            var cfg = RoleTeamConfigCategory.Instance.GetConfig(team);
            if (cfg != null && cfg.SkillMutex)
            {
                var teams = RoleTeamConfigCategory.Instance.GetConfigs(cfg.Group);
                if (teams != null)
                {
                    foreach (var t in teams)
                    {
                        if (t.Id == team)
                        {
                            continue;
                        }

                        var skillSlots = self.GetSkillSlots((int)t.TeamType);
                        if (skillSlots.Contains(skillId))
                        {
                            return true;
                        }
                    }

                    return false;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Like the mutex check but includes the team itself. Without mutex config, or when no
        /// group configs are found, it checks only this team type's list.
        /// </summary>
        public static bool CheckSkillIsConfig(this Player self, int teamType, int skillId)
        {
            var team = TeamConfig.GetTeam((TeamType)teamType);
            var cfg = RoleTeamConfigCategory.Instance.GetConfig(team);
            if (cfg != null && cfg.SkillMutex)
            {
                var teams = RoleTeamConfigCategory.Instance.GetConfigs(cfg.Group);
                if (teams != null)
                {
                    foreach (var t in teams)
                    {
                        var skillSlots = self.GetSkillSlots((int)t.TeamType);
                        if (skillSlots != null && skillSlots.Contains(skillId))
                        {
                            return true;
                        }
                    }

                    return false;
                }
            }

            var teamSkillSlots = self.GetSkillSlots(teamType);
            if (teamSkillSlots == null)
            {
                return false;
            }
            return teamSkillSlots.Contains(skillId);
            
        }        

        #endregion
        
        #region 遗迹池

        /// <summary>
        /// Returns the stored pool id under "cp". When that is 0 or less, it falls back to the pool
        /// config for the current server day and game time.
        /// </summary>
        public static int GetCollectionPool(this Player self)
        {
            var val = self.Profile.GetInt("cp");
            if (val <= 0)
            {
                return self.GetCollectionPoolConfig().Id;
            }
            return val;
        }

        public static RemnantPoolConfig GetCollectionPoolConfig(this Player self)
        {
            return RemnantPoolConfigCategory.Instance.GetPoolConfig(self.Daily.ServerDay, DateMgr.Game.Now);
        }

        /// <summary>
        /// Index of the skill among the collection slots, or -1 when it is absent.
        /// </summary>
        public static int GetCollectionSkillSlot(this Player self, int skill, int teamType)
        {
            return self.GetCollectionSkills(teamType)?.IndexOf(skill) ?? -1;
        }

        /// <summary>
        /// Collection skill at slot, or 0 when the slot is beyond the stored list.
        /// </summary>
        public static int GetCollectionSkill(this Player self, int slot, int teamType)
        {
            var skills = self.GetCollectionSkills(teamType);
            if (skills != null && skills.Count > slot)
            {
                return skills[slot];
            }

            return 0;
        }

        /// <summary>
        /// Collection counterpart of SetSlotSkill: the same folding of non-mutex team types to "0",
        /// padding with 0 up to slot, and reassignment through the setter.
        /// </summary>
        public static void SetCollectionSkill(this Player self, int slot, int skill, int teamType)
        {
            if (self.Profile.CollectionSkillsData == null)
                self.Profile.CollectionSkillsData = new DData();
            
            if (!TeamConfig.IsMultiSkillMutex((TeamType)teamType))
            {
                teamType = 0;
            }
            List<int> skills;
            
            if (self.Profile.CollectionSkillsData.ContainsKey(teamType.ToString()))
            {
                skills = self.Profile.CollectionSkillsData.QueryIntList(teamType.ToString());
                if (skills == null)
                {
                    skills = new List<int>();
                }
            }
            else
            {
                skills = new List<int>();
            }
            
            for (var i = skills.Count; i <= slot; i++)
            {
                skills.Add(0);
            }

            skills[slot] = skill;
            self.Profile.CollectionSkillsData.Set(teamType.ToString(), skills);
            self.Profile.CollectionSkillsData = self.Profile.CollectionSkillsData;       
        }
        
        /// <summary>
        /// Collection counterpart of GetFreeSlot. Usable slots are limited by the CollectValue
        /// thresholds and, when smaller and positive, by the team config's CollectSkill.
        /// </summary>
        public static int GetCollectionFreeSlot(this Player self, int teamType)
        {
            var unlock = self.GetCollectUnlockSlot();
            var skills = self.GetCollectionSkills(teamType);
            
            if (skills == null) return unlock > 0 ? 0 : -1;
            
            var conf = RoleTeamConfigCategory.Instance.GetConfig((TeamType)teamType);
            
            if (conf != null && conf.CollectSkill > 0 && conf.CollectSkill < unlock) unlock = conf.CollectSkill;
            
            var max = Math.Min(unlock, skills.Count);
		
            for (int i = 0; i < max; i++)
            {
                if (skills[i] <= 0)
                {
                    return i;
                }
            }

            if (skills.Count < unlock)
            {
                return skills.Count;
            }

            return -1;
        }

        /// <summary>
        /// True when a usable collection slot is empty or not yet created, under the same limits as
        /// GetCollectionFreeSlot.
        /// </summary>
        public static bool CheckEmptyCollectionSlot(this Player self, int teamType)
        {
            var unlock = self.GetCollectUnlockSlot();
            var skills = self.GetCollectionSkills(teamType);
            
            if (skills == null) return unlock > 0;
            
            var conf = RoleTeamConfigCategory.Instance.GetConfig((TeamType)teamType);
            
            if (conf != null && conf.CollectSkill > 0 && conf.CollectSkill < unlock) unlock = conf.CollectSkill;

            if (skills.Count < unlock) return true;

            var max = Math.Min(unlock, skills.Count);
            
            for (int i = 0, count = max; i < count; i++)
            {
                if (skills[i] <= 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A collection skill's level is the level of its collection group, so 0 means the group is
        /// not leveled.
        /// </summary>
        public static int GetCollectionSkillLevel(this Player self, int skillId)
        {
            var group = CollectionGroupConfigCategory.Instance.GetSkillGroup(skillId);
            return self.GetCollectionGroupStar(group);
        }

        public static int GetCollectionGroupStar(this Player player, int group)
        {
            return player.Profile.GetCollectionGroupLevel(group);
        }
        
        
        /// <summary>
        /// Validates equipping a collection skill and returns an error key or null. It checks, in
        /// order: skill leveled, slot within the unlocked count (0-based), team CollectSkill cap,
        /// then group mutex via CheckCollectionSkillSlotsMutex.
        /// </summary>
        public static string CheckSetCollectionSkill(this Player self, int slot, int skillId, int teamType)
        {
            
            if (self.GetCollectionSkillLevel(skillId) <= 0)
                return "Collection_SkillLock";

            if (self.GetCollectUnlockSlot() <= slot)
                return "Collection_Slot_Lock";

            var cfg = RoleTeamConfigCategory.Instance.GetConfig((TeamType)teamType);
            if (cfg != null)
            {
                if (cfg.CollectSkill > 0 && cfg.CollectSkill <= slot)
                    return "Collection_Slot_Limit";
                
                if (cfg.SkillMutex && self.CheckCollectionSkillSlotsMutex(teamType, skillId))
                    return "Collection_Slot_Mutex";
            }   

            return null;
        }

        #endregion
    }
}
