/*
 * Extension methods for WordFilterComponent. They keep its map of filter-type names to word lists,
 * build the global WordFilter matchers from it, and run the text-approval checks that use them.
 * The map is filled from the BlackWord collection in Mongo by Init, or pulled from the manager
 * server by SyncRemote. Both then rebuild all five matchers through LoadFilter, and a type without
 * stored text falls back to a local .txt config file. SetFilterWordAsync validates, persists,
 * applies and broadcasts an edit, and the Verify methods run a format check, then a WeChat content
 * check for WeChat-channel users, then the local matchers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ETModel;

namespace ETHotfix
{
    public static class WordFilterSystem
    {
        /// <summary>
        /// Type keys shared by the Datas map, the BlackWord documents and the config file names;
        /// LoadFilter recognises exactly these five.
        /// </summary>
        public const string RegexWords = "RegexWords";
        public const string RegexFraud = "RegexFraud";
        public const string RegexNames = "RegexNames";
        public const string BanNames   = "BanNames";
        public const string BanWords   = "BanWords";

        /// <summary>
        /// 初始化
        /// </summary>
        public static async ETTask Init(this WordFilterComponent self)
        {
            // Retries every second until one read completes without throwing, so startup waits
            // while the database is unreachable. A null result still counts as done and leaves
            // Datas as it was.
            while (true)
            {
                try
                {
                    var datas = await Mongo.Admin.FindManyAsync<BlackWord>(Mongo.Filter<BlackWord>().Empty, null, null, 500);
                    if (datas != null)
                    {
                        foreach (var v in datas)
                        {
                            // A later document with the same Type overwrites an earlier one.
                            self.Datas[v.Type] = v.Content;
                        }
                    }
                    break;
                }
                catch
                {
                }
                await TimerComponent.Instance.WaitAsync(1000);
            }

            // Runs after the loop, so matchers are built once, from database text where present
            // and from files otherwise.
            self.LoadFilter();
        }

        /// <summary>
        /// 卸载
        /// </summary>
        public static async ETTask Unload(this WordFilterComponent self)
        {
            await ETTask.CompletedTask;
        }

        /// <summary>
        /// 设置屏蔽字
        /// </summary>
        public static async ETTask<DData> SetFilterWordAsync(this WordFilterComponent self, string type, string content)
        {
            // Returns AdminResult.Argument before any work when either argument is null.
            if (type == null || content == null)
            {
                return AdminResult.Argument;
            }

            try
            {
                // Each line becomes one alternative: "foo\r\n bar \n" splits into "foo" and " bar
                // ", trims to "foo" and "bar", and joins into "foo|bar".
                var texts = content.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < texts.Length; i++)
                {
                    texts[i] = texts[i].Trim();
                }

                content = string.Join('|', texts);

                // 校验content
                new RegexFilter().Init(content);
            }
            catch (Exception e)
            {
                Log.Error(e);
                // A list that fails to build as a RegexFilter stops here with error 2301, before
                // the database or any matcher is touched.
                return AdminResult.Error(2301, e.Message);
            }

            try
            {
                BlackWord data = new BlackWord()
                {
                    Type    = type,
                    Content = content,
                };

                // The stored document is matched by Type, so each type maps to one entry.
                await Mongo.Admin.ReplaceAsync<BlackWord>(v => v.Type == type, data, true);
            }
            catch (Exception e)
            {
                // A database failure returns 1007 and leaves the in-memory map and matchers
                // unchanged.
                return AdminResult.Error(1007, e.Message);
            }

            // Applied locally only after the write succeeded. It is then posted as
            // AdminOper.SetFilterWord with key and value to the game servers listed in the manager
            // config; the outcome of that post does not change the returned result.
            self.SetFilterWord(type, content);

            var args = new DData("key", type, "value", content);
            await WebAdminApi.Post(App.Config.ManagerServer.GetServers(AppType.GameServer), AdminOper.SetFilterWord, args);

            return AdminResult.Success();
        }

        /// <summary>
        /// 加载敏感词
        /// </summary>
        public static async ETTask<DData> CMD_A2M_LOAD_WORD_FILTER(this WordFilterComponent self, DData args)
        {
            // Returns every stored type with its text as one field each; args is not read.
            DData result = new DData();
            foreach (var v in self.Datas)
            {
                result.Set(v.Key, v.Value);
            }

            return result;
        }

        /// <summary>
        /// 启动
        /// </summary>
        public static void Awake(this WordFilterComponent self)
        {
        }

        /// <summary>
        /// 重启
        /// </summary>
        public static void Load(this WordFilterComponent self)
        {
        }

        /// <summary>
        /// 加载所有敏感词
        /// </summary>
        public static void LoadFilter(this WordFilterComponent self)
        {
            // Each call rebuilds one independent matcher on WordFilter.I, so the order of these
            // five calls has no effect on the result.
            self.LoadFilter(BanNames);
            self.LoadFilter(BanWords);

            self.LoadFilter(RegexWords);
            self.LoadFilter(RegexFraud);
            self.LoadFilter(RegexNames);
        }

        /// <summary>
        /// 从本地加载符合要求的敏感词
        /// </summary>
        public static bool LoadFilter(this WordFilterComponent self, string type)
        {
            // Unknown types build nothing and return false, though SetFilterWord has already
            // stored them in Datas.
            switch (type)
            {
                case BanNames:
                    WordFilter.I.BanName.Init(self.GetText(type));
                    return true;
                case BanWords:
                    WordFilter.I.BanWord.Init(self.GetText(type));
                    return true;

                case RegexNames:
                    WordFilter.I.RegexName.Init(self.GetText(type));
                    return true;
                case RegexWords:
                    WordFilter.I.RegexWord.Init(self.GetText(type));
                    return true;
                case RegexFraud:
                    WordFilter.I.RegexFraud.Init(self.GetText(type));
                    return true;
            }
            return false;
        }

        public static string GetText(this WordFilterComponent self, string type)
        {
            // An absent or empty entry falls back to the file named after the type with a ".txt"
            // extension. Storing empty text for a type therefore restores the file list rather
            // than giving an empty filter.
            self.Datas.TryGetValue(type, out var content);
            if (string.IsNullOrEmpty(content))
            {
                content = ConfigHelper.GetText(type, ".txt");
            }
            return content;
        }

        /// <summary>
        /// 设置屏蔽字
        /// </summary>
        public static void SetFilterWord(this WordFilterComponent self, string type, string content)
        {
            self.Datas[type] = content;

            self.LoadFilter(type);
        }

        /// <summary>
        /// 判断是否合法的名称
        /// </summary>
        public static bool IsLegalName(this WordFilterComponent self, string name)
        {
            // Null or empty names are rejected before the matcher is consulted.
            if (string.IsNullOrEmpty(name))
                return false;

            return WordFilter.I.CheckName(name);
        }

        /// <summary>
        /// 登录微信服务器，并获取acToken
        /// </summary>
        public static async ETTask LoadWeChatTokenAsync(this WordFilterComponent self, string type)
        {
            // The request is signed by MD5 over the HTTP-param form of all fields, including
            // "key". The key is then removed and replaced by "sign", so it is never sent.
            DData data = new DData(5);
            data.Set("appId", 0);
            data.Set("channelId", 1400);
            data.Set("timestamp", DateMgr.Game.GetMillisecond());
            data.Set("type", "wx");
            data.Set("key", "YOUR_SIGN_KEY");

            string sign = Security.MD5(data.ToHttpParam(), null);

            data.Remove("key");
            data.Set("sign", sign);

            // times-- is tested after each failed attempt, so the loop makes six requests in all,
            // one second apart, before logging and giving up without throwing.
            int times = 5; // 重试次数
            while (true)
            {
                DData result = null;

                string response = await HttpX.PostJsonAsync("https://cp.example/open-api/v1/extend/get/mini-game-token", data);
                if (!string.IsNullOrEmpty(response))
                {
                    result = DData.RestoreJson(response);

                    // A reply without "code" is read as 0 and treated as success.
                    if (result.QueryInt("code", 0) == 0)
                    {
                        var recv = result.QueryData("data");
                        if (recv != null)
                        {
                            self.WeChatAccessToken = recv.QueryString("accessToken", null);

                            // expiresIn is added directly to DateMgr.Game.Now without any unit
                            // conversion.
                            self.WeChatTokenExpiredTime = DateMgr.Game.Now + recv.QueryInt("expiresIn", 0);

                            // The check URL carries the token, so it is rebuilt here with every
                            // new token; CheckWeChatAsync reads it on each request.
                            self.WeChatMessageCheckUrl = "https://api.weixin.qq.com/wxa/msg_sec_check?access_token=" + self.WeChatAccessToken;

                            Log.Event("更新微信token成功！");
                            return;
                        }
                    }
                }

                if (times-- <= 0)
                {
                    if (result != null)
                    {
                        // result is the last parsed reply, or null when the final response was
                        // empty.
                        Log.Error($"获取微信token失败，失败原因：{result.Query("msg")}/{result.Query("code")}");
                    }
                    else
                    {
                        Log.Error($"获取微信token失败");
                    }
                    break;
                }

                await TimerComponent.Instance.WaitAsync(1000);
            }
        }

        public static async ETTask RefreshWeChatToken(this WordFilterComponent self)
        {
            // Only waits when the stored expiry has been reached; otherwise it returns at once and
            // the current token is used.
            if (DateMgr.Game.Now >= self.WeChatTokenExpiredTime)
            {
                await self.Task.Wait("WeChat");
            }
            return;
        }

        /// <summary>
        /// Each Verify method returns null when the text passes, and otherwise the key of the first
        /// failing stage. That key is the generic check's own error, or a fixed ban key for both
        /// the WeChat stage and the local filter stage.
        /// </summary>
        public static async ETTask<string> VerifyRoleName(this WordFilterComponent self, Player player, string text)
        {
            // 通用约束校验
            string error;

            error = PlayerHelper.Instance.VerifyName(text, false, true);
            if (error != null)
            {
                return error;
            }

            // 微信接入内容检查
            error = await self.CheckProfile(player, text);
            if (error != null)
            {
                return "Name_Ban";
            }

            // 敏感内容检查
            if (!PlayerHelper.Instance.IsLegalName(text))
            {
                return "Name_Ban";
            }
            return null;
        }

        /// <summary>
        /// Team and legion names use the profile scene and WordFilter.I.CheckName directly, whereas
        /// VerifyRoleName goes through PlayerHelper.IsLegalName.
        /// </summary>
        public static async ETTask<string> VerifyTeamName(this WordFilterComponent self, Player player, string text)
        {
            // 通用约束校验

            string error = PlayerHelper.Instance.VerifyTeamName(text, false);
            if (error != null)
            {
                return error;
            }

            // 微信接入内容检查
            error = await self.CheckProfile(player, text);
            if (error != null)
            {
                return "Name_Ban";
            }

            // 敏感内容检查
            if (!WordFilter.I.CheckName(text))
            {
                return "Name_Ban";
            }
            return null;
        }

        public static async ETTask<string> VerifyLegionName(this WordFilterComponent self, Player player, string text)
        {
            // 通用约束校验
            string error = PlayerHelper.Instance.VerifyLegionName(text, false, true);
            if (error != null)
            {
                return error;
            }

            // 微信接入内容检查
            error = await self.CheckProfile(player, text);
            if (error != null)
            {
                return "Name_Ban";
            }

            // 敏感内容检查
            if (!WordFilter.I.CheckName(text))
            {
                return "Name_Ban";
            }
            return null;
        }

        /// <summary>
        /// Free-text fields such as notices, slogans and hero comments use CheckMessage and the
        /// word matcher instead of the name matcher.
        /// </summary>
        public static async ETTask<string> VerifyLegionNotice(this WordFilterComponent self, Player player, string text)
        {
            // 通用约束校验

            string error = PlayerHelper.Instance.VerifyLegionNotice(text, false);
            if (error != null)
            {
                return error;
            }

            // 微信接入内容检查
            error = await self.CheckMessage(player, text);
            if (error != null)
            {
                return "Legion_Notice_Ban";
            }

            // 敏感内容检查
            if (!WordFilter.I.CheckWord(text))
            {
                return "Legion_Notice_Ban";
            }
            return null;
        }

        public static async ETTask<string> VerifyLegionSlogan(this WordFilterComponent self, Player player, string text)
        {
            // 通用约束校验

            string error = PlayerHelper.Instance.VerifyLegionSlogan(text, false);
            if (error != null)
            {
                return error;
            }

            // 微信接入内容检查
            error = await self.CheckMessage(player, text);
            if (error != null)
            {
                return "Legion_Slogan_Ban";
            }

            // 敏感内容检查
            if (!WordFilter.I.CheckWord(text))
            {
                return "Legion_Slogan_Ban";
            }
            return null;
        }


        /// <summary>
        /// Same three stages as the notice and slogan checks, with "Hero_Comment_Ban" for both
        /// filter failures.
        /// </summary>
        public static async ETTask<string> VerifyHeroComment(this WordFilterComponent self, Player player, string text)
        {
            // 通用约束校验
            string error = PlayerHelper.Instance.VerifyHeroComment(text, false);
            if (error != null)
            {
                return error;
            }

            // 微信接入内容检查
            error = await self.CheckMessage(player, text);
            if (error != null)
            {
                return "Hero_Comment_Ban";
            }

            // 敏感内容检查
            if (!WordFilter.I.CheckWord(text))
            {
                return "Hero_Comment_Ban";
            }
            return null;
        }

        /// <summary>
        /// Only users whose ChannelId is in WeChatChannel are sent to WeChat; everyone else,
        /// including players without a User, passes this stage with null. This sends scene 1, while
        /// CheckMessage sends scene 2.
        /// </summary>
        public static async ETTask<string> CheckProfile(this WordFilterComponent self, Player player, string text)
        {
            User user = player.User;
            if (user == null || !self.WeChatChannel.Contains(user.ChannelId))
            {
                return null;
            }

            DData args = new DData(4);
            args.Set("content", text);
            args.Set("version", 2);
            args.Set("scene", 1);
            // openid is taken from the user's UserId.
            args.Set("openid", user.UserId);

            return await self.CheckWeChatAsync(args);
        }

        public static async ETTask<string> CheckMessage(this WordFilterComponent self, Player player, string text)
        {
            User user = player.User;
            if (user == null || !self.WeChatChannel.Contains(user.ChannelId))
            {
                return null;
            }

            DData args = new DData(4);
            args.Set("content", text);
            args.Set("version", 2);
            args.Set("scene", 2);
            args.Set("openid", user.UserId);

            return await self.CheckWeChatAsync(args);
        }

        private static async ETTask<string> CheckWeChatAsync(this WordFilterComponent self, DData args)
        {
            // The token is refreshed up front if expired, so the URL read inside the loop holds
            // the latest token.
            await self.RefreshWeChatToken();

            int times = 0;
            while (true)
            {
                string response = await HttpX.PostJsonAsync(self.WeChatMessageCheckUrl, args);
                // A null HTTP response ends the check with null, which accepts the text.
                if (response == null)
                {
                    break;
                }

                try
                {
                    var recv = DData.RestoreJson(response);

                    // token可能已失效，这里需要防止重复无限刷新token的情况
                    int errcode = recv.QueryInt("errcode", 0);
                    // errcode 40001 triggers one token reload and one retry. A second 40001 is not
                    // 0, so it falls through and the text is accepted.
                    if (errcode == 40001 && times < 1)
                    {
                        // 需要刷新微信token，并且重新进行本次消息安审核
                        times++;
                        await self.Task.Wait("WeChat"); 
                        continue;
                    }

                    if (errcode == 0)
                    {
                        recv = recv.QueryData("result");
                        // Within "result", a missing object or a label of 100 is a pass; any other
                        // label rejects the text with "Content_Illegal".
                        if (recv == null || recv.QueryInt("label", 0) == 100)
                        {
                            return null;
                        }
                        return "Content_Illegal";
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
                // Any other errcode, or a parsing exception, also leaves the loop and returns
                // null.
                break;
            }
            return null;
        }

        public static async ETTask SyncRemote(this WordFilterComponent self)
        {
            Log.Event("开始同步CMD_A2M_LOAD_WORD_FILTER指令");

            DData datas;
            while (true)
            {
                // Pulls the filter map from the manager server with inner command 1009, retrying
                // every second until a success reply arrives, so this waits without limit while no
                // success comes back.
                datas = await InnerCommand.Send(AppType.ManagerServer, 1009, DData.Empty);
                if (ErrType.IsSuccess(datas))
                {
                    break;
                }
                Log.EventRed("同步CMD_A2M_LOAD_WORD_FILTER指令失败，重试中。。。");
                await TimerComponent.Instance.WaitAsync(1000);
            }

            foreach (var v in datas)
            {
                // Values that are not strings become null and then fall back to the config file in
                // GetText.
                self.Datas[v.Key] = v.Value as string;
            }

            // Matchers are rebuilt only after the whole map has been copied.
            self.LoadFilter();
            Log.Event("完成同步CMD_A2M_LOAD_WORD_FILTER指令");
        }
    }
}
