/*
 * Server-side command handlers for seasonal events: wish-slot selection, dodge-ball and paper-kite
 * mini games, weighted-pool item draws, task refresh and stored-diamond claims, vip reward claims,
 * and a market draw with token switching and exchange. Each handler reads its parameters from the
 * args DData and looks up the role's theme by id. It then runs a Check method, where a non-null
 * string is an error key, before changing theme state and the role's items. A mini game needs
 * START before BALANCE: START stores a Seed from IdGenerater, and BALANCE accepts only that seed
 * and then zeroes it, so each start allows one settlement. Draws go through private helpers that
 * charge the cost item, grant extra items, roll the weighted pool with a pity counter and push the
 * role's score into the ranking through TryInsertRank.
 */
using ETModel;

namespace ETHotfix
{
    public static partial class ThemeComponentSystem
    {
        /// <summary>
        /// 冰雪大冲浪 许愿屋 选择奖励
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_ICESNOW_WISH_SELECT(this ThemeComponent self, Role role, DData args)
        {
            // The "item" argument is the wish slot number, used both to find the slot's config and
            // as the key of its selection flag.
            int no = args.QueryInt("item", 0);
            IceSnowWish theme = role.GetTheme<IceSnowWish>(args.QueryInt("id", 0));
            // A slot with no config is rejected before the check runs or any state changes.
            ThemeConfig config = theme.GetCategory().Get(no);
            if (config == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // CheckIceSnowWish returns an error key string to send back, or null when the
            // selection may go ahead.
            string error = self.CheckIceSnowWish(role, theme, no);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            // Selection is a toggle: a slot that is already selected is cleared without looking at
            // its lock flag.
            if (theme.CheckBonusSelect(no))
            {
                theme.SetBonusSelect(no, false);
            }
            else
            {
                // An unselected slot becomes selected only when its config is an IceSnowWishConfig
                // or HalloweenWishConfig whose HasLock is false. Any other config type, or a
                // locked slot, changes nothing and the handler still returns success.
                switch (config)
                {
                    case IceSnowWishConfig iceSnowWish when !iceSnowWish.HasLock:
                    case HalloweenWishConfig halloweenWish when !halloweenWish.HasLock:
                        theme.SetBonusSelect(no, true);
                        break;
                }
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// 冰雪大冲浪 躲球 开始
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_ICESNOW_DODGEBALL_START(this ThemeComponent self, Role role, DData args)
        {
            // The "no" argument is the hero unit the player runs with; CheckDodgeBallStart
            // validates it together with the theme.
            int id = args.QueryInt("id", 0);
            DodgeBall theme = role.GetTheme<DodgeBall>(id);
            int unitNo = args.QueryInt("no", 0);
            var error = self.CheckDodgeBallStart(role, theme, unitNo);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            // Until the DodgeBall tutorial is finished, TotalTimes is forced to 0 instead of
            // counted. BALANCE then returns success early without touching scores or rank, so
            // tutorial runs use no join count and reach no leaderboard.
            if (PlayerProfileSystem.GetTutorialFinish(role.Profile, "DodgeBall"))
            {
                theme.JoinTimes++;
                theme.TotalTimes++;
            }
            else
            {
                theme.TotalTimes = 0;
            }

            // A new Seed marks an open run; BALANCE must echo this exact positive value.
            theme.Seed = IdGenerater.GenerateId();
            // The unit number is kept on the theme for BALANCE, which uses it to choose the hero
            // stats that set the allowed hits.
            theme.UnitNo = unitNo;
            return ResponseUtil.Success;
        }

        /// <summary>
        /// 冰雪大冲浪 躲球 结算
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_ICESNOW_DODGEBALL_BALANCE(this ThemeComponent self, Role role, DData args)
        {
            // Settlement needs a live theme; a missing or expired one returns Activity_Over.
            DodgeBall theme = role.GetTheme<DodgeBall>(args.QueryInt("id", 0));
            if (theme == null || theme.IsExpired())
            {
                return ResponseUtil.CommonError("Activity_Over");
            }

            // A zero or negative seed is rejected as well as a mismatch, and since the seed is
            // zeroed below, a second BALANCE for the same run fails here.
            long seed = args.QueryLong("seed", 0);
            if (seed <= 0 || seed != theme.Seed)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            //标准无敌时间
            int orgIndex = CommonConfig.DodgeBallHero.Length > theme.UnitNo ? theme.UnitNo : 0;
            // orgIndex is the stored UnitNo when DodgeBallHero has more entries than that number,
            // otherwise 0, so a unit beyond the end of the list is scored as the first hero.
            int orgId = CommonConfig.DodgeBallHero[orgIndex];
            // The hero's float stats come from the shared ThemeComponent; without them the request
            // is rejected while the seed is still set.
            float[] data = SingleComponent<ThemeComponent>.Instance.GetDoDgeUnitData(orgId);
            if (data == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // The seed is cleared here, after the seed and hero checks but before the cheat
            // checks, so a run that fails a later check cannot be resubmitted.
            theme.Seed = 0;
            // Tutorial runs end here with success and record nothing.
            if (theme.TotalTimes <= 0) return ResponseUtil.Success;

            float[] standardData = CommonConfig.DodgeBallStdData;
            int score = args.QueryInt("score", 0);
            // cHp is the allowed number of hits: the standard HP scaled by the hero's first stat
            // and truncated, e.g. 3 × 1.5 gives 4.
            int cHp = (int)(standardData[0] * data[0]);
            // If the role's theme of type 117 is flagged IsVip, one more hit is allowed; a missing
            // theme counts as not vip through the null-conditional.
            ETModel.Theme themeUnit = role.GetThemeByType(117);
            if (themeUnit?.IsVip ?? false)
            {
                cHp += 1;
            }
            // 校验总无敌时间，防止全程无敌
            float totalInvincible = args.QueryFloat("totalInvincible", 0);
            // Negative score or invincible time is logged and rejected.
            if (score < 0 || totalInvincible < 0)
            {
                role.LogError($"DodgeBall 存在负值参数，疑似作弊: score={score} invincible={totalInvincible}");
                return ResponseUtil.CommonError("Data_Error");
            }
            // Total invincible seconds may not exceed one second per allowed hit plus two; with
            // cHp 4, anything above 6 seconds is rejected.
            if (totalInvincible > cHp * (float)1 + 2)
            {
                role.LogError($"DodgeBall 总无敌时间太长，疑似作弊: {totalInvincible} 秒 积分: {score}");
                return ResponseUtil.CommonError("Data_Error");
            }

            // nums is a flat list of item/count pairs: itemNo, count, itemNo, count, and so on.
            int[] nums = args.QueryIntArray("nums", false);
            int realScore = 0;
            int costHp = 0;
            for (int i = 0; i < nums.Length; i += 2)
            {
                // An odd trailing element has no count and is ignored.
                if (i == nums.Length - 1) break;
                int itemNo = nums[i];
                int itemNum = nums[i + 1];
                if (itemNum < 0)
                {
                    role.LogError($"DodgeBall 道具数量为负，疑似作弊: itemNo={itemNo} itemNum={itemNum}");
                    return ResponseUtil.CommonError("Data_Error");
                }
                // HpS counts hits taken, ScoreS and ScoreL add the first value of their gift
                // config per pickup, and any other item number is ignored.
                switch (itemNo)
                {
                    case DodgeBallItem.HpS:
                        costHp += itemNum;
                        break;
                    case DodgeBallItem.ScoreS:
                        realScore += (int)CommonConfig.DodgeBallGift1[0] * itemNum;
                        break;
                    case DodgeBallItem.ScoreL:
                        realScore += (int)CommonConfig.DodgeBallGift2[0] * itemNum;
                        break;
                }
            }
            // The reported score may not be more than the score rebuilt from pickups, and hits may
            // not exceed cHp; three ScoreS worth 10 each allow a reported score of at most 30.
            if (realScore < score || costHp > cHp)
            {
                role.LogError($"DodgeBall 疑似作弊: 积分: {score}|{realScore}  实际扣除血量: {costHp}");
                return ResponseUtil.CommonError("Data_Error");
            }

            // Daily and total scores grow with every accepted run; MaxScore keeps the single best.
            theme.DailyScore += score;
            theme.TotalScore += score;
            if (score > theme.MaxScore)
            {
                theme.MaxScore = score;
            }
            // A negative run time is logged and rejected.
            float time = args.QueryFloat("time", 0);
            if (time < 0)
            {
                role.LogError($"DodgeBall 时间为负，疑似作弊: time={time} 积分: {score}");
                return ResponseUtil.CommonError("Data_Error");
            }
            // The rank key packs score and time: score × 10000 plus 9999 minus time in tenths of a
            // second capped at 9999. Higher score ranks first and, for equal score, the shorter
            // run wins; score 120 in 35.2 s gives 1200000 + 9999 − 352 = 1209647.
            long maxRankScore = score * 10000 + (9999 - System.Math.Min(9999, (int)(time * 10)));
            // Only a rank key better than the stored one is saved and sent to TryInsertRank.
            if (maxRankScore > theme.MaxRankScore)
            {
                theme.MaxRankScore = maxRankScore;
                self.TryInsertRank(role, theme, maxRankScore);
            }
            // Each accepted run adds one to DodgeBall theme progress.
            role.AddThemeProg(ThemeType.DodgeBall, 1);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// 冰雪大冲浪 躲球 购买次数
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_ICESNOW_DODGEBALL_BUY(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id", 0);
            var theme = role.GetTheme<DodgeBall>(id);
            int num = args.QueryInt("num", 0);
            // CheckDodgeBallBuy validates the count; the handler does not check num itself.
            string error = self.CheckDodgeBallBuy(role, theme, num);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            ThemesConfig config = theme.GetConfig();
            // Each extra attempt costs 50 diamonds, so buying 3 costs 150, charged with the theme
            // name as source.
            int cost = num * 50;
            role.UseDiamond(cost, config.Name);
            // Bought attempts accumulate in BuyTimes.
            theme.BuyTimes += num;
            return ResponseUtil.Success;
        }

        /// <summary>
        /// 抽奖
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_ICESNOW_DRAW(this ThemeComponent self, Role role, DData args)
        {
            IceSnowDraw theme = role.GetTheme<IceSnowDraw>(args.QueryInt("id", 0));

            // A zero or negative draw count is rejected before CheckIceSnowDraw.
            int num = args.QueryInt("num", 0);
            if (num <= 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            string error = self.CheckIceSnowDraw(role, theme, num);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            // The draw uses the pool chosen through CMD_ICESNOW_DRAW_CHANGE; a false flag means
            // the theme has no draw prop category.
            var (data, flag) = self.DoIceSnowDraw(role, theme, num, theme.DrawPool);
            if (!flag)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // The result carries the exported bonus plus one reward entry per roll.
            return data;
        }

        /// <summary>
        /// 抽奖 切换奖池
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_ICESNOW_DRAW_CHANGE(this ThemeComponent self, Role role, DData args)
        {
            IceSnowDraw theme = role.GetTheme<IceSnowDraw>(args.QueryInt("id", 0));
            if (theme == null || theme.IsExpired())
            {
                return ResponseUtil.CommonError("Activity_Over");
            }

            // Only a pool id that is a key in the theme's config map is accepted. A DrawPool of 0
            // or less makes the draw helper fall back to the theme ID.
            int toPool = args.QueryInt("pool", 0);
            if (!theme.GetConfigs().ContainsKey(toPool))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            theme.DrawPool = toPool;
            return ResponseUtil.Success;
        }

        /// <summary>
        /// 刷新任务
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_ICESNOW_HOUSE_REFRESH(this ThemeComponent self, Role role, DData args)
        {
            // The "task" argument is the task slot to replace; the check goes through the shared
            // ThemeComponent instance, not self.
            int no = args.QueryInt("task", 0);
            IceSnowHouse theme = role.GetTheme<IceSnowHouse>(args.QueryInt("id", 0));

            string error = SingleComponent<ThemeComponent>.Instance.CheckIceSnowHouseTaskRefresh(role, theme, no);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            // GetRandomTask yields a new task and its diamond price for the slot,
            // DiamondTaskFlag.Set stores both on the theme, and the slot's progress is then
            // cleared so the new task starts from zero.
            var (task, price) = theme.GetRandomTask(no);
            IceSnowHouse.DiamondTaskFlag.Set(theme, task, price);
            theme.ClearDiamondTasskProg(no);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// 一键领取任务存下的钻石
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_ICESNOW_HOUSE_BOX(this ThemeComponent self, Role role, DData args)
        {
            IceSnowHouse theme = role.GetTheme<IceSnowHouse>(args.QueryInt("id", 0));
            // CheckIceSnowHouseReceive decides whether the stored diamonds may be claimed.
            string error = SingleComponent<ThemeComponent>.Instance.CheckIceSnowHouseReceive(role, theme);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            // All stored diamonds are given at once, ProgValue counts one claim, and Diamond is
            // zeroed so the same amount cannot be paid twice.
            role.GiveBonus(ItemType.Diamond, theme.Diamond, theme.GetConfig().Name);
            theme.ProgValue += 1;
            theme.Diamond = 0;
            return ResponseUtil.Success;
        }

        /// <summary>
        /// 冰雪嘉年华vip领取奖励
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_ICESNOW_VIP_REC(this ThemeComponent self, Role role, DData args)
        {
            IceSnowVip theme = role.GetTheme<IceSnowVip>(args.QueryInt("id", 0));
            if (theme == null || theme.IsExpired())
            {
                return ResponseUtil.CommonError("Activity_Over");
            }

            // ProgValue holds the pending vip reward count; zero or less means nothing to claim.
            if (theme.ProgValue <= 0)
            {
                return ResponseUtil.CommonError("Theme_IceSnow_Vip_Empty");
            }

            // The reward is the first bonus item of entry 0 in the theme's second config category,
            // given ProgValue times, after which the count is reset.
            var config = theme.GetConfig().GetCategory2<ThemeConfigCategory>().GetConfig(0);
            role.GiveBonus(config.GetFirstBonus().ClassId, theme.ProgValue, theme.GetConfig().Name);
            theme.ProgValue = 0;
            return ResponseUtil.Success;
        }

        #region  私有

        /// <summary>
        /// 冰雪抽奖
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="theme"></param>
        /// <param name="pool">当前奖池</param>
        /// <param name="scoreValue">加分系数 默认是1</param>
        /// <returns></returns>
        private static (DData, bool) DoIceSnowDraw(this ThemeComponent self, Role role, IceSnowDraw theme, int num, int pool = 0, int scoreValue = 1)
        {
            // A missing draw prop category returns failure before any item is spent.
            ThemesConfig config = theme.GetConfig();
            var itemConfig = config.GetCategory3<ThemeDrawPropConfigCategory>();
            if (itemConfig == null) return (null, false);

            // num draw items are spent up front; the caller's CheckIceSnowDraw runs before this.
            role.CostItem(config.GetItem(), num, config.Name);

            // Extra items pair the theme's item list with IceSnowDrawExtraItems by index up to the
            // shorter length; zero or negative amounts are skipped. Amounts 0 and 2 with num 5
            // give 10 of the second item only.
            int[] items = config.GetItems();
            int length = System.Math.Min(items.Length, CommonConfig.IceSnowDrawExtraItems.Length);
            for (int i = 0; i < length; i++)
            {
                if (CommonConfig.IceSnowDrawExtraItems[i] <= 0) continue;
                role.GiveBonus(items[i], CommonConfig.IceSnowDrawExtraItems[i] * num, config.Name);
            }

            // data is taken from ExportBonus here, before the rolls; each roll below adds its own
            // RewardInfo entry to it.
            DData data = role.ExportBonus();
            // ProgValue and ProgValue3 count draws; ProgValue2 counts draws times scoreValue and
            // feeds the ranking.
            theme.ProgValue += num;
            theme.ProgValue2 += num * scoreValue;
            theme.ProgValue3 += num;

            // A pool of 0 or less means the theme's own ID is used as the pool.
            pool = pool > 0 ? pool : theme.ID;
            var profitConfigs = itemConfig.GetConfigs(pool);
            var profitWeights = itemConfig.GetWeights(pool);

            // DrawCount is a pity counter of rolls since entry 0 last came out. While it is under
            // 200 the entry is picked by weight; the 200th roll skips the random pick and gives
            // entry 0, and any entry-0 result resets the count. After 199 other results, the next
            // roll is always entry 0.
            for (int i = 0; i < num; i++)
            {
                theme.DrawCount++;
                int index = 0;
                if (theme.DrawCount < 200)
                {
                    index = RandomX.I.Select(profitWeights);
                }
                if (index == 0) theme.DrawCount = 0;

                ThemeDrawPropConfig c = profitConfigs[index];
                role.GiveBonus(c.ItemId, c.Num, config.Name, 1);
                // Entries flagged IsBroadcast are announced with the role's name, item and count.
                if (c.IsBroadcast)
                {
                    role.Player.Horn(HornType.IceSnowDraw, role.Name, c.ItemId, c.Num);
                }

                // Each roll gets a fresh id, used both as the key in data and inside its
                // RewardInfo.
                long uid = IdGenerater.GenerateId();
                data.Add(RadixHelper.UID(uid), RewardInfo.Create(uid, c.ItemId, c.Num, 0).Export());
            }

            role.AddDailyRecord(DailyRecord.DrawSnow, num);

            // The ranking gets cumulative ProgValue2 multiplied by scoreValue (1 for the only
            // caller here), with the step time the config gives for this theme.
            long stepTime = config.GetStepTime(theme);
            self.TryInsertRank(role, theme, theme.ProgValue2 * scoreValue, stepTime);
            return (data, true);
        }

        /// <summary>
        /// 领取
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_SPRINGOUTING_VIP_REC(this ThemeComponent self, Role role, DData args)
        {
            SpringOutingVip theme = role.GetTheme<SpringOutingVip>(args.QueryInt("id", 0));
            if (theme == null || theme.IsExpired())
            {
                return ResponseUtil.CommonError("Activity_Over");
            }

            // Nothing pending returns the same error key the ice-snow vip claim uses.
            if (theme.ProgValue <= 0)
            {
                return ResponseUtil.CommonError("Theme_IceSnow_Vip_Empty");
            }

            // Same rule as the ice-snow vip claim: ProgValue copies of the first bonus of entry 0
            // in the second category, then reset to 0.
            var config = theme.GetConfig().GetCategory2<ThemeConfigCategory>().GetConfig(0);
            role.GiveBonus(config.GetFirstBonus().ClassId, theme.ProgValue, theme.GetConfig().Name);
            theme.ProgValue = 0;
            return ResponseUtil.Success;
        }

        /// <summary>
        /// 春游 抽奖
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_SPRINGOUTING_DRAW(this ThemeComponent self, Role role, DData args)
        {
            SpringOutingDraw theme = role.GetTheme<SpringOutingDraw>(args.QueryInt("id", 0));

            int num = args.QueryInt("num", 0);
            // A zero or negative draw count is rejected before CheckSpringOutingDraw.
            if (num <= 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            string error = self.CheckSpringOutingDraw(role, theme, num);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }
            // The draw uses the stored DrawPool; a false flag means the draw prop category is
            // missing.
            var (data, flag) = self.DoSpringOutingDraw(role, theme, num, theme.DrawPool);
            if (!flag)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            return data;
        }

        /// <summary>
        /// 春游 抽奖
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="theme"></param>
        /// <param name="pool">当前奖池</param>
        /// <param name="scoreValue">加分系数 默认是1</param>
        /// <returns></returns>
        private static (DData, bool) DoSpringOutingDraw(this ThemeComponent self, Role role, SpringOutingDraw theme, int num, int pool = 0, int scoreValue = 1)
        {
            // The same steps as DoIceSnowDraw, with SpringOutingDrawExtraItems, the
            // SpringOutingDraw horn type and the DrawGarden daily record.
            ThemesConfig config = theme.GetConfig();
            var itemConfig = config.GetCategory3<ThemeDrawPropConfigCategory>();
            // Failure here happens before any cost is charged.
            if (itemConfig == null) return (null, false);

            role.CostItem(config.GetItem(), num, config.Name);

            int[] items = config.GetItems();
            // Extra items pair by index up to the shorter list; non-positive amounts are skipped.
            int length = System.Math.Min(items.Length, CommonConfig.SpringOutingDrawExtraItems.Length);
            for (int i = 0; i < length; i++)
            {
                if (CommonConfig.SpringOutingDrawExtraItems[i] <= 0) continue;
                role.GiveBonus(items[i], CommonConfig.SpringOutingDrawExtraItems[i] * num, config.Name);
            }

            // Bonus export happens before the rolls; each roll appends its own entry.
            DData data = role.ExportBonus();
            theme.ProgValue += num;
            theme.ProgValue2 += num * scoreValue;
            theme.ProgValue3 += num;

            // A pool of 0 or less falls back to the theme ID.
            pool = pool > 0 ? pool : theme.ID;
            var profitConfigs = itemConfig.GetConfigs(pool);
            var profitWeights = itemConfig.GetWeights(pool);

            for (int i = 0; i < num; i++)
            {
                // The pity counter works as in the ice-snow draw: the 200th roll since entry 0
                // last came out gives entry 0 and resets the count.
                theme.DrawCount++;
                int index = 0;
                if (theme.DrawCount < 200)
                {
                    index = RandomX.I.Select(profitWeights);
                }
                if (index == 0) theme.DrawCount = 0;

                ThemeDrawPropConfig c = profitConfigs[index];
                role.GiveBonus(c.ItemId, c.Num, config.Name, 1);
                if (c.IsBroadcast)
                {
                    role.Player.Horn(HornType.SpringOutingDraw, role.Name, c.ItemId, c.Num);
                }

                long uid = IdGenerater.GenerateId();
                data.Add(RadixHelper.UID(uid), RewardInfo.Create(uid, c.ItemId, c.Num, 0).Export());
            }

            // The daily record counts every draw in the batch.
            role.AddDailyRecord(DailyRecord.DrawGarden, num);

            long stepTime = config.GetStepTime(theme);
            // The rank value is cumulative ProgValue2 times scoreValue, with the config's step
            // time.
            self.TryInsertRank(role, theme, theme.ProgValue2 * scoreValue, stepTime);
            return (data, true);
        }

        /// <summary>
        /// 抽奖 切换奖池
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_SPRINGOUTING_DRAW_CHANGE(this ThemeComponent self, Role role, DData args)
        {
            SpringOutingDraw theme = role.GetTheme<SpringOutingDraw>(args.QueryInt("id", 0));
            if (theme == null || theme.IsExpired())
            {
                return ResponseUtil.CommonError("Activity_Over");
            }

            int toPool = args.QueryInt("pool", 0);
            // Only pools listed in the theme's config map may be chosen.
            if (!theme.GetConfigs().ContainsKey(toPool))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            theme.DrawPool = toPool;
            return ResponseUtil.Success;
        }

        /// <summary>
        /// 春游 许愿屋 选择奖励
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_SPRINGOUTING_WISH_SELECT(this ThemeComponent self, Role role, DData args)
        {
            // The "item" argument is the wish slot number; a slot with no config is rejected.
            int no = args.QueryInt("item", 0);
            SpringOutingWish theme = role.GetTheme<SpringOutingWish>(args.QueryInt("id", 0));
            ThemeConfig config = theme.GetCategory().Get(no);
            if (config == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            string error = self.CheckSpringOutingWish(role, theme, no);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            // A selected slot is always cleared; an unselected one becomes selected only when its
            // SpringOutingWishConfig is unlocked, otherwise nothing changes.
            if (theme.CheckBonusSelect(no))
            {
                theme.SetBonusSelect(no, false);
            }
            else if (!(config as SpringOutingWishConfig).HasLock)
            {
                theme.SetBonusSelect(no, true);
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// 巡纸鸢 开始
        /// </summary>
        public static async ETTask<DData> CMD_SPRINGOUTING_PAPERKITE_START(this ThemeComponent self, Role role, DData args)
        {
            PaperKite theme = role.GetTheme<PaperKite>(args.QueryInt("id", 0));
            // CheckPaperKiteStart returns an error key when the run may not start.
            string error = self.CheckPaperKiteStart(role, theme);
            if (error != null) return ResponseUtil.CommonError(error);

            // Before the PaperKite tutorial is finished, TotalTimes is set to 0 so BALANCE records
            // nothing and join counts stay unchanged.
            if (PlayerProfileSystem.GetTutorialFinish(role.Profile, "PaperKite"))
            {
                theme.JoinTimes++;
                theme.TotalTimes++;
            }
            else
            {
                theme.TotalTimes = 0;
            }

            // The new Seed must be echoed by BALANCE for the run to settle.
            theme.Seed = IdGenerater.GenerateId();
            return ResponseUtil.Success;
        }

        /// <summary>
        /// 巡纸鸢 结算
        /// </summary>
        public static async ETTask<DData> CMD_SPRINGOUTING_PAPERKITE_BALANCE(this ThemeComponent self, Role role, DData args)
        {
            PaperKite theme = role.GetTheme<PaperKite>(args.QueryInt("id", 0));
            if (theme == null || theme.IsExpired())
            {
                return ResponseUtil.CommonError("Activity_Over");
            }

            long seed = args.QueryLong("seed", 0);
            // Zero, negative or mismatched seeds are rejected; clearing the seed right after lets
            // each run settle once, even if a later check fails.
            if (seed <= 0 || seed != theme.Seed)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            theme.Seed = 0;
            // Tutorial runs end here with success.
            if (theme.TotalTimes <= 0) return ResponseUtil.Success;


            int score = args.QueryInt("score", 0);
            float time = args.QueryFloat("time", 0);
            float totalInvincible = args.QueryFloat("totalInvincible", 0);
            int shield = args.QueryInt("shield", 0);
            int maxCombo = args.QueryInt("maxCombo", 0);
            // Any negative reported value is logged and rejected.
            if (score < 0 || time < 0 || totalInvincible < 0 || shield < 0 || maxCombo < 0)
            {
                role.LogError($"PaperKite 存在负值参数，疑似作弊: score={score} time={time} invincible={totalInvincible} shield={shield} combo={maxCombo}");
                return ResponseUtil.CommonError("Data_Error");
            }

            // Shields are capped at 10 and each allows one more hit on top of 3, so costLimit is
            // at most 13, or 14 with vip.
            shield = System.Math.Min(shield, 10);
            int costLimit = 3 + shield;

            // VIP英雄额外+1条命
            ETModel.Theme themeUnit = role.GetThemeByType(140);
            if (themeUnit?.IsVip ?? false)
            {
                costLimit += 1;
            }

            // 校验总无敌时间，防止全程无敌
            if (totalInvincible > costLimit * (float)1 + 2)
            {
                // Reached when invincible seconds exceed costLimit plus two; with 2 shields and no
                // vip the limit is 7 seconds.
                role.LogError($"PaperKite 总无敌时间太长，疑似作弊: {totalInvincible} 秒 积分: {score}");
                return ResponseUtil.CommonError("Data_Error");
            }

            // nums holds item/count pairs in a flat array.
            int[] nums = args.QueryIntArray("nums", false);
            int realScore = 0;
            int costHp = 0;
            for (int i = 0; i < nums.Length; i += 2)
            {
                // An unpaired last element is ignored.
                if (i == nums.Length - 1) break;
                int itemNo = nums[i];
                int itemNum = nums[i + 1];
                if (itemNum < 0)
                {
                    role.LogError($"PaperKite 道具数量为负，疑似作弊: itemNo={itemNo} itemNum={itemNum}");
                    return ResponseUtil.CommonError("Data_Error");
                }

                // HpS counts hits taken, ScoreS and ScoreL add their gift value per pickup, and
                // other item numbers are ignored.
                switch (itemNo)
                {
                    case PaperKiteItem.HpS:
                        costHp += itemNum;
                        break;
                    case PaperKiteItem.ScoreS:
                        realScore += (int)CommonConfig.PaperKiteGift1[0] * itemNum;
                        break;
                    case PaperKiteItem.ScoreL:
                        realScore += (int)CommonConfig.PaperKiteGift2[0] * itemNum;
                        break;
                }
            }
            // The reported score may be up to twice the score rebuilt from pickups; five ScoreS
            // worth 10 allow up to 100. Hits above costLimit are rejected.
            if (realScore * 2 < score || costHp > costLimit)
            {
                role.LogError($"PaperKite 疑似作弊: 积分: {score}|{realScore}  实际扣除血量: {costHp}");
                return ResponseUtil.CommonError("Data_Error");
            }

            // 无敌时间与受击次数校验
            if (costHp > 0)
            {
                // One second of invincibility is expected per hit, with slack of half a second per
                // hit plus one; 3 hits allow up to 3 + 2.5 = 5.5 seconds.
                float expectedInvincible = costHp * 1f;
                float slack = costHp * 0.5f + 1f;
                if (totalInvincible > expectedInvincible + slack)
                {
                    role.LogError($"PaperKite 无敌时间与受击次数不匹配，疑似作弊: totalInvincible={totalInvincible} expectedInvincible={expectedInvincible} costHp={costHp}");
                    return ResponseUtil.CommonError("Data_Error");
                }
            }
            else if (totalInvincible > 1f)
            {
                // With no hits taken, at most one second of invincibility is allowed.
                role.LogError($"PaperKite 未受击但存在无敌时间，疑似作弊: totalInvincible={totalInvincible}");
                return ResponseUtil.CommonError("Data_Error");
            }

            // 分数与时间比值校验：极高频分数变化表明脚本操作
            if (time > 1f)
            {
                // The rate check runs only for runs over one second; 600 points in 10 s is 60 per
                // second and is rejected.
                float scoreRate = score / time;
                if (scoreRate > 50f)
                {
                    role.LogError($"PaperKite 得分速率异常，疑似作弊: scoreRate={scoreRate:F1}/s score={score} time={time}");
                    return ResponseUtil.CommonError("Data_Error");
                }
            }

            // Score totals update only after every check has passed.
            theme.DailyScore += score;
            theme.TotalScore += score;
            // A new best score replaces Cache with a fresh DData holding that run's capped shield
            // count, time and max combo.
            if (score > theme.MaxScore)
            {
                theme.MaxScore = score;
                theme.Cache = new DData();
                theme.Cache.Set("shield", shield);
                theme.Cache.SetFloat("time", time);
                theme.Cache.SetInt("maxCombo", maxCombo);
            }
            // The rank key uses the same packing as DodgeBall: score × 10000 plus 9999 minus
            // tenths of a second, capped.
            long maxRankScore = score * 10000 + (9999 - System.Math.Min(9999, (int)(time * 10)));
            if (maxRankScore > theme.MaxRankScore)
            {
                theme.MaxRankScore = maxRankScore;
                self.TryInsertRank(role, theme, maxRankScore);
            }
            role.AddThemeProg(ThemeType.PaperKite, 1);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// 巡纸鸢 购买次数
        /// </summary>
        public static async ETTask<DData> CMD_SPRINGOUTING_PAPERKITE_BUY(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id", 0);
            var theme = role.GetTheme<PaperKite>(id);
            int num = args.QueryInt("num", 0);
            string error = self.CheckPaperKiteBuy(role, theme, num);
            // CheckPaperKiteBuy validates the count before any diamonds are spent.
            if (error != null) return ResponseUtil.CommonError(error);

            var config = theme.GetConfig();
            // Each bought attempt costs 50 diamonds, added to BuyTimes.
            int cost = num * 50;
            role.UseDiamond(cost, config.Name);
            theme.BuyTimes += num;
            return ResponseUtil.Success;
        }

        /// <summary>
        /// 巡纸鸢 自动奖励 TotalTimes>=3
        /// </summary>
        public static async ETTask<DData> CMD_SPRINGOUTING_PAPERKITE_AUTO(this ThemeComponent self, Role role, DData args)
        {
            PaperKite theme = role.GetTheme<PaperKite>(args.QueryInt("id", 0));
            // The auto reward goes through the same start check as a played run.
            string error = self.CheckPaperKiteStart(role, theme);
            if (error != null) return ResponseUtil.CommonError(error);

            // Requires at least 3 recorded runs and a PaperKiteAutoScore range with both bounds.
            if (theme.TotalTimes < 3 || CommonConfig.PaperKiteAutoScore.Length < 2) return ResponseUtil.CommonError("Data_Error");

            // The score is drawn at random from the configured range instead of reported by the
            // client.
            int score = RandomX.I.Next(CommonConfig.PaperKiteAutoScore[0], CommonConfig.PaperKiteAutoScore[1]);

            // The seed is zeroed so an open START can no longer be settled.
            theme.Seed = 0;
            // Join and total counts rise here without the tutorial check that START applies.
            theme.JoinTimes++;
            theme.TotalTimes++;
            theme.DailyScore += score;
            theme.TotalScore += score;
            if (score > theme.MaxScore)
            {
                theme.MaxScore = score;
                // A new best from an auto run clears Cache, as there are no shield, time or combo
                // figures to record.
                theme.Cache = new DData();
            }
            // The rank key assumes a fixed 60 second run: 9999 − 600 = 9399, so score 80 gives
            // 809399.
            long maxRankScore = score * 10000 + (9999 - System.Math.Min(9999, 60 * 10));
            if (maxRankScore > theme.MaxRankScore)
            {
                theme.MaxRankScore = maxRankScore;
                self.TryInsertRank(role, theme, maxRankScore);
            }
            role.AddThemeProg(ThemeType.PaperKite, 1);

            // The client receives the drawn score.
            return new DData("score", score);
        }

        /// <summary>
        /// 集市采买奖池抽奖
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_MARKET_DRAW(this ThemeComponent self, Role role, DData args)
        {
            MarketDraw theme = role.GetTheme<MarketDraw>(args.QueryInt("id", 0));
            // A zero or negative count is rejected before CheckMarketDraw.
            int num = args.QueryInt("num", 0);
            if (num <= 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            string error = self.CheckMarketDraw(role, theme, num);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            // tokens is the theme's item list; the token's position in it selects the score for
            // most themes.
            int[] tokens = theme.GetConfig().GetItems();
            int score = 0;
            // The config for the current DrawToken provides a bonus list whose entries from index
            // 1 onward are extra rewards.
            ThemeConfig config = theme.GetConfig(theme.DrawToken);
            var bonus = config.GetBonusInfos();
            // For ThemeId 204 the per-draw score is the amount of the second bonus entry, or 0 if
            // there is none; other themes read MarketDrawScore at the token's index.
            if (theme.GetConfig().ThemeId == 204)
            {
                score = bonus.Count > 1 ? bonus[1].Amount : 0;
            }
            else
            {
                // GetIndex returns 0 for a token not in the list, so it is scored like the first
                // token.
                score = CommonConfig.MarketDrawScore[GetIndex(tokens, theme.DrawToken)];
            }
            // The shared DoDraw helper does the draw with the market extra items, current token
            // and score; false is answered with Data_Error.
            if (!await DoDraw(self, role, theme, num, CommonConfig.MarketDrawExtraItems, theme.DrawToken, score, false))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            //额外奖励
            for (int i = 1, j = bonus.Count; i < j; i++)
            {
                // Each bonus entry from index 1 on is granted num times its amount; entry 0 is not
                // granted here.
                role.GiveBonus(bonus[i].ClassId, bonus[i].Amount * num, theme.GetConfig().Name);
            }
            // When the token config has at most one bonus entry, score × num is instead added as
            // reward to the last item in the theme's item list.
            if (bonus.Count <= 1)
            {
                int[] items = theme.GetConfig().GetItems();
                role.AddReward(items[items.Length - 1], score * num);
            }
            role.AddThemeProg(ThemeType.MarketDraw, num);
            // After spending, the selected token is switched if the role has run out of it, before
            // the bonus is exported.
            self.FillDrawToken(role, theme);
            return role.ExportBonus();
        }

        /// <summary>
        /// Linear search for the token's position; a missing token returns 0, the same as a match
        /// at the first position.
        /// </summary>
        private static int GetIndex(int[] items, int drawToken)
        {
            for (int i = 0, j = items.Length; i < j; i++)
            {
                if (drawToken == items[i])
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// 代币使用完后自动切换其他代币继续抽奖
        /// </summary>
        /// <param name="role"></param>
        /// <param name="theme"></param>
        /// <returns></returns>
        private static void FillDrawToken(this ThemeComponent self, Role role, MarketDraw theme)
        {
            // Only acts when the role holds none of the current token; then the first of the first
            // four tokens that passes CheckCost for one unit is chosen. If none passes, DrawToken
            // stays unchanged.
            if (role.GetItemNum(theme.DrawToken) <= 0)
            {
                //切换到下一个代币
                int[] tokens = theme.GetConfig().GetItems();
                for (int i = 0; i < 4; i++)
                {
                    if (role.CheckCost(tokens[i], 1))
                    {
                        theme.DrawToken = tokens[i];
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 切换代币
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_MARKET_CHANGETOKEN(this ThemeComponent self, Role role, DData args)
        {
            MarketDraw theme = role.GetTheme<MarketDraw>(args.QueryInt("id", 0));
            // The "item" argument is the token id to switch to, validated by CheckMarketChange.
            int itemNum = args.QueryInt("item", 0);
            string error = self.CheckMarketChange(role, theme, itemNum);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            theme.DrawToken = itemNum;
            return await ResponseUtil.SuccessTask();
        }

        /// <summary>
        /// 代币兑换道具
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_MARKET_EXCHANGE(this ThemeComponent self, Role role, DData args)
        {
            MarketDraw theme = role.GetTheme<MarketDraw>(args.QueryInt("id", 0));
            // "no" picks the exchange entry and "num" the count; CheckMarketExchange validates
            // both.
            int no = args.QueryInt("no", 0);
            int num = args.QueryInt("num", 0);
            string error = self.CheckMarketExchange(role, theme, no, num);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            ThemeConfig config = theme.GetCategory().GetConfig(no);
            // Cost is the entry's Diamond value times num; Diamond 20 with num 3 spends 60
            // diamonds.
            role.UseDiamond(config.QueryInt("Diamond") * num, theme.GetConfig().Name);
            BonusInfo bonus = config.GetFirstBonus();
            // The entry's first bonus is given num times its amount, and the exchange count for
            // the entry grows by num.
            role.GiveBonus(bonus.ClassId, bonus.Amount * num, theme.GetConfig().Name);
            theme.AddExchangeTimes(no, num);
            // The token is refilled afterwards in case the role no longer holds the current one.
            self.FillDrawToken(role, theme);
            return await ResponseUtil.SuccessTask();
        }

        #endregion
    }
}
