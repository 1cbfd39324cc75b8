/*
 * Handles legion GM commands at three levels. Handle runs on the player's server. Commands tied to
 * the player's legion go through SendLegion: it fills "role" and "legion" into the arguments, then
 * runs ProcessDist here when this server is the legion's master, or forwards the command to the
 * legion's dist. Zone-wide commands are sent to ProcessZone through the debug component.
 * Legion-war match toggling is posted to every zone dist when the war is cross-server.
 */
using ETModel;

namespace ETHotfix
{
    public class legion_oper : IGMCommand
    {
        /// <summary>
        /// Appended to bargain record keys so that several bargains logged at the same
        /// DateMgr.Game.Now get distinct keys. It is static and only increases for the life of the
        /// process.
        /// </summary>
        private static int m_BargainIndex = 0;

        public override async ETTask<DData> Handle(Player player, DData args)
        {
            var type = args.QueryString("type");
            switch (type)
            {
                case "exp":
                case "daily":
                case "forcequit":
                case "resetdifficulty":
                case "setdifficulty":
                case "sethp":
                case "legionbargain":
                    // These types need the legion on its owning server, so the result comes back
                    // from ProcessDist wherever it ran.
                    return await this.SendLegion(player, args);
                case "reset":
                    this.ResetAllLegionLevel();
                    break;
                case "resetquittime":
                    // Clears the recorded quit time, so a time-based rejoin check sees no recent
                    // quit.
                    player.Legion.QuitTime = 0;
                    break;
                case "resetwar":
                    SingleComponent<LegionWarComponent>.Instance.Reset();
                    break;
                case "resetwarzone":
                    SingleComponent<LegionWarComponent>.Instance.Reset(true);
                    break;
                case "bonus":
                    SingleComponent<LegionWarComponent>.Instance.TryBalance();
                    break;
                case "weekly":
                    SingleComponent<LegionWarComponent>.Instance.TryWeeklyBalance();
                    break;
                case "match":
                    SetMatchCheck(args);
                    break;
                case "hit":
                    return await HitLegionBoss(player);
                case "setscore":
                case "resetcup":
                    // Runs ProcessZone on the zone server and returns its response.
                    return await SingleComponent<DebugComponent>.Instance.SendZone("legion_oper", args);
                case "resetwild":
                    SingleComponent<WildRoarComponent>.Instance.Reset(player.Legion.Guid);
                    break;
                case "getwildroaritem":
                    SingleComponent<WildRoarComponent>.Instance.GetWildRoarItem(player.Role);
                    break;
                case "yesterdayactive":
                    SingleComponent<WildRoarComponent>.Instance.SetYesterdayActive();
                    break;
                case "legionred":
                    // Passes 1 and "num" to AddRedPackTaskTimes.
                    var addNum = args.QueryInt("num");
                    player.Legion.AddRedPackTaskTimes(1, addNum);
                    break;
                // Unknown types are logged but still answered with success.
                default:
                    Log.Error("未处理的type" + args.QueryString("type"));
                    break;
            }
            return await ResponseUtil.SuccessTask();
        }

        /// <summary>
        /// Reads back the "role" and "legion" values that SendLegion filled in. The legion lookup
        /// can yield null: ForceQuitLeigon and the boss helpers check for it before use.
        /// </summary>
        public override async ETTask<DData> ProcessDist(DData args)
        {
            var role = args.QueryString("role");
            var legion = SingleComponent<LegionComponent>.Instance.GetLegion(args.QueryString("legion"));
            var type = args.QueryString("type");
            switch (type)
            {
                case "exp":
                    legion.AddExp(args.QueryInt("num"), role);
                    break;
                case "daily":
                    legion.UpdateDaily(DateMgr.Game.Now, true);
                    break;
                case "forcequit":
                    return ForceQuitLeigon(legion, role);
                case "resetdifficulty":
                    ResetLegionBossDifficulty(legion);
                    break;
                case "setdifficulty":
                    SetLegionBossDifficulty(legion, args.QueryInt("id"));
                    break;
                case "sethp":
                    SetLegionBossHp(legion, args.QueryInt("num"));
                    break;
                case "match":
                    var legionWar = SingleComponent<LegionWarComponent>.Instance;
                    // Each call flips the flag, so sending "match" twice restores the original
                    // setting.
                    legionWar.SkipMatchCheck = !legionWar.SkipMatchCheck;
                    Log.Warning($"军团战debug开关{legionWar.SkipMatchCheck}");
                    break;
                case "legionbargain":
                    var config = LegionBargainConfigCategory.Instance.Get(legion.BargainInfo.GiftId);
                    if (config == null)
                    {
                        Log.Error($"配置不存在");
                        break;
                    }

                    if (legion.BargainInfo.BargainData?.Count >= 20)
                    {
                        Log.Error($"军团讨价还价次数达到上限");
                    }

                    if (legion.BargainInfo.BuyCost <= config.LimitedPrice)
                    {
                        Log.Error($"军团讨价还价价格低于限制");
                    }

                    // The bargain amount is drawn on every server, but only the master records it
                    // and lowers BuyCost.
                    var num = legion.BargainInfo.GetBargain();

                    if (!legion.IsMaster) break;
                    legion.BargainInfo.BargainData ??= new DData();
                    // Stores each bargain under "now+index". For example, with a buy cost of 500
                    // and a bargain of 40, BuyCost becomes 460.
                    legion.BargainInfo.BargainData.Set($"{DateMgr.Game.Now}+{m_BargainIndex}", num);
                    legion.BargainInfo.BargainData = legion.BargainInfo.BargainData; //ts推送
                    legion.BargainInfo.BuyCost -= num;
                    Log.Error($"军团游商讨价还价：{role}+{DateMgr.Game.Now}+{m_BargainIndex}，砍价{num}，现在价格{legion.BargainInfo.BuyCost}");
                    m_BargainIndex++;
                    break;   
                default:
                    Log.Error($"{nameof(legion_oper)}.{nameof(this.ProcessDist)}未支持指令：{args.Query("type")}");
                    break;
            }
            return await ResponseUtil.SuccessTask();
        }

