/*
 * Redeems gift codes through the channel's coupon service and builds a per-server summary of a
 * user's characters. UseGiftCode posts the code, account and server id as JSON with a bearer
 * secret, then turns the reply into a local success object or a CommonError code.
 * BuildUserDistInfos turns a map of dist id to player data into a JSON string listing each
 * server's display name and the player's nickname and power.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class HiveGiftCode : GiftCodeComponent.IGiftCodeChannel
    {
        private const string NORMAL_URL = "https://coupon.withhive.com";
        private const string SANBOX_URL = "https://sandbox-coupon.withhive.com";
        private const string USECODE_API = "/tp/coupon/api";

        protected readonly int GAME_INDEX = 0;
        protected readonly string APP_SECRET = "YOUR_HIVE_APP_SECRET";
        public override string Channel => ChannelHelper.Foramt(GameChannel.Hive);

        // 支持的语言无法覆盖所有地区
        public override string DefaultLang => "ko";

        public override async ETTask<DData> UseGiftCode(string server_id, string account, string giftCode)
        {
            DData requestData = new DData()
            {
                { "game_index", GAME_INDEX },
                { "coupon", giftCode },
                { "cs_code", account },
                { "server_id", server_id }
            };
            // Test mode picks the sandbox host, otherwise the normal host; both share the same API
            // path.
            string response = await HttpH.PostJsonBearerNoScryptAsync((App.Options.IsTestMode ? SANBOX_URL : NORMAL_URL) + USECODE_API, APP_SECRET, requestData.ToString());
            // A null or empty body counts as failure and is logged, with no retry.
            if (string.IsNullOrEmpty(response))
            {
                Log.Error($"[{Channel}] use gift code fail : empty response");
                return ResponseUtil.CommonError("Data_Error");
            }
            else
            {
                try
                {
                    DData responseData = new DData(response);
                    int code = responseData.QueryInt("code");
                    string message = responseData.QueryString("message");
                    // Only code 100 counts as success; any other value becomes an error named
                    // after it, such as Code_300 for 300.
                    if (code != 100)
                    {
                        return ResponseUtil.CommonError($"Code_{code}");
                    }
                }
                catch (Exception e)
                {
                    // Parsing or query errors log the raw body with the exception and return
                    // Data_Error.
                    Log.Error($"[{Channel}] use gift code fail : {response}--{e}");
                    return ResponseUtil.CommonError("Data_Error");
                }
            }
            // The reply is built here rather than forwarded, so callers get code 100 and success
            // on this path.
            return new DData("code", 100, "message", "success");
        }
        public override async ETTask<string> BuildUserDistInfos(DData args)
        {
            DData distInfos = new DData();
            distInfos.Set("default_lang", DefaultLang);
            distInfos.Set("extra_display", 0);
            List<DData> serverListLst = new List<DData>(8);
            foreach (string key in args.Keys)
            {
                DData nodeDatas = args.QueryData(key);
                DData serverListInner = new DData(3);
                serverListInner.Set("server_id", key);
                GameServerConfig gameServerConfig = GameServerConfigCategory.Instance.GetDist(int.Parse(key));
                // Display names are only given under the ko language key, matching DefaultLang.
                serverListInner.Set("server_display_names", new DData("ko", gameServerConfig?.Name));

                DData userDetailData = new DData();
                userDetailData.Set("nickname", nodeDatas.QueryString("name"));
                userDetailData.Set("power", nodeDatas.Query("power"));
                DData additionalinfoData = new DData();
                additionalinfoData.Set("user_detail", userDetailData);
                serverListInner.Set("additionalinfo", additionalinfoData);

                serverListLst.Add(serverListInner);
            }
            distInfos.Set("server_list", serverListLst);
            return distInfos.ToString();
        }
    }
}
