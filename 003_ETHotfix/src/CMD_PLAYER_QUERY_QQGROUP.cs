/*
 * Returns a group value and a URL value for the player's app (message 1221). Values are cached per
 * app id in a static dictionary shared by all requests. They are refetched from a remote text file
 * when more than 60 has passed on DateMgr.Game.Now since the last successful fetch. If the fetch
 * fails or returns nothing, the highest QQGroupConfig entry is used instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class CMD_PLAYER_QUERY_QQGROUP : RoleCommand
    {
        /// <summary>
        /// Entries are keyed by app id, and each holds "g" for the group, "u" for the URL and "t"
        /// for the time of the last successful fetch.
        /// </summary>
        static Dictionary<int, DData> s_URLData = new Dictionary<int, DData>();

        public override ushort GetMsgID() { return 1221; }
        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            int appId = role.Player.User.AppId;
            if (!s_URLData.ContainsKey(appId))
            {
                s_URLData[appId] = new DData();
            }
            await TryUpdateGroupURL(appId);

            DData data = new DData();
            data.Set("g", s_URLData[appId].Query("g"));
            data.Set("u", s_URLData[appId].Query("u"));
            return data;
        }

        async ETTask TryUpdateGroupURL(int appId)
        {
            int lastUpdateTime = s_URLData[appId].QueryInt("t");
            if (DateMgr.Game.Now - lastUpdateTime > 60)
            {
                try
                {
                    string url;
                    // Apps 1417 and 1429 share one source file; every other app uses the default
                    // file.
                    switch(appId)
                    {
                        case 1417: url = "https://files.example/TD/QQGroups_Lite.txt"; break;
                        case 1429: url = "https://files.example/TD/QQGroups_Lite.txt"; break;
                        default: url = "https://files.example/TD/QQGroups.txt"; break;
                    }
                    string response = await HttpX.GetAsync(url);
                    if (string.IsNullOrEmpty(response))
                    {
                        // This fallback does not write "t", so the next request tries the fetch
                        // again.
                        var cfg = QQGroupConfigCategory.Instance.GetMax();
                        s_URLData[appId].Set("g", cfg.Group);
                        s_URLData[appId].Set("u", cfg.URL);
                        return;
                    }
                    // The response is read as a JSON array and its last element is taken as
                    // current. An empty array leaves the cache as it was.
                    DData[] dds = JsonText.ToArray<DData>(response);
                    int count = dds != null ? dds.Count() : 0;
                    if (count > 0)
                    {
                        s_URLData[appId].Set("g", dds[count - 1].QueryString("Group"));
                        s_URLData[appId].Set("u", dds[count - 1].QueryString("URL"));
                        s_URLData[appId].SetInt("t", DateMgr.Game.Now);
                    }
                }
                catch (Exception e)
                {
                    var cfg = QQGroupConfigCategory.Instance.GetMax();
                    s_URLData[appId].Set("g", cfg.Group);
                    s_URLData[appId].Set("u", cfg.URL);
                    Log.Error($"启动默认配置，请求错误：{e}");
                }
            }
        }
    }
}
