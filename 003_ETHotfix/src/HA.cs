/*
 * Builds analytics events for game actions and sends them through a batch consumer held by
 * HiveDataComponent. Load opens the consumer and starts a periodic online-count Scan, and Unload
 * stops the scan and then closes the consumer on the same named executor that sends events. Most
 * public Log methods return at once when Enable is false; otherwise they fill a DData with
 * event-specific keys inside a try that logs any exception, and pass it to DoTrack. DoTrack adds
 * the shared player fields and queues the send. Boss events await a rank lookup in an async helper
 * before sending, and the rank log walks rank configs and theme handlers in two awaited batches.
 */
namespace ETHotfix
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    using MongoDB.Bson.Serialization.Attributes;

    using ETModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Holds no state of its own. Consumer and scanner live on the HiveDataComponent that is passed
    /// in or, for the static Log methods, resolved through SingleComponent.
    /// </summary>
    public static class HA
    {
        /// <summary>
        /// Written as gameIndex into every player event by AddPublicData.
        /// </summary>
        private const int LOG_APPINDEX = 3066;
        /// <summary>
        /// Passed with the chosen server address to HiveBatchConsumer, but only when Load creates a
        /// new consumer.
        /// </summary>
        private const string LOG_APPID = "YOUR_HIVE_APP_ID";
        /// <summary>
        /// Load picks one of these two addresses from App.IsDebug when it first creates the
        /// consumer; a consumer keeps that address until Unload drops it.
        /// </summary>
        private const string LOG_REAL_SERVER = "https://analytics-log.withhive.com";
        private const string LOG_SANDBOX_SERVER = "https://sandbox-analytics-log.withhive.com";

        public const string EmblemCommon = "纹章";
        public const string EmblemHoly = "圣痕";

        /// <summary>
        /// Boss_Open is written as bossType by the guild boss logs, and the other codes are
        /// actionType values. Boss_End and Boss_Swap are the only codes that make the daily,
        /// Kuroshio and theme boss helpers add a result and damage block.
        /// </summary>
        public const int Boss_Open = 100;
        public const int Boss_Start = 400;
        public const int Boss_End = 500;
        public const int Boss_Swap = 501;
        public const int Boss_Balance = 600;

        #region 一般函数

        /// <summary>
        /// 加载组件: with hive data enabled, opens the consumer (the sandbox collector on debug
        /// builds) and starts the online-count scan; on a hotfix reload the running scanner takes
        /// the new Scan. The 60 s period is not fixed by any file.
        /// </summary>
        public static void Load(this HiveDataComponent self)
        {
            // With the flag off no consumer is created, so Enable stays false and every guarded
            // Log method returns before building anything.
            if (!App.EnableHiveData)
            {
                return;
            }
            // The ??= keeps a consumer left over from an earlier Load, so a reload never opens a
            // second connection and never switches between the sandbox and real address.
            self.HA ??= new HiveBatchConsumer(LOG_APPID, App.IsDebug ? LOG_SANDBOX_SERVER : LOG_REAL_SERVER);
            if (self.Scanner != null)
            {
                self.Scanner.Set(self.Scan);
            }
            else
            {
                // The first delay is drawn from 0 to 9999, which spreads the first scans of
                // instances loaded at the same moment; the scanner is registered under the
                // component's name.
                self.Scanner = Scanner.Delay(RandomX.I.Next(10000), 60, self.Scan, nameof(HiveDataComponent));
            }
        }

        /// <summary>
        /// 卸载组件
        /// </summary>
        public static async ETTask Unload(this HiveDataComponent self)
        {
            // The scanner is stopped first so that no new Scan can queue a send while the consumer
            // is being closed.
            self.Scanner?.Dispose();
            self.Scanner = null;
            if (self.HA != null)
            {
                // Close runs through Executor.I.Wait under the same name that DoTrack dispatches
                // with, and Unload awaits it before clearing HA.
                await Executor.I.Wait(() =>
                {
                    self.HA.Close();
                }, nameof(HiveDataComponent));
                // With HA null, Enable returns false, so later Log calls stop early, and queued
                // lambdas that run after this point skip Track.
                self.HA = null;
            }
        }

        /// <summary>
        /// Adds the shared player fields to an event a Log method has already filled, just before
        /// DoTrack queues it. dateTime and wasRegistTimestamp get the same local time string, and
        /// playerId and vid both get AccountR. guid is a fresh id for each call, so two events from
        /// one action still differ. Fields read through player.User are null when the player has no
        /// User, and the rest are fixed values.
        /// </summary>
        private static void AddPublicData(this HiveDataComponent self, Player player, DData data)
        {
            string time = DateMgr.Local.GetFormatTime("yyyy-MM-dd HH:mm:ss");
            data.Set("dateTime", time);
            data.Set("appId", player.User?.GetString("appIdStr"));
            data.Set("guid", RadixHelper.UID(IdGenerater.GenerateId()));
            data.Set("timezone", "GMT +09:00");
            data.Set("appIdCompany", "OBSANOR");
            data.Set("wasRegistTimestamp", time);
            data.Set("gameIndex", LOG_APPINDEX);
            data.Set("company", "DRATADEX");
            data.Set("lang", "ko");
            data.Set("appIdGroup", player.User?.Get("appIdStr"));
            data.Set("country", "KR");
            data.Set("hiveCountry", "KR");
            data.Set("serverId", App.DistIdStr);
            data.Set("market", player.User?.GetString("market"));
            data.Set("playerId", player.AccountR);
            data.Set("vid", player.AccountR);
            data.Set("did", player.User?.Get("did"));
            data.Set("userId", player.Guid);
        }

        /// <summary>
        /// Shortcut for the static Log methods. It resolves the singleton HiveDataComponent and
        /// applies the extension check below to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool Enable() => HA.Enable(SingleComponent<HiveDataComponent>.Instance);

        /// <summary>
        /// True only while the feature flag is on and Load has created the consumer. Both
        /// conditions are checked again inside the queued send.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Enable(this HiveDataComponent self)
        {
            return App.EnableHiveData && self.HA != null;
        }

        /// <summary>
        /// A negative time means no time was given and is replaced by the current time in standard
        /// format. Zero and positive values are formatted with milliseconds, so the 0 that
        /// QueryLong returns for a missing startTime is formatted, not replaced.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string GetTimeDesc(long time)
        {
            if (time < 0L)
            {
                return DateMgr.Local.NowStdFormat;
            }
            else
            {
                return DateMgr.Local.GetTimeDesc(time, "yyyy-MM-dd HH:mm:ss.fff");
            }
        }

        /// <summary>
        /// Packs chapter and level into one checkpoint number: chapter 3 with level 12 gives 3012.
        /// Different pairs give different numbers only while level stays below 1000.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int GetBattleLevel(int chapter, int level)
        {
            return (chapter * 1000) + level;
        }

        /// <summary>
        /// Turns an int list into strings for a list-valued field: [5, 12] becomes ["5", "12"]. A
        /// null list gives an empty array, so the field is still written.
        /// </summary>
        private static string[] FormatList(IList<int> list)
        {
            if (list == null)
            {
                return Array.Empty<string>();
            }
            var items = new string[list.Count];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = list[i].ToString();
            }
            return items;
        }

        /// <summary>
        /// A string list is returned as the same list object, and null becomes an empty string
        /// array. The object return type lets both branches share one expression, and overload
        /// resolution sends List&lt;string&gt; arguments here rather than to the IList&lt;int&gt;
        /// version.
        /// </summary>
        private static object FormatList(List<string> list)
        {
            return list == null ? Array.Empty<string>() : (object)list;
        }

        /// <summary>
        /// Overload for player events: the shared fields are added on the calling thread, before
        /// the send is queued.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void DoTrack(this HiveDataComponent self, Player player, string event_name, DData data)
        {
            AddPublicData(self, player, data);
            DoTrack(self, event_name, data);
        }

        /// <summary>
        /// The send is queued on the executor named after HiveDataComponent instead of calling
        /// Track inline. The lambda checks the flag and HA again because Unload may clear HA
        /// between queuing and running, and in that case the event is dropped. Events without a
        /// player (online count, rank dump, guild summary) call this overload directly and carry no
        /// shared player fields.
        /// </summary>
        private static void DoTrack(this HiveDataComponent self, string event_name, DData data)
        {
            Executor.I.Dispatch(() =>
            {
                if (App.EnableHiveData && self.HA != null)
                {
                    self.HA.Track(event_name, data);
                }
            }, nameof(HiveDataComponent));
        }

        /// <summary>
        /// Periodic server-wide snapshot run by the scanner that Load starts. It sends counts of
        /// the player and session singletons under tower_online_num and uses the player-less
        /// DoTrack, so it sets its own guid and dateTime.
        /// </summary>
        private static void Scan(this HiveDataComponent self)
        {
            if (!self.Enable())
            {
                return;
            }
            DData data = new();
            data.Set("time", self.Now());
            // areaId is the first item of the group parsed from App.DistId; the rank dump and the
            // guild summary use the same value.
            data.Set("areaId", DistInfo.ParseGroup(App.DistId).Item1);
            data.Set("nowPeople", SingleComponent<PlayerComponent>.Instance.Count);
            data.Set("nowSession", SingleComponent<PlayerSessionComponent>.Instance.Count);
            data.Set("guid", RadixHelper.UID(IdGenerater.GenerateId()));
            data.Set("dateTime", self.Now());
            self.DoTrack("tower_online_num", data);
        }

        /// <summary>
        /// Handler for events reported by the client. Only the event name lineArray is forwarded,
        /// and it is renamed to tower_linearray. Any other name, and a disabled feature, still
        /// return Success, so the client gets no error for events that are ignored.
        /// </summary>
        public static async ETTask<DData> MSG_REPORT_TA_LOG(this HiveDataComponent self, Player player, DData args)
        {
            if (!self.Enable())
            {
                return ResponseUtil.Success;
            }
            string @event = args.QueryString("event");
            if (@event == "lineArray")
            {
                // ToLower applies to the fixed name, so the result is always "tower_linearray".
                @event = "tower_" + @event.ToLower();
            }
            else
            {
                return ResponseUtil.Success;
            }
            DData data = args.QueryData("log");
            // After the renaming above the event name cannot be empty, so in practice only a
            // missing log payload leads to CommonError, and its message is empty.
            if (string.IsNullOrEmpty(@event) || data == null)
            {
                return ResponseUtil.CommonError(string.Empty);
            }
            // The client's log DData becomes the event body, and the shared player fields are
            // written into it.
            self.DoTrack(player, @event, data);
            return ResponseUtil.Success;
        }

        #endregion

        #region 伙伴

        /// <summary>
        /// Partner change event. The four top-level values are written as strings. mateGrade is the
        /// Quality enum name when Quality defines the value and the plain number otherwise. Level,
        /// awaken, source and skin go into a nested extraLogBody built from key/value pairs.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogUnit(Player player, UnitEns unit, int type, int change, string logFrom = default, int skin = 0)
        {
            if (!HA.Enable())
            {
                return;
            }
            // An exception from the arguments or from building the event is logged here and does
            // not reach the caller. The other Log methods use the same pattern.
            try
            {
                DData data = new();
                data.Set("mateId", $"{unit.UnitId}");
                data.Set("mateGrade", $"{(Quality)unit.Quality}");
                data.Set("mateChangeFlag", $"{type}");
                data.Set("mateChangeAmount", $"{change}");
                data.Set("extraLogBody", new DData(
                    "logfrom", logFrom,
                    "level", unit.Level,
                    "awaken", unit.Awaken,
                    "skin", skin));
                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "pub_mate_log", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 通用

        /// <summary>
        /// Generic level change: levelUpType names what changed level, bLevel is the level before
        /// and cLevel the level after, both taken from the caller.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogLevelUp(Player player, string levelUpType, int bLevel, int cLevel)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("levelPrev", bLevel);
                data.Set("levelUpType", levelUpType);
                data.Set("level", cLevel);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "pub_levelup_log", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// 梯游戏币/商城点数/钻石 获得/消费日志(7)
        /// </summary>
        /// <param name="player">玩家对象</param>
        /// <param name="itemId">道具Id</param>
        /// <param name="amountPrev">变动前</param>
        /// <param name="amountVar">变动数</param>
        /// <param name="amountCurr">变动后</param>
        /// <param name="logFrom">日志类型样式</param>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogCurrency(Player player,
                                       int itemId, long amountPrev, long amountVar, long amountCurr,
                                       string logFrom)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                // assetName is the item id as text and actionName is the caller's logFrom. All
                // three amounts are passed through as given.
                DData data = new();
                data.Set("assetName", $"{itemId}");
                data.Set("actionName", logFrom);
                data.Set("amountPrev", amountPrev);
                data.Set("amountVar", amountVar);
                data.Set("amountCurr", amountCurr);
                data.Set("contentsModeTypeName", "raid");
                // isPaid is "Y" only for asset id 1002 and "N" for every other id.
                // contentsModeTypeName is the fixed text raid for every call.
                data.Set("isPaid", itemId == 1002 ? "Y" : "N");

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "pub_asset_log", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        /// <summary>
        /// 通用道具获得/消失参数 (7)
        /// </summary>
        /// <param name="player">玩家对象</param>
        /// <param name="classId">获得/消失道具的ClassID</param>
        /// <param name="current">获得/消失后道具的数量</param>
        /// <param name="delta">获得/消失道具的数量</param>
        /// <param name="logFrom">获得消失来源</param>
        /// <param name="isGot">获得还是消失</param>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogItem(Player player, int classId, int current, int delta, string logFrom, bool isGot = true)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                // itemId is the config class id. The event goes to tower_item_log, unlike the
                // currency log above.
                DData data = new();
                data.Set("itemId", classId);
                // changeType 0 records a gain (isGot true, the default) and 1 a loss. changeNum is
                // the caller's delta and leftNum the count after the change.
                data.Set("changeType", isGot ? 0 : 1);
                data.Set("changeNum", delta);
                data.Set("leftNum", current);
                data.Set("reason", logFrom);
                // The name is added only when the config lookup finds classId. Otherwise the event
                // is still sent, just without itemName.
                ItemConfig item = ItemConfigCategory.Instance.Get(classId);
                if (item != null)
                {
                    data.Set("itemName", item.Name);
                }
                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_item_log", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 充值
        /// <summary>
        /// Payment-complete event. diamond is the balance captured before the credit, and the
        /// current Profile.Diamond is read here as the after value, so this must run after the
        /// diamonds are added. For example, 500 before and 1100 now log getDiamond 600. Order
        /// fields are copied from the order DData by their short keys.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogOrderFinish(Role role, string billNo, long diamond, DData order)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                // The pay and voucher counters are read from the role's charge record at call
                // time, so they include this order only if the caller has already updated it.
                var charge = role.Charge;
                DData data = new();
                data.Set("paymentMoney", order.Query("paid"));
                data.Set("payNum", charge.TotalTimes);
                data.Set("moneyType", order.Query("payc"));
                data.Set("paymentCpId", billNo);
                data.Set("paymentId", order.QueryString("orderId", string.Empty));
                data.Set("paymentItem", order.Query("product"));
                data.Set("giftType", order.Query("giftt"));
                data.Set("giftId", order.Query("gifti"));
                data.Set("buyNum", charge.VoucherTimes);
                // RealCharged is multiplied by 100 before logging; 12 becomes 1200.
                data.Set("openIdCount", charge.RealCharged * 100);
                data.Set("leftDiamond", diamond);
                long after = role.Profile.Diamond;
                data.Set("afterDiamond", after);
                data.Set("getDiamond", after - diamond);
                data.Set("finishTime", DateMgr.Local.NowStdFormat);
                // pkId is set only when the order names a gift category, that category has a
                // config, and the stage from gifti (0 when absent) exists in it. Pack id 7 at
                // stage 3 gives "7_3".
                string category = order.QueryString("giftt");
                if (!string.IsNullOrEmpty(category))
                {
                    GiftPacksConfig packs = GiftPacksConfigCategory.Instance.Get(category);
                    if (packs != null)
                    {
                        int stage = order.QueryInt("gifti", 0);
                        GiftPackConfig pack = packs.GetCategory()?.GetConfig(stage);
                        if (pack != null)
                        {
                            data.Set("pkId", $"{packs.Id}_{pack.Stage}");
                        }
                    }
                }
                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_charge_log", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        #endregion

        #region 玩家属性

        [Conditional("ENABLE_HIVELOG")]
        public static void LogProperty(Player player, string propertyName, string propertyValue)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                // propertyDataType is always the text string, so callers pass every value already
                // converted to text.
                DData data = new();
                data.Set("propertyName", propertyName);
                data.Set("propertyValue", propertyValue);
                data.Set("propertyDataType", "string");

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "pub_user_property_log", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 关卡
        /// <summary>
        /// Chapter battle event. startTime and costTime come from the client args, with 0 when
        /// absent. ChapterFailTimes is read at call time: 0 marks a first attempt, and attendTimes
        /// is failures plus one, so two earlier failures log attendTimes 3 and isFirst false.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogBattleChapter(Player player, int chapter, int level, bool isWin, DData args)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                SerProfileInfo ser = player.Role.SerProfile;
                DData data = new();
                data.Set("mapId", chapter);
                // checkPoint packs chapter and level; chapter 2 with level 5 gives 2005.
                data.Set("checkPoint", GetBattleLevel(chapter, level));
                data.Set("startTime", GetTimeDesc(args.QueryLong("startTime", 0)));
                data.Set("timeUsed", args.QueryInt("costTime", 0));
                data.Set("isWin", isWin);
                data.Set("isFirst", ser.ChapterFailTimes == 0);
                data.Set("attendTimes", ser.ChapterFailTimes + 1);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_chapter", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 抽卡

        /// <summary>
        /// Event for one drawn hero. actionType is 0 for free draws whatever type says. wishList
        /// holds the wish ids as strings, or an empty array when null. luckyBf and luckyNow are the
        /// caller's before and after values.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogDraw(Player player, string order,
            int camp, int type, IList<int> wish, int index,
            int drawId, bool guarrantee, int before, int now,
            bool free = false)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("pool", 1);
                data.Set("camp", camp);
                data.Set("orderId", order);
                data.Set("actionType", free ? 0 : type);
                data.Set("heroId", drawId);
                data.Set("ifGarantee", guarrantee);
                data.Set("wishList", FormatList(wish));
                // attendTimes adds index to the value of GetRecord(player, 1501, 44): a record of
                // 20 with index 3 logs 23.
                data.Set("attendTimes", PlayerExtension.GetRecord(player, 1501, 44) + index);
                data.Set("luckyBf", before);
                data.Set("luckyNow", now);
                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_draw", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 遗产

        /// <summary>
        /// beforeStar comes from the caller and starLvNow is read from the shape, so call this
        /// after the star has changed.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogShape(Player player, ShapeEns shape, int type, int beforeStar)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", type);
                data.Set("castleId", shape.ClassId);
                data.Set("starLvBf", beforeStar);
                data.Set("starLvNow", shape.Star);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_shape", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        #endregion

        #region 神器突破

        /// <summary>
        /// The before star is taken as current minus one, so this must run after the artifact's
        /// star has gone up by exactly one. Star 4 logs starf 3 and starow 4.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogArtifactStarUp(Player player, CollectionEns artifact)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("colId", artifact.ID);
                data.Set("colQuality", artifact.GetQuality());
                int now = artifact.Star;
                data.Set("starf", now - 1);
                data.Set("starow", now);
                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_col_starup", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        #endregion

        #region 通用装备

        /// <summary>
        /// Equipment gain or loss. classId and iid are already text, and amount and reason are
        /// passed through.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogEquip(Player player, int actionType, string classId, string iid, int amount, string logFrom)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", actionType);
                data.Set("eqId", classId);
                data.Set("eqUid", iid);
                data.Set("eqNum", amount);
                data.Set("reason", logFrom);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_eq_gain", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Equipment level operation: before and after levels come from the caller, and id, index
        /// and quality are read from the equip.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogEquipOper(Player player, EquipEns equip, int type, int bLevel, int cLevel)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", type);
                data.Set("eqId", equip.ClassId);
                data.Set("eqUid", equip.Index);
                data.Set("lvBf", bLevel);
                data.Set("lvNow", cLevel);
                data.Set("eqQuality", equip.GetQuality());
                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_eq_operate", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Equipping a hero, with actionType fixed at 1. eqPosition is the EquipType enum name, and
        /// hero and equipment ids and level are read from the objects passed in.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogEquipUp(Player player, UnitEns unit, EquipEns equip, EquipType type)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 1);
                data.Set("heroId", unit.UnitId);
                data.Set("heroUid", unit.Index);
                data.Set("eqPosition", type.ToString());
                data.Set("eqId", equip.ClassId);
                data.Set("eqUid", equip.Index);
                data.Set("eqLevel", equip.Level);
                data.Set("eqQuality", equip.GetQuality());
                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_eq_attach", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        #endregion

        #region 秘技

        /// <summary>
        /// Treasure box opening: box id and count from the caller.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogTreasureOpen(Player player, int id, int amount)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("boxId", id);
                data.Set("boxNum", amount);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_treasure_box", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 专属装备

        /// <summary>
        /// The three exclusive-item methods share tower_exclusive_eq and differ by actionType: 1
        /// activate with levels 0 and 0, 2 upgrade, 3 rollback.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogHolyItemActive(Player player, int classId)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 1);
                data.Set("heroId", classId);
                data.Set("lvBf", 0);
                data.Set("lvNow", 0);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_exclusive_eq", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// level is the new level, so an upgrade to 5 logs lvBf 4 and lvNow 5.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogHolyItemUpgrade(Player player, int classId, int level)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 2);
                data.Set("heroId", classId);
                data.Set("lvBf", level - 1);
                data.Set("lvNow", level);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_exclusive_eq", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// level is the level before the rollback, and lvNow is always 0.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogHolyItemRollback(Player player, int classId, int level)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 3);
                data.Set("heroId", classId);
                data.Set("lvBf", level);
                data.Set("lvNow", 0);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_exclusive_eq", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 外观
        /// <summary>
        /// Appearance event; action, type and classId are passed through unchanged.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogFigure(Player player, int type, int classId, int action)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", action);
                data.Set("outlookType", type);
                data.Set("outlookId", classId);
                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_appearance", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        #endregion

        #region 通天塔
        /// <summary>
        /// beforeLevel comes from the caller and the current level from the player's
        /// EngineTalentInfo, so call this after the level has changed.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogCastleEngine(Role role, int beforeLevel)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("lvBf", beforeLevel);
                data.Set("lvNow", role.Player.EngineTalentInfo.Level);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_engine_lvup", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 生产
        /// <summary>
        /// Reads ArtisanLevel after the upgrade and takes it to be a one-level step: level 6 logs 5
        /// to 6.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogArtisanUpgrade(Player player)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 2);
                data.Set("lvBf", player.Profile.ArtisanLevel - 1);
                data.Set("lvNow", player.Profile.ArtisanLevel);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_artisan", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 铸造
        /// <summary>
        /// actionType holds the draw count, and cupponType is 1 for diamond draws and 2 otherwise.
        /// luckyBf subtracts times from the current ShapeScore, so the score must already include
        /// this draw: score 37 after 10 draws logs 27 to 37.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogShapeDraw(Player player, int times, bool diamond, bool garantee)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", times);
                data.Set("cupponType", diamond ? 1 : 2);
                data.Set("luckyBf", player.DrawInfo.ShapeScore - times);
                data.Set("luckyNow", player.DrawInfo.ShapeScore);
                data.Set("ifGarantee", garantee);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_forge", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 黄道召唤
        /// <summary>
        /// Zodiac recruit event: pool and number of recruits from the caller.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogDrawPart(Role role, int pool, int times)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("pool", pool);
                data.Set("recruitNum", times);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_assembly_recruit", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 圣遗物
        /// <summary>
        /// Relic change: starBf is the caller's beforeLevel and starNow is the relic's current
        /// Level.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogRelic(Player player, RelicEns relic, string type, int beforeLevel)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionCn", type);
                data.Set("rtreasureId", relic.ClassId);
                data.Set("starBf", beforeLevel);
                data.Set("starNow", relic.Level);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_rtreasure", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// prog is the draw progress before the draw and RelicDrawProg is the progress after it.
        /// attendTimes is the role's progress read with GetTaskProg(1072, 0).
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogRelicDraw(Role role, int card, int times, int prog)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("recruitNum", times);
                data.Set("pool", card);
                data.Set("luckyBf", prog);
                data.Set("luckyNow", role.Profile.RelicDrawProg);
                data.Set("attendTimes", role.GetTaskProg(1072, 0));

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_rt_recruit", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 王座/纹章

        /// <summary>
        /// The throne wrappers map each change to an actionType and supply the before values: 0 or
        /// 1 for a gain (0 when composed, with level 0 before), 2 upgrade, 3 star-up, 4 rebirth, 5
        /// energy, 6 energy off. The after values always come from the throne itself.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogThroneGain(ThroneEns throne, bool composed)
            => LogThrone(throne, composed ? 0 : 1, 0, throne.Star, throne.Inject);

        /// <summary>
        /// Level before is current minus one, so level 8 logs 7 to 8. The star is logged unchanged.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogThroneUpgrade(ThroneEns throne)
            => LogThrone(throne, 2, throne.Level - 1, throne.Star, throne.Inject);

        /// <summary>
        /// Star before is current minus one, and the level is logged unchanged.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogThroneStarUp(ThroneEns throne)
            => LogThrone(throne, 3, throne.Level, throne.Star - 1, throne.Inject);

        /// <summary>
        /// The rebirth wrapper takes the before level and star from the caller instead of deriving
        /// them from the throne.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogThroneRebirth(ThroneEns throne, int level, int star)
            => LogThrone(throne, 4, level, star, throne.Inject);

        [Conditional("ENABLE_HIVELOG")]
        public static void LogThroneEnergy(ThroneEns throne)
            => LogThrone(throne, 5, throne.Level, throne.Star, throne.Inject);

        /// <summary>
        /// attachId uses the caller's value instead of throne.Inject, unlike the other wrappers.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogThroneEnergyOff(ThroneEns throne, int injiect)
            => LogThrone(throne, 6, throne.Level, throne.Star, injiect);

        /// <summary>
        /// Shared body of the throne wrappers. It has no Conditional attribute itself, but as a
        /// private method it is reached only through them. The player comes from
        /// throne.Domain.Player.
        /// </summary>
        private static void LogThrone(ThroneEns throne, int type, int level, int star, int inject)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", type);
                data.Set("deedId", throne.ClassId);
                data.Set("lvBf", level);
                data.Set("lvNow", throne.Level);
                data.Set("starBf", star);
                data.Set("starNow", throne.Star);
                data.Set("attachId", inject);
                SingleComponent<HiveDataComponent>.Instance.DoTrack(throne.Domain.Player, "tower_deed", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Part event: action, assembly type, part id, part uid and count from the caller, sent as
        /// tower_rt_obtain.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogPart(Role role, int action, int assembly, int id, string uid, int num)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", action);
                data.Set("assemblyType", assembly);
                data.Set("assemblyId", id);
                data.Set("assemblyUid", uid);
                data.Set("itemNum", num);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_rt_obtain", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Emblem operation. The attribute lists before and after go through the string-list
        /// FormatList, so null lists are logged as empty arrays. num defaults to 0.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogEmblem(Player player, int type, int itemId, string itemIID, int quality, int rate,
                                     int lv, int nLv, int resetValue, List<string> skills, List<string> nSkills,
                                     string reason, string feedType, int num = 0)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", type);
                data.Set("feedType", feedType);
                data.Set("armId", itemId);
                data.Set("armUid", itemIID);
                data.Set("armQuality", quality);
                data.Set("succRate", rate);
                data.Set("forgelvBf", lv);
                data.Set("forgelvNow", nLv);
                data.Set("resetNum", resetValue);
                data.Set("atrlistBf", FormatList(skills));
                data.Set("atrlistNow", FormatList(nSkills));
                data.Set("reason", reason);
                data.Set("itemNum", num);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_arm", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Emblem attach or swap. attachType is always 1, and the before and after emblem data are
        /// logged as their string forms. Both DData arguments must be non-null: a null one throws
        /// inside the try, so the error is logged and no event is sent.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogEquipEmblem(Player player, int type, int unitId, string unitIID, int slot,
                                          int emblemId, string emblemIID, DData emblemData,
                                          int emblemNId, string emblemNIID, DData emblemNData,
                                          string eqType)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", type);
                data.Set("attachType", 1);
                data.Set("attachId", unitId);
                data.Set("attachUid", unitIID);
                data.Set("position", slot);
                data.Set("eqIdBf", emblemId);
                data.Set("eqUidBf", emblemIID);
                data.Set("eqAttrBf", emblemData.ToString());
                data.Set("eqIdNow", emblemNId);
                data.Set("eqUidNow", emblemNIID);
                data.Set("eqType", eqType);
                data.Set("eqAttrNow", emblemNData.ToString());

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_armattach", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        #endregion

        #region 公会

        /// <summary>
        /// Nested cocInfo block shared by the guild events: notice, slogan (as declaration) and
        /// yesterday's activity, read at call time.
        /// </summary>
        public static DData GetLegionInfo(Legion legion)
        {
            DData data = new();
            data.Set("notice", legion.Profile.Notice);
            data.Set("declaration", legion.Profile.Slogan);
            data.Set("active", legion.Profile.YesterdayActive);
            return data;
        }

        /// <summary>
        /// The guild events all go to tower_coc, each with an actionType and a matching label in
        /// actionCn. targetType 1 points at the guild, 2 at the acting role, 3 at another member
        /// given by id. erPosition is usually the actor's post from GetPost.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogLegionCreate(Role role, Legion legion)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 1);
                data.Set("actionCn", "创建公会");
                data.Set("cocId", legion.Guid);
                data.Set("cocCn", legion.Name);
                data.Set("cocInfo", GetLegionInfo(legion));
                data.Set("erPosition", legion.GetPost(role.Guid));
                data.Set("targetType", 1);
                data.Set("targetId", legion.Guid);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_coc", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Application: actionType 3, and the target is the applying role.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogLegionApply(Role role, Legion legion)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 3);
                data.Set("actionCn", "申请入会");
                data.Set("cocId", legion.Guid);
                data.Set("cocCn", legion.Name);
                data.Set("cocInfo", GetLegionInfo(legion));
                data.Set("erPosition", legion.GetPost(role.Guid));
                data.Set("targetType", 2);
                data.Set("targetId", role.Guid);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_coc", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Approval: target is the id of the member being approved, and erPosition is the
        /// approver's post.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogLegionAgree(Role role, Legion legion, string target)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 5);
                data.Set("actionCn", "批准入会");
                data.Set("cocId", legion.Guid);
                data.Set("cocCn", legion.Name);
                data.Set("cocInfo", GetLegionInfo(legion));
                data.Set("erPosition", legion.GetPost(role.Guid));
                data.Set("targetType", 3);
                data.Set("targetId", target);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_coc", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Rejection uses actionType 62 with the same target layout as approval.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogLegionReject(Role role, Legion legion, string target)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 62);
                data.Set("actionCn", "拒绝入会");
                data.Set("cocId", legion.Guid);
                data.Set("cocCn", legion.Name);
                data.Set("cocInfo", GetLegionInfo(legion));
                data.Set("erPosition", legion.GetPost(role.Guid));
                data.Set("targetType", 3);
                data.Set("targetId", target);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_coc", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Join: actionType 6, and the target is the joining role with its post read at call time.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogLegionJoin(Role role, Legion legion)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 6);
                data.Set("actionCn", "加入入会");
                data.Set("cocId", legion.Guid);
                data.Set("cocCn", legion.Name);
                data.Set("cocInfo", GetLegionInfo(legion));
                data.Set("erPosition", legion.GetPost(role.Guid));
                data.Set("targetType", 2);
                data.Set("targetId", role.Guid);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_coc", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// This overload makes the role itself the target. erPosition and targetPsBf are fixed at
        /// 50, and targetPsNow is the role's post read now.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogLegionTransfer(Role role, Legion legion)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 7);
                data.Set("actionCn", "会长传位");
                data.Set("cocId", legion.Guid);
                data.Set("cocCn", legion.Name);
                data.Set("cocInfo", GetLegionInfo(legion));
                data.Set("erPosition", 50);
                data.Set("targetType", 2);
                data.Set("targetId", role.Guid);
                data.Set("targetPsBf", 50);
                data.Set("targetPsNow", legion.GetPost(role.Guid));

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_coc", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// This overload targets another member by id. The previous post comes from the caller and
        /// the new post is read from the guild, so call it after the change.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogLegionTransfer(Role role, Legion legion, string target, int prePost)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 7);
                data.Set("actionCn", "会长传位");
                data.Set("cocId", legion.Guid);
                data.Set("cocCn", legion.Name);
                data.Set("cocInfo", GetLegionInfo(legion));
                data.Set("erPosition", 50);
                data.Set("targetType", 3);
                data.Set("targetId", target);
                data.Set("targetPsBf", prePost);
                data.Set("targetPsNow", legion.GetPost(target));

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_coc", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Post change: prePost is the target's old post and the new post is read now. erPosition
        /// is the acting role's post.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogLegionPost(Role role, Legion legion, string target, int prePost)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 8);
                data.Set("actionCn", "职位变更");
                data.Set("cocId", legion.Guid);
                data.Set("cocCn", legion.Name);
                data.Set("cocInfo", GetLegionInfo(legion));
                data.Set("erPosition", legion.GetPost(role.Guid));
                data.Set("targetType", 3);
                data.Set("targetId", target);
                data.Set("targetPsBf", prePost);
                data.Set("targetPsNow", legion.GetPost(target));

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_coc", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Voluntary quit: the leaving role's post comes from the caller rather than from GetPost.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogLegionQuit(Role role, Legion legion, int post)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 9);
                data.Set("actionCn", "主动退出");
                data.Set("cocId", legion.Guid);
                data.Set("cocCn", legion.Name);
                data.Set("cocInfo", GetLegionInfo(legion));
                data.Set("erPosition", post);
                data.Set("targetType", 2);
                data.Set("targetId", role.Guid);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_coc", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Kick: targetPsBf records the kicked member's former post, and no targetPsNow is set.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogLegionKickout(Role role, Legion legion, string guid, int post)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 10);
                data.Set("actionCn", "踢出公会");
                data.Set("cocId", legion.Guid);
                data.Set("cocCn", legion.Name);
                data.Set("cocInfo", GetLegionInfo(legion));
                data.Set("erPosition", legion.GetPost(role.Guid));
                data.Set("targetType", 3);
                data.Set("targetId", guid);
                data.Set("targetPsBf", post);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_coc", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Dismissal fixes erPosition at 50 and targets the guild itself.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogLegionDimiss(Role role, Legion legion)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 12);
                data.Set("actionCn", "解散公会");
                data.Set("cocId", legion.Guid);
                data.Set("cocCn", legion.Name);
                data.Set("cocInfo", GetLegionInfo(legion));
                data.Set("erPosition", 50);
                data.Set("targetType", 1);
                data.Set("targetId", legion.Guid);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_coc", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Notice edit: cocInfo shows the notice as it is at call time.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogLegionNotice(Role role, Legion legion)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 13);
                data.Set("actionCn", "修改公会公告");
                data.Set("cocId", legion.Guid);
                data.Set("cocCn", legion.Name);
                data.Set("cocInfo", GetLegionInfo(legion));
                data.Set("erPosition", legion.GetPost(role.Guid));
                data.Set("targetType", 1);
                data.Set("targetId", legion.Guid);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_coc", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Slogan edit: same layout as the notice edit with actionType 14.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogLegionSlogan(Role role, Legion legion)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 14);
                data.Set("actionCn", "修改公会宣言");
                data.Set("cocId", legion.Guid);
                data.Set("cocCn", legion.Name);
                data.Set("cocInfo", GetLegionInfo(legion));
                data.Set("erPosition", legion.GetPost(role.Guid));
                data.Set("targetType", 1);
                data.Set("targetId", legion.Guid);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_coc", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Guild help event. frInfo, with this server's id and the helper's id, is added only when
        /// frGuid is not empty, and bf and now default to 0.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogLegionAid(Player player, string guid, int id, int action, int bf = 0, int now = 0, string frGuid = "")
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("camp", id);
                data.Set("actionType", action);
                data.Set("luckyBf", bf);
                data.Set("luckyNow", now);
                data.Set("orderId", guid);
                if (!string.IsNullOrEmpty(frGuid))
                {
                    data.Set("frInfo", new DData(
                        "dServerid", App.DistIdStr,
                        "dRoleid", frGuid));
                }

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_cochelp", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 外装

        /// <summary>
        /// Attach events take unit as a numeric id. It is logged encoded by RadixHelper.UID, and
        /// its UnitId is added only when the throne's domain still finds that unit.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogThroneOn(ThroneEns throne, long unit, int slot)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 1);
                data.Set("attachId", throne.ClassId);
                data.Set("position", slot);
                data.Set("eqUidNow", RadixHelper.UID(unit));
                UnitEns xunit = throne.Domain.GetUnit(unit);
                if (xunit != null)
                {
                    data.Set("eqIdNow", xunit.UnitId);
                }
                SingleComponent<HiveDataComponent>.Instance.DoTrack(throne.Domain.Player, "tower_deedattach", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Same layout as attach with actionType 2, but the before fields are filled instead of the
        /// now fields.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogThroneOff(ThroneEns throne, long unit, int slot)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 2);
                data.Set("attachId", throne.ClassId);
                data.Set("position", slot);
                data.Set("eqUidBf", RadixHelper.UID(unit));
                UnitEns xunit = throne.Domain.GetUnit(unit);
                if (xunit != null)
                {
                    data.Set("eqIdBf", xunit.UnitId);
                }
                SingleComponent<HiveDataComponent>.Instance.DoTrack(throne.Domain.Player, "tower_deedattach", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Replace fills both sides and looks up before and unit separately, so either id field can
        /// be missing if its lookup fails.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogThroneReplace(ThroneEns throne, long before, long unit, int slot)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 3);
                data.Set("attachId", throne.ClassId);
                data.Set("position", slot);
                data.Set("eqUidBf", RadixHelper.UID(before));
                data.Set("eqUidNow", RadixHelper.UID(unit));
                UnitEns xunit = throne.Domain.GetUnit(before);
                if (xunit != null)
                {
                    data.Set("eqIdBf", xunit.UnitId);
                }
                xunit = throne.Domain.GetUnit(unit);
                if (xunit != null)
                {
                    data.Set("eqIdNow", xunit.UnitId);
                }
                SingleComponent<HiveDataComponent>.Instance.DoTrack(throne.Domain.Player, "tower_deedattach", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 星盘
        /// <summary>
        /// Upgrade is actionType 1 and reset is 2. level is the career level before the change.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogZodiacUpgrade(Role role, UnitJob job, int level) => LogZodiac(role, 1, job, level);

        [Conditional("ENABLE_HIVELOG")]
        public static void LogZodiacReset(Role role, UnitJob job, int level) => LogZodiac(role, 2, job, level);

        /// <summary>
        /// lvNow is looked up from ZodiacConfigCategory for the role's player and job, so it
        /// reflects the state at call time.
        /// </summary>
        private static void LogZodiac(Role role, int type, UnitJob job, int level)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", type);
                data.Set("career", (int)job);
                data.Set("lvBf", level);
                data.Set("lvNow", ZodiacConfigCategory.Instance.GetJobLevel(role.Player, job));
                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_constellation", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 悬赏任务

        /// <summary>
        /// Reward board event: description and config ids from the assignment, and quality as its
        /// integer value.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogRewardBoard(Player player, RewardBoardEns assign, Quality quality)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("taskId", assign.DescID);
                data.Set("configId", assign.ConfigID);
                data.Set("quality", (int)quality);
                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_rewardboard", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 迷城
        /// <summary>
        /// Mystery map progress: before and after progress with battle, event and box counts, all
        /// from the caller.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogSecretMapValue(Player player, int id, int before, int after, int battle, int eventNum, int boxNum)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("instanceId", id);
                data.Set("progressBf", before);
                data.Set("progressNow", after);
                data.Set("battleNum", battle);
                data.Set("eventNum", eventNum);
                data.Set("boxNum", boxNum);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_mystery", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        #endregion

        #region 矿场

        [Conditional("ENABLE_HIVELOG")]
        public static void LogMineUnlock(Role role, int lodeID)
        {
        }

        [Conditional("ENABLE_HIVELOG")]
        public static void LogMineChallenge(Role role, LodeEns lode, bool isWin, int level)
        {
        }

        [Conditional("ENABLE_HIVELOG")]
        public static void LogMineCollect(Role role, LodeEns lode)
        {
        }

        /// <summary>
        /// The public entry turns the lode id into text and a null result into an empty string
        /// before calling the shared body.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogMineOper(Role role, int type, int lodeId, string result, int bLv, int nLv)
        {
            LogMineOper(role, type, lodeId.ToString(), result ?? string.Empty, bLv, nLv);
        }

        /// <summary>
        /// Shared mine body. mineId takes text, so more than one lode can be passed as one string,
        /// and the level pair is passed through.
        /// </summary>
        private static void LogMineOper(Role role, int type, string lodes, string result, int bLv, int nLv)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                _ = role.Lodes;

                DData data = new();
                data.Set("actionType", type);
                data.Set("mineId", lodes);
                data.Set("resultStr", result);
                data.Set("lvBf", bLv);
                data.Set("lvNow", nLv);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_mine", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 骰子

        /// <summary>
        /// Roll event: actionType 2 for auto rolls and 1 for manual ones. Before values come from
        /// the caller. After values are read now from the position and the item counts 1139, 1140
        /// and 1141, so call this after the roll is applied. lvBf and lvNow both hold the current
        /// level.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogDiceMapRoll(Role role, bool isAuto, int mapId, int roll, int bfPos, int bfDice, int bfCoin, int bfScore)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", isAuto ? 2 : 1);
                data.Set("mapId", mapId);
                data.Set("rollNum", roll);
                data.Set("gridBf", bfPos);
                data.Set("gridNow", role.DiceMapInfo.PosIndex);
                data.Set("diceBf", bfDice);
                data.Set("diceNow", role.GetItemNum(1139));
                data.Set("scoreBf", bfScore);
                data.Set("scoreNow", role.GetItemNum(1141));
                data.Set("lvBf", role.DiceMapInfo.Level);
                data.Set("lvNow", role.DiceMapInfo.Level);
                data.Set("valueBf", bfCoin);
                data.Set("valueNow", role.GetItemNum(1140));
                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_rebyrinth", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Event upgrade: logs the building id with level and level + 1 as before and after, so
        /// level is the old level. If there is no config for the current map level, the method
        /// returns without sending.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogDiceMapEventUp(Role role, int id, int level)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                var map = DiceMapLevelConfigCategory.Instance.Get(role.DiceMapInfo.Level);
                if (map == null)
                {
                    return;
                }
                DData data = new();
                data.Set("actionType", 3);
                data.Set("mapId", map.Map);
                data.Set("bdrowBf", new DData("bdId", id.ToString(), "bdLv", level));
                data.Set("bdrowNow", new DData("bdId", id.ToString(), "bdLv", level + 1));
                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_rebyrinth", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Map level-up takes the before level as current minus one. A missing level config also
        /// stops the event.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogDiceMapUp(Role role)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                var map = DiceMapLevelConfigCategory.Instance.Get(role.DiceMapInfo.Level);
                if (map == null)
                {
                    return;
                }
                DData data = new();
                data.Set("actionType", 3);
                data.Set("mapId", map.Map);
                data.Set("lvBf", role.DiceMapInfo.Level - 1);
                data.Set("lvNow", role.DiceMapInfo.Level);
                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_rebyrinth", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        /// <summary>
        /// 峡谷天道
        /// </summary>
        /// <param name="player">玩家</param>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogCastlePeakGod(Player player, int level)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                // Level 1 is logged as actionType 1 and any other level as 2. level is the new
                // level, so level 1 logs 0 to 1.
                DData data = new();
                data.Set("actionType", level > 1 ? 2 : 1);
                data.Set("lvBf", level - 1);
                data.Set("lvNow", level);
                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_raydoor", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Arena battle from either side: when isActive is true the attacker's info is self,
        /// otherwise the defender's. free is the remaining free battles clamped at zero, so a
        /// maximum of 5 with 7 battles gives 0. itemId is fixed at 1217 and itemNum is the caller's
        /// cost.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogBattleLadder(Role role, bool isActive, string battleID, bool isWin, int costItem, BattleResult result)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                int free = Math.Max(0, role.LadderInfo.GetMaxFreeBattleTimes() - role.LadderInfo.BattleCount);
                BattleRoleInfo self = isActive ? result.Atker : result.Defer;
                BattleRoleInfo enemy = isActive ? result.Defer : result.Atker;

                DData data = new();
                data.Set("actionType", isActive ? 1 : 2);
                data.Set("battleUid", battleID);
                data.Set("lineupPower", self.Power);
                data.Set("opponentId", RadixHelper.UID(enemy.ActorId));
                data.Set("opponentPower", enemy.Power);
                data.Set("itemId", 1217);
                data.Set("itemNum", costItem);
                data.Set("isWin", isWin);
                data.Set("rankBf", self.BeforeRank);
                data.Set("rankNow", self.Rank);
                // scoreBf subtracts WinScore from self's current score: 1230 and 15 give 1215.
                data.Set("scoreBf", self.Score - result.WinScore);
                data.Set("scoreNow", self.Score);
                data.Set("leftTimes", free);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_areana", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// copyType and step each reduce their input to two values: 1 stays 1 and anything else
        /// becomes 2.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogExercise(Role role, int type, int level, int id, bool isWin)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("copyType", type == 1 ? 1 : 2);
                data.Set("step", level == 1 ? 1 : 2);
                data.Set("copyId", id);
                data.Set("isWin", isWin);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_battle_place", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Star-map stage with actionType fixed at 1. Start time and cost time come from args with
        /// the same defaults as the chapter log, and the stage number is logged without packing.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogTohne(Player player, int chapter, int level,
                                    bool isWin, int newStar, int maxStar, DData args)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", 1);
                data.Set("mapId", chapter);
                data.Set("checkpoint", level);
                data.Set("startTime", GetTimeDesc(args.QueryLong("startTime", 0)));
                data.Set("timeUsed", args.QueryInt("costTime", 0));
                data.Set("isWin", isWin);
                data.Set("stars", newStar);
                data.Set("maxStars", maxStar);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_star_wild_copy", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Guild boss start: bossType Boss_Open, bossUid the guild's id, actionType Boss_Start, and
        /// difficulty as bossId.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogLegionBossBegin(Role role, int difficulty)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("bossType", Boss_Open);
                data.Set("bossId", difficulty);
                data.Set("bossUid", role.Legion.Guid);
                data.Set("activityName", "公会");
                data.Set("actionType", Boss_Start);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_boss_attack", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Guild boss end: resultStr is always "1", and infoNow pairs this fight's damage with the
        /// guild's LegionBossDamage.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogLegionBossEnd(Role role, long damage, int difficulty)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("bossType", Boss_Open);
                data.Set("bossId", difficulty);
                data.Set("bossUid", role.Legion.Guid);
                data.Set("activityName", "公会");
                data.Set("actionType", Boss_End);
                data.Set("resultStr", "1");
                data.Set("infoNow", new DData(
                    "damage", damage,
                    "highest_damage", role.Legion.LegionBossDamage));

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_boss_attack", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Synchronous entry for the daily boss log. The event needs an awaited rank lookup, so the
        /// work runs as a detached coroutine and this method returns before anything is sent.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogDailyBoss(Role role, int optType, DData other = null)
        {
            if (!HA.Enable())
            {
                return;
            }
            DoLogDailyBoss(role, optType, other).Coroutine();
        }

        /// <summary>
        /// A null theme is replaced by the role's Kuroshio theme for type. If there is still none,
        /// nothing is logged.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogKuroshio(Role role, Theme theme, int type, int optType, int bossId, DData other = null)
        {
            if (!HA.Enable())
            {
                return;
            }
            if(theme == null)
            {
                theme = role.GetThemeKuroshio(type);
            }
            if(theme == null)
            {
                return;
            }
            DoLogKuroshio(role, theme, type, optType, bossId, other).Coroutine();
        }

        /// <summary>
        /// Looks up the role's ThemeBoss by the handler's id and skips logging when the role has
        /// none. The handler is passed on for the rank date and index.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogThemeBoss(Role role, IThemeRankHandler handler, int optType, DData other = null)
        {
            if (!HA.Enable())
            {
                return;
            }
            var theme = role.GetTheme<ThemeBoss>(handler.ID);
            if (theme == null)
            {
                return;
            }
            DoLogThemeBoss(role, theme, handler, optType, other).Coroutine();
        }

        /// <summary>
        /// Zone rank battle: info1, info2 and info3 are blocks built by the caller and logged as
        /// infoBf, infoNow and defNow.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogZoneDanBattle(Player player, int type, string season,
                                            DData info1, DData info2, DData info3)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", type);
                data.Set("season", season);
                data.Set("infoBf", info1);
                data.Set("infoNow", info2);
                data.Set("defNow", info3);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_peakthrone", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Same shape as the zone battle log without the defence block.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogGodFallBattle(Player player, int type, string season,
                                            DData info1, DData info2)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", type);
                data.Set("season", season);
                data.Set("infoBf", info1);
                data.Set("infoNow", info2);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_godfall", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// lv logs level + 1, so a level of 0 appears as 1. season is written as text.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogDiamondAdventureBattle(Player player, int type, long season, int level, int pro_bf, int pro_now, bool win)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", type);
                data.Set("season", season.ToString());
                data.Set("lv", level + 1);
                data.Set("proBf", pro_bf);
                data.Set("proNow", pro_now);
                data.Set("isWin", win);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_diamond_risk", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Peak arena battle: every value comes from the caller except itemId, which is fixed at
        /// 1002.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogCastlePeakBattle(Player player, int type, int subType,
                            string battleUID, string defender, long power, long defPower, int num,
                            bool isWin, string areaBf, string areaNow, int rankBf, int rankNow,
                            int scoreBf, int scoreNow, int free)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {

                DData data = new();
                data.Set("actionType", type);
                data.Set("arenaType", subType);
                data.Set("battleUid", battleUID);
                data.Set("lineupPower", power);
                data.Set("opponentId", defender);
                data.Set("opponentPower", defPower);
                data.Set("itemId", 1002);
                data.Set("itemNum", num);
                data.Set("isWin", isWin);
                data.Set("areaBf", areaBf);
                data.Set("areaNow", areaNow);
                data.Set("rankBf", rankBf);
                data.Set("rankNow", rankNow);
                data.Set("scoreBf", scoreBf);
                data.Set("scoreNow", scoreNow);
                data.Set("leftTimes", free);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_seniorareana", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Settlement snapshot: the before and after fields get the same area, rank and score.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogCastlePeakSettle(Player player, int type, string subType,
                                            string area, int rank, int score)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", type);
                data.Set("arenaType", subType);
                data.Set("areaBf", area);
                data.Set("areaNow", area);
                data.Set("rankBf", rank);
                data.Set("rankNow", rank);
                data.Set("scoreBf", score);
                data.Set("scoreNow", score);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_seniorareana", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        #region 排行榜

        /// <summary>
        /// Debug-only trigger that starts the rank dump from the current game time without awaiting
        /// it.
        /// </summary>
        [Conditional("DEBUG")]
        public static void LogRank()
        {
            HA.LogRank(DateMgr.Game.Now).Coroutine();
        }

        /// <summary>
        /// Rank dump for the day before now. It first queries every non-theme rank config in
        /// parallel and waits, then runs each theme rank handler's LogTA in parallel. Each batch's
        /// MultiTask is disposed in finally, and an exception in the first batch propagates and
        /// skips the second.
        /// </summary>
        public static async ETVoid LogRank(long now)
        {
            if (!HA.Enable())
            {
                return;
            }
            // The start of today minus 86400 seconds is the start of yesterday: a day start of T
            // gives T - 86400.
            int time = DateMgr.Game.GetDayStartTime(now) - 24 * 3600; // 日志只统计昨天的数据
            var task = MultiTask.Create();
            try
            {
                foreach (var config in RankConfigCategory.Instance.Values)
                {
                    // Theme-like configs are skipped here; the second batch walks the theme rank
                    // handlers instead.
                    if (config.IsThemeLike)
                    {
                        continue;
                    }
                    task.Add(LogNormalRank(config, time));
                }
                await task.Run();
            }
            finally
            {
                task?.Dispose();
            }

            task = MultiTask.Create();
            try
            {
                foreach (var handler in SingleComponent<ThemeComponent>.Instance.Handlers.Values)
                {
                    // Only handlers that implement IThemeRankHandler take part; the rest are
                    // skipped.
                    if (handler is not IThemeRankHandler themeHandler)
                    {
                        continue;
                    }
                    task.Add(themeHandler.LogTA());
                }
                await task.Run();
            }
            finally
            {
                task?.Dispose();
            }
        }

        /// <summary>
        /// A count of 0 or less falls back to the config's ShowNum. Dist configs are queried
        /// directly, zone configs only through the zone check, and a config that is neither is
        /// ignored. IsDist is checked first.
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
        /// Zone ranks are queried only when IsZoneFirst(time) holds for the server's config;
        /// otherwise the config is skipped.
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
        /// Requests ranks 1 through count at the given time from the rank API and awaits the call.
        /// </summary>
        private static async ETTask DoLogNormalRank(RankConfig config, long time, int count)
        {
            await Api.Rank.QueryMembersAsync(config.Id, 1, count, time);
        }

        /// <summary>
        /// Builds one tower_rank event from a rank list. Each member becomes
        /// "guid:name:rank:score", and for rank type 1003 the zone-dan rank from
        /// ZoneDanConfigCategory, with score and rank cast to int, is added as a fifth part. A null
        /// list logs an empty dataList. The player-less DoTrack is used.
        /// </summary>
        [Conditional("DEBUG")]
        public static void LogRank(int type, int subType, long time, string name, RankMember[] list)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                List<string> members = new(list == null ? 0 : list.Length);
                if (list != null)
                {
                    for (int i = 0, length = list.Length; i < length;)
                    {
                        RankMember mem = list[i];
                        if (type == 1003)
                        {
                            members.Add($"{mem.Guid}:{mem.Name}:{mem.Rank}:{mem.Score}:{ZoneDanConfigCategory.Instance.GetRank((int)mem.Score, (int)mem.Rank)}");
                        }
                        else
                        {
                            members.Add($"{mem.Guid}:{mem.Name}:{mem.Rank}:{mem.Score}");
                        }
                        i++;
                    }
                }

                DData data = new();
                data.Set("rankType", type);
                data.Set("rankStype", subType);
                data.Set("rankName", name);
                data.Set("dataList", members);
                data.Set("logtime", DateMgr.Local.NowStdFormat);
                data.Set("areaId", DistInfo.ParseGroup(App.DistId).Item1);
                // rankDate is the day of time, while the moment of logging goes to logtime.
                data.Set("rankDate", DateMgr.Local.GetTimeDesc(time, "yyyy-MM-dd"));
                data.Set("guid", RadixHelper.UID(IdGenerater.GenerateId()));

                SingleComponent<HiveDataComponent>.Instance.DoTrack("tower_rank", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 公会

        [Conditional("ENABLE_HIVELOG")]
        public static void LogLegionUpgrade(Legion legion)
        {
        }

        /// <summary>
        /// Guild summary snapshot sent without player fields. cocRank and cocPower are written as
        /// 0, the creation time is formatted by TA.GetTimeDesc, and a fresh guid and local time are
        /// added here because AddPublicData is not used.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogLegion(Legion legion, int type)
        {
            // The member array is sized by MemberCount and the loop stops once it is full. If
            // Members holds fewer entries, the remaining slots stay null.
            DData[] GetMembers(Legion legion)
            {
                int n = legion.MemberCount;
                DData[] list = new DData[n];
                int i = 0;
                foreach (LegionMember member in legion.Members.Values)
                {
                    list[i++] = new DData(
                        "playerid", member.Guid,
                        "serverid", App.DistIdStr,
                        "power", member.Power);
                    if (i >= n)
                    {
                        break;
                    }
                }
                return list;
            }

            // Counts members offline for under three whole days, using integer division by 86400:
            // 259199 gives 2 and counts, 259200 gives 3 and does not.
            int GetActiveMemberCount(Legion legion)
            {
                int num = 0;
                foreach (LegionMember member in legion.Members.Values)
                {
                    if (member.GetOfflineTimeAgo() / 86400 < 3)
                    {
                        ++num;
                    }
                }
                return num;
            }

            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("actionType", type);
                data.Set("areaId", DistInfo.ParseGroup(App.DistId).Item1);
                data.Set("cocId", legion.Guid);
                data.Set("cocCn", legion.Name);
                data.Set("cocCr", TA.GetTimeDesc(legion.Profile.CreateTime));
                data.Set("presidentId", legion.Profile.Leader);
                data.Set("cocLv", legion.Level);
                data.Set("cocRank", 0);
                data.Set("cocPower", 0);
                data.Set("memberNum", legion.MemberCount);
                data.Set("memberList", GetMembers(legion));
                data.Set("memberAnum", GetActiveMemberCount(legion));
                data.Set("cocActive", legion.GetTotalActive());
                data.Set("cocThree", legion.GetThreeDayActive());
                data.Set("guid", RadixHelper.UID(IdGenerater.GenerateId()));
                data.Set("dateTime", DateMgr.Local.GetFormatTime("yyyy-MM-dd HH:mm:ss"));

                SingleComponent<HiveDataComponent>.Instance.DoTrack("tower_coc_update", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 锻塔

        /// <summary>
        /// Tower battle: attendTimes is TowerFailTimes plus one, and unlockTime formats
        /// LastTowerPassTime, falling back to now when it is negative.
        /// </summary>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogBattleTower(Player player, int level,
                                    bool isWin, DData args)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                DData data = new();
                data.Set("checkpoint", level);
                data.Set("timeUsed", args.QueryInt("costTime", 0));
                data.Set("isWin", isWin);
                data.Set("attendTimes", player.Role.SerProfile.TowerFailTimes + 1);
                data.Set("unlockTime", GetTimeDesc(player.Role.SerProfile.LastTowerPassTime));

                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_dungeon", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 金庸boss
        [Conditional("ENABLE_HIVELOG")]
        public static void LogMineBoss(Role role, int actionType, int bossId, int level, bool isWin)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                _ = role.Lodes;
                // Mine boss event: action type, boss id, boss level and result, all from the
                // caller.
                DData data = new();
                data.Set("actionType", actionType);
                data.Set("bossId", bossId);
                data.Set("bossLv", level);
                data.Set("isWin", isWin);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_mineboss", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 钓鱼
        [Conditional("ENABLE_HIVELOG")]
        public static void LogFishing(Role role, int fishId, int fishLevel, int fishSize)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                // Catch event: fish id, level and size from the caller, sent as tower_fish.
                DData data = new();
                data.Set("fish", fishId);
                data.Set("level", fishLevel);
                data.Set("size", fishSize);
                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_fish", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 深渊
        /// <summary>
        /// 深渊
        /// </summary>
        /// <param name="role">玩家</param>
        /// <param name="eventType">事件 1~8</param>
        /// <param name="battleLevel">战斗等级</param>
        /// <param name="node">当前节点</param>
        /// <param name="nodeType">节点类型</param>
        /// <param name="battleResult">战斗结果 0:失败 1:胜利</param>
        /// <param name="skillBonus">卡牌增幅,index,逗号分割</param>
        /// <param name="floor">当前层</param>
        /// <param name="remainBattle">战斗剩余次数</param>
        /// <param name="shopId">商店技能或祝福id</param>
        /// <param name="unit">神谕者id</param>
        [Conditional("ENABLE_HIVELOG")]
        public static void LogMaze(Role role,
            int eventType,
            int battleLevel = 0,
            int node = 0,
            int nodeType = 0,
            int battleResult = 0,
            int skillBonus = 0,
            int floor = 0,
            int remainBattle = 0,
            int shopId = 0,
            int unit = 0)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                // Every field is written even when it keeps its default of 0, so events of all
                // types share one layout.
                DData data = new();
                data.Set("eventType", eventType);
                data.Set("node", node);
                data.Set("nodeType", nodeType);
                data.Set("battleResult", battleResult);
                data.Set("skillBonus", skillBonus);
                data.Set("floor", floor);
                data.Set("battleLevel", battleLevel);
                data.Set("remainBattle", remainBattle);
                data.Set("shopId", shopId);
                data.Set("unit", unit);

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_maze_event", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 阵法
        [Conditional("ENABLE_HIVELOG")]
        public static void LogResonanceUnitLevel(Player player, int level, int beforeLevel, int limitLevel)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                // Resonance unit level: current, previous and limit levels from the caller.
                DData data = new();
                data.Set("level", level);
                data.Set("befLevel", beforeLevel);
                data.Set("limitLevel", limitLevel);
                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_resonance_unit_level", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        [Conditional("ENABLE_HIVELOG")]
        public static void LogResonanceEquip(Player player, int eType,
            int level, int quality, int awake, int sLevel, int star)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                // Resonance equipment snapshot. The star field is written with an upper-case key,
                // unlike the other fields here.
                DData data = new();
                data.Set("eType", eType);
                data.Set("level", level);
                data.Set("quality", quality);
                data.Set("awake", awake);
                data.Set("sLevel", sLevel);
                data.Set("Star", star);
                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_resonance_equip", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        [Conditional("ENABLE_HIVELOG")]
        public static void LogResonanceUnitSlot(Player player, int slot,
            string unitGuid, string bUnitGuid, int unitId, int bUnitId)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                // Slot change: new and previous unit guids and ids for the slot, from the caller.
                DData data = new();
                data.Set("slot", slot);
                data.Set("unitGuid", unitGuid);
                data.Set("bUnitGuid", bUnitGuid);
                data.Set("unitId", unitId);
                data.Set("bUnitId", bUnitId);
                SingleComponent<HiveDataComponent>.Instance.DoTrack(player, "tower_resonance_unit_slot", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        [Conditional("ENABLE_HIVELOG")]
        public static void LogResonateHolySet(Role role, int up, int down)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                // Holy resonance swap: snake_case keys, actionType fixed at 1, and up and down as
                // item ids.
                DData data = new();
                data.Set("action_type", 1);
                data.Set("up_holy_id", up);
                data.Set("down_holy_id", down);
                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_holyResonance", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region 图宝
        [Conditional("ENABLE_HIVELOG")]
        public static void LogCollectionSteleActive(Role role, int map, int node)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                // Stele activation: map and node from the caller.
                DData data = new();
                data.Set("map", map);
                data.Set("node", node);
                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_collection_stele_active", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        [Conditional("ENABLE_HIVELOG")]
        public static void LogCollectionSteleReset(Role role, int map)
        {
            if (!HA.Enable())
            {
                return;
            }
            try
            {
                // Stele reset: only the map id is sent.
                DData data = new();
                data.Set("map", map);
                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_collection_stele_reset", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion

        #region private

        /// <summary>
        /// Daily boss event: bossType 200, bossId from GetDailyBossId(-1), and bossUid the date of
        /// the role's boss start time. Only Boss_End and Boss_Swap add a result: an isAbandon flag
        /// in other gives resultStr "3" and nothing more, otherwise resultStr "1" plus damage
        /// figures and a rank. Other codes send only the base fields.
        /// </summary>
        internal static async ETTask DoLogDailyBoss(Role role, int optType, DData other = null)
        {
            try
            {
                DData data = new();
                data.Set("bossType", 200);
                data.Set("bossId", DailyBossConfig.GetDailyBossId(-1));
                string bid = DateMgr.Game.GetTimeDesc(role.DailyBossInfo.StartTime, "yyyy-MM-dd");
                data.Set("bossUid", bid);
                data.Set("activityName", "魔物通缉令");
                data.Set("actionType", optType);
                switch (optType)
                {
                    case Boss_End:
                    case Boss_Swap:
                        {
                            // This break leaves the switch, so an abandoned fight is still sent,
                            // just without infoNow.
                            if (other != null && other.QueryBoolean("isAbandon", false))
                            {
                                data.SetString("resultStr", "3"); // 放弃
                                break;
                            }

                            data.Set("resultStr", "1");
                            var infoNow = new DData();
                            // Swap reports the stored best damage, and End reports the damage in
                            // other, or 0 when other or its key is missing.
                            infoNow.SetLong("damage", optType == Boss_Swap ?
                                role.DailyBossInfo.BossDamage : other?.QueryLong("damage", 0L) ?? 0L);
                            infoNow.SetLong("highestDamage", role.DailyBossInfo.BossDamage);
                            infoNow.SetLong("addDamage", role.DailyBossInfo.AccuDamage);
                            // The event is queued only after this rank lookup returns; an
                            // exception here is caught below and the event is not sent.
                            int solo = await Api.Rank.QueryIndexAsync(18, role.Guid, role.DailyBossInfo.StartTime);
                            infoNow.SetLong("soloRank", solo);
                            data.Set("infoNow", infoNow);
                            break;
                        }
                }

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_boss_attack", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        /// <summary>
        /// Theme types 32 and 33 get their activity names, and any other type returns before
        /// anything is sent. The result branch mirrors the daily boss one, except that damage
        /// always comes from other and highestDamage is the theme's ProgValue2. soloRank is added
        /// only when ThemeComponent has a rank handler for the theme.
        /// </summary>
        internal static async ETTask DoLogKuroshio(Role role, Theme theme, int type, int optType, int bossId, DData other = null)
        {
            try
            {
                DData data = new();
                data.Set("bossType", 300);
                data.Set("bossId", bossId);
                data.Set("bossUid", $"{theme.ID}");
                switch (type)
                {
                    case 32:
                        data.Set("activityName", "7天乐黑潮挑战");
                        break;
                    case 33:
                        data.Set("activityName", "黑潮挑战");
                        break;
                    default:
                        return;
                }
                data.Set("actionType", optType);
                switch (optType)
                {
                    case Boss_End:
                    case Boss_Swap:
                        {
                            if (other != null && other.QueryBoolean("isAbandon", false))
                            {
                                data.SetString("resultStr", "3"); // 放弃
                                break;
                            }

                            data.Set("resultStr", "1");
                            var infoNow = new DData();
                            infoNow.SetLong("damage", other?.QueryLong("damage", 0L) ?? 0L);
                            if (theme != null)
                            {
                                infoNow.SetLong("highestDamage", theme.ProgValue2);
                                var handler = SingleComponent<ThemeComponent>.Instance.GetRankHandler(theme.ID);
                                if (handler != null)
                                {
                                    int solo = await handler.QueryIndexAsync(role.Guid, theme.StartTime);
                                    infoNow.SetLong("soloRank", solo);
                                }
                            }
                            data.Set("infoNow", infoNow);
                            break;
                        }
                }

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_boss_attack", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        /// <summary>
        /// Same layout as the daily boss log with bossType 301: bossId is the theme config's
        /// RefConfig, bossUid is the handler's rank date, and damage figures come from the theme.
        /// The rank is queried from the handler with time 0.
        /// </summary>
        internal static async ETTask DoLogThemeBoss(Role role, ThemeBoss theme, IThemeRankHandler handler, int optType, DData other = null)
        {
            try
            {
                DData data = new();
                data.Set("bossType", 301);
                data.Set("bossId", theme.GetConfig().RefConfig);
                string bid = DateMgr.Game.GetTimeDesc(handler.RankDate, "yyyy-MM-dd");
                data.Set("bossUid", bid);
                data.Set("activityName", "活动Boss");
                data.Set("actionType", optType);
                switch (optType)
                {
                    case Boss_End:
                    case Boss_Swap:
                        {
                            if (other != null && other.QueryBoolean("isAbandon", false))
                            {
                                data.SetString("resultStr", "3"); // 放弃
                                break;
                            }

                            data.Set("resultStr", "1");
                            var infoNow = new DData();
                            // As in the daily boss log, Swap reports the theme's stored best
                            // damage and End reports the damage in other, or 0 when it is missing.
                            infoNow.SetLong("damage", optType == Boss_Swap ?
                                theme.BossDamage : other?.QueryLong("damage", 0L) ?? 0L);
                            infoNow.SetLong("highestDamage", theme.BossDamage);
                            infoNow.SetLong("addDamage", theme.AccuDamage);
                            int solo = await handler.QueryIndexAsync(role.Guid, 0L);
                            infoNow.SetLong("soloRank", solo);
                            data.Set("infoNow", infoNow);
                            break;
                        }
                }

                SingleComponent<HiveDataComponent>.Instance.DoTrack(role.Player, "tower_boss_attack", data);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
        #endregion
    }
}