        /// <summary>
        /// Runs on the zone server for commands that Handle sends there, and awaits the zone
        /// component before answering.
        /// </summary>
        public override async ETTask<DData> ProcessZone(DData args)
        {
            switch (args.QueryString("type"))
            {
                case "setscore":
                    await SingleComponent<ZoneLegionWarComponent>.Instance.SetWarRank();
                    break;
                case "resetcup":
                    await SingleComponent<ZoneLegionCupComponent>.Instance.Reset();
                    break;
                default:
                    Log.Error($"{nameof(legion_oper)}.{nameof(this.ProcessZone)}未支持指令：{args.Query("type")}");
                    break;
            }
            return ResponseUtil.Success;
        }

        public void ResetAllLegionLevel()
        {
            var legions = SingleComponent<LegionComponent>.Instance.GetAll();
            foreach (var legion in legions)
            {
                // Every legion returned by GetAll goes back to level 1 with no exp.
                legion.Profile.Level = 1;
                legion.Profile.Exp = 0;
            }
        }

        private DData ForceQuitLeigon(Legion legion, string role)
        {
            if (legion == null)
            {
                return ResponseUtil.CommonError("Legion_NoExist");
            }
            // A non-null string from CheckDismiss is returned to the caller as the error code, and
            // no kick happens.
            var errStr = legion.CheckDismiss();
            if (errStr != null)
            {
                return ResponseUtil.CommonError(errStr);
            }
            // The kick runs as a coroutine, so success is returned before it completes.
            SingleComponent<LegionComponent>.Instance.Kickout(legion, role).Coroutine();
            return ResponseUtil.Success;
        }

        private void ResetLegionBossDifficulty(Legion legion)
        {
            if (legion == null) return;
            Log.Info("军团Boss重置" + DateMgr.Game.NowFormat);
            legion.Boss.Difficulty = 1;
            legion.Boss.BossHp = 0;
            legion.Boss.DonateBuff = 0;
            // After the boss fields are reset to difficulty 1, the legion's boss rank is dropped
            // as well.
            SingleComponent<LegionComponent>.Instance.DropBossRank(legion.Guid);
        }

        private void SetLegionBossDifficulty(Legion legion, int id)
        {
            if (legion == null) return;
            legion.Boss.Difficulty = id;
        }

        private async ETTask<DData> HitLegionBoss(Player player)
        {
            var legion = await SingleComponent<LegionComponent>.Instance.GetZoneLegionAsync(player.Legion.Guid);
            if (legion == null) return ResponseUtil.CommonError("");
            var lv = legion.Boss.Difficulty;
            // The amount sent is the config Hp minus BossHp minus one. With Hp 1000 and BossHp 400
            // this gives 599, and CMD_LEGIONBOSS_BALANCE_GAME is called with the difficulty and
            // 599. A result of exactly 0 returns an error instead.
            var hp = LegionBossConfigCategory.Instance.GetConfig(lv).Hp - legion.Boss.BossHp - 1;
            if (hp == 0) return ResponseUtil.CommonError("");
            return await SingleComponent<LegionComponent>.Instance.CMD_LEGIONBOSS_BALANCE_GAME(player.Role, lv, hp);
        }

        private void SetLegionBossHp(Legion legion, int num)
        {
            if (legion == null) return;
            var config = LegionBossConfigCategory.Instance.GetConfig(legion.Boss.Difficulty);
            // Divides before multiplying, so Hp is truncated to whole hundredths first. With Hp
            // 12345 and num 30: 12345 / 100 = 123, then 123 * 70 = 8610.
            legion.Boss.BossHp = config.Hp / 100 * (100 - num);
        }

        private void SetMatchCheck(DData args)
        {
            // In cross-server legion war, the toggle is posted to every zone dist so all of them
            // flip. Otherwise it only flips here.
            if (SingleComponent<LegionWarComponent>.Instance.IsCross())
            {
                this.PostZoneDists(args);
                return;
            }
            this.ProcessDist(args).Coroutine();
        }

        private async ETTask<DData> SendLegion(Player player, DData args)
        {
            var legion = await SingleComponent<LegionComponent>.Instance.GetZoneLegionAsync(player.Legion.Guid);
            if (legion == null)
            {
                return ResponseUtil.CommonError("Legion_NoExist");
            }
            args.Set("role", player.Guid);
            args.Set("legion", legion.Guid);
            // Skips the network hop when this server already owns the legion.
            if (legion.IsMaster)
            {
                return await this.ProcessDist(args);
            }
            return await SingleComponent<DebugComponent>.Instance.SendZoneDist(legion.Dist, "legion_oper", args);
        }

        private void PostZoneDists(DData args)
        {
            SingleComponent<DebugComponent>.Instance.PostZoneDists("legion_oper", args);
        }
    }
}
