/*
 * Builds analytics events and user-profile updates for the game server and hands them to the
 * ThinkingData client held on ThinkingDataComponent. Each public Log/Set method first checks
 * Enable(), which needs both a loaded client and App.EnableThinkingData. It then fills a fresh
 * DData property bag from role, player, config and argument values and passes it to DoTrack or
 * DoUserSet. The Player overload of DoTrack first merges shared player fields through
 * AddPublicData, while the string-keyed overloads send server-wide events under App.DistIdStr. The
 * client calls themselves are queued on Executor.I under the "ThinkingDataComponent" key, and the
 * client and switch are checked again when each queued action runs. Load must have built the
 * client before anything is recorded, and the #define keeps this file's own calls to the
 * [Conditional] methods.
 */
#define ENABLE_TDANALYTICS

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Holds no state of its own: the client lives on
    /// SingleComponent&lt;ThinkingDataComponent&gt;.Instance, and the component's Awake, Load,
    /// Unload, Enable and MSG_REPORT_TA_LOG extension methods are defined here next to the event
    /// builders that use it.
    /// </summary>
    public static class TA
    {
        public const string EmblemCommon = "纹章";

        public const string EmblemHoly = "圣痕";

        #region 常用Boss对应场景类型
        /// <summary>
        /// These codes go into the boss_type and action_type fields of bossAttack events. The guild
        /// boss methods use Boss_Open as boss_type and Boss_Start or Boss_End as action_type.
        /// DoLogDailyBoss, DoLogKuroshio and DoLogThemeBoss add result details only when optType is
        /// Boss_End or Boss_Swap, and LogTrial zeroes left_time when its type equals Boss_End.
        /// </summary>
        public const int Boss_Open = 100;
        public const int Boss_Start = 400;
        public const int Boss_End = 500;
        public const int Boss_Swap = 501;
        public const int Boss_Quick = 502;
        public const int Boss_Fail = 503;
        public const int Boss_Quit = 504;
        public const int Boss_Balance = 600;
        #endregion

        /// <summary>
        /// Writes the role's charge totals, VIP values and currencies as user properties through
        /// UserSet rather than as an event. When first is true, the same pay time and chapter are
        /// also written under the fpay_ keys, so the first-purchase fields match this charge.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void SetCharge(Role role, bool first)
        {
            if (!Enable())
            {
                return;
            }

            ChargeData charge = role.Charge;
            PlayerProfile profile = role.Profile;
            // The chapter and level are folded into one number as chapter * 1000 + level; for
            // example, chapter 3, level 25 gives 3025.
            int battleLevel = GetBattleLevel(profile);
            // GetTimeDesc formats LastChargeTime with milliseconds; only a negative time is
            // replaced by the current local time.
            string payTime = GetTimeDesc(charge.LastChargeTime);
            DData props = new();
            props.Set("pay_time", payTime);
            props.Set("pay_times", charge.TotalTimes);
            props.Set("pay_chapter", battleLevel);
            props.Set("gm_cash", charge.FakeCharged);
            props.Set("sum_cash", charge.RealCharged);
            props.Set("vip_exp", charge.Exp);
            props.Set("vip_level", charge.Level);
            props.Set("gold", profile.Gold);
            props.Set("diamond", profile.Diamond);
            if (first)
            {
                props.Set("fpay_time", payTime);
                props.Set("fpay_chapter", battleLevel);
            }
            // User property updates skip AddPublicData, so only the keys set above reach the
            // client, keyed by role.Guid.
            DoUserSet(SingleComponent<ThinkingDataComponent>.Instance, role.Guid, props);
        }

        /// <summary>
        /// Updates the single role_name user property, keyed by the guid the caller passes, with no
        /// role lookup.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void SetName(string guid, string name)
        {
            if (!Enable())
            {
                return;
            }

            DoUserSet(SingleComponent<ThinkingDataComponent>.Instance, guid, new DData("role_name", name));
        }

        /// <summary>
        /// Sends a full user-profile snapshot through UserSet. SetLogin calls it with initialize
        /// true on first login and SetLogout with false, so the creation and server fields, and the
        /// app, openid, platform and channel fields added by AddPublicData, are written only on the
        /// first call.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogUser(Player player, bool initialize = false)
        {
            // Collects exactly 14 finish values, asking for ids 1 through 14, so values[0] holds
            // GetFinishValue(1) and values[13] holds GetFinishValue(14).
            static int[] GetSecretMapInfos(SecretMapInfo info)
            {
                int[] values = new int[14];
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = info.GetFinishValue(i + 1);
                }
                return values;
            }

            if (!Enable())
            {
                return;
            }

            DData props = new();
            FigureInfo figure = player.Role.Figure;
            PlayerProfile profile = player.Role.Profile;
            props.Set("last_login", GetTimeDesc(figure.LastOnlineTime));
            props.Set("last_logout", GetTimeDesc(figure.LastOfflineTime));
            props.Set("today_time", figure.DailyOnlineTime);
            props.Set("add_time", figure.TotalOnlineTime);
            props.Set("add_day", profile.LoginDays);
            props.Set("diamond", profile.Diamond);
            props.Set("gold", profile.Gold);
            props.Set("main_checkpoint", GetBattleLevel(profile));
            props.Set("hc_checkpoint", profile.TowerLevel);
            // ToArray builds a new array of the current keys, so later changes to ShapeContainer
            // do not reach the queued send.
            props.Set("castle_list", player.ShapeContainer.Keys.ToArray());
            props.Set("mystery", GetSecretMapInfos(player.SecretMapInfo));
            props.Set("gm_cash", player.Charge.FakeCharged);
            props.Set("sum_cash", player.Charge.RealCharged);
            DrawInfo draw = player.DrawInfo;
            props.Set("draw_friend", draw.TotalFriendTimes);
            props.Set("draw_race", draw.TotalRaceTimes);
            props.Set("draw_normal", draw.TotalNormalDrawTimes);
            props.Set("draw_primary", draw.TotalNormalTimes);
            if (initialize)
            {
                props.Set("create_time", player.Role.CreateTimeDesc);
                // Only the first item of the tuple from DistInfo.ParseGroup is reported as
                // area_id; LogLegion, LogRank and Scan use the same value.
                props.Set("area_id", DistInfo.ParseGroup(App.DistId).Item1);
                props.Set("server_name", App.Name);
                props.Set("server_id", App.DistIdStr);
            }
            // userUpdate is the inverse of initialize: on a refresh (initialize false)
            // AddPublicData leaves out app_id, openid, platform and channel_id, and on the first
            // snapshot it includes them.
            AddPublicData(SingleComponent<ThinkingDataComponent>.Instance, player, props, !initialize);
            // Sent as UserSet, so these values set profile properties rather than forming a
            // tracked event.
            DoUserSet(SingleComponent<ThinkingDataComponent>.Instance, player.Guid, props);
        }

        /// <summary>
        /// Records a login event carrying state as login_oper. A LastOnlineTime of zero is taken as
        /// the first login: the role registration event and a full initial user snapshot are sent
        /// before the login event. Otherwise, when state is 1, only last_login is refreshed.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void SetLogin(Player player, int state, DData extra = null)
        {
            if (!Enable())
            {
                return;
            }

            PlayerProfile profile = player.Role.Profile;
            FigureInfo figure = player.Role.Figure;
            // This branch relies on LastOnlineTime still being zero when this method runs. If the
            // online time is stamped before the call, registration and the initial snapshot are
            // never sent.
            if (figure.LastOnlineTime == 0)
            {
                LogRegister(player, extra);
                LogUser(player, true);
            }
            else if (state == 1)
            {
                // GetTimeDesc(-1) takes the negative branch and returns the current local time, so
                // last_login becomes now without reading the figure.
                DoUserSet(SingleComponent<ThinkingDataComponent>.Instance, player.Guid, new DData("last_login", GetTimeDesc(-1)));
            }

            // The login event is sent in every case, after any registration or user update above
            // has been queued.
            DData props = new();
            props.Set("login_oper", state);
            props.Set("gold", profile.Gold);
            props.Set("diamond", profile.Diamond);
            props.Set("add_day", profile.LoginDays);
            props.Set("last_logout", GetTimeDesc(figure.LastOfflineTime));
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "login", props);
        }

        /// <summary>
        /// Refreshes the user profile (without the identity fields), then records a logout event
        /// with the session length and the diamonds used and gained.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void SetLogout(Player player, int state)
        {
            if (!Enable())
            {
                return;
            }

            // LogUser runs first, so its UserSet is queued ahead of the logout event.
            LogUser(player, false);
            PlayerProfile profile = player.Role.Profile;
            FigureInfo figure = player.Role.Figure;
            SerProfileInfo serProfile = player.Role.SerProfile;
            DData props = new();
            props.Set("login_oper", state);
            props.Set("login_time", GetTimeDesc(figure.LastOnlineTime));
            // The session length is the raw difference of the two stored times; for example,
            // online at 1000 and offline at 4600 gives 3600, in whatever unit FigureInfo stores.
            props.Set("online_time", figure.LastOfflineTime - figure.LastOnlineTime);
            props.Set("add_time", figure.TotalOnlineTime);
            props.Set("today_add_time", figure.DailyOnlineTime);
            props.Set("gold", profile.Gold);
            props.Set("diamond", profile.Diamond);
            props.Set("diamond_use", serProfile.UseDiamond);
            props.Set("diamond_gain", serProfile.GainDiamond);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "logout", props);
        }

        /// <summary>
        /// Records role creation with a list of server/role pairs: the current role first, then any
        /// pairs supplied in extra.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogRegister(Player player, DData extra)
        {
            // Turns the integer dist id into text, so every server_id in role_array is a string
            // whether it comes from the figure or from an extra key.
            void AddRole(List<DData> list, int dist, string guid)
            {
                AddDistRole(list, dist.ToString(), guid);
            }

            // Each entry is a two-key DData (server_id, role_id) added to the shared list; role_id
            // keeps whatever object the caller supplied.
            void AddDistRole(List<DData> list, string dist, object guid)
            {
                DData role = new(2);
                role.Set("server_id", dist);
                role.Set("role_id", guid);
                list.Add(role);
            }

            if (!Enable())
            {
                return;
            }

            List<DData> roles = new();
            AddRole(roles, player.Role.Figure.DistId, player.Guid);
            // Entries of extra are used only when the key parses as an integer and the value is
            // neither null nor equal to the empty string.
            if (extra != null)
            {
                foreach (KeyValuePair<string, object> item in extra)
                {
                    // For example, {"12":"abc", "name":"x", "13":""} adds only ("12", "abc"):
                    // "name" fails the parse and "13" has an empty value. The key is stored as its
                    // original text, not the parsed number.
                    if (int.TryParse(item.Key, out _) && item.Value != null && !string.Empty.Equals(item.Value))
                    {
                        AddDistRole(roles, item.Key, item.Value);
                    }
                }
            }
            DData props = new();
            // roles_num counts the current role plus the accepted extras, so it is always at least
            // 1.
            props.Set("roles_num", roles.Count);
            props.Set("role_array", roles);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "createrole", props);
        }

        /// <summary>
        /// Logs a channel chat message. The target keys are filled with empty strings so that
        /// channel chat and private chat events carry the same set of keys.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogChat(Player player, int channel, string content, int state = 1)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            // The channel number is sent as text in scene, matching the private overload, which
            // sends "4".
            props.Set("scene", channel.ToString());
            props.Set("content", content);
            props.Set("hold_up", state);
            props.Set("d_role_id", string.Empty);
            props.Set("d_role_name", string.Empty);
            props.Set("d_server_id", string.Empty);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "chat", props);
        }

        /// <summary>
        /// Private-chat overload: scene is always "4", and the target's id, name and server id are
        /// filled in. The event is attributed to role.Player.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogChat(Role role, int distId, string guid, string name, string content, int state = 1)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("scene", 4.ToString());
            props.Set("content", content);
            props.Set("hold_up", state);
            props.Set("d_role_id", guid);
            props.Set("d_role_name", name);
            props.Set("d_server_id", distId.ToString());
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "chat", props);
        }

        #region 玩家充值
        /// <summary>
        /// Forwards the caller's bag unchanged as payClick. Because DoTrack(Player) adds the shared
        /// player fields into that same bag, the caller's args also gain those keys.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogOrderRegister(Player player, DData args)
        {
            if (!Enable())
            {
                return;
            }

            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "payClick", args);
        }

        /// <summary>
        /// Records a completed recharge, with order fields read from the order bag. Any exception
        /// is caught and logged, so a bad order field or config lookup never propagates to the
        /// caller.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogOrderFinish(Role role, string billNo, long diamond, DData order)
        {
            if (!Enable())
            {
                return;
            }
            try
            {
                ChargeData charge = role.Charge;
                DData props = new();
                // Query returns the raw values for paid, payc, product, giftt and gifti; orderId
                // alone is read as a string, falling back to empty.
                props.Set("payment_money", order.Query("paid"));
                props.Set("pay_num", charge.TotalTimes);
                props.Set("money_type", order.Query("payc"));
                props.Set("payment_cp_id", billNo);
                props.Set("payment_id", order.QueryString("orderId", string.Empty));
                props.Set("payment_item", order.Query("product"));
                props.Set("gift_type", order.Query("giftt"));
                props.Set("gift_id", order.Query("gifti"));
                props.Set("buy_num", charge.VoucherTimes);
                // The real charged total is multiplied by 100 before it is sent; no other
                // conversion is applied.
                props.Set("openid_count", charge.RealCharged * 100);
                // diamond is the balance before the charge. get_diamond is the current balance
                // minus it; for example, 500 before and 1100 now gives 600.
                props.Set("left_diamond", diamond);
                long more = role.Profile.Diamond;
                props.Set("after_diamond", more);
                props.Set("get_diamond", more - diamond);
                // GetTimeDesc2(0) takes its zero-or-negative branch, so finish_time is always the
                // current local time.
                props.Set("finish_time", GetTimeDesc2(0));

                // pk_id is added only when giftt is present, names a GiftPacksConfig, and the
                // category has a config for the gifti index (0 if missing). Otherwise the event is
                // sent without pk_id.
                string @class = order.QueryString("giftt", null);
                if (!string.IsNullOrEmpty(@class))
                {
                    GiftPacksConfig giftPacks = GiftPacksConfigCategory.Instance.Get(@class);
                    if (giftPacks != null)
                    {
                        int index = order.QueryInt("gifti", 0);
                        GiftPackConfig giftConfigs = giftPacks.GetCategory()?.GetConfig(index);
                        if (giftConfigs != null)
                        {
                            // The result joins the pack id and the stage of the chosen config with
                            // an underscore, such as "7_2" for pack 7 at stage 2.
                            props.Set("pk_id", $"{giftPacks.Id}_{giftConfigs.Stage}");
                        }
                    }
                }
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "recharge", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        #endregion

        /// <summary>
        /// Records an item count change. change_type is 0 for a gain and 1 for a loss; item_name is
        /// added only when the item config exists.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogItem(Player player, int classId, int current, int delta, string logFrom, bool isGot = true)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("item_id", classId);
            props.Set("change_type", isGot ? 0 : 1);
            props.Set("change_num", delta);
            props.Set("left_num", current);
            props.Set("reason", logFrom);
            ItemConfig config = ItemConfigCategory.Instance.Get(classId);
            if (config != null)
            {
                props.Set("item_name", config.Name);
            }
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "itemChange", props);
        }

        /// <summary>
        /// Records a diamond change (event cash1). before_num is rebuilt from the current amount: a
        /// gain of 50 leaving 300 gives 250, and a loss of 50 leaving 300 gives 350. This assumes
        /// delta is passed as a positive magnitude in both cases.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogDiamond(Player player, long current, long delta, string logFrom, bool isGot = true)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("change_type", isGot ? 0 : 1);
            props.Set("change_num", delta);
            props.Set("before_num", isGot ? current - delta : current + delta);
            props.Set("left_num", current);
            props.Set("reason", logFrom);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "cash1", props);
        }

        /// <summary>
        /// Same shape and before_num arithmetic as LogDiamond, for gold, under the event name
        /// cash2.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogGold(Player player, long current, long delta, string logFrom, bool isGot = true)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("change_type", isGot ? 0 : 1);
            props.Set("change_num", delta);
            props.Set("before_num", isGot ? current - delta : current + delta);
            props.Set("left_num", current);
            props.Set("reason", logFrom);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "cash2", props);
        }

        /// <summary>
        /// Same shape and before_num arithmetic as LogDiamond, for vouchers, under the event name
        /// cash3.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogVoucher(Player player, long current, long delta, string logFrom, bool isGot = true)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("change_type", isGot ? 0 : 1);
            props.Set("change_num", delta);
            props.Set("before_num", isGot ? current - delta : current + delta);
            props.Set("left_num", current);
            props.Set("reason", logFrom);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "cash3", props);
        }

        /// <summary>
        /// Records a gift pack being offered. pk_id joins the pack index with the first part parsed
        /// from its GiftId, and the end time comes from GiftPackContainerExtension rather than from
        /// the pack itself.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogGiftPack(Player player, GiftPack gift)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            int group = GiftPackGroup.Parse(gift.GiftId).Item1;
            props.Set("pk_id", $"{gift.Index}_{group}");
            props.Set("pk_type", gift.Type);
            props.Set("gift_type", GiftPacksConfigCategory.Instance.GetGiftType(gift.Type));
            props.Set("start_time", GetTimeDesc(gift.StartTime));
            props.Set("end_time", GetTimeDesc(GiftPackContainerExtension.GetEndTime(gift)));
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "pkPush", props);
        }

        /// <summary>
        /// Records a main-chapter battle. startTime and costTime come from args with 0 as default,
        /// and the body is wrapped so that any exception is only logged.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogBattleChapter(Player player, int chapter, int level, bool isWin, DData args)
        {
            if (!Enable())
            {
                return;
            }
            try
            {
                SerProfileInfo serProfile = player.Role.SerProfile;
                DData props = new();
                props.Set("map_id", chapter);
                // checkpoint uses the same chapter * 1000 + level fold as main_checkpoint
                // elsewhere, so chapter 5, level 12 gives 5012.
                props.Set("checkpoint", GetBattleLevel(chapter, level));
                // A missing startTime (0) is not negative, so GetTimeDesc formats time 0 instead
                // of substituting now.
                props.Set("start_time", GetTimeDesc(args.QueryLong("startTime", 0)));
                props.Set("time_used", args.QueryInt("costTime", 0));
                props.Set("is_win", isWin);
                // is_first and attend_times both come from ChapterFailTimes; with two failures
                // recorded, is_first is false and attend_times is 3.
                props.Set("is_first", serProfile.ChapterFailTimes == 0);
                props.Set("attend_times", serProfile.ChapterFailTimes + 1);
                // GetTimeDesc2 turns a zero LastChapterPassTime into the current time instead of
                // formatting time 0.
                props.Set("unlock_time", GetTimeDesc2(serProfile.LastChapterPassTime));
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "mainCheckpoint", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Tower battle counterpart of LogBattleChapter: attend_times is TowerFailTimes + 1, and a
        /// zero LastTowerPassTime is reported as now.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogBattleTower(Player player, int level, bool isWin, DData args)
        {
            if (!Enable())
            {
                return;
            }
            try
            {
                DData props = new();
                props.Set("checkpoint", level);
                props.Set("time_used", args.QueryInt("costTime", 0));
                props.Set("is_win", isWin);
                props.Set("attend_times", player.Role.SerProfile.TowerFailTimes + 1);
                props.Set("unlock_time", GetTimeDesc2(player.Role.SerProfile.LastTowerPassTime));
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "dungeon", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Records a race tower battle. VER.Disable also suppresses it. floor_bf is always level -
        /// 1, and floor_now is level on a win; for example, level 8 gives 7 to 8 on a win and 7 to
        /// 7 on a loss.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogBattleRaceTower(Role role, int race, int level, bool isWin, DData args)
        {
            if (!Enable() || VER.Disable)
            {
                return;
            }
            try
            {
                DData props = new();
                props.Set("instance_id", race);
                props.Set("floor_bf", level - 1);
                props.Set("floor_now", isWin ? level : level - 1);
                props.Set("time_used", args.QueryInt("costTime", 0));
                props.Set("opponent_power", args.QueryLong("enemyPower", 0));
                props.Set("is_win", isWin);
                props.Set("left_times", RoleExtension.GetRaceTowerLeftTimes(role, race));
                props.Set("attend_times", role.SerProfile.GetRaceTowerTimes(race));
                props.Set("unclock_time", GetTimeDesc2(role.SerProfile.GetLastRaceTowerTime(race)));
                // instance_list maps each race in CommonConfig.RaceTowerOpenRaces, keyed by its
                // string form, to the role's record 1516 for that race.
                DData records = new();
                foreach (int openRace in CommonConfig.RaceTowerOpenRaces)
                {
                    records.Set(openRace.ToString(), RoleExtension.GetRecord(role, 1516, openRace));
                }
                props.Set("instance_list", records);
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "instance", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Records a ladder battle from the side of role. isActive picks which BattleResult entry
        /// is self: the attacker when true, the defender when false.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogBattleLadder(Role role, bool isActive, string battleID, bool isWin, int costItem, BattleResult result)
        {
            if (!Enable())
            {
                return;
            }
            try
            {
                // Remaining free battles are clamped at 0, so a BattleCount above the maximum
                // never yields a negative left_times.
                int leftTimes = Math.Max(0, RoleObjectExtension.GetMaxFreeBattleTimes(role.LadderInfo) - role.LadderInfo.BattleCount);
                BattleRoleInfo self = isActive ? result.Atker : result.Defer;
                BattleRoleInfo enemy = isActive ? result.Defer : result.Atker;
                DData props = new();
                props.Set("action_type", isActive ? 1 : 2);
                props.Set("battle_uid", battleID);
                props.Set("lineup_power", self.Power);
                props.Set("opponent_id", RadixHelper.UID(enemy.ActorId));
                props.Set("opponent_power", enemy.Power);
                props.Set("item_id", 1217);
                props.Set("item_num", costItem);
                props.Set("is_win", isWin);
                props.Set("rank_bf", self.BeforeRank);
                props.Set("rank_now", self.Rank);
                // The before-score subtracts the result's WinScore from the current score; for
                // example, 1020 with WinScore 20 gives 1000.
                props.Set("score_bf", self.Score - result.WinScore);
                props.Set("score_now", self.Score);
                props.Set("left_times", leftTimes);
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "areana", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Unlock is action_type 1, with no result string and levels 0 to 1.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogMineUnlock(Role role, int lodeID)
        {
            LogMineOper(role, 1, lodeID, null, 0, 1);
        }

        /// <summary>
        /// Challenge is action_type 2, with result "1" on a win and "0" on a loss. The level
        /// argument is the before level, and lode.Level is the level now.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogMineChallenge(Role role, LodeEns lode, bool isWin, int level)
        {
            LogMineOper(role, 2, lode.ID, isWin ? "1" : "0", level, lode.Level);
        }

        /// <summary>
        /// Collect is action_type 3, and before and now are both the current lode level.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogMineCollect(Role role, LodeEns lode)
        {
            LogMineOper(role, 3, lode.ID, null, lode.Level, lode.Level);
        }

        /// <summary>
        /// Converts the lode id to text and a null result to the empty string, then calls the
        /// private string overload, which does the Enable check and sending.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogMineOper(Role role, int type, int lodeId, string result, int bLv, int nLv)
        {
            LogMineOper(role, type, lodeId.ToString(), result ?? string.Empty, bLv, nLv);
        }

        /// <summary>
        /// Builds the mine event. Any exception during building or queueing is caught and logged.
        /// </summary>
        private static void LogMineOper(Role role, int type, string lodes, string result, int bLv, int nLv)
        {
            if (!Enable())
            {
                return;
            }
            try
            {
                _ = role.Lodes;
                DData props = new();
                props.Set("action_type", type);
                props.Set("mine_id", lodes);
                props.Set("result_str", result);
                props.Set("lv_bf", bLv);
                props.Set("lv_now", nLv);
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "mine", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Records a mine boss action with the caller's action type, boss id, level and outcome;
        /// exceptions are caught and logged.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogMineBoss(Role role, int actionType, int bossId, int level, bool isWin)
        {
            if (!Enable())
            {
                return;
            }
            try
            {
                _ = role.Lodes;
                DData props = new();
                props.Set("action_type", actionType);
                props.Set("boss_id", bossId);
                props.Set("boss_lv", level);
                props.Set("is_win", isWin);
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "mineboss", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Records opening a treasure box with its id and count.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogTreasureOpen(Player player, int id, int amount)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("box_id", id);
            props.Set("box_num", amount);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "treasureBox", props);
        }

        /// <summary>
        /// Records progress in a secret map instance, using the caller's before and after values
        /// and the battle, event and box counts.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogSecretMapValue(Player player, int id, int before, int after, int battle, int eventNum, int boxNum)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("instance_id", id);
            props.Set("progress_bf", before);
            props.Set("progress_now", after);
            props.Set("battle_num", battle);
            props.Set("event_num", eventNum);
            props.Set("box_num", boxNum);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "mystery", props);
        }

        /// <summary>
        /// Records a shop purchase. The currency id, cost and remaining balance are added only when
        /// price is positive, so free purchases carry only the shop, item and count fields.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogShop(Role role, PlayShopConfig config, int num, int price, string logFrom)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("shop_type", logFrom);
            props.Set("set_id", config.Id);
            props.Set("set_num", num);
            if (price > 0)
            {
                props.Set("currency_id", config.CostItem);
                props.Set("cash_num", price);
                long left;
                // Cost item 1001 reads Profile.Gold, 1002 reads Profile.Diamond, and any other id
                // reads the role's item count, so the balance is whatever remains when this runs.
                switch (config.CostItem)
                {
                    case 1001:
                        left = role.Profile.Gold;
                        break;
                    case 1002:
                        left = role.Profile.Diamond;
                        break;
                    default:
                        left = RoleExtension.GetItemNum(role, config.CostItem);
                        break;
                }
                props.Set("left_num", left);
            }
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "shop", props);
        }

        /// <summary>
        /// Records a main task completion. The progress value comes from player record 1042, and
        /// main type 11 selects a different action type and before value.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogTaskMain(Player player, TaskMainConfig config)
        {
            if (!Enable())
            {
                return;
            }

            int record = PlayerExtension.GetRecord(player, 1042);
            int mainType = config.MainType;
            DData props = new();
            // For main type 11, action_type is 2 and value_bf equals value_now. Otherwise
            // action_type is 1 and value_bf is one less; for example, record 15 gives 14 to 15.
            props.Set("action_type", mainType == 11 ? 2 : 1);
            props.Set("task_type", config.Type.ToString());
            props.Set("task_id", config.Level);
            props.Set("value_bf", mainType == 11 ? record : record - 1);
            props.Set("value_now", record);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "complishTask", props);
        }

        /// <summary>
        /// Records daily activity gained from a task. value_bf is the current Active minus the
        /// gain, so Active 60 after a gain of 20 gives 40 to 60. It must run after Active is
        /// updated.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogTaskDaily(Player player, int taskId, int active)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 1);
            props.Set("task_type", "日常");
            props.Set("task_id", taskId);
            props.Set("change_value", active);
            props.Set("value_now", player.Daily.Active);
            props.Set("value_bf", player.Daily.Active - active);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "generalTask", props);
        }

        /// <summary>
        /// Action type 2 variant of the daily task event. The amount goes under active_value, and
        /// before and now are both the current Active.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogTaskDaily2(Player player, int taskId, int active)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 2);
            props.Set("task_type", "日常");
            props.Set("task_id", taskId);
            props.Set("active_value", active);
            props.Set("value_now", player.Daily.Active);
            props.Set("value_bf", player.Daily.Active);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "generalTask", props);
        }

        /// <summary>
        /// Weekly counterpart of LogTaskDaily, reading player.Weekly.Active; for example, 35 after
        /// gaining 10 gives 25 to 35.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogTaskWeekly(Player player, int taskId, int active)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 1);
            props.Set("task_type", "周常");
            props.Set("task_id", taskId);
            props.Set("change_value", active);
            props.Set("value_now", player.Weekly.Active);
            props.Set("value_bf", player.Weekly.Active - active);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "generalTask", props);
        }

        /// <summary>
        /// Weekly counterpart of LogTaskDaily2: the amount goes under active_value, and before and
        /// now are equal.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogTaskWeekly2(Player player, int taskId, int active)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 2);
            props.Set("task_type", "周常");
            props.Set("task_id", taskId);
            props.Set("active_value", active);
            props.Set("value_now", player.Weekly.Active);
            props.Set("value_bf", player.Weekly.Active);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "generalTask", props);
        }

        /// <summary>
        /// Records a handbook task completion. The completed count for type comes from
        /// HandBookTaskConfigCategory, and value_bf is taken as one less.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogHandBook(Player player, int type, int taskId)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 1);
            props.Set("task_type", "手册");
            props.Set("task_id", taskId);
            int completed = HandBookTaskConfigCategory.Instance.GetCompleteNum(type, player.Role);
            props.Set("value_now", completed);
            props.Set("value_bf", completed - 1);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "generalTask", props);
        }

        /// <summary>
        /// Action type 2 handbook event: before and now are both the count returned by
        /// GetCompleteNum for the value passed.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogHandBook2(Player player, int taskId)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 2);
            props.Set("task_type", "手册");
            props.Set("task_id", taskId);
            int completed = HandBookTaskConfigCategory.Instance.GetCompleteNum(taskId, player.Role);
            props.Set("value_now", completed);
            props.Set("value_bf", completed);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "generalTask", props);
        }

        /// <summary>
        /// Records a hero gain or loss. get_times reads player record 1509 for this classId, and
        /// delta is accepted but not sent.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogUnit(Player player, int classId, string iid, int unitLevel, int unitQuality, int current, int delta, string logFrom, bool isGot = true)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("hero_id", classId);
            props.Set("hero_uid", iid);
            props.Set("get_times", PlayerExtension.GetRecord(player, 1509, classId));
            props.Set("hero_level", unitLevel);
            props.Set("hero_quality", unitQuality);
            props.Set("change_type", isGot ? 0 : 1);
            props.Set("left_num", current);
            props.Set("reason", logFrom);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "heroGain", props);
        }

        /// <summary>
        /// Same fields as LogUnit, sent under the specialHeroGain event.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogSpecialUnit(Player player, int classId, string iid, int unitLevel, int unitQuality, int current, int delta, string logFrom, bool isGot = true)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("hero_id", classId);
            props.Set("hero_uid", iid);
            props.Set("get_times", PlayerExtension.GetRecord(player, 1509, classId));
            props.Set("hero_level", unitLevel);
            props.Set("hero_quality", unitQuality);
            props.Set("change_type", isGot ? 0 : 1);
            props.Set("left_num", current);
            props.Set("reason", logFrom);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "specialHeroGain", props);
        }

        /// <summary>
        /// Level changes use action_type 1, or 2 when isBreak is set. Only the level argument is
        /// the before value, and quality and awakening pass the current values, so only the level
        /// differs between _bf and _now.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogUnitLevel(Player player, UnitEns unit, int level, bool isBreak)
        {
            LogUnitOper(player, unit, isBreak ? 2 : 1, level, unit.Quality, unit.Awaken);
        }

        /// <summary>
        /// Quality change (action_type 3): the caller passes the previous quality, and level and
        /// awakening use current values.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogUnitQuality(Player player, UnitEns unit, int quality)
        {
            LogUnitOper(player, unit, 3, unit.Level, quality, unit.Awaken);
        }

        /// <summary>
        /// Rebirth (action_type 5): the caller passes the level before rebirth.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogUnitRebirth(Player player, UnitEns unit, int level)
        {
            LogUnitOper(player, unit, 5, level, unit.Quality, unit.Awaken);
        }

        /// <summary>
        /// Awakening increase (action_type 8): the caller passes the previous awakening value.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogUnitAwakenUp(Player player, UnitEns unit, int awaken)
        {
            LogUnitOper(player, unit, 8, unit.Level, unit.Quality, awaken);
        }

        /// <summary>
        /// Awakening reset (action_type 9): the caller passes the awakening value before the reset.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogUnitAwakenReset(Player player, UnitEns unit, int awaken)
        {
            LogUnitOper(player, unit, 9, unit.Level, unit.Quality, awaken);
        }

        /// <summary>
        /// Dismissal (action_type 4) records only the _bf fields, taken from the unit as it stands,
        /// so it must be called before the unit's values are cleared.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogUnitDismiss(Player player, UnitEns unit)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 4);
            props.Set("hero_id", unit.UnitId);
            props.Set("hero_uid", unit.Index);
            props.Set("lv_bf", unit.Level);
            props.Set("quality_bf", unit.Quality);
            props.Set("wakeup_bf", unit.Awaken);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "heroOperate", props);
        }

        /// <summary>
        /// Overload for a dismissal where only the unit id is known: hero_uid is sent as an empty
        /// string and no level fields are set.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogUnitDismiss(Player player, int unitId)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 4);
            props.Set("hero_id", unitId);
            props.Set("hero_uid", string.Empty);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "heroOperate", props);
        }

        /// <summary>
        /// Shared hero operation builder. The _bf values come from the arguments and the _now
        /// values are read from unit, so callers must invoke it after the change has been applied.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogUnitOper(Player player, UnitEns unit, int type, int level, int quality, int awaken)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", type);
            props.Set("hero_id", unit.UnitId);
            props.Set("hero_uid", unit.Index);
            props.Set("lv_bf", level);
            props.Set("lv_now", unit.Level);
            props.Set("quality_bf", quality);
            props.Set("quality_now", unit.Quality);
            props.Set("wakeup_bf", awaken);
            props.Set("wakeup_now", unit.Awaken);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "heroOperate", props);
        }

        /// <summary>
        /// Records gaining an artifact, with its quality taken from CollectionContainerExtension.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogArtifactActive(Player player, CollectionEns artifact)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("col_id", artifact.ID);
            props.Set("col_quality", CollectionContainerExtension.GetQuality(artifact));
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "colGain", props);
        }

        /// <summary>
        /// Records an artifact star increase. star_bf is Star - 1, so this must run after the star
        /// has risen; for example, star 4 reports 3 to 4.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogArtifactStarUp(Player player, CollectionEns artifact)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("col_id", artifact.ID);
            props.Set("col_quality", CollectionContainerExtension.GetQuality(artifact));
            int star = artifact.Star;
            props.Set("star_bf", star - 1);
            props.Set("star_now", star);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "colStarup", props);
        }

        /// <summary>
        /// Records gaining equipment with the caller's action type, ids, amount and reason; classId
        /// is sent as text.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogEquip(Player player, int actionType, string classId, string iid, int amount, string logFrom)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", actionType);
            props.Set("eq_id", classId);
            props.Set("eq_uid", iid);
            props.Set("eq_num", amount);
            props.Set("reason", logFrom);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "eqGain", props);
        }

        /// <summary>
        /// Decomposition is equipment operation type 2, with lv_bf 0 and lv_now set to the
        /// equipment's current level.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogEquipDecompose(Player player, EquipEns equip)
        {
            LogEquipOper(player, equip, 2, 0, equip.Level);
        }

        /// <summary>
        /// Shared equipment operation builder. The levels come from the caller and the quality from
        /// EquipEnsExtension.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogEquipOper(Player player, EquipEns equip, int type, int bLevel, int cLevel)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", type);
            props.Set("eq_id", equip.ClassId);
            props.Set("eq_uid", equip.Index);
            props.Set("lv_bf", bLevel);
            props.Set("lv_now", cLevel);
            props.Set("eq_quality", EquipEnsExtension.GetQuality(equip));
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "eqOperate", props);
        }

        /// <summary>
        /// Records equipping an item onto a hero (action_type 1), with the slot name taken from the
        /// EquipType enum's text.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogEquipUp(Player player, UnitEns unit, EquipEns equip, EquipType type)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 1);
            props.Set("hero_id", unit.UnitId);
            props.Set("hero_uid", unit.Index);
            props.Set("eq_position", type.ToString());
            props.Set("eq_id", equip.ClassId);
            props.Set("eq_uid", equip.Index);
            props.Set("eq_level", equip.Level);
            props.Set("eq_quality", EquipEnsExtension.GetQuality(equip));
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "eqAttach", props);
        }

        /// <summary>
        /// Records removing equipment (action_type 3). The hero fields are added only when unit is
        /// non-null, so items not worn by a hero can still be logged.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogEquipOff(Player player, UnitEns unit, EquipEns equip, EquipType type)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            if (unit != null)
            {
                props.Set("hero_id", unit.UnitId);
                props.Set("hero_uid", unit.Index);
            }
            props.Set("action_type", 3);
            props.Set("eq_position", type.ToString());
            props.Set("eq_id", equip.ClassId);
            props.Set("eq_uid", equip.Index);
            props.Set("eq_level", equip.Level);
            props.Set("eq_quality", EquipEnsExtension.GetQuality(equip));
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "eqAttach", props);
        }

        /// <summary>
        /// Records a ruins draw. The draw count goes into action_type, the caller passes the
        /// previous luck value, and the current value comes from player record 1029.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogDrawRuins(Player player, int count, int value, bool garantee)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", count);
            props.Set("lucky_bf", value);
            props.Set("lucky_now", PlayerExtension.GetRecord(player, 1029));
            props.Set("if_garantee", garantee);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "colSearch", props);
        }

        /// <summary>
        /// Shape gain is action type 1, with before level and before star both 0.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogShapeGain(ShapeEns shape)
        {
            if (!Enable())
            {
                return;
            }

            // DoLogShape does no Enable check of its own, so each shape entry point checks before
            // calling it.
            DoLogShape(shape, 1, 0, 0);
        }

        /// <summary>
        /// Records an artisan level increase, with lv_bf taken as ArtisanLevel - 1, so it runs
        /// after the level rises.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogArtisanUpgrade(Player player)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 2);
            props.Set("lv_bf", player.Profile.ArtisanLevel - 1);
            props.Set("lv_now", player.Profile.ArtisanLevel);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "artisan", props);
        }

        /// <summary>
        /// Records a shape draw. cuppon_type is 1 for a diamond draw and 2 otherwise. lucky_bf
        /// subtracts times from the current ShapeScore; for example, 40 after 10 draws gives 30.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogShapeDraw(Role role, int times, bool diamond, bool garantee)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", times);
            props.Set("cuppon_type", diamond ? 1 : 2);
            props.Set("lucky_bf", role.DrawInfo.ShapeScore - times);
            props.Set("lucky_now", role.DrawInfo.ShapeScore);
            props.Set("if_garantee", garantee);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "forge", props);
        }

        /// <summary>
        /// Extension on ShapeEns for action type 2, with star before equal to the current star.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogShapeSet(this ShapeEns shape)
        {
            if (!Enable())
            {
                return;
            }

            DoLogShape(shape, 2, 0, shape.Star);
        }

        /// <summary>
        /// Reinforce is action type 3, with the star unchanged.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogShapeReinforce(ShapeEns shape)
        {
            if (!Enable())
            {
                return;
            }

            DoLogShape(shape, 3, 0, shape.Star);
        }

        /// <summary>
        /// Star increase is action type 4, with star before equal to Star - 1, so it runs after the
        /// star rises.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogShapeStar(ShapeEns shape)
        {
            if (!Enable())
            {
                return;
            }

            DoLogShape(shape, 4, 0, shape.Star - 1);
        }

        /// <summary>
        /// Builds the castleGain event. def_lv_now is always 0. The player is reached by casting
        /// the shape to IRoleEntity, so a ShapeEns that is not an IRoleEntity would throw
        /// InvalidCastException here.
        /// </summary>
        private static void DoLogShape(ShapeEns shape, int type, int beforeLevel, int beforeStar)
        {
            DData props = new();
            props.Set("action_type", type);
            props.Set("castle_id", shape.ClassId);
            props.Set("def_lv_bf", beforeLevel);
            props.Set("def_lv_now", 0);
            props.Set("star_lv_bf", beforeStar);
            props.Set("star_lv_now", shape.Star);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, ((IRoleEntity)shape).Domain.Player, "castleGain", props);
        }

        /// <summary>
        /// Records a relic recruitment. prog is the progress before the draw and lucky_now the
        /// profile value after it; attend_times comes from task progress 1072.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogRelicDraw(Role role, int card, int times, int prog)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("recruit_num", times);
            props.Set("pool", card);
            props.Set("lucky_bf", prog);
            props.Set("lucky_now", role.Profile.RelicDrawProg);
            props.Set("attend_times", RoleExtension.GetTaskProg(role, 1072, 0));
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "rtRecruit", props);
        }

        /// <summary>
        /// Gain uses star_bf 0, and the fixed Chinese label in action_cn distinguishes it from
        /// upgrade and use.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogRelicGain(RelicEns relic)
        {
            DoLogRelic(relic, "至宝获取", 0);
        }

        /// <summary>
        /// Upgrade reports relic.Level - 1 as the before star, so it runs after the level rises.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogRelicUpgrade(RelicEns relic)
        {
            DoLogRelic(relic, "至宝升星", relic.Level - 1);
        }

        /// <summary>
        /// Use reports the same value for before and now.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogRelicUse(RelicEns relic)
        {
            DoLogRelic(relic, "至宝使用", relic.Level);
        }

        /// <summary>
        /// Unlike DoLogShape, this shared builder performs the Enable check itself, so its three
        /// wrappers skip it. The player is reached through the IRoleEntity cast.
        /// </summary>
        private static void DoLogRelic(RelicEns relic, string type, int beforeLevel)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_cn", type);
            props.Set("rtreasure_id", relic.ClassId);
            props.Set("star_bf", beforeLevel);
            props.Set("star_now", relic.Level);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, ((IRoleEntity)relic).Domain.Player, "rtreasure", props);
        }

        /// <summary>
        /// Records an assembly recruitment with the pool and the number of draws.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogDrawPart(Role role, int pool, int times)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("pool", pool);
            props.Set("recruit_num", times);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "assemblyRecruit", props);
        }

        /// <summary>
        /// Records an engine level increase; the caller passes the old level, and the new level is
        /// read from EngineTalentInfo.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogCastleEngine(Role role, int beforeLevel)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("lv_bf", beforeLevel);
            props.Set("lv_now", role.Player.EngineTalentInfo.Level);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "engineLvup", props);
        }

        /// <summary>
        /// Upgrade is action type 1; level is the job level before the change.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogZodiacUpgrade(Role role, UnitJob job, int level)
        {
            LogZodiac(role, 1, job, level);
        }

        /// <summary>
        /// Reset is action type 2; level is the job level before the reset.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogZodiacReset(Role role, UnitJob job, int level)
        {
            LogZodiac(role, 2, job, level);
        }

        /// <summary>
        /// career is the numeric value of the UnitJob enum, and lv_now is the level
        /// ZodiacConfigCategory reports for that job afterwards.
        /// </summary>
        private static void LogZodiac(Role role, int type, UnitJob job, int level)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", type);
            props.Set("career", (int)job);
            props.Set("lv_bf", level);
            props.Set("lv_now", ZodiacConfigCategory.Instance.GetJobLevel(role.Player, job));
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "constellation", props);
        }

        /// <summary>
        /// Gain is type 0 when composed and 1 otherwise, with before level 0. The before star
        /// equals the current star.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogThroneGain(ThroneEns throne, bool composed)
        {
            LogThrone(throne, composed ? 0 : 1, 0, throne.Star, throne.Inject);
        }

        /// <summary>
        /// Upgrade is type 2 with before level Level - 1; for example, level 6 reports 5 to 6.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogThroneUpgrade(ThroneEns throne)
        {
            LogThrone(throne, 2, throne.Level - 1, throne.Star, throne.Inject);
        }

        /// <summary>
        /// Star increase is type 3 with before star Star - 1.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogThroneStarUp(ThroneEns throne)
        {
            LogThrone(throne, 3, throne.Level, throne.Star - 1, throne.Inject);
        }

        /// <summary>
        /// Rebirth is type 4; the caller supplies the level and star before the rebirth.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogThroneRebirth(ThroneEns throne, int level, int star)
        {
            LogThrone(throne, 4, level, star, throne.Inject);
        }

        /// <summary>
        /// Energy injection is type 5, with level and star unchanged.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogThroneEnergy(ThroneEns throne)
        {
            LogThrone(throne, 5, throne.Level, throne.Star, throne.Inject);
        }

        /// <summary>
        /// Energy removal is type 6. The caller's value replaces throne.Inject in attach_id, since
        /// the throne's current value has already changed.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogThroneEnergyOff(ThroneEns throne, int injiect)
        {
            LogThrone(throne, 6, throne.Level, throne.Star, injiect);
        }

        /// <summary>
        /// Shared throne builder: _bf values come from the arguments and _now values are read from
        /// the throne. attach_id carries the inject argument.
        /// </summary>
        private static void LogThrone(ThroneEns throne, int type, int level, int star, int inject)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", type);
            props.Set("deed_id", throne.ClassId);
            props.Set("lv_bf", level);
            props.Set("lv_now", throne.Level);
            props.Set("star_bf", star);
            props.Set("star_now", throne.Star);
            props.Set("attach_id", inject);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, ((IRoleEntity)throne).Domain.Player, "deed", props);
        }

        /// <summary>
        /// Records placing a throne on a unit (action_type 1). The unit uid is converted with
        /// RadixHelper.UID, and the unit class id is added only when the unit is found in the
        /// throne's domain.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogThroneOn(ThroneEns throne, long unit, int slot)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 1);
            props.Set("attach_id", throne.ClassId);
            props.Set("position", slot);
            props.Set("eq_uid_now", RadixHelper.UID(unit));
            UnitEns unitEns = RoleExtension.GetUnit(((IRoleEntity)throne).Domain, unit);
            if (unitEns != null)
            {
                props.Set("eq_id_now", unitEns.UnitId);
            }
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, ((IRoleEntity)throne).Domain.Player, "deedattach", props);
        }

        /// <summary>
        /// Removal counterpart (action_type 2), filling the _bf keys instead of the _now keys.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogThroneOff(ThroneEns throne, long unit, int slot)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 2);
            props.Set("attach_id", throne.ClassId);
            props.Set("position", slot);
            props.Set("eq_uid_bf", RadixHelper.UID(unit));
            UnitEns unitEns = RoleExtension.GetUnit(((IRoleEntity)throne).Domain, unit);
            if (unitEns != null)
            {
                props.Set("eq_id_bf", unitEns.UnitId);
            }
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, ((IRoleEntity)throne).Domain.Player, "deedattach", props);
        }

        /// <summary>
        /// Replacement (action_type 3) reports both units. Each class id is added only if that unit
        /// can still be found in the domain.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogThroneReplace(ThroneEns throne, long before, long unit, int slot)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 3);
            props.Set("attach_id", throne.ClassId);
            props.Set("position", slot);
            props.Set("eq_uid_bf", RadixHelper.UID(before));
            props.Set("eq_uid_now", RadixHelper.UID(unit));
            UnitEns unitEns = RoleExtension.GetUnit(((IRoleEntity)throne).Domain, before);
            if (unitEns != null)
            {
                props.Set("eq_id_bf", unitEns.UnitId);
            }
            unitEns = RoleExtension.GetUnit(((IRoleEntity)throne).Domain, unit);
            if (unitEns != null)
            {
                props.Set("eq_id_now", unitEns.UnitId);
            }
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, ((IRoleEntity)throne).Domain.Player, "deedattach", props);
        }

        /// <summary>
        /// Records one recruitment result. pool is always 1, action_type becomes 0 for a free draw,
        /// and the wish list is sent as strings.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogDraw(Player player, string order, int camp, int type, IList<int> wish, int index, int drawId, bool guarrantee, int before, int now, bool free = false)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("pool", 1);
            props.Set("camp", camp);
            props.Set("order_id", order);
            props.Set("action_type", free ? 0 : type);
            props.Set("hero_id", drawId);
            props.Set("if_garantee", guarrantee);
            props.Set("wish_list", FormatList(wish));
            // attend_times adds the draw's index to player record 1501 for key 44; for example,
            // record 100 and index 3 give 103.
            props.Set("attend_times", PlayerExtension.GetRecord(player, 1501, 44) + index);
            props.Set("lucky_bf", before);
            props.Set("lucky_now", now);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "recruit", props);
        }

        /// <summary>
        /// Records an activity click. LogTheme sends the same fields under activityClick2.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogActivity(Player player, int id, int no)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("activity_id", id);
            props.Set("task_no", no);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "activityClick", props);
        }

        /// <summary>
        /// Same fields as LogActivity, sent under a separate event name.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogTheme(Player player, int id, int no)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("activity_id", id);
            props.Set("task_no", no);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "activityClick2", props);
        }

        /// <summary>
        /// Records a feature unlock with its config id and name.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogUnlock(Player player, int id, string name)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("config_id", id);
            props.Set("name", name);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "unlock", props);
        }

        /// <summary>
        /// Records a gift code redemption, with get_times read from SerProfile.GiftCodeTimes.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogGiftCode(Role role, string code, int id)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("code_id", code);
            props.Set("config_id", id);
            props.Set("get_times", role.SerProfile.GiftCodeTimes);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "giftCode", props);
        }

        /// <summary>
        /// Shared idle-reward builder. last_gettime is added only when lastTime is positive. The
        /// checkpoint uses the chapter * 1000 + level fold, and exceptions are caught and logged.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogExploreOper(Player player, int type, int chapter, int level, long time, long lastTime, bool isFull)
        {
            if (!Enable())
            {
                return;
            }
            try
            {
                DData props = new();
                props.Set("action_type", type);
                props.Set("time_used", time);
                props.Set("if_max", isFull);
                props.Set("map_id", chapter);
                props.Set("checkpoint", GetBattleLevel(chapter, level));
                if (lastTime > 0)
                {
                    props.Set("last_gettime", GetTimeDesc(lastTime));
                }
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "idleBonus", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Normal collection is action type 1, with the caller's last collection time and full
        /// flag.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogExplore(Player player, int chapter, int level, long time, long lastTime, bool isFull)
        {
            LogExploreOper(player, 1, chapter, level, time, lastTime, isFull);
        }

        /// <summary>
        /// Type 2, using ExploreInfo.ReceiveTime as the last collection time, with if_max false.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogQuickExplore(Player player, int chapter, int level, long time)
        {
            LogExploreOper(player, 2, chapter, level, time, player.ExploreInfo.ReceiveTime, false);
        }

        /// <summary>
        /// Type 4, otherwise identical to LogQuickExplore.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogQuickExplore2(Player player, int chapter, int level, long time)
        {
            LogExploreOper(player, 4, chapter, level, time, player.ExploreInfo.ReceiveTime, false);
        }

        /// <summary>
        /// Type 3, otherwise identical to LogQuickExplore.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogAheadExplore(Player player, int chapter, int level, long time)
        {
            LogExploreOper(player, 3, chapter, level, time, player.ExploreInfo.ReceiveTime, false);
        }

        /// <summary>
        /// Records a reward board assignment, with the Quality enum sent as its integer value.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogRewardBoard(Player player, RewardBoardEns assign, Quality quality)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("task_id", assign.DescID);
            props.Set("config_id", assign.ConfigID);
            props.Set("quality", (int)quality);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "rewardboard", props);
        }

        /// <summary>
        /// Records a rename; a null old name is sent as the empty string.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogRename(Player player, string old_name = null)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("name_bf", old_name ?? string.Empty);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "rename", props);
        }

        /// <summary>
        /// outlook_type 1 with action 1. The Got variants take a Role and reach the player through
        /// role.Player.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogFigureHeadGot(Role role, int classId)
        {
            LogFigure(role.Player, 1, classId, 1);
        }

        /// <summary>
        /// outlook_type 1 with action 2.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogFigureHeadEquip(Player player, int classId)
        {
            LogFigure(player, 1, classId, 2);
        }

        /// <summary>
        /// outlook_type 2 with action 1.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogFigureChatGot(Role role, int classId)
        {
            LogFigure(role.Player, 2, classId, 1);
        }

        /// <summary>
        /// outlook_type 2 with action 2.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogFigureChatEquip(Player player, int classId)
        {
            LogFigure(player, 2, classId, 2);
        }

        /// <summary>
        /// outlook_type 3 with action 1.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogFigureIconGot(Role role, int classId)
        {
            LogFigure(role.Player, 3, classId, 1);
        }

        /// <summary>
        /// outlook_type 3 with action 2.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogFigureIconEquip(Player player, int classId)
        {
            LogFigure(player, 3, classId, 2);
        }

        /// <summary>
        /// Shared appearance builder: action is 1 for the Got wrappers and 2 for the Equip
        /// wrappers.
        /// </summary>
        private static void LogFigure(Player player, int type, int classId, int action)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", action);
            props.Set("outlook_type", type);
            props.Set("outlook_id", classId);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "appearance", props);
        }

        /// <summary>
        /// Activation is action type 1, with both levels 0, and the id goes under hero_id.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogHolyItemActive(Player player, int classId)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 1);
            props.Set("hero_id", classId);
            props.Set("lv_bf", 0);
            props.Set("lv_now", 0);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "exclusiveEq", props);
        }

        /// <summary>
        /// Upgrade is action type 2, with lv_bf = level - 1; for example, level 4 reports 3 to 4.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogHolyItemUpgrade(Player player, int classId, int level)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 2);
            props.Set("card_id", classId);
            props.Set("lv_bf", level - 1);
            props.Set("lv_now", level);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "exclusiveEq", props);
        }

        /// <summary>
        /// Rollback is action type 3, reporting the level before the rollback and 0 after.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogHolyItemRollback(Player player, int classId, int level)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 3);
            props.Set("card_id", classId);
            props.Set("lv_bf", level);
            props.Set("lv_now", 0);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "exclusiveEq", props);
        }

        /// <summary>
        /// Guild creation (action 1). Every guild event shares the coc_ fields and a coc_info_now
        /// snapshot from GetLegionInfo. target_type is 1 when the target is the guild, 2 when it is
        /// the acting role, and 3 when it is another member.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogLegionCreate(Role role, Legion legion)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 1);
            props.Set("action_cn", "创建公会");
            props.Set("coc_id", legion.Guid);
            props.Set("coc_cn", legion.Name);
            props.Set("coc_info_now", GetLegionInfo(legion));
            // er_position is the acting role's post as the guild reports it after the action.
            props.Set("er_position", LegionExtension.GetPost(legion, role.Guid));
            props.Set("target_type", 1);
            props.Set("target_id", legion.Guid);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "coc", props);
        }

        /// <summary>
        /// Membership application (action 3), targeting the applicant.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogLegionApply(Role role, Legion legion)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 3);
            props.Set("action_cn", "申请入会");
            props.Set("coc_id", legion.Guid);
            props.Set("coc_cn", legion.Name);
            props.Set("coc_info_now", GetLegionInfo(legion));
            props.Set("er_position", LegionExtension.GetPost(legion, role.Guid));
            props.Set("target_type", 2);
            props.Set("target_id", role.Guid);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "coc", props);
        }

        /// <summary>
        /// Approval (action 5). The actor is role, and the target is the approved member's guid.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogLegionAgree(Role role, Legion legion, string target)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 5);
            props.Set("action_cn", "批准入会");
            props.Set("coc_id", legion.Guid);
            props.Set("coc_cn", legion.Name);
            props.Set("coc_info_now", GetLegionInfo(legion));
            props.Set("er_position", LegionExtension.GetPost(legion, role.Guid));
            props.Set("target_type", 3);
            props.Set("target_id", target);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "coc", props);
        }

        /// <summary>
        /// Rejection (action 62), with the same target fields as the approval.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogLegionReject(Role role, Legion legion, string target)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 62);
            props.Set("action_cn", "拒绝入会");
            props.Set("coc_id", legion.Guid);
            props.Set("coc_cn", legion.Name);
            props.Set("coc_info_now", GetLegionInfo(legion));
            props.Set("er_position", LegionExtension.GetPost(legion, role.Guid));
            props.Set("target_type", 3);
            props.Set("target_id", target);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "coc", props);
        }

        /// <summary>
        /// Join (action 6), targeting the joining role.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogLegionJoin(Role role, Legion legion)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 6);
            props.Set("action_cn", "加入入会");
            props.Set("coc_id", legion.Guid);
            props.Set("coc_cn", legion.Name);
            props.Set("coc_info_now", GetLegionInfo(legion));
            props.Set("er_position", LegionExtension.GetPost(legion, role.Guid));
            props.Set("target_type", 2);
            props.Set("target_id", role.Guid);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "coc", props);
        }

        /// <summary>
        /// Transfer overload that targets role itself. er_position and target_ps_bf are fixed at
        /// 50, and target_ps_now is role's post after the transfer.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogLegionTransfer(Role role, Legion legion)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 7);
            props.Set("action_cn", "会长传位");
            props.Set("coc_id", legion.Guid);
            props.Set("coc_cn", legion.Name);
            props.Set("coc_info_now", GetLegionInfo(legion));
            props.Set("er_position", 50);
            props.Set("target_type", 2);
            props.Set("target_id", role.Guid);
            props.Set("target_ps_bf", 50);
            props.Set("target_ps_now", LegionExtension.GetPost(legion, role.Guid));
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "coc", props);
        }

        /// <summary>
        /// Transfer overload that targets another member. The actor's position is fixed at 50, and
        /// the target's previous post comes from the caller.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogLegionTransfer(Role role, Legion legion, string target, int prePost)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 7);
            props.Set("action_cn", "会长传位");
            props.Set("coc_id", legion.Guid);
            props.Set("coc_cn", legion.Name);
            props.Set("coc_info_now", GetLegionInfo(legion));
            props.Set("er_position", 50);
            props.Set("target_type", 3);
            props.Set("target_id", target);
            props.Set("target_ps_bf", prePost);
            props.Set("target_ps_now", LegionExtension.GetPost(legion, target));
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "coc", props);
        }

        /// <summary>
        /// Post change (action 8). The caller passes the target's previous post, and the current
        /// one is read from the guild.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogLegionPost(Role role, Legion legion, string target, int prePost)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 8);
            props.Set("action_cn", "职位变更");
            props.Set("coc_id", legion.Guid);
            props.Set("coc_cn", legion.Name);
            props.Set("coc_info_now", GetLegionInfo(legion));
            props.Set("er_position", LegionExtension.GetPost(legion, role.Guid));
            props.Set("target_type", 3);
            props.Set("target_id", target);
            props.Set("target_ps_bf", prePost);
            props.Set("target_ps_now", LegionExtension.GetPost(legion, target));
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "coc", props);
        }

        /// <summary>
        /// Voluntary quit (action 9). The caller passes the role's former post, since the guild no
        /// longer lists the role.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogLegionQuit(Role role, Legion legion, int post)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 9);
            props.Set("action_cn", "主动退出");
            props.Set("coc_id", legion.Guid);
            props.Set("coc_cn", legion.Name);
            props.Set("coc_info_now", GetLegionInfo(legion));
            props.Set("er_position", post);
            props.Set("target_type", 2);
            props.Set("target_id", role.Guid);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "coc", props);
        }

        /// <summary>
        /// Kick (action 10). The kicked member's former post is passed in, and there is no
        /// target_ps_now.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogLegionKickout(Role role, Legion legion, string guid, int post)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 10);
            props.Set("action_cn", "踢出公会");
            props.Set("coc_id", legion.Guid);
            props.Set("coc_cn", legion.Name);
            props.Set("coc_info_now", GetLegionInfo(legion));
            props.Set("er_position", LegionExtension.GetPost(legion, role.Guid));
            props.Set("target_type", 3);
            props.Set("target_id", guid);
            props.Set("target_ps_bf", post);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "coc", props);
        }

        /// <summary>
        /// Dismissal (action 12), with er_position fixed at 50 and the guild as target.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogLegionDimiss(Role role, Legion legion)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 12);
            props.Set("action_cn", "解散公会");
            props.Set("coc_id", legion.Guid);
            props.Set("coc_cn", legion.Name);
            props.Set("coc_info_now", GetLegionInfo(legion));
            props.Set("er_position", 50);
            props.Set("target_type", 1);
            props.Set("target_id", legion.Guid);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "coc", props);
        }

        /// <summary>
        /// Notice edit (action 13); the new notice appears in coc_info_now.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogLegionNotice(Role role, Legion legion)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 13);
            props.Set("action_cn", "修改公会公告");
            props.Set("coc_id", legion.Guid);
            props.Set("coc_cn", legion.Name);
            props.Set("coc_info_now", GetLegionInfo(legion));
            props.Set("er_position", LegionExtension.GetPost(legion, role.Guid));
            props.Set("target_type", 1);
            props.Set("target_id", legion.Guid);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "coc", props);
        }

        /// <summary>
        /// Slogan edit (action 14); the new slogan appears in coc_info_now as declaration.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogLegionSlogan(Role role, Legion legion)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 14);
            props.Set("action_cn", "修改公会宣言");
            props.Set("coc_id", legion.Guid);
            props.Set("coc_cn", legion.Name);
            props.Set("coc_info_now", GetLegionInfo(legion));
            props.Set("er_position", LegionExtension.GetPost(legion, role.Guid));
            props.Set("target_type", 1);
            props.Set("target_id", legion.Guid);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "coc", props);
        }

        /// <summary>
        /// Builds the nested guild snapshot without any Enable check; the slogan is sent under
        /// declaration and yesterday's activity under active.
        /// </summary>
        public static DData GetLegionInfo(Legion legion)
        {
            DData info = new();
            info.Set("notice", legion.Profile.Notice);
            info.Set("declaration", legion.Profile.Slogan);
            info.Set("active", legion.Profile.YesterdayActive);
            return info;
        }

        /// <summary>
        /// Records a mail sent by the server. It is keyed by App.DistIdStr rather than a player and
        /// carries no shared player fields; the recipient guid goes in mail_target.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogSendMail(string guid, MailData mail)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("mail_title", mail.Title);
            props.Set("mail_target", guid);
            props.Set("send_time", GetTimeDesc(mail.CreateTime));
            props.Set("mail_content", mail.Export());
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, App.DistIdStr, "sendMail", props);
        }

        /// <summary>
        /// Records a player's mail action: action_type is 2 when receive is true and 3 otherwise,
        /// with the exported mail as content.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogMail(Role role, MailData mail, bool receive = true)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("mail_title", mail.Title);
            props.Set("action_type", receive ? 2 : 3);
            props.Set("mail_content", mail.Export());
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "mail", props);
        }

        /// <summary>
        /// Guild upgrade is cocUpdate action type 1.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogLegionUpgrade(Legion legion)
        {
            LogLegion(legion, 1);
        }

        /// <summary>
        /// Sends a server-wide snapshot of a guild (cocUpdate) keyed by App.DistIdStr. coc_rank and
        /// coc_power are always 0.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogLegion(Legion legion, int type)
        {
            // Fills an array sized by MemberCount, stopping once it is full. If Members holds
            // fewer entries, the trailing slots stay null.
            static DData[] GetMembers(Legion target)
            {
                int count = target.MemberCount;
                DData[] members = new DData[count];
                int index = 0;
                foreach (LegionMember member in target.Members.Values)
                {
                    members[index++] = new DData("playerid", member.Guid, "serverid", App.DistIdStr, "power", member.Power);
                    if (index >= count)
                    {
                        break;
                    }
                }
                return members;
            }

            // Integer division means a member counts while the offline value stays below 3 *
            // 86400; for example, 200000 gives 2 and is counted, while 259200 gives 3 and is not.
            static int GetActiveMemberCount(Legion target)
            {
                int count = 0;
                foreach (LegionMember member in target.Members.Values)
                {
                    if (LegionExtension.GetOfflineTimeAgo(member) / 86400 < 3)
                    {
                        count++;
                    }
                }
                return count;
            }

            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", type);
            props.Set("area_id", DistInfo.ParseGroup(App.DistId).Item1);
            props.Set("coc_id", legion.Guid);
            props.Set("coc_cn", legion.Name);
            props.Set("coc_cr_time", GetTimeDesc(legion.Profile.CreateTime));
            props.Set("president_id", legion.Profile.Leader);
            props.Set("coc_lv", legion.Level);
            props.Set("coc_rank", 0);
            props.Set("coc_power", 0);
            props.Set("member_num", legion.MemberCount);
            props.Set("member_list", GetMembers(legion));
            props.Set("member_anum", GetActiveMemberCount(legion));
            props.Set("coc_active", LegionExtension.GetTotalActive(legion));
            props.Set("coc_three", LegionExtension.GetThreeDayActive(legion));
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, App.DistIdStr, "cocUpdate", props);
        }

        /// <summary>
        /// No [Conditional] here, so every call is kept. It starts the async rank logging for the
        /// current game time and does not wait for it.
        /// </summary>
        public static void LogRank()
        {
            LogRank(DateMgr.Game.Now).Coroutine();
        }

        /// <summary>
        /// Logs a batch of rank snapshots for the day before now's day.
        /// </summary>
        public static async ETVoid LogRank(long now)
        {
            if (!Enable())
            {
                return;
            }

            // The reported time is 86400 below the day start that DateMgr.Game returns for now;
            // both rank batches use it.
            long time = DateMgr.Game.GetDayStartTime(now) - 86400;
            // All plain rank configs are queried concurrently in one MultiTask, and themed ranks
            // are skipped here.
            using (MultiTask task = MultiTask.Create())
            {
                foreach (RankConfig config in RankConfigCategory.Instance.Values)
                {
                    if (!config.IsThemeLike)
                    {
                        task.Add(LogNormalRank(config, time, 0));
                    }
                }
                await task.Run();
            }

            // The second batch starts only after the first completes. It asks every theme handler
            // that implements IThemeRankHandler to log its own rank with count 0.
            using (MultiTask task = MultiTask.Create())
            {
                foreach (IThemeHandler handler in SingleComponent<ThemeComponent>.Instance.Handlers.Values)
                {
                    if (handler is IThemeRankHandler rankHandler)
                    {
                        task.Add(rankHandler.LogTA(0));
                    }
                }
                await task.Run();
            }
        }

        /// <summary>
        /// A count of zero or less falls back to config.ShowNum. IsDist is checked before IsZone,
        /// and a config with neither flag logs nothing.
        /// </summary>
        private static async ETTask LogNormalRank(RankConfig config, long time, int count = 0)
        {
            if (count <= 0)
            {
                count = config.ShowNum;
            }
            if (config.IsDist)
            {
                await DoLogNormalRank(config, time, count);
            }
            else if (config.IsZone)
            {
                await LogZoneNormalRank(config, time, count);
            }
        }

        /// <summary>
        /// Zone ranks are logged only when App.GameServerConfig.IsZoneFirst(time) is true for this
        /// server.
        /// </summary>
        private static async ETTask LogZoneNormalRank(RankConfig config, long time, int count)
        {
            if (!App.GameServerConfig.IsZoneFirst(time))
            {
                return;
            }
            await DoLogNormalRank(config, time, count);
        }

        /// <summary>
        /// Queries the rank from position 1 for count members at time, then sends them with sub
        /// type 0.
        /// </summary>
        private static async ETTask DoLogNormalRank(RankConfig config, long time, int count)
        {
            RankMember[] members = await Api.Rank.QueryMembersAsync(config.Id, 1, count, time);
            LogRank(config.Id, 0, time, config.Name, members);
        }

        /// <summary>
        /// Logs a single rank type on demand. An unknown type is ignored, and a count of 0 falls
        /// back to the config's ShowNum.
        /// </summary>
        public static async ETTask LogRank(int type, long time, int count = 0)
        {
            if (!Enable())
            {
                return;
            }

            RankConfig config = RankConfigCategory.Instance.Get(type);
            if (config != null)
            {
                await LogNormalRank(config, time, count);
            }
        }

        /// <summary>
        /// Has no Enable check of its own; the queued send in DoTrack still skips it when the
        /// client is missing or switched off.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogRank(int type, int subType, long time, string name, RankMember[] list)
        {
            // A null list yields an empty data_list rather than an error.
            List<string> records = new(list == null ? 0 : list.Length);
            if (list != null)
            {
                for (int i = 0; i < list.Length; i++)
                {
                    RankMember member = list[i];
                    // Each member becomes "guid:name:rank:score". Rank type 1003 adds a fifth
                    // field from ZoneDanConfigCategory, with the score truncated to int.
                    if (type == 1003)
                    {
                        records.Add($"{member.Guid}:{member.Name}:{member.Rank}:{member.Score}:{ZoneDanConfigCategory.Instance.GetRank((int)member.Score, member.Rank)}");
                    }
                    else
                    {
                        records.Add($"{member.Guid}:{member.Name}:{member.Rank}:{member.Score}");
                    }
                }
            }
            DData props = new();
            props.Set("rank_type", type);
            props.Set("rank_stype", subType);
            props.Set("rank_name", name);
            props.Set("data_list", records);
            // logtime is the current local time, while rank_date is the snapshot's time formatted
            // as a date only.
            props.Set("logtime", DateMgr.Local.NowStdFormat);
            props.Set("area_id", DistInfo.ParseGroup(App.DistId).Item1);
            props.Set("rank_date", DateMgr.Local.GetTimeDesc(time, "yyyy-MM-dd"));
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, App.DistIdStr, "rank", props);
        }

        /// <summary>
        /// copy_type is 1 only when type is 1 and 2 for any other value; step applies the same rule
        /// to level.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogExercise(Role role, int type, int level, int id, bool isWin)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("copy_type", type == 1 ? 1 : 2);
            props.Set("step", level == 1 ? 1 : 2);
            props.Set("copy_id", id);
            props.Set("is_win", isWin);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "battlePlace", props);
        }

        /// <summary>
        /// Records an assembly part change with the caller's action, type, id, uid and count.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogPart(Role role, int action, int assembly, int id, string uid, int num)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", action);
            props.Set("assembly_type", assembly);
            props.Set("assembly_id", id);
            props.Set("assembly_uid", uid);
            props.Set("item_num", num);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "rtObtain", props);
        }

        /// <summary>
        /// Records a trial action. It is also suppressed by VER.Disable, and the checkpoint string
        /// joins the arrangement from TrialNodeConfigCategory and the node with a colon.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogTrial(Role role, int type, string result = "1")
        {
            if (!Enable() || VER.Disable)
            {
                return;
            }

            DData props = new();
            props.Set("action_type", type);
            props.Set("floor", role.Trial.InStorey.ToString());
            props.Set("checkpointstr", TrialNodeConfigCategory.Instance.GetInArrange(role.Trial.InNode).ToString() + ":" + role.Trial.InNode.ToString());
            props.Set("result_str", result);
            // When type equals Boss_End, left_time is 0. Otherwise it is the time from now to
            // RefreshTime advanced by 2 days, through DateMgr.Game.GetOffsetTime.
            if (type == Boss_End)
            {
                props.Set("left_time", 0);
            }
            else
            {
                props.Set("left_time", DateMgr.Game.GetOffsetTime(role.Trial.RefreshTime, 2, TimeUnitType.Day) - DateMgr.Game.Now);
            }
            props.Set("add_times", role.TrialNodeContainer.Count);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "expedition", props);
        }

        /// <summary>
        /// Records a star map battle, taking the start time and cost from args with 0 as default;
        /// exceptions are caught and logged.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogTohne(Player player, int chapter, int level, bool isWin, int newStar, int maxStar, DData args)
        {
            if (!Enable())
            {
                return;
            }
            try
            {
                DData props = new();
                props.Set("action_type", 1);
                props.Set("map_id", chapter);
                props.Set("checkpoint", level);
                props.Set("start_time", GetTimeDesc(args.QueryLong("startTime", 0)));
                props.Set("time_used", args.QueryInt("costTime", 0));
                props.Set("is_win", isWin);
                props.Set("stars", newStar);
                props.Set("max_stars", maxStar);
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "starWildCopy", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Records a dice map roll. action_type is 2 for an automatic roll and 1 otherwise. The
        /// before values come from the caller, and the current values come from the role's position
        /// and item counts 1139, 1141 and 1140.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogDiceMapRoll(Role role, bool isAuto, int mapId, int roll, int bfPos, int bfDice, int bfCoin, int bfScore)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", isAuto ? 2 : 1);
            props.Set("map_id", mapId);
            props.Set("roll_num", roll);
            props.Set("grid_bf", bfPos);
            props.Set("grid_now", role.DiceMapInfo.PosIndex);
            props.Set("dice_bf", bfDice);
            props.Set("dice_now", RoleExtension.GetItemNum(role, 1139));
            props.Set("score_bf", bfScore);
            props.Set("score_now", RoleExtension.GetItemNum(role, 1141));
            props.Set("lv_bf", role.DiceMapInfo.Level);
            props.Set("lv_now", role.DiceMapInfo.Level);
            props.Set("value_bf", bfCoin);
            props.Set("value_now", RoleExtension.GetItemNum(role, 1140));
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "rebyrinth", props);
        }

        /// <summary>
        /// Records an event upgrade on the dice map. It returns without sending when the role's
        /// level has no DiceMapLevelConfig, and the now entry reports level + 1.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogDiceMapEventUp(Role role, int id, int level)
        {
            if (!Enable())
            {
                return;
            }

            DiceMapLevelConfig config = DiceMapLevelConfigCategory.Instance.Get(role.DiceMapInfo.Level);
            if (config == null)
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 3);
            props.Set("map_id", config.Map);
            props.Set("bdrow_bf", new DData("bd_id", id.ToString(), "bd_lv", level));
            props.Set("bdrow_now", new DData("bd_id", id.ToString(), "bd_lv", level + 1));
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "rebyrinth", props);
        }

        /// <summary>
        /// Records a dice map level increase under the same action_type 3, with lv_bf taken as the
        /// current level - 1, so it runs after the level rises.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogDiceMapUp(Role role)
        {
            if (!Enable())
            {
                return;
            }

            DiceMapLevelConfig config = DiceMapLevelConfigCategory.Instance.Get(role.DiceMapInfo.Level);
            if (config == null)
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 3);
            props.Set("map_id", config.Map);
            props.Set("lv_bf", role.DiceMapInfo.Level - 1);
            props.Set("lv_now", role.DiceMapInfo.Level);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "rebyrinth", props);
        }

        /// <summary>
        /// Records a guild help action. fr_info, pairing this server's id with the friend's guid,
        /// is added only when frGuid is non-empty.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogLegionAid(Player player, string guid, int id, int action, int bf = 0, int now = 0, string frGuid = "")
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("camp", id);
            props.Set("action_type", action);
            props.Set("lucky_bf", bf);
            props.Set("lucky_now", now);
            props.Set("order_id", guid);
            if (!string.IsNullOrEmpty(frGuid))
            {
                props.Set("fr_info", new DData("d_serverid", App.DistIdStr, "d_roleid", frGuid));
            }
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "cochelp", props);
        }

        /// <summary>
        /// Level 1 (or lower) reports action 1 and anything higher reports action 2; both report
        /// lv_bf as level - 1.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogCastlePeakGod(Player player, int level)
        {
            if (!Enable())
            {
                return;
            }
            try
            {
                DData props = new();
                props.Set("action_type", level > 1 ? 2 : 1);
                props.Set("lv_bf", level - 1);
                props.Set("lv_now", level);
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "raydoor", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Records a peak arena battle from caller-supplied values only. item_id is always 1002,
        /// and exceptions are caught and logged.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogCastlePeakBattle(Player player, int type, int subType, string battleUID, string defender, long power, DData enemy1, DData enemy2, int num, bool isWin, string areaBf, string areaNow, int rankBf, int rankNow, int scoreBf, int scoreNow, int free)
        {
            if (!Enable())
            {
                return;
            }
            try
            {
                DData props = new();
                props.Set("action_type", type);
                props.Set("arena_type", subType);
                props.Set("battle_uid", battleUID);
                props.Set("lineup_power", power);
                props.Set("opponent_id", defender);
                props.Set("opponent_info_bf", enemy1);
                props.Set("opponent_info_now", enemy2);
                props.Set("item_id", 1002);
                props.Set("item_num", num);
                props.Set("is_win", isWin);
                props.Set("area_bf", areaBf);
                props.Set("area_now", areaNow);
                props.Set("rank_bf", rankBf);
                props.Set("rank_now", rankNow);
                props.Set("score_bf", scoreBf);
                props.Set("score_now", scoreNow);
                props.Set("left_times", free);
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "seniorareana", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Settlement reuses the peak arena event with before and now values equal, since only one
        /// area, rank and score is passed.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogCastlePeakSettle(Player player, int type, string subType, string area, int rank, int score)
        {
            if (!Enable())
            {
                return;
            }
            try
            {
                DData props = new();
                props.Set("action_type", type);
                props.Set("arena_type", subType);
                props.Set("area_bf", area);
                props.Set("area_now", area);
                props.Set("rank_bf", rank);
                props.Set("rank_now", rank);
                props.Set("score_bf", score);
                props.Set("score_now", score);
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "seniorareana", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Records a peak throne action with three caller-built snapshots, and logs any exception.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogZoneDanBattle(Player player, int type, string season, DData info1, DData info2, DData info3)
        {
            if (!Enable())
            {
                return;
            }
            try
            {
                DData props = new();
                props.Set("action_type", type);
                props.Set("season", season);
                props.Set("info_bf", info1);
                props.Set("info_now", info2);
                props.Set("def_now", info3);
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "peakthrone", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Records a god fall action with before and now snapshots, and logs any exception.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogGodFallBattle(Player player, int type, string season, DData info1, DData info2)
        {
            if (!Enable())
            {
                return;
            }
            try
            {
                DData props = new();
                props.Set("action_type", type);
                props.Set("season", season);
                props.Set("info_bf", info1);
                props.Set("info_now", info2);
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "godfall", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// season is sent as text, and level is shifted by one, so a level of 0 is reported as lv
        /// 1.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogDiamondAdventureBattle(Player player, int type, long season, int level, int pro_bf, int pro_now, bool win)
        {
            if (!Enable())
            {
                return;
            }
            try
            {
                DData props = new();
                props.Set("action_type", type);
                props.Set("season", season.ToString());
                props.Set("lv", level + 1);
                props.Set("pro_bf", pro_bf);
                props.Set("pro_now", pro_now);
                props.Set("is_win", win);
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "diamondRisk", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Records a castle training action with caller-built before and now snapshots for both
        /// sides.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogCastleTrialCamp(Player player, int type, bool autotrain, bool win, DData mine_info_bf, DData mine_info_now, DData enemy1, DData enemy2)
        {
            if (!Enable())
            {
                return;
            }
            try
            {
                DData props = new();
                props.Set("action_type", type);
                props.Set("is_auto", autotrain);
                props.Set("mine_info_bf", mine_info_bf);
                props.Set("mine_info_now", mine_info_now);
                props.Set("is_win", win);
                props.Set("opponent_info_bf", enemy1);
                props.Set("opponent_info_now", enemy2);
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "castleTrain", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Extension on Player for emblem operations. Both skill lists pass through
        /// FormatList(List&lt;string&gt;), so a null list is sent as an empty array.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogEmblem(this Player player, int type, int itemId, string itemIID, int quality, int rate, int lv, int nLv, int resetValue, List<string> skills, List<string> nSkills, string reason, string feedType, int num = 0)
        {
            if (!Enable())
            {
                return;
            }
            try
            {
                DData props = new();
                props.Set("action_type", type);
                props.Set("feed_type", feedType);
                props.Set("arm_id", itemId);
                props.Set("arm_uid", itemIID);
                props.Set("arm_quality", quality);
                props.Set("succ_rate", rate);
                props.Set("forgelv_bf", lv);
                props.Set("forgelv_now", nLv);
                props.Set("reset_num", resetValue);
                props.Set("atrlist_bf", FormatList(skills));
                props.Set("atrlist_now", FormatList(nSkills));
                props.Set("reason", reason);
                props.Set("item_num", num);
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "arm", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Extension on Player for equipping emblems. The attribute bags are sent as their ToString
        /// text, and attach_type is always 1.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogEquipEmblem(this Player player, int type, int unitId, string unitIID, int slot, int emblemId, string emblemIID, DData emblemData, int emblemNId, string emblemNIID, DData emblemNData, string eqType)
        {
            if (!Enable())
            {
                return;
            }
            try
            {
                DData props = new();
                props.Set("action_type", type);
                props.Set("attach_type", 1);
                props.Set("attach_id", unitId);
                props.Set("attach_uid", unitIID);
                props.Set("position", slot);
                props.Set("eq_id_bf", emblemId);
                props.Set("eq_uid_bf", emblemIID);
                props.Set("eq_attr_bf", emblemData.ToString());
                props.Set("eq_id_now", emblemNId);
                props.Set("eq_uid_now", emblemNIID);
                props.Set("eq_type", eqType);
                props.Set("eq_attr_now", emblemNData.ToString());
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "armattach", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Guild boss start: boss_type Boss_Open, action_type Boss_Start, with the role's guild
        /// guid as boss_uid.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogLegionBossBegin(Role role, int difficulty)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("boss_type", Boss_Open);
            props.Set("boss_id", difficulty);
            props.Set("boss_uid", role.Legion.Guid);
            props.Set("activity_name", "公会");
            props.Set("action_type", Boss_Start);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "bossAttack", props);
        }

        /// <summary>
        /// Guild boss end: result is always "1", and info_now pairs this hit's damage with the
        /// guild's stored LegionBossDamage.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogLegionBossEnd(Role role, long damage, int difficulty)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("boss_type", Boss_Open);
            props.Set("boss_id", difficulty);
            props.Set("boss_uid", role.Legion.Guid);
            props.Set("activity_name", "公会");
            props.Set("action_type", Boss_End);
            props.Set("result_str", "1");
            props.Set("info_now", new DData("damage", damage, "highest_damage", role.Legion.LegionBossDamage));
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "bossAttack", props);
        }

        /// <summary>
        /// Starts DoLogDailyBoss without waiting. Its event is queued only after the rank lookup
        /// returns, so it can reach the client after events logged later in the same call.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogDailyBoss(Role role, int optType, DData other = null)
        {
            if (!Enable())
            {
                return;
            }

            DoLogDailyBoss(role, optType, other).Coroutine();
        }

        /// <summary>
        /// When theme is null, it is looked up by type. If still not found, nothing is logged, and
        /// the async builder runs without being awaited.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogKuroshio(Role role, Theme theme, int type, int optType, int bossId, DData other = null)
        {
            if (!Enable())
            {
                return;
            }

            if (theme == null)
            {
                theme = RoleExtension.GetThemeKuroshio(role, type);
            }
            if (theme == null)
            {
                return;
            }
            DoLogKuroshio(role, theme, type, optType, bossId, other).Coroutine();
        }

        /// <summary>
        /// Finds the role's ThemeBoss by the handler's id and logs nothing when the role has none;
        /// the builder runs without being awaited.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogThemeBoss(Role role, IThemeRankHandler handler, int optType, DData other = null)
        {
            if (!Enable())
            {
                return;
            }

            ThemeBoss theme = RoleExtension.GetTheme<ThemeBoss>(role, handler.ID);
            if (theme == null)
            {
                return;
            }
            DoLogThemeBoss(role, theme, handler, optType, other).Coroutine();
        }

        /// <summary>
        /// Records a challenge dungeon action. The keys use camelCase, and battleDay comes from
        /// Daily.ServerDay.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogChallengeDungeon(Role role, int type, int level, int state, int times = 1)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("levelType", type);
            props.Set("battleLevel", level);
            props.Set("battleState", state);
            props.Set("battleDay", role.Daily.ServerDay);
            props.Set("battleTimes", times);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "challengeDungeon", props);
        }

        /// <summary>
        /// Records a resonance level change with the current, previous and limit levels; exceptions
        /// are logged.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogResonanceUnitLevel(Player player, int level, int beforeLevel, int limitLevel)
        {
            if (!Enable())
            {
                return;
            }
            try
            {
                DData props = new();
                props.Set("level", level);
                props.Set("befLevel", beforeLevel);
                props.Set("limitLevel", limitLevel);
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "resonance_unit_level", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Records resonance equipment stats as given by the caller; exceptions are logged.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogResonanceEquip(Player player, int eType, int level, int quality, int awake, int sLevel, int star)
        {
            if (!Enable())
            {
                return;
            }
            try
            {
                DData props = new();
                props.Set("eType", eType);
                props.Set("level", level);
                props.Set("quality", quality);
                props.Set("awake", awake);
                props.Set("sLevel", sLevel);
                props.Set("Star", star);
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "resonance_equip", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Records a resonance slot change, with the new and previous unit guid and id; exceptions
        /// are logged.
        /// </summary>
        [Conditional("ENABLE_TDANALYTICS")]
        public static void LogResonanceUnitSlot(Player player, int slot, string unitGuid, string bUnitGuid, int unitId, int bUnitId)
        {
            if (!Enable())
            {
                return;
            }
            try
            {
                DData props = new();
                props.Set("slot", slot);
                props.Set("unitGuid", unitGuid);
                props.Set("bUnitGuid", bUnitGuid);
                props.Set("unitId", unitId);
                props.Set("bUnitId", bUnitId);
                DoTrack(SingleComponent<ThinkingDataComponent>.Instance, player, "resonance_unit_slot", props);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// No [Conditional], so every call is kept; Enable alone decides whether it sends.
        /// </summary>
        public static void LogResonateHolySet(Role role, int up, int down)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("action_type", 1);
            props.Set("up_holy_id", up);
            props.Set("down_holy_id", down);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "holyResonance", props);
        }

        /// <summary>
        /// Records activating a stele node on a map; like the reset below, it has no [Conditional].
        /// </summary>
        public static void LogCollectionSteleActive(Role role, int map, int node)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("map", map);
            props.Set("node", node);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "collectionSteleActive", props);
        }

        /// <summary>
        /// Records resetting the steles of a map.
        /// </summary>
        public static void LogCollectionSteleReset(Role role, int map)
        {
            if (!Enable())
            {
                return;
            }

            DData props = new();
            props.Set("map", map);
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "collectionSteleReset", props);
        }

        /// <summary>
        /// Returns the channel's default app id and collector address. Official chooses by
        /// IsTestMode, Union has its own pair, and any other channel gets (null, null), which
        /// leaves Load without a client unless settings supply an app id.
        /// </summary>
        private static (string, string) GetPushConfig()
        {
            switch (ChannelHelper.Parse(App.Options.Channel))
            {
                case GameChannel.Official:
                    if (!App.Options.IsTestMode)
                    {
                        return ("YOUR_TA_APP_ID", "http://ta.public.example/");
                    }
                    return ("YOUR_TA_APP_ID", "http://ta-abroad.example/");
                case GameChannel.Union:
                    return ("YOUR_TA_APP_ID_2", "https://ta-collect.example");
                default:
                    return (null, null);
            }
        }

        /// <summary>
        /// Component awake hook; all setup is delegated to Load.
        /// </summary>
        public static void Awake(this ThinkingDataComponent self)
        {
            self.Load();
        }

        /// <summary>
        /// Builds the client once; a reload keeps the one it has. The cluster settings can turn it
        /// off (ta_disable), and with no app id, neither in the settings (ta_appid) nor for the
        /// channel, TA stays null and Enable() is false. The stand-in SDK writes the events as
        /// JSON lines under the logs folder (ThinkingData/) instead of posting them to a collector.
        /// </summary>
        public static void Load(this ThinkingDataComponent self)
        {
            // App.Options may be null; a missing Settings object skips loading just as the disable
            // flag does.
            Settings settings = App.Options?.Settings;
            if (self.TA != null || settings == null || settings.DisableThinkingData)
            {
                return;
            }

            // The settings app id takes priority; the channel default is used only when it is null
            // or empty.
            string appId = string.IsNullOrEmpty(settings.ThinkingDataAppId) ? GetPushConfig().Item1 : settings.ThinkingDataAppId;
            if (string.IsNullOrEmpty(appId))
            {
                return;
            }

            // The app id only decides whether a client is built: the client is created with a log
            // consumer whose file comes from App.Options.GetLogFile("ThinkingData").
            self.TA = new ThinkingData.Analytics.TDAnalytics(new ThinkingData.Analytics.TDLogConsumer(App.Options.GetLogFile("ThinkingData")));
        }

        /// <summary>
        /// Tears the client down. The Scanner is disposed first so it stops triggering, Close runs
        /// through Executor.I.Wait under the same key as the queued sends, and TA is cleared only
        /// after that finishes.
        /// </summary>
        public static async ETTask Unload(this ThinkingDataComponent self)
        {
            if (self.TA != null)
            {
                self.Scanner?.Dispose();
                self.Scanner = null;
                await Executor.I.Wait(() =>
                {
                    self.TA.Close();
                }, "ThinkingDataComponent");
                self.TA = null;
            }
        }

        /// <summary>
        /// Adds the shared fields to data in place. With userUpdate true, the four account identity
        /// fields are left out. The device fields are added only when player.User exists, while the
        /// role fields are always added, so player.Role must be set.
        /// </summary>
        private static void AddPublicData(this ThinkingDataComponent self, Player player, DData data, bool userUpdate = false)
        {
            User user = player.User;
            if (user != null)
            {
                if (!userUpdate)
                {
                    data.Set("app_id", user.GetStringOrEmpty("appId"));
                    data.Set("openid", user.Get("userId"));
                    data.Set("platform", user.Get("ta_osid"));
                    data.Set("channel_id", user.GetStringOrEmpty("channelId"));
                }
                data.Set("mac", user.Get("ta_mac"));
                data.Set("device_model", user.Get("ta_devId"));
                data.Set("phone_model", user.Get("ta_devModel"));
                data.Set("client_version", user.Get("version"));
            }
            Role role = player.Role;
            data.Set("role_id", role.Guid);
            data.Set("role_name", role.Name);
            data.Set("role_level", role.Level);
            data.Set("power", role.MaxPower);
            // nowpower falls back to 0 when the role has no team or no total power.
            data.Set("nowpower", role.Team?.TotalPower?.Power ?? 0L);
            data.Set("vip_exp", role.Charge.Exp);
            data.Set("vip_level", role.Charge.Level);
            data.Set("main_checkpoint", GetBattleLevel(role.Profile));
            // '#time' and '#ip' are the property names ThinkingData reserves for event time and
            // IP; the IP is written under both names, and only when the session has one.
            data.Set("#time", self.Now());
            string ip = player.Session?.IP;
            if (ip != null)
            {
                data.Set("ip", ip);
                data.Set("#ip", ip);
            }
        }

        /// <summary>
        /// Shortcut that checks the singleton component instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool Enable()
        {
            return Enable(SingleComponent<ThinkingDataComponent>.Instance);
        }

        /// <summary>
        /// Both conditions are needed: a built client and the global App.EnableThinkingData switch.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Enable(this ThinkingDataComponent self)
        {
            return self.TA != null && App.EnableThinkingData;
        }

        /// <summary>
        /// Folds the profile's current chapter and level into the single checkpoint number.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int GetBattleLevel(PlayerProfile profile)
        {
            return GetBattleLevel(profile.BattleChapter, profile.BattleLevel);
        }

        /// <summary>
        /// For example, chapter 12, level 7 gives 12007. Levels of 1000 or more would overlap the
        /// next chapter's range.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int GetBattleLevel(int chapter, int level)
        {
            return chapter * 1000 + level;
        }

        /// <summary>
        /// A null list becomes an empty array, and [3, 5] becomes ["3", "5"].
        /// </summary>
        private static string[] FormatList(IList<int> list)
        {
            if (list == null)
            {
                return Array.Empty<string>();
            }
            string[] result = new string[list.Count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = list[i].ToString();
            }
            return result;
        }

        /// <summary>
        /// Returns the same list object, or an empty array for null; the object return type lets
        /// both be stored as one property.
        /// </summary>
        private static object FormatList(List<string> list)
        {
            if (list == null)
            {
                return Array.Empty<string>();
            }
            return list;
        }

        /// <summary>
        /// Only a negative time is replaced by now, so 0 is formatted as time 0. GetTimeDesc2
        /// differs only in treating 0 as now too.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string GetTimeDesc(long time)
        {
            if (time < 0)
            {
                return DateMgr.Local.NowStdFormat;
            }
            return DateMgr.Local.GetTimeDesc(time, "yyyy-MM-dd HH:mm:ss.fff");
        }

        /// <summary>
        /// Used for fields such as unlock_time, where a zero time means none is recorded and is
        /// reported as the current time.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string GetTimeDesc2(long time)
        {
            if (time <= 0)
            {
                return DateMgr.Local.NowStdFormat;
            }
            return DateMgr.Local.GetTimeDesc(time, "yyyy-MM-dd HH:mm:ss.fff");
        }

        /// <summary>
        /// Merges the shared player fields into the caller's bag, then sends under player.Guid with
        /// no distinct id.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void DoTrack(this ThinkingDataComponent self, Player player, string event_name, DData data)
        {
            AddPublicData(self, player, data, false);
            DoTrack(self, player.Guid, event_name, data, null);
        }

        /// <summary>
        /// Queues the send on Executor.I and repeats the client and switch check when the action
        /// runs. The lambda captures the data reference, so a bag must not be changed after it is
        /// handed over.
        /// </summary>
        private static void DoTrack(this ThinkingDataComponent self, string guid, string event_name, DData data, string distinct_id = null)
        {
            Executor.I.Dispatch(() =>
            {
                if (self.TA != null && App.EnableThinkingData)
                {
                    self.TA.Track(guid, distinct_id, event_name, (Dictionary<string, object>)data);
                }
            }, "ThinkingDataComponent");
        }

        /// <summary>
        /// Same queued pattern as DoTrack, calling UserSet with the guid as account id.
        /// </summary>
        private static void DoUserSet(this ThinkingDataComponent self, string guid, DData data, string distinct_id = null)
        {
            Executor.I.Dispatch(() =>
            {
                if (self.TA != null && App.EnableThinkingData)
                {
                    self.TA.UserSet(guid, distinct_id, (Dictionary<string, object>)data);
                }
            }, "ThinkingDataComponent");
        }

        /// <summary>
        /// Same queued pattern, calling UserSetOnce instead of UserSet.
        /// </summary>
        private static void DoUserSetOnce(this ThinkingDataComponent self, string guid, DData data, string distinct_id = null)
        {
            Executor.I.Dispatch(() =>
            {
                if (self.TA != null && App.EnableThinkingData)
                {
                    self.TA.UserSetOnce(guid, distinct_id, (Dictionary<string, object>)data);
                }
            }, "ThinkingDataComponent");
        }

        /// <summary>
        /// Checks the client and switch before queueing as well as inside the queued action.
        /// </summary>
        private static void DoUserAdd(this ThinkingDataComponent self, string guid, DData data, string distinct_id = null)
        {
            if (self.TA == null || !App.EnableThinkingData)
            {
                return;
            }
            Executor.I.Dispatch(() =>
            {
                if (self.TA != null && App.EnableThinkingData)
                {
                    self.TA.UserAdd(guid, distinct_id, (Dictionary<string, object>)data);
                }
            }, "ThinkingDataComponent");
        }

        /// <summary>
        /// Sends a server-wide online count snapshot: the number of PlayerComponent and
        /// PlayerSessionComponent entries, stamped with self.Now() under both '#time' and time.
        /// </summary>
        private static void Scan(this ThinkingDataComponent self)
        {
            if (!Enable(self))
            {
                return;
            }

            DData props = new();
            props.Set("#time", self.Now());
            props.Set("time", self.Now());
            props.Set("area_id", DistInfo.ParseGroup(App.DistId).Item1);
            props.Set("now_people", SingleComponent<PlayerComponent>.Instance.Count);
            props.Set("now_session", SingleComponent<PlayerSessionComponent>.Instance.Count);
            DoTrack(self, App.DistIdStr, "onlineNum", props, null);
        }

        /// <summary>
        /// Lets the client report its own event. When tracking is off it still answers success. A
        /// missing event name or log bag returns CommonError with an empty message, and prop true
        /// merges the shared player fields into the log before sending.
        /// </summary>
        public static async ETTask<DData> MSG_REPORT_TA_LOG(this ThinkingDataComponent self, Player player, DData args)
        {
            if (!Enable(self))
            {
                return ResponseUtil.Success;
            }

            string eventName = args.QueryString("event", null);
            DData log = args.QueryData("log");
            if (string.IsNullOrEmpty(eventName) || log == null)
            {
                return ResponseUtil.CommonError(string.Empty);
            }
            if (args.QueryBoolean("prop", false))
            {
                AddPublicData(self, player, log, false);
            }
            DoTrack(self, player.Guid, eventName, log, null);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Builds the daily boss event, with boss_type 200 and the boss id from
        /// DailyBossConfig.GetDailyBossId(-1). boss_uid is the date of the run's StartTime, so all
        /// hits in one run share it.
        /// </summary>
        internal static async ETTask DoLogDailyBoss(Role role, int optType, DData other)
        {
            DData props = new();
            props.Set("boss_type", 200);
            props.Set("boss_id", DailyBossConfig.GetDailyBossId(-1));
            string uid = DateMgr.Game.GetTimeDesc(role.DailyBossInfo.StartTime, "yyyy-MM-dd");
            props.Set("boss_uid", uid);
            props.Set("activity_name", "魔物通缉令");
            props.Set("action_type", optType);
            // Only Boss_End and Boss_Swap carry a result. An abandon flag in other gives "3";
            // otherwise "1" with damage details and the rank position.
            if (optType == Boss_End || optType == Boss_Swap)
            {
                if (other != null && other.QueryBoolean("isAbandon", false))
                {
                    props.SetString("result_str", "3");
                }
                else
                {
                    props.Set("result_str", "1");
                    DData info = new();
                    // On a swap, the stored BossDamage is reported as this hit's damage. On an
                    // end, the damage comes from other, or 0 when other is null or lacks it.
                    long damage = optType == Boss_Swap ? role.DailyBossInfo.BossDamage : (other?.QueryLong("damage", 0) ?? 0);
                    info.SetLong("damage", damage);
                    info.SetLong("highest_damage", role.DailyBossInfo.BossDamage);
                    info.SetLong("add_damage", role.DailyBossInfo.AccuDamage);
                    // The role's position in rank list 18 for this run is awaited before the event
                    // is queued.
                    int rank = await Api.Rank.QueryIndexAsync(18, role.Guid, role.DailyBossInfo.StartTime);
                    info.SetLong("soloRank", rank);
                    props.Set("info_now", info);
                }
            }
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "bossAttack", props);
        }

        /// <summary>
        /// Builds the Kuroshio boss event (boss_type 300), with the theme id as boss_uid. Only
        /// types 32 and 33 have activity names, and any other type returns without sending.
        /// </summary>
        internal static async ETTask DoLogKuroshio(Role role, Theme theme, int type, int optType, int bossId, DData other)
        {
            DData props = new();
            props.Set("boss_type", 300);
            props.Set("boss_id", bossId);
            props.Set("boss_uid", theme.ID.ToString());
            switch (type)
            {
                case 32:
                    props.Set("activity_name", "7天乐黑潮挑战");
                    break;
                case 33:
                    props.Set("activity_name", "黑潮挑战");
                    break;
                default:
                    return;
            }
            props.Set("action_type", optType);
            if (optType == Boss_End || optType == Boss_Swap)
            {
                if (other != null && other.QueryBoolean("isAbandon", false))
                {
                    props.SetString("result_str", "3");
                }
                else
                {
                    props.Set("result_str", "1");
                    DData info = new();
                    // Damage is taken from other for both Boss_End and Boss_Swap; there is no
                    // stored-damage substitute as in the daily boss.
                    long damage = other?.QueryLong("damage", 0) ?? 0;
                    info.SetLong("damage", damage);
                    if (theme != null)
                    {
                        info.SetLong("highest_damage", theme.ProgValue2);
                        // The rank position is added only when ThemeComponentSystem finds a rank
                        // handler for this theme id.
                        IThemeRankHandler handler = ThemeComponentSystem.GetRankHandler(SingleComponent<ThemeComponent>.Instance, theme.ID);
                        if (handler != null)
                        {
                            int rank = await handler.QueryIndexAsync(role.Guid, theme.StartTime);
                            info.SetLong("soloRank", rank);
                        }
                    }
                    props.Set("info_now", info);
                }
            }
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "bossAttack", props);
        }

        /// <summary>
        /// Builds the themed boss event (boss_type 301). boss_id is the theme config's RefConfig,
        /// and boss_uid is the handler's RankDate formatted as a date.
        /// </summary>
        internal static async ETTask DoLogThemeBoss(Role role, ThemeBoss theme, IThemeRankHandler handler, int optType, DData other)
        {
            DData props = new();
            props.Set("boss_type", 301);
            props.Set("boss_id", ThemeExtension.GetConfig(theme).RefConfig);
            string uid = DateMgr.Game.GetTimeDesc(handler.RankDate, "yyyy-MM-dd");
            props.Set("boss_uid", uid);
            props.Set("activity_name", "活动Boss");
            props.Set("action_type", optType);
            if (optType == Boss_End || optType == Boss_Swap)
            {
                if (other != null && other.QueryBoolean("isAbandon", false))
                {
                    props.SetString("result_str", "3");
                }
                else
                {
                    props.Set("result_str", "1");
                    DData info = new();
                    // As in the daily boss, a swap reports the theme's stored BossDamage, and an
                    // end reports the damage in other, or 0.
                    long damage = optType == Boss_Swap ? theme.BossDamage : (other?.QueryLong("damage", 0) ?? 0);
                    info.SetLong("damage", damage);
                    info.SetLong("highest_damage", theme.BossDamage);
                    info.SetLong("add_damage", theme.AccuDamage);
                    // The rank lookup passes 0 as the time argument, unlike the other boss
                    // builders, which pass a start time.
                    int rank = await handler.QueryIndexAsync(role.Guid, 0);
                    info.SetLong("soloRank", rank);
                    props.Set("info_now", info);
                }
            }
            DoTrack(SingleComponent<ThinkingDataComponent>.Instance, role.Player, "bossAttack", props);
        }
    }
}
