/*
 * Handles client commands for legion features: boss fights and rankings, mutual aid requests,
 * legion war rewards, the anniversary cup team list, red packets and the daily bargain shop. Most
 * handlers follow one path. They confirm the role has joined a legion, load it through
 * GetZoneLegionAsync and validate against config tables and role counters. Then they either change
 * the legion directly when legion.IsMaster is true, or forward the request with SendMaster and use
 * the values in the master's reply. Role counters and rewards are applied on the current server
 * after that step, and errors are returned as ResponseUtil.CommonError keys.
 */
using System;
using System.Linq;
using ETModel;

namespace ETHotfix
{
	public static partial class LegionSystem
	{
        #region 军团Boss
        /// <summary>
        /// Shows the top 80 of the boss ranking for the requested difficulty, plus the caller's own
        /// entry. A legion held on this zone is queried locally. Otherwise the same parameters are
        /// sent to the zone that holds the legion, and its reply is returned unchanged.
        /// </summary>
        public static async ETTask<DData> CMD_LEGIONBOSS_RANK(this LegionComponent self, Role role, DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            int difficulty = args.QueryInt("level");
            string legion = role.Legion.Guid;
            if (self.GetLegion(legion) != null) //在本区
            {
                return await self.QueryBossRankWithMeAsync(legion, difficulty, 1, 80, role.Guid);
            }
            else
            {
                return await Api.Legion.SendZoneDist(legion, (ushort)7226,
                    new DData("id", legion, "role", role.Guid, "level", difficulty, "from", 1, "count", 80));
            }
        }

        /// <summary>
        /// Settles one boss attempt. The damage is clamped on the master, the role's damage records
        /// are updated, and the fixed and random rewards are granted. CMD_LEGIONBOSS_SWEEP also
        /// calls this with a stored damage value.
        /// </summary>
        public static async ETTask<DData> CMD_LEGIONBOSS_BALANCE_GAME(this LegionComponent self, Role role, int difficulty, long damage)
        {
            // Damage of zero or less ends here with success, and no rewards or record changes.
            if (damage <= 0)
                return ResponseUtil.Success;
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            var cfg = LegionBossConfigCategory.Instance.GetConfig(difficulty);
            // BossHp is compared against cfg.Hp and subtracted from it, so it works as the damage
            // already dealt. The fight is over once BossHp reaches cfg.Hp or the legion has moved
            // to another difficulty.
            if (difficulty != legion.Boss.Difficulty || legion.Boss.BossHp >= cfg.Hp)
            {
                return ResponseUtil.CommonError("Legion_Boss_Finish");
            }

            if (legion.IsMaster)
            {
                // Only the remaining HP can be credited: with Hp 1000, BossHp 900 and damage 250,
                // damage becomes 100.
                damage = Math.Min(damage, cfg.Hp - legion.Boss.BossHp);
                await legion.TryBalanceLegionBoss(role.Guid, damage, cfg.Hp);
            }
            else
            {
                var reply = await legion.SendMaster(OpCode.CMD_G2G_LEGION_BOSS_BALANCE, new DData("role", role.Guid, "level", difficulty, "damage", damage));
                if (!ErrType.IsSuccess(reply))
                    return reply;

                //军团Boss由于并发过高，暂不进行索引处理，由军团长代理处理并返回可用伤害数值
                damage = reply.QueryLong("damage");
            }

            // LegionBossDamage is the value that sweeps replay. It is replaced when this attempt
            // is higher or the difficulty changed, and it is stored together with
            // LegionBossDifficulty.
            if (damage > role.Legion.LegionBossDamage || role.Legion.LegionBossDifficulty != difficulty)
            {
                role.Legion.LegionBossDamage = damage; //角色记录最高伤害
                role.Legion.LegionBossDifficulty = difficulty;
            }
            if (damage > role.Legion.LegionBossMaxDamage)
                role.Legion.LegionBossMaxDamage = damage; //记录历史最高伤害

            var rewards = cfg.PlayerReward;
            // PlayerReward is read as (item id, amount) pairs, so its length has to be even.
            for (int i = 0; i < rewards.Length; i += 2)
            {
                //发放固定奖励
                role.GiveBonus(rewards[i], rewards[i + 1], "公会boss");
            }

            //随机发放1个
            int r = RandomX.I.SelectItem(cfg.RandomDiamond);
            // Item 1002 is the diamond id used for costs and rewards throughout these handlers;
            // the amount is drawn from cfg.RandomDiamond.
            role.GiveBonus(1002, r, "公会boss");
            role.AddThemeProg((int)ThemeAchieveType.Theme_Quarter_Leader_Subdue);
            role.Player.AddGlobalAttrRecord(GlobalAttrRequire.LegionBossRank);

            //TA记录
            TA.LogLegionBossEnd(role, damage, legion.Boss.Difficulty);

            await SingleComponent<UnlockHelper>.Instance.DoUnlock(role.Player, UnlockConditionType.LegionBossTopTime);
            return new DData("bonus", role.ExportBonus());
        }
        
