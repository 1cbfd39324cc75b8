/*
 * Keeps gift-code data in the GLOBAL Redis store and redeems codes against it. On awake or reload,
 * a master center server writes each non-shared GiftCodeConfig into the gift_data hash and inserts
 * new codes from text files into the gift_code hash. Every server also rebuilds its table of
 * channel handlers at that point. Redemption passes both hashes and the player's history key to
 * the RedisLua_GiftCode script and maps the script's numeric error to a message key. Channel codes
 * instead go to a registered channel handler.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// The awake and load systems both run the same Load, so a reload re-seeds Redis and rebuilds
    /// the channel table.
    /// </summary>
    [ObjectSystem]
    public class GiftCodeAwakeSystem : AwakeSystem<GiftCodeComponent>
    {
        public override void Awake(GiftCodeComponent self)
        {
            self.Load();
        }
    }

    [ObjectSystem]
    public class GiftCodeLoadSystem : LoadSystem<GiftCodeComponent>
    {
        public override void Load(GiftCodeComponent self)
        {
            self.Load();
        }
    }

    public static class GiftCodeComponentSystem
    {
        /// <summary>
        /// Split characters for code files, so both \n and \r\n line endings work.
        /// RemoveEmptyEntries drops the empty piece between \r and \n.
        /// </summary>
        private static readonly char[] Lines = { '\n', '\r' };
        private static readonly string KeyGiftCode = "gift_code";
        private static readonly string KeyGiftData = "gift_data";
        /// <summary>
        /// Key order passed to the Lua script: gift_data first, then gift_code.
        /// </summary>
        private static readonly string[] GiftKeys = { KeyGiftData, KeyGiftCode };

        public static void Load(this GiftCodeComponent self)
        {
            // Only the master center server writes configs to Redis. The call is not awaited, so
            // the channel table below is rebuilt while seeding continues.
            if (App.Config.CenterServer.IsMaster)
            {
                self.LoadAsync().Coroutine();
            }

            self.Channels.Clear();
            // Creates one instance of each IGiftCodeChannel subclass the event system knows and
            // registers it under its own Channel value. The table is cleared first so a reload
            // starts empty.
            foreach (var type in Game.EventSystem.GetSubclass(typeof(GiftCodeComponent.IGiftCodeChannel)))
            {
                var channel = Activator.CreateInstance(type) as GiftCodeComponent.IGiftCodeChannel;
                self.Channels.Add(channel.Channel, channel);
            }
        }

        private static async ETVoid LoadAsync(this GiftCodeComponent self)
        {
            // All configs are loaded concurrently and awaited together through MultiTask.
            using (MultiTask task = MultiTask.Create())
            {
                foreach (var item in GiftCodeConfigCategory.Instance.Values)
                {
                    task.Add(LoadFromCfgAsync(item));
                }

                await task.Run();
            }
        }

        private static async ETTask LoadFromCfgAsync(GiftCodeConfig config)
        {
            if (config.IsShare)
            {
                return;
            }

            var data = BuildData(config);
            string content = Serializer.JsonText.Serialize(data, false);

            var type = config.Id.ToString();
            string last = await Redis.GLOBAL.GetHashAsync(KeyGiftData, type);
            // The stored entry is the serialized config including its recorded total. An identical
            // entry means nothing changed and no codes need inserting.
            if (content == last)
            {
                return;
            }

            // count is how many codes earlier loads inserted, taken from the stored total. It
            // stays 0 when no entry exists yet.
            int count = 0;
            int total = data.QueryInt("total");
            if (!string.IsNullOrEmpty(last))
            {
                var lastData = DData.RestoreJson(last);
                count = lastData.QueryInt("total");
            }
            int stored = total;
            // Codes are appended only when the config asks for more than were stored. A lower
            // amount simply records the new total and deletes no codes.
            if (count < total)
            {
                // If the file is missing, empty or too short to add codes, stored stays at the old
                // count. The saved entry then differs from the config, so the insert is retried on
                // the next load.
                stored = count;
                last = ConfigHelper.GetText("Cluster/GiftCode/" + App.Options.Channel + "/" + type, ".txt");
                if (!string.IsNullOrEmpty(last))
                {
                    var lines = last.Split(Lines, StringSplitOptions.RemoveEmptyEntries);
                    total = Math.Min(total, lines.Length);
                    if (count < total)
                    {
                        // Every new code maps to the same JSON value, which holds the config id
                        // under "t".
                        var value = DData.SaveJson(new DData("t", type));
                        var dict = new Dictionary<string, string>(total - count);
                        for (int i = count; i < total; i++)
                        {
                            dict[lines[i]] = value;
                        }

                        //插入新的
                        await Redis.GLOBAL.SetMultiHashAsync(KeyGiftCode, dict);
                        Log.Info($"成功插入{total - count}个{config.Name}礼包码。");
                        stored = total;
                    }
                }
            }

            // The recorded total is the number actually inserted, which is not necessarily
            // config.Amount.
            data.Set("total", stored);
            await Redis.GLOBAL.SetHashAsync(KeyGiftData, type, Serializer.JsonText.Serialize(data, false));

            Log.Info($"成功更新{config.Name}礼包数据。");
        }

        private static DData BuildData(GiftCodeConfig config)
        {
            var data = new DData();
            data.Set("name", config.Name);

            string str = config.OpenTime;
            if (!string.IsNullOrEmpty(str))
            {
                // Times are parsed from yyyyMMddHHmmss strings. An empty field leaves opentime or
                // deadline out entirely.
                data.Set("opentime", DateMgr.Game.GetTime(str, "yyyyMMddHHmmss"));
            }

            str = config.CloseTime;
            if (!string.IsNullOrEmpty(str))
            {
                data.Set("deadline", DateMgr.Game.GetTime(str, "yyyyMMddHHmmss"));
            }

            int limit = config.Limit;
            // A limit or times of 0 in the config is stored as 1.
            data.Set("limit", limit == 0 ? 1 : limit);

            int times = config.Times;
            data.Set("times", times == 0 ? 1 : times);

            str = config.Channel;
            if (!string.IsNullOrEmpty(str))
            {
                // Channel and group lists are stored as arrays split on commas, with empty items
                // dropped.
                data.Set("channel", str.Split(',', StringSplitOptions.RemoveEmptyEntries));
            }

            str = config.Group;
            if (!string.IsNullOrEmpty(str))
            {
                data.Set("group", str.Split(',', StringSplitOptions.RemoveEmptyEntries));
            }

            data.Set("total", config.Amount);
            return data;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static string GIFT_HISTORY(string guid)
        {
            // Per-player history key built from the guid, passed to the script as its first
            // argument.
            return RedisConst.GenerateKey("gh", guid);
        }

        /// <summary> 尝试兑换 </summary>
        public static async ETTask<DData> TryExchangeGift(this GiftCodeComponent self, string guid, string code, string group, string channel, long time)
        {
            // The argument order is a contract with RedisLua_GiftCode: history key, code, channel,
            // time as a string, then group.
            var args = new[]
            {
                GIFT_HISTORY(guid), code, channel, time.ToString(), group,
            };
            var reply = DData.RestoreJson(await Redis.GLOBAL.EvalAsStringAsync("RedisLua_GiftCode", GiftKeys, args));
            // A missing err reads as 0, which BuildErrDesc maps to null, meaning success. The
            // returned type string is then converted to int.
            string errDesc = BuildErrDesc(reply.QueryInt("err", 0));
            if (errDesc != null)
            {
                return ResponseUtil.CommonError(errDesc);
            }

            var result = Convert.ToInt32(reply.QueryString("type"));
            return new DData("type", result);
        }

        private static string BuildErrDesc(int code)
        {
            // Maps the script's error codes to message keys. Codes 7 and 8 share Code_Unavailable,
            // and 0 or any unlisted code yields null.
            switch (code)
            {
                case 1:
                    return "Code_Invalid";
                case 2:
                    return "Code_Other_Used";
                case 3:
                    return "Code_No_Begin";
                case 4:
                    return "Code_OutDate";
                case 5:
                    return "Code_Type_Exchanged";
                case 6:
                    return "Code_Type_Times_Limit";
                case 7:
                case 8:
                    return "Code_Unavailable";
            }
            return null;
        }

        /// <summary> 兑换礼包码 </summary>
        public static ETTask<DData> CMD_G2D_EXCHANGE_CODE(this GiftCodeComponent self, DData args)
        {
            var guid = args.QueryString("guid");
            var code = args.QueryString("code");
            var group = (args.Query("group")).ToString();
            var channel = (args.Query("channel")).ToString();
            long time = args.QueryLong("time");
            //全渠道码小写
            if (GiftCodeConfigCategory.Instance.IsShareCode(code))
            {
                // Only share codes are lowercased before redemption; other codes keep their case.
                code = code.ToLower();
            }

            return TryExchangeGift(self, guid, code, group, channel, time);
        }

        public static async ETTask<DData> CMD_G2D_EXCHANGE_CHANNELCODE(this GiftCodeComponent self, DData args)
        {
            var guid = args.QueryString("guid");
            var group = (args.Query("group")).ToString();
            var channel = (args.Query("channel")).ToString();
            long time = args.QueryLong("time");

            //渠道兑换码
            var account = args.QueryString("account");
            var code = args.QueryString("code");
            var severID = args.Query("server_id").ToString();
            // Channel codes skip the Lua script. They go to the channel handler registered under a
            // fixed key, which is read from the singleton component rather than self.
            var component = SingleComponent<GiftCodeComponent>.Instance.Get("hive");
            if (component == null)
            {
                return ResponseUtil.CommonError("GiftPack_InValid");
            }

            // UseGiftCode runs outside the try, so its exceptions reach the caller. Only parsing
            // and reading the response are caught.
            var rsp = await component.UseGiftCode(severID, account, code);

            try
            {
                var result = new DData(rsp);
                var ret = result.QueryInt("code");
                var info = result.QueryString("_msg");
                // A response code of 100 means the code was accepted. Anything else returns the
                // response's _msg text as the error.
                if (ret != 100)
                {
                    return ResponseUtil.CommonError(info);
                }
            }
            catch (System.Exception ex)
            {
                // The raw response is logged with the exception so a malformed reply can be
                // inspected, while the client only sees Data_Error.
                Log.Error($"{rsp}--{ex.ToString()}");
                return ResponseUtil.CommonError("Data_Error");
            }
           
            return ResponseUtil.Success;
        }
    }
}
