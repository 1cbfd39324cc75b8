/*
 * Decides when to offer a role a gift pack, and handles customizing and buying one. Each TryPushX
 * method reads a progress value from the role, such as a level, quality, score sum or date, and
 * checks its own once-only flag or record. It then calls the private TryPush, which applies the
 * shared gates, resolves a stage from the pack category config and replaces the pack Get returns
 * for that type in role.GiftPacks. Callers that keep a flag or record set it only when TryPush
 * returns a pack, except the zodiac and glory journey pushes, which record the new sum before
 * trying. CMD_GIFTPACK_CUSTOM validates and stores custom slot choices before purchase, and Charge
 * revalidates through CheckBuy and builds the bonus list from config, payload and custom slots.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public static class GiftPackComponentSystem
    {
        /// <summary>
        /// Localization keys passed to Mail.Localize for the title and overflow text when Charge
        /// delivers bonuses directly instead of through the charge mail path.
        /// </summary>
        static string Mail_GiftPackTitle = "Mail_GiftPackTitle";
        static string Mail_GiftPackOverflow = "Mail_GiftPackOverflow";

        #region Push

        /// <summary>
        /// One-shot push: GiftFirstFail is set only after a pack is created, so a push blocked by
        /// the gates is retried on the next call. Stage 1 goes with the default comparer 0, so
        /// progress is not compared with the stage condition.
        /// </summary>
        public static void TryPushFirstBattleFail(this GiftPackComponent self, Role role)
        {
            if (role.SerProfile.GiftFirstFail) return;
            if (self.TryPush(role, 1, 0, 1) != null) role.SerProfile.GiftFirstFail = true;
        }

        /// <summary>
        /// Stage 0 with comparer 1 makes TryPush look up the stage directly by classId, so only
        /// classes with a configured stage produce a pack.
        /// </summary>
        public static void TryPushHeroGain(this GiftPackComponent self, Role role, int classId)
        {
            UnitConfigCategory.Instance.Get(classId);
            self.TryPush(role, 6, classId, 0, 1);
        }

        /// <summary>
        /// The stage comes from unit quality and role level with comparer 3 (at least). A flag
        /// keyed by hero config id and stage lets each stage push at most once per hero config.
        /// </summary>
        public static void TryPushHeroQuality(this GiftPackComponent self, Role role, UnitEns unit)
        {
            var gpConfig = GiftPacksConfigCategory.Instance.Get(5);
            if (gpConfig == null || gpConfig.Disable) return;
            var config = unit.Config();
            var stage = gpConfig.GetCategory().GetStage(unit.Quality, role.Level, 3);
            if (stage <= 0) return;
            if (role.SerProfile.IsHeloQualityGiftPush(config.Id, stage)) return;
            // Comparer stays 0, so quality is not rechecked against the stage condition; only role
            // level is checked against the stage's condition args.
            var gp = self.TryPush(role, 5, unit.Quality, stage, progress2: role.Level, comparer2: 3);
            if (gp != null)
            {
                // Charge later uses the payload as the ClassId of the first reward.
                gp.Payload = unit.UnitId;
                role.SerProfile.SetHeroQualityGiftPush(config.Id, stage, true);
            }
        }

        public static void TryPushHeroLevelOnce(this GiftPackComponent self, Role role, UnitEns unit, int before, int level)
        {
            var gpConfig = GiftPacksConfigCategory.Instance.Get(4);
            if (gpConfig == null || gpConfig.Disable) return;
            var config = unit.Config();
            if (config.Push <= 0) return;
            // Scans the other units GetUnitList returns for this unit's id; a null entry counts as
            // quality 0. If any has quality 3 or 41, the type-4 pack is used without payload;
            // otherwise the type set by config.Push is used and carries this unit's id.
            var alt = false;
            var container = role.UnitContainer;
            foreach (var id in container.GetUnitList(unit.UnitId))
            {
                var other = container.GetUnit(id);
                if (other == unit) continue;
                var quality = other == null ? 0 : other.Quality;
                if (quality == 3 || quality == 41)
                {
                    alt = true;
                    break;
                }
            }
            if (alt)
            {
                var gpc = gpConfig.GetCategory();
                // Tries every newly reached level, e.g. before 10 and level 13 tries 11, 12 and
                // 13. Each success replaces the previous pack of that type, so the highest pushed
                // level is the one left.
                for (var lv = before + 1; lv <= level; ++lv)
                {
                    if (gpc.GetStage(lv) <= 0) continue;
                    self.TryPush(role, 4, lv);
                }
            }
            else
            {
                // Push 1 selects type 15; any other positive value selects type 17.
                var gpType = config.Push == 1 ? 15 : 17;
                var gpc = gpConfig.GetCategory();
                for (var lv = before + 1; lv <= level; ++lv)
                {
                    if (gpc.GetStage(lv) <= 0) continue;
                    var gp = self.TryPush(role, gpType, lv);
                    if (gp != null) gp.Payload = unit.UnitId;
                }
            }
        }

        public static void TryPushPart(this GiftPackComponent self, Role role, int times)
        {
            var progress = role.GetRecord(RoleRecord.AddPartsCount);
            // Tries the current parts count, then counts down one per attempt and stops at the
            // first pack created, e.g. progress 10 and times 3 tries 10, 9 and 8. If times is 0 or
            // less, nothing is tried.
            while (times > 0)
            {
                if (self.TryPush(role, 16, progress) != null)
                {
                    break;
                }
                --times;
                --progress;
            }
        }

        public static void TryPushPartQuality(this GiftPackComponent self, Role role, int quality)
        {
            self.TryPush(role, 18, quality);
        }

        public static void TryPushHoly(this GiftPackComponent self, Role role, HolyItemEns item)
        {
            self.TryPush(role, 7, item.Level, 0, 1);
        }

        public static void TryPushArtifact(this GiftPackComponent self, Role role, CollectionEns artifact)
        {
            // Only artifacts of Orange quality or above push, with the stage looked up directly by
            // star.
            if (artifact.GetQuality().IsQualityGreaterOrEqual(Quality.Orange))
                self.TryPush(role, 8, artifact.Star, 0, 1);
        }

        public static void TryPushThrone(this GiftPackComponent self, Role role, ThroneEns throne)
        {
            if (throne.GetQuality().IsQualityGreaterOrEqual(Quality.Orange))
                self.TryPush(role, 14, throne.Level, 0, 1);
        }

        /// <summary>
        /// Progress is fixed at 0 with comparer 1, so the pack depends only on a stage configured
        /// for 0.
        /// </summary>
        public static void TryPushShape(this GiftPackComponent self, Role role, ShapeEns shape)
        {
            self.TryPush(role, 9, 0, 0, 1);
        }

        public static void TryPushDate(this GiftPackComponent self, Role role)
        {
            self.TryPush(role, 12, DateMgr.Game.GetMonthDay(), 0, 1);
        }

        public static void TryPushDateLevel(this GiftPackComponent self, Role role)
        {
            // Requires at least 604800 (7 × 86400) between the current day start and the role's
            // creation day start.
            if (DateMgr.Game.GetDayStartTime() - role.CreateDayStartTime < 604800) return;
            // Because progress2 carries the role level, TryPush resolves the stage with the
            // two-value GetStage lookup and comparer2 0.
            self.TryPush(role, 21, DateMgr.Game.GetMonthDay(), 0, 1, role.Level);
        }

        public static void TryPushActiveDate(this GiftPackComponent self, Role role, Theme theme, int themeId, long startTime, long endTime, int duration)
        {
            // For durations 8 and 15, the effective end is pulled one day (86400) earlier.
            if (duration == 8 || duration == 15) endTime -= 86400;
            // Day index with the start day counted as 1, e.g. a current day start 2 × 86400 after
            // startTime gives day 3.
            var days = (int)((DateMgr.Game.GetDayStartTime() - startTime) / 86400 + 1);
            var type = theme.GetConfig().ThemeId == 44 || theme.GetConfig().ThemeId == 103 ? 22 : 20;
            var gpConfig = GiftPacksConfigCategory.Instance.Get(type);
            if (gpConfig == null || gpConfig.Disable) return;
            var stage = gpConfig.GetCategory().GetStage(themeId, days, 3);
            if (stage == 0) return;
            // The per-theme stage flag makes each stage push at most once per theme.
            if (ThemeMain.PackFlag.Check(theme, stage)) return;
            long expiredPush = DateMgr.Game.Now;
            // Moves the pack start back so that start plus ExpireTime does not pass the end, e.g.
            // end 1000, ExpireTime 300 and now 800 give start 700.
            if (expiredPush + gpConfig.ExpireTime > endTime) expiredPush = endTime - gpConfig.ExpireTime;
            // Comparer 1 requires themeId to equal the stage condition. Comparer2 3 requires days
            // to be at least a single condition arg, and a two-value arg is treated as an
            // inclusive day range.
            var gp = self.TryPush(role, type, themeId, stage, 1, days, 3, expiredPush);
            if (gp != null)
            {
                ThemeMain.PackFlag.Set(theme, stage, true);
            }
        }

        public static void TryPushHeroAwaken(this GiftPackComponent self, Role role, UnitEns unit)
        {
            var gpConfig = GiftPacksConfigCategory.Instance.Get(19);
            if (gpConfig == null || gpConfig.Disable) return;
            var stage = gpConfig.GetCategory().GetStage(unit.Awaken);
            var record = role.GetRecord(RoleRecord.HeroAwakenPush, unit.UnitId);
            // The per-unit record holds the last awaken level pushed, so each awaken level pushes
            // at most once per hero, and only when it has a stage.
            if (stage <= 0 || record >= unit.Awaken) return;
            var gp = self.TryPush(role, 19, unit.Awaken, 0, 1);
            if (gp != null)
            {
                gp.Payload = unit.UnitId;
                role.SetRecord(RoleRecord.HeroAwakenPush, unit.UnitId, unit.Awaken);
            }
        }

        public static void TryPushZodiac(this GiftPackComponent self, Role role)
        {
            var sum = 0;
            sum += ZodiacConfigCategory.Instance.GetJobLevel(role.Player, UnitJob.Mage);
            sum += ZodiacConfigCategory.Instance.GetJobLevel(role.Player, UnitJob.Archer);
            sum += ZodiacConfigCategory.Instance.GetJobLevel(role.Player, UnitJob.Guardian);
            sum += ZodiacConfigCategory.Instance.GetJobLevel(role.Player, UnitJob.Summoner);
            sum += ZodiacConfigCategory.Instance.GetJobLevel(role.Player, UnitJob.Vanguard);
            var record = role.GetRecord(RoleRecord.ZodiacPush);
            if (sum <= record) return;
            // The record is raised to the new sum before the config and threshold checks, so a
            // rise that reaches no new threshold, or whose push fails, is still consumed.
            role.SetRecord(RoleRecord.ZodiacPush, sum);
            var gpConfig = GiftPacksConfigCategory.Instance.Get(10);
            if (gpConfig == null || gpConfig.Disable) return;
            var floor = gpConfig.GetCategory().Floor(sum);
            // Pushes only when the sum has reached a Floor threshold that the previous record was
            // below, e.g. record 8, sum 12 and Floor 10 pushes the stage for 10, while record 10
            // with sum 12 does not.
            if (floor > sum || record >= floor) return;
            var stage = gpConfig.GetCategory().GetStage(floor);
            // The stage is passed explicitly with comparer 3, so TryPush only confirms that the
            // sum is at least that stage's condition.
            self.TryPush(role, 10, sum, stage, comparer:3);
        }

        /// <summary>
        /// Same threshold scheme as TryPushZodiac, applied to the sum of four glory journey
        /// records, and it also records the sum before trying.
        /// </summary>
        public static void TryPushGloryJourney(this GiftPackComponent self, Role role)
        {
            var sum = 0;
            sum += role.GloryJourneyInfo.GetRecord(GloryJourneyInfo.CathedralLevel);
            sum += role.GloryJourneyInfo.GetRecord(GloryJourneyInfo.AirCityLevel);
            sum += role.GloryJourneyInfo.GetRecord(GloryJourneyInfo.BarrackRank);
            sum += role.GloryJourneyInfo.GetRecord(GloryJourneyInfo.HeroRankRecord);
            var record = role.GetRecord(RoleRecord.GloryJourneyPush);
            if (sum <= record) return;
            role.SetRecord(RoleRecord.GloryJourneyPush, sum);
            var gpConfig = GiftPacksConfigCategory.Instance.Get(23);
            if (gpConfig == null || gpConfig.Disable) return;
            var floor = gpConfig.GetCategory().Floor(sum);
            if (floor > sum || record >= floor) return;
            var stage = gpConfig.GetCategory().GetStage(floor);
            self.TryPush(role, 23, sum, stage, comparer: 3);
        }

        public static void TryPushDrone(this GiftPackComponent self, Role role)
        {
            var rc = SingleComponent<DroneHelper>.Instance.GetDroneTotalScore(role);
            var record = role.GetRecord(RoleRecord.DonwPush);
            if (rc <= record) return;
            var gpConfig = GiftPacksConfigCategory.Instance.Get(24);
            if (gpConfig == null || gpConfig.Disable) return;
            var floor = gpConfig.GetCategory().Floor(rc);
            if (floor > rc) return;
            if (record >= floor) return;
            var stage = gpConfig.GetCategory().GetStage(floor);
            // Unlike the zodiac push, the record is written only on success and stores the
            // threshold reached, not the score, so a blocked push is retried on a later call.
            if (self.TryPush(role, 24, rc, stage, comparer:3) != null)
            {
                role.SetRecord(RoleRecord.DonwPush, floor);
            }
        }

        /// <summary>
        /// Same scheme as TryPushDrone, but uses the caller's progress value instead of a computed
        /// score.
        /// </summary>
        public static void TryPushHeroSpirit(this GiftPackComponent self, Role role, int prog)
        {
            var record = role.GetRecord(RoleRecord.HeroSpiritPush);
            if (prog <= record) return;
            var gpConfig = GiftPacksConfigCategory.Instance.Get(25);
            if (gpConfig == null || gpConfig.Disable) return;
            var floor = gpConfig.GetCategory().Floor(prog);
            if (floor > prog) return;
            if (record >= floor) return;
            var stage = gpConfig.GetCategory().GetStage(floor);
            if (self.TryPush(role, 25, prog, stage, comparer:3) != null)
            {
                role.SetRecord(RoleRecord.HeroSpiritPush, floor);
            }
        }

        /// <summary>
        /// Stage 0 with comparer 1 makes TryPush look up the stage directly by progress.
        /// </summary>
        public static GiftPack TryPush(this GiftPackComponent self, Role role, int type, int progress)
        {
            return self.TryPush(role, type, progress, 0, 1);
        }

        public static GiftPack TryPush(this GiftPackComponent self, string guid, int type, int progress, int stage, int comparer = 0, int progress2 = 0, int comparer2 = 0, long startTime = 0)
        {
            // Resolves the role from PlayerComponent by guid, then runs the same checks as the
            // private overload.
            var role = SingleComponent<PlayerComponent>.Instance.Get(guid).Role;
            return self.TryPush(role, type, progress, stage, comparer, progress2, comparer2, startTime);
        }

        /// <summary>
        /// Central gate and stage resolver; it returns the new pack, or null when any check fails
        /// or no stage matches.
        /// </summary>
        static GiftPack TryPush(this GiftPackComponent self, Role role, int type, int progress, int stage, int comparer = 0, int progress2 = 0, int comparer2 = 0, long startTime = 0)
        {
            if (!role.IsUnlock(47)) return null;
            var baseConfig = GiftPacksConfigCategory.Instance.Get(type);
            if (baseConfig.Disable) return null;
            // Blocks the push until CreateDay has passed since the role's creation day start.
            if (baseConfig.CreateDay > 0 && role.CreateDayStartTime + baseConfig.CreateDay > DateMgr.Game.GetDayStartTime()) return null;
            if (baseConfig.Span)
            {
                var exists0 = role.GiftPacks.Get(type);
                // For Span types, the push stays blocked while the existing pack of that type is
                // cooling.
                if (exists0 != null && exists0.IsInCooling()) return null;
            }
            var amountConfig = GiftPacksLevelConfigCategory.Instance.GetConfig(role.Charge.GiftScore);
            // The pack count limit comes from the level config for the role's gift score. At or
            // over the limit, a push is allowed only when it replaces a still-valid pack of the
            // same type. Type 11 and NoAmountLimit types skip this check.
            if (type != 11 && !baseConfig.NoAmountLimit && role.GiftPacks.GetLimitAmount() >= amountConfig.Limit)
            {
                var exists = role.GiftPacks.Get(type);
                if (exists == null || !exists.IsValid()) return null;
            }
            var categoryConfig = baseConfig.GetCategory();
            if (categoryConfig == null) return null;
            // With no stage given, it is derived. Comparer 1 takes GetStage(progress). Otherwise
            // progress must equal Ceiling(progress), that is, sit on a configured condition, or
            // the stage stays 0. A nonzero progress2 uses the two-value lookup with comparer2.
            if (stage <= 0)
            {
                if (progress2 == 0)
                {
                    if (comparer == 1)
                    {
                        stage = categoryConfig.GetStage(progress);
                    }
                    else
                    {
                        var cp = categoryConfig.Ceiling(progress);
                        if (cp == progress) stage = categoryConfig.GetStage(cp);
                    }
                }
                else
                {
                    stage = categoryConfig.GetStage(progress, progress2, comparer2);
                }
            }
            else
            {
                var cond = categoryConfig.GetCond(stage);
                var condArgs = categoryConfig.GetCondArgs(stage);
                // A given stage is validated: comparer 1 needs progress equal to cond, 2 greater
                // than it and 3 at least it, and any other value skips the check. For example,
                // cond 5 with comparer 3 rejects progress 4.
                switch (comparer)
                {
                    case 1:
                        if (progress != cond) stage = 0;
                        break;
                    case 2:
                        if (progress <= cond) stage = 0;
                        break;
                    case 3:
                        if (progress < cond) stage = 0;
                        break;
                }
                if (stage != 0)
                {
                    // A single condition arg is compared with progress2 using comparer2 in the
                    // same way. Two args form an inclusive progress2 range, e.g. [3, 7] rejects 8.
                    if (condArgs != null && condArgs.Length == 1)
                    {
                        switch (comparer2)
                        {
                            case 1:
                                if (progress2 != condArgs[0]) stage = 0;
                                break;
                            case 2:
                                if (progress2 <= condArgs[0]) stage = 0;
                                break;
                            case 3:
                                if (progress2 < condArgs[0]) stage = 0;
                                break;
                        }
                    }
                    else if (condArgs != null && condArgs.Length == 2)
                    {
                        if (condArgs[0] > progress2 || progress2 > condArgs[1]) stage = 0;
                    }
                }
            }
            if (stage > 0)
            {
                // The pack config is chosen by stage and the gift-score level id, so the same
                // stage can give different packs per gift score level.
                var config = categoryConfig.GetConfig(stage, amountConfig.Id);
                if (config != null)
                {
                    var exists = role.GiftPacks.Get(type);
                    // The pack Get returns for this type is removed first, so the new pack
                    // replaces it.
                    if (exists != null) role.GiftPacks.Remove(exists.Index);
                    return role.GiftPacks.Add(type, config, startTime);
                }
                else
                {
                    // No config for this stage and level id: the error is logged and no pack is
                    // created.
                    Log.Error($"Bad {nameof(GiftPackConfig)} type {type} of {stage}/{amountConfig.Id}/{progress}");
                }
            }
            return null;
        }

#endregion

        #region Buy

        public static void Charge(this GiftPackComponent self, Role role, int type, ChargeConfig product, in PayReceipt receipt, string logFrom)
        {
            // With delivery true, CheckBuy skips the expiry and custom-fill checks, so a payment
            // for a pack that has since expired is still delivered. Any other failure is handed to
            // ProcessRebuy instead.
            var e = self.CheckBuy(role, type, receipt.GiftId, delivery: true);
            if (e != null)
            {
                var name = GiftPacksConfigCategory.Instance.GetName(type);
                SingleComponent<ChargeComponent>.Instance.ProcessRebuy(role, product, receipt, name, logFrom);
                return;
            }
            var gp = role.GiftPacks.Get(type);
            gp.BuyTime = DateMgr.Game.Now;
            var gpConfig = gp.GetConfig();
            IList<BonusInfo> bonus;
            // The config bonus list is used as is when there are no custom slots and no payload;
            // otherwise a new list is built.
            if (!gpConfig.HasCustom && gp.Payload <= 0)
            {
                bonus = gpConfig.GetBonusInfos();
            }
            else
            {
                var ori = gpConfig.GetBonusInfos();
                bonus = new List<BonusInfo>(ori.Count);
                // With a payload and a first reward of item type 512, a clone of that reward is
                // added with ClassId set to the payload; the config entry itself is not modified.
                if (gp.Payload > 0 && (int)ItemConfigCategory.Instance.GetItemType(ori[0].ClassId) == 512)
                {
                    var t = ori[0].Clone();
                    t.ClassId = gp.Payload;
                    bonus.Add(t);
                }
                // Custom slots 1 to CustomNum follow in order, and null results are skipped.
                for (var i = 1; i <= gpConfig.CustomNum; ++i)
                {
                    var t = gp.GetCustomBonus(i);
                    if (t != null) bonus.Add(t);
                }
                // Config rewards are appended from the index equal to the current count, so
                // payload and custom entries take the place of the first config entries. For
                // example, 4 config rewards plus a payload and 2 customs give 3 entries, then
                // ori[3].
                for (var i = bonus.Count; i < ori.Count; ++i)
                {
                    bonus.Add(ori[i]);
                }
            }
            // Mail delivery goes through ChargeComponent with the pack name as title; otherwise
            // the bonus goes straight to the role, with localized mail texts for overflow.
            if (receipt.ShipViaMail)
            {
                var title = GiftPacksConfigCategory.Instance.GetName(type);
                SingleComponent<ChargeComponent>.Instance.SendBonus(role, product, receipt, bonus, title, logFrom);
            }
            else
            {
                role.SendBonus(bonus, Mail.Localize(Mail_GiftPackTitle), Mail.Localize(Mail_GiftPackOverflow), null, logFrom);
            }
        }

        /// <summary>
        /// Args are the pack type, the gift id to match, and a list of slot/pool-id pairs. The id
        /// check runs first because it rejects a missing pack, which the list check then
        /// dereferences. Every pair is validated before any is applied, so one bad pair changes
        /// nothing.
        /// </summary>
        public static async ETTask<DData> CMD_GIFTPACK_CUSTOM(this GiftPackComponent self, Role role, DData args)
        {
            var type = args.QueryInt("type");
            var id = args.QueryInt("id");
            var list = args.QueryIntList("list", false);
            var gp = role.GiftPacks.Get(type);
            var e = self.CheckSetCustom(gp, id);
            if (e != null) return ResponseUtil.CommonError(e);
            e = self.CheckSetCustom(gp, list, role.Player);
            if (e != null) return ResponseUtil.CommonError(e);
            for (var i = 0; i < list.Count; i += 2)
            {
                gp.SetCustom(list[i], list[i + 1]);
            }
            return await ResponseUtil.SuccessTask();
        }

        public static async ETTask<DData> CMD_GIFTPACK_PUSH(this GiftPackComponent self, Role role, DData args)
        {
            return ResponseUtil.CommonError("");
        }

        /// <summary>
        /// Returns null when the pack can be bought, else an error key. The checks run in order:
        /// missing pack, wrong gift id, already purchased, product mismatch, then, unless
        /// delivering, expiry and unfilled custom slots.
        /// </summary>
        public static string CheckBuy(this GiftPackComponent self, Role role, int type, int giftId, bool delivery = false, string product = null)
        {
            var gp = role.GiftPacks.Get(type);
            if (gp == null) return "GiftPack_Expired";
            var config = gp.GetConfig();
            if (config.GiftId != giftId) return "GiftPack_InValid";
            if (gp.IsPurchased()) return "GiftPack_Sellout";
            if (product != null && config.Product != product) return string.Empty;
            if (!delivery)
            {
                if (gp.IsExpired()) return "GiftPack_Expired";
                if (!gp.CheckFillCustom()) return "GiftPack_LackCustom";
            }
            return null;
        }

        public static string CheckSetCustom(this GiftPackComponent self, GiftPack giftpack, int giftId)
        {
            // Rejects a missing or expired pack, a gift id mismatch, a purchased pack and a pack
            // without custom slots, in that order.
            if (giftpack == null || giftpack.IsExpired()) return "GiftPack_Expired";
            var config = giftpack.GetConfig();
            if (config.GiftId != giftId) return "GiftPack_InValid";
            if (giftpack.IsPurchased()) return "GiftPack_Sellout";
            if (!config.HasCustom) return "GiftPack_NotCustom";
            return null;
        }

        public static string CheckSetCustom(this GiftPackComponent self, GiftPack giftpack, IList<int> list, Player player)
        {
            // The list holds slot/pool-id pairs, so it must be non-empty and of even length.
            if (list == null || list.Count == 0 || list.Count % 2 != 0) return "Data_Error";
            var config = giftpack.GetConfig();
            var customNum = config.CustomNum;
            for (var i = 0; i < list.Count; i += 2)
            {
                var key = list[i];
                var val = list[i + 1];
                // Slots are 1-based up to CustomNum, matching the Custom[key - 1] lookup below.
                if (key <= 0 || key > customNum) return "Data_Error";
                var poolConfig = GiftPacksPoolConfigCategory.Instance.Get(val);
                // The pool entry must exist, match the type the slot requires, meet the player's
                // level limit and, when UnlockKind is nonzero, be unlocked for the player.
                if (poolConfig == null
                    || poolConfig.Type != config.Custom[key - 1]
                    || player.Level < poolConfig.LevelLimit
                    || poolConfig.UnlockKind != 0 && !player.IsUnlock(poolConfig.UnlockKind))
                    return "Data_Error";
            }
            return null;
        }

        #endregion
    }
}