        /// <summary>
        /// Claims a one-time damage milestone reward.
        /// </summary>
        public static async ETTask<DData> CMD_LEGIONBOSS_ACHIEVE(this LegionComponent self, Role role, DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            int id = args.QueryInt("id");
            // The MaxId check comes before Get(id), so an id above the table is rejected before
            // the lookup. The threshold is compared with the role's all-time best damage, not the
            // latest attempt.
            if (role.Legion.CheckDamageAchieve(id) || LegionBossDamageAchieveConfigCategory.Instance.MaxId < id
                || role.Legion.LegionBossMaxDamage < LegionBossDamageAchieveConfigCategory.Instance.Get(id).Damage)
                return ResponseUtil.CommonError("");

            // The claim flag is set before the reward is granted.
            role.Legion.SetDamageAchieve(id, true);
          
            //发送荣誉奖励
            LegionBossDamageAchieveConfig config = LegionBossDamageAchieveConfigCategory.Instance.Get(id);
            role.GiveBonus(config.GetBonusInfos(), "公会boss");

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Replays the role's recorded damage against the current boss difficulty without a new
        /// fight, and uses up one attempt.
        /// </summary>
        public static async ETTask<DData> CMD_LEGIONBOSS_SWEEP(this LegionComponent self, Role role, DData args)
        {
            int difficulty = args.QueryInt("id");
            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("");
            if (difficulty != legion.Boss.Difficulty) //是否是手动挑战boss且没打过
            {
                return ResponseUtil.CommonError("Legion_Boss_Finish");
            }

            // The limit is two base attempts plus the bought ones: with 1 bought, a
            // LegionBossTimes of 3 is rejected.
            if (role.Legion.LegionBossTimes >= 2 + role.Legion.LegionBossBuyTimes)
            {
                return ResponseUtil.CommonError("Legion_Boss_No_Times");
            }

            // A sweep needs recorded damage from a fight at this same difficulty.
            if (role.Legion.LegionBossDamage == 0 || role.Legion.LegionBossDifficulty != difficulty)
            {
                return ResponseUtil.CommonError("");
            }

            // The attempt counter goes up only when the settlement succeeds, so a rejected
            // settlement does not use up an attempt.
            var result = await self.CMD_LEGIONBOSS_BALANCE_GAME(role, difficulty, role.Legion.LegionBossDamage);
            if (ErrType.IsSuccess(result))
                role.Legion.LegionBossTimes++;
            return result;
        }

        /// <summary>
        /// Buys extra boss attempts with diamonds; LegionBossBuyTimes may never go above 4.
        /// </summary>
        public static async ETTask<DData> CMD_LEGIONBOSS_BUY(this LegionComponent self, Role role, DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            int num = args.QueryInt("num");
            // With 3 already bought, a num of 2 would make 5 and is refused.
            if (role.Legion.LegionBossBuyTimes + num > 4)
            {
                return ResponseUtil.CommonError("Legion_Boss_No_Buy_Times");
            }

            int diamond = 0;
            for (int i = 0; i < num; i++)
            {
                // Each purchase is priced by its position in the buy sequence. With 1 already
                // bought and num 2, the cost is LegionBossBuyCost[1] + LegionBossBuyCost[2].
                diamond += CommonConfig.LegionBossBuyCost[role.Legion.LegionBossBuyTimes + i];
            }

            // The full diamond cost is checked before anything is deducted or counted.
            if (!role.CheckCost(1002, diamond))
            {
                return ResponseUtil.CommonError("NotEnough_Diamond");
            }

            //扣除消耗
            role.Cost(1002, diamond, "公会boss");
            role.Legion.LegionBossBuyTimes += num;

            return ResponseUtil.Success;
        }
        #endregion

        #region 军团互助
        /// <summary>
        /// Posts an aid request of the given config id for the role. Other members later add
        /// progress to it, and the owner claims items from that progress.
        /// </summary>
        public static async ETTask<DData> CMD_LEGION_ADD_AID(this LegionComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            var config = LegionAidConfigCategory.Instance.Get(id);
            if (config == null)
            {
                return ResponseUtil.CommonError("");
            }

            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            // Both the legion's level and the role's level must reach the config's lock levels.
            if (config.LockLevel > legion.Level || config.PlayerLockLevel > role.Level)
                return ResponseUtil.CommonError("");
            if (config.Type == (int)LegionAidType.Speed && legion.Level < 1)
                return ResponseUtil.CommonError("");

            int type = config.Type;
            // A role may have only one request of each type.
            if (legion.HasAid(role.Guid, type))
                return ResponseUtil.CommonError("");

            // The new aid's guid comes from local creation on the master, or from the master's
            // reply otherwise, and it is written to the log.
            string guid = null;
            if (legion.IsMaster)
            {
                guid = legion.CreateNewAid(id, type, role.Guid, DateMgr.Game.Now, role.Name);
            }
            else
            {
                var reply = await legion.SendMaster(OpCode.CMD_G2G_LEGION_ADD_AID, new DData("role", role.Guid, "name", role.Name, "key", id));
                if (!ErrType.IsSuccess(reply))
                    return reply;
                guid = reply.QueryString("guid");
            }
            // The 1 after the id marks a creation record; helping and claiming log 2 and 3.
            TA.LogLegionAid(role.Player, guid, id, 1, 0, 0, "");
            return ResponseUtil.Success;
        }
        
        /// <summary>
        /// Adds one point of progress to another member's aid request. The help is paid either from
        /// the role's free help count or with 10 diamonds, and the helper is rewarded.
        /// </summary>
        public static async ETTask<DData> CMD_LEGION_ADD_AID_PROGRESS(this LegionComponent self, Role role, DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            string guid = args.QueryString("guid");
            var aid = legion.GetAid(guid);
            if (aid == null)
            {
                return ResponseUtil.CommonError("");
            }

            // Members cannot help their own request.
            if (aid.PlayerGuid == role.Guid)
            {
                return ResponseUtil.CommonError("");
            }

            var config = LegionAidConfigCategory.Instance.Get(aid.AidID);
            // A request stops taking help once its total progress reaches config.Times or today's
            // progress reaches config.DailyLimit.
            if (aid.AidProgress >= config.Times)
            {
                return ResponseUtil.CommonError("");
            }

            if (aid.TodayProgress >= config.DailyLimit)
            {
                return ResponseUtil.CommonError("");
            }

            bool useDiamond = args.QueryBoolean("diamond");
            if (useDiamond)
            {
                if (role.Legion.DiamondAidTimes >= 0)
                    return ResponseUtil.CommonError("");
                //钻石援助检查
                if (!role.CheckDiamond(10))
                    return ResponseUtil.CommonError("NotEnough_Diamond");
            }
            else if (role.Legion.FreeAidTimes >= 10)
            {
                return ResponseUtil.CommonError("");
            }

            // Progress changes only on the master copy. The role's counters and costs below are
            // applied only after this step succeeds, so a refused forward leaves the helper
            // unchanged.
            if (legion.IsMaster)
            {
                aid.AidProgress++;
                aid.TodayProgress++;
                legion.RecordAidLog(aid.AidType, role.Name, aid.Name);
            }
            else
            {
                var reply = await legion.SendMaster(OpCode.CMD_G2G_LEGION_AID_PROGRESS, new DData("role", role.Guid, "name", role.Name, "guid", guid));
                if (!ErrType.IsSuccess(reply))
                    return reply;
            }

            // Diamonds are spent only here, after the progress was accepted; the check above
            // confirmed they were available.
            if (useDiamond)
            {
                role.UseDiamond(10, "军团互助");
                role.Legion.DiamondAidTimes++;
            }
            else
            {
                role.Legion.FreeAidTimes++;
            }
            // WeeklyAidTimes is the count that CMD_LEGION_AID_ACHIEVE checks.
            role.Legion.WeeklyAidTimes++;
            role.GiveBonus(1032, 5, "军团互助");//增加体力
            role.AddThemeProg((int)ThemeAchieveType.Theme_Quarter_Sweatshop_Boost);
            TA.LogLegionAid(role.Player, aid.Guid, aid.AidID, 2, aid.AidProgress - 1, aid.AidProgress, aid.PlayerGuid);
            return new DData("bonus", role.ExportBonus());
        }

        /// <summary>
        /// Lets the request owner turn accumulated progress into items, at config.Count items per
        /// config.Times progress.
        /// </summary>
        public static async ETTask<DData> CMD_LEGION_REWARD_AID(this LegionComponent self, Role role, DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            string guid = args.QueryString("guid");
            var aid = legion.GetAid(guid);

            if (aid == null || aid.PlayerGuid != role.Guid)
            {
                return ResponseUtil.CommonError("");
            }

            var config = LegionAidConfigCategory.Instance.Get(aid.AidID);
            
            // Progress beyond config.Times does not count.
            int progress = Math.Min(aid.AidProgress, config.Times);
            // Speed requests pay out only when fully complete; other types can be claimed in
            // parts.
            if (aid.AidType == (int)LegionAidType.Speed && progress < config.Times)
                return ResponseUtil.CommonError("");

            int subProgress = progress - aid.RewardProgress;
            if (subProgress <= 0)
                return ResponseUtil.CommonError("");

            // Integer division keeps only whole items. With Times 10, Count 5, RewardProgress 0
            // and progress 3, count is 3*5/10 = 1.
            int count = subProgress * config.Count / config.Times;
            if (count <= 0)
                return ResponseUtil.CommonError("");

            //计算整数倍关系进度
            if (legion.IsMaster)
            {
                // Only the progress that produced whole items is used up. In the example,
                // RewardProgress grows by 1*10/5 = 2, leaving 1 point for a later claim.
                aid.RewardProgress += count * config.Times / config.Count;
            }
            else
            {
                var reply = await legion.SendMaster(OpCode.CMD_G2G_LEGION_AID_REWARD, new DData("role", role.Guid, "guid", guid));
                if (!ErrType.IsSuccess(reply))
                    return reply;
                // On a server that is not the master, the item count comes from the master's
                // calculation, not the local one.
                count = reply.QueryInt("count");
            }

            role.GiveBonus(config.ItemId, count, "军团互助");
            
            TA.LogLegionAid(role.Player, aid.Guid, aid.AidID, 3, progress, progress, "");
            return ResponseUtil.Success;
        }
        
        /// <summary>
        /// Claims a weekly aid milestone once WeeklyAidTimes reaches config.Times; the claim flag
        /// is set before the reward is granted.
        /// </summary>
        public static async ETTask<DData> CMD_LEGION_AID_ACHIEVE(this LegionComponent self, Role role, DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            int id = args.QueryInt("id");
            var config = LegionAidAchieveConfigCategory.Instance.Get(id);
            if (config == null)
                return ResponseUtil.CommonError("");
            if (role.Legion.CheckAidAchieve(id) || role.Legion.WeeklyAidTimes < config.Times)
                return ResponseUtil.CommonError("");
            role.Legion.SetAidAchieve(id, true);
            
            //发送荣誉奖励
            role.GiveBonus(config.GetBonusInfos(), "公会boss");

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Posts an aid reminder to the legion, gated by IsAidChatCooling on the role.
        /// </summary>
        public static async ETTask<DData> CMD_LEGION_SEND_AID_CHAT(this LegionComponent self, Role role, DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            if (role.Legion.IsAidChatCooling())
                return ResponseUtil.CommonError("");

            role.Legion.AidChatTime = DateMgr.Game.Now;

            SendAidChat(role, legion);
            return ResponseUtil.Success;
        }
        #endregion

        #region 军团战
        /// <summary>
        /// Claims a legion war achievement. The "mine" flag selects the personal table, checked
        /// against the role's own win count; otherwise the legion table is checked against the
        /// legion's win count. Each table has its own claimed flags stored on the role, so each
        /// member can claim a legion achievement once.
        /// </summary>
        public static async ETTask<DData> CMD_LEGION_WAR_ACHIEVE(this LegionComponent self, Role role, DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            int id = args.QueryInt("id");
            if (args.QueryBoolean("mine"))
            {
                var config = LegionWarSelfAchieveConfigCategory.Instance.Get(id);
                if (config == null || role.Legion.CheckWarSelfAchieve(id))
                {
                    return ResponseUtil.CommonError("");
                }

                if (role.Legion.LegionWarWinTimes < config.Times)
                {
                    return ResponseUtil.CommonError("");
                }

                role.Legion.SetWarSelfAchieve(id,true);
                //发送荣誉奖励
                role.GiveBonus(config.GetBonusInfos(), "公会boss");
            }
            else
            {
                var config = LegionWarLegionAchieveConfigCategory.Instance.Get(id);
                if (config == null || role.Legion.CheckWarLegionAchieve(id))
                {
                    return ResponseUtil.CommonError("");
                }

                if (legion.LegionWar.WinTimes < config.Times)
                {
                    return ResponseUtil.CommonError("");
                }

                role.Legion.SetWarLegionAchieve(id, true);
                //发送荣誉奖励
                role.GiveBonus(config.GetBonusInfos(), "公会boss");
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// Opens one post-war reward box at the index the client chose. The master picks and
        /// records the box, and the local server grants the id and count from the result.
        /// </summary>
        public static async ETTask<DData> CMD_LEGION_WAR_GET_BALANCE_BOX(this LegionComponent self, Role role, DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");
            
            DData reply = null;
            if (legion.IsMaster)
            {
                reply = TryGetLegionWarBox(legion, role.Guid, args.QueryInt("index"));
                if (!ErrType.IsSuccess(reply))
                    return reply;
            }
            else
            {
                reply = await legion.SendMaster(OpCode.CMD_G2G_LEGION_WAR_GET_BOX, new DData("role", role.Guid, "index", args.Query("index")));
                if (!ErrType.IsSuccess(reply))
                    return reply;
            }
            role.GiveBonus(reply.QueryInt("id"), reply.QueryInt("count"), "军团战");
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Runs on the master. Boxes are stored in BalanceReward keyed by the index string, and
        /// each holds the opener's guid and the item drawn.
        /// </summary>
        private static DData TryGetLegionWarBox(Legion legion, string role, int index)
        {
            if (!legion.LegionWar.HasBalanceBox())//没有要发放的宝箱
                return ResponseUtil.CommonError("Legion_War_Out_Get_Balance_Box_Time");
            if (!legion.IsPoint(role))
                return ResponseUtil.CommonError("Legion_War_No_Join");
            // The number of slots is the larger of 10 and the legion's point player count: 6
            // players give 10 slots, and 14 give 14.
            if (index > Math.Max(10, legion.GetPointPlayerCount()))
                return ResponseUtil.CommonError("");
            var boxs = legion.LegionWar.BalanceReward ?? new DData();
            if (boxs.ContainsKey(index.ToString()))
                return ResponseUtil.CommonError("Legion_War_Balance_Box_Used");
            // A role may open only one box, so every stored box is scanned for the role's guid.
            foreach (var v in boxs.Values)
            {
                if (((DData)v).QueryString("guid") == role)
                {
                    return ResponseUtil.CommonError("Legion_War_Get_Balance_Box");
                }
            }

            //如果胜利，取Class1，否则取Class2
            var cfg = LegionWarBalanceBoxConfigCategory.Instance.GetConfig(legion.LegionWar.LastWin ? 1 : 2).Select(RandomX.I);
            boxs.Set(index.ToString(), new DData("guid", role, "id", cfg.ClassId, "count", cfg.Amount));
            // Assigning back matters when BalanceReward was null and a new DData was created
            // above.
            legion.LegionWar.BalanceReward = boxs;
            return new DData("id", cfg.ClassId, "count", cfg.Amount);
        }

        /// <summary>
        /// Returns five figure fields for each role guid in the list, keyed by guid; an empty or
        /// missing list gets a plain success.
        /// </summary>
        public static async ETTask<DData> CMD_LEGION_WAR_QUIT_MEMBERS(this LegionComponent self, Role role, DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");
            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            var list = args.QueryStringList("list");
            if (list != null && list.Count > 0)
            {
                var result = new DData(list.Count);
                // Each resolved figure is cut down to five fields and stored under its guid in
                // result, which reaches the lambda as its first argument.
                await Api.Figure.ResolveAsync(list, (a, key, figure) =>
                {
                    DData fig = new DData(5);
                    fig.Set("n", figure.Query("n"));
                    fig.Set("lv", figure.Query("lv"));
                    fig.Set("ic", figure.Query("ic"));
                    fig.Set("hf", figure.Query("hf"));
                    fig.Set("pvp", figure.Query("pvp"));
                    a.Set(key, fig);
                }, result);
                return new DData("data", result);
            }
            else
                return ResponseUtil.Success;
        }
        #endregion

        #region 周年庆军团杯

        /// <summary>
        /// Sets the legion cup team list and requires the LegionCup permission. A server that is
        /// not the master returns the master's reply as it is and does not store the list locally.
        /// </summary>
        public static async ETTask<DData> CMD_ZONELEGIONCUP_SET_TEAM_LIST(this LegionComponent self, Role role, DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");
            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");
            if (!legion.IsPermit(role, (int)LegionOpCol.LegionCup))
                return ResponseUtil.CommonError("Legion_Privilege_Limit");
            var teamlist = args.QueryStringList("list");
            if (!legion.IsMaster)
                return await legion.SendMaster(OpCode.CMD_G2G_ZONELEGIONCUP_SET_TEAM_LIST, new DData("role", role.Guid, "list", teamlist));
            legion.CupInfo.TeamList = teamlist;
            return ResponseUtil.Success;
        }

        #endregion

        #region 军团红包
        /// <summary>
        /// Uses one red packet task entitlement and creates a packet for the legion.
        /// </summary>
        public static async ETTask<DData> CMD_LEGION_REDPACKET_SEND(this LegionComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");
            var taskCfg = LegionRedPacketTaskConfigCategory.Instance.Get(id);
            if (taskCfg == null)
                return ResponseUtil.CommonError("Data_Error");
            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            int times = role.Legion.GetRedPackTaskTimes(id);
            // Daily tasks carry a remaining-send counter that must be positive and is decremented.
            // Permanent tasks can be sent once: a counter above 0 means already sent, and
            // otherwise the role's task progress must reach taskCfg.Times before the counter is
            // set to 1.
            if (taskCfg.IsDaily) {
                if (times <= 0)
                    return ResponseUtil.CommonError("Data_Error");

                role.Legion.SubRedPackTaskTimes(id);
            } else {
                //永久军团红包任务
                if (times > 0)
                    return ResponseUtil.CommonError("Data_Error");

                if (role.GetTaskProg(taskCfg.Record, taskCfg.Args) < taskCfg.Times)
                    return ResponseUtil.CommonError("Data_Error");
                
                role.Legion.AddRedPackTaskTimes(id, 1);
            }
            // The updated task counters are synced before the packet is created.
            await role.Legion.SyncRedPacketData();

            int at_time = DateMgr.Game.Now;
            string packetID = string.Empty;
            if (legion.IsMaster)
            {
                // The packet's reward table is chosen at random from the random config ids,
                // starting at 1.
                int randomId = (int)RandomX.I.Select(1, LegionRedPacketRandomConfigCategory.Instance.MaxId);
                packetID = legion.CreateNewRedPacket(role.Guid, role.Name, id, randomId, at_time);
            }
            else
            {
                var reply = await legion.SendMaster(OpCode.CMD_G2G_LEGION_REDPACKET_SEND, new DData("role", role.Guid, "name", role.Name, "key", id));
                if (!ErrType.IsSuccess(reply))
                    return reply;
                packetID = reply.QueryString("guid");
            }
            return new DData("guid", packetID);
        }

        /// <summary>
        /// Claims a share of a red packet. A role may claim each packet once and at most 50 packets
        /// a day, and a packet takes at most 10 claimers.
        /// </summary>
        public static async ETTask<DData> CMD_LEGION_REDPACKET_GET(this LegionComponent self, Role role, DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            string packetID = args.QueryString("guid");
            var packetData = legion.GetRedPacket(packetID);
            // An unknown packet and an already claimed one both return the same out-of-time error.
            if (packetData == null || packetData.PlayerData.ContainsKey(role.Guid))
            {
                return ResponseUtil.CommonError("Theme_RedPacket_OutTime");
            }

            if (role.Legion.DailyRedPacketCount >= 50)
            {
                return ResponseUtil.CommonError("Theme_RedPacket_OutTime");
            }

            if (packetData.PlayerData.Count >= 10)
            {
                return ResponseUtil.CommonError("Legion_RedPacketPlayerFull");
            }

            //增加计数
            role.Legion.DailyRedPacketCount += 1;
            int add_diamond = 0;
            if (legion.IsMaster)
            {
                // RandomAndSetRedPacketReward returns an index into the reward list of the
                // packet's random table, and that entry is the diamond amount granted.
                int index = legion.RandomAndSetRedPacketReward(packetData, role.Guid);
                var rand_config = LegionRedPacketRandomConfigCategory.Instance;
                var rewards = rand_config.Get(packetData.RandomId).GetRandomList();
                role.GiveBonus(1002, rewards[index], "军团红包");
                role.Legion.DailyRedPacketDiamond += rewards[index];
                add_diamond = rewards[index];
            }
            else
            {
                var reply = await legion.SendMaster(OpCode.CMD_G2G_LEGION_REDPACKET_GET, new DData("role", role.Guid, "guid", packetID));
                if (!ErrType.IsSuccess(reply))
                {
                    // The daily count was raised before the await, so it is taken back when the
                    // master refuses.
                    role.Legion.DailyRedPacketCount -= 1;
                    return reply;
                }
                int index = reply.QueryInt("index");

                var rand_config = LegionRedPacketRandomConfigCategory.Instance;
                // The amount is looked up locally, using the index the master chose and the
                // packet's RandomId.
                var rewards = rand_config.Get(packetData.RandomId).GetRandomList();
                role.GiveBonus(1002, rewards[index], "军团红包");
                role.Legion.DailyRedPacketDiamond += rewards[index];
                add_diamond = rewards[index];
            }
            return new DData("bonus", role.ExportBonus(), "num", add_diamond);
        }

        /// <summary>
        /// Returns a friend-style figure for each role that has claimed the packet, keyed by guid.
        /// </summary>
        public static async ETTask<DData> CMD_LEGION_REDPACKET_FIGURES(this LegionComponent self, Role role, DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            string packetID = args.QueryString("guid");
            var packetData = legion.GetRedPacket(packetID);
            if (packetData == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var result = new DData();
            var values = packetData.PlayerData.Keys;
            await Api.Figure.ResolveAsync(values, (dict, key, figure) => dict.Set(key, figure.BuildFriendFigure()), result);
            return result;
        }
        #endregion

        #region 军团商店
        /// <summary>
        /// Lets each member cut the price of the legion's daily shop gift once a day.
        /// </summary>
        public static async ETTask<DData> CMD_LEGION_DAILYSHOP_BARGAIN(this LegionComponent self, Role role, DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            var now = DateMgr.Game.NowDate;
            // Requests at 22:00 or later are refused.
            if (now.Hour < 0 || now.Hour >= 22)
                return ResponseUtil.CommonError("Data_Error");

            //检查今日是否要砍价
            var legionCfg = LegionBargainConfigCategory.Instance.Get(legion.BargainInfo.GiftId);
            if (legionCfg == null)
                return ResponseUtil.CommonError("Data_Error");

            // Bargaining stops after 20 recorded cuts, or once the price is at or below the
            // config's limited price.
            if (legion.BargainInfo.BargainData?.Count >= 20)
            {
                return ResponseUtil.CommonError("Legion_Bargain_Failed");
            }
            if (legion.BargainInfo.BuyCost <= legionCfg.LimitedPrice)
                return ResponseUtil.CommonError("Data_Error");
            if (role.Legion.DailyShopBargain)
                return ResponseUtil.CommonError("Data_Error");

            // The cut is computed here even on servers that are not the master, and it is sent to
            // the master as p1.
            int bargain = legion.BargainInfo.GetBargain();
            //计数
            role.Legion.DailyShopBargain = true;
            if (legion.IsMaster)
            {
                // BargainData may be null before the first cut. Entries are keyed by role name,
                // and each cut is taken off BuyCost.
                legion.BargainInfo.BargainData ??= new DData();
                legion.BargainInfo.BargainData.Set(role.Name, bargain);
                legion.BargainInfo.BargainData = legion.BargainInfo.BargainData;
                legion.BargainInfo.BuyCost -= bargain;
            }
            else
            {
                var reply = await legion.SendMaster(OpCode.CMD_G2G_LEGION_DAILYSHOP_BARGAIN, new DData("role", role.Guid, "name", role.Name, "p1", bargain));
                if (!ErrType.IsSuccess(reply))
                {
                    // The once-a-day flag was set before the await, and it is cleared again if the
                    // master refuses.
                    role.Legion.DailyShopBargain = false;
                    return reply;
                }
            }
            return new DData("p1", bargain);
        }

        /// <summary>
        /// Buys the daily shop gift once a day at the current bargained price, paid in item 1002.
        /// </summary>
        public static async ETTask<DData> CMD_LEGION_DAILYSHOP_BUY(this LegionComponent self, Role role, DData args)
        {
            if (!role.Legion.IsJoin)
                return ResponseUtil.CommonError("Legion_NotJoin");

            var legion = await self.GetZoneLegionAsync(role.Legion.Guid);
            if (legion == null)
                return ResponseUtil.CommonError("Legion_LoadFailed");

            var now = DateMgr.Game.NowDate;
            if (now.Hour < 0 || now.Hour >= 22) //今日时段
                return ResponseUtil.CommonError("Data_Error");
            if (role.Legion.DailyShopBuy) //每日军团商店购买次数只有1
                return ResponseUtil.CommonError("Data_Error");
            var legionCfg = LegionBargainConfigCategory.Instance.Get(legion.BargainInfo.GiftId);
            if (legionCfg == null)
                return ResponseUtil.CommonError("Data_Error");
            // The price is whatever BuyCost is after the cuts recorded so far.
            if (!role.CheckCost(1002, legion.BargainInfo.BuyCost))
                return ResponseUtil.CommonError("NotEnough_Diamond");

            role.Legion.DailyShopBuy = true;
            //扣除钻石
            role.CostItem(1002, legion.BargainInfo.BuyCost, "军团砍价", true);
            role.GiveBonus(legionCfg.GetBonusInfos(), "军团砍价");
            return ResponseUtil.Success;
        }
        #endregion
    }
}
