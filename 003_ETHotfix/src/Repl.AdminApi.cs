/*
 * Admin commands for the Repl partial class. Most of them call AssertM first, pack their arguments
 * into a DData under fixed key names, and pass it to WebAdminApi.Invoke with a request name,
 * returning the string task that Invoke gives back. Server state, reload and shutdown go to
 * AdminServerSystem with the single AdminServerComponent instead, and district queries go to
 * ManagerServerSystem. Paired single and Batch overloads differ only in the request name and in
 * sending the target under "role", "dist" or "ip" versus "list"; the overloads with no district
 * send a null "list". ConvertFilter and the role-file exports are the only methods here that write
 * local files.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using ETModel;
using static ETHotfix.AdminHelper;

namespace ETHotfix
{
    /// <summary>
    /// 在ETHotfix中的命令执行
    /// </summary>
    public partial class Repl
    {
        #region Filter
        /// <summary>
        /// Runs over the three regex word files. Each file that exists is rewritten so that its
        /// non-empty, trimmed lines become a single line joined with '|'. Each file is handled on
        /// its own: a missing file is skipped, and an exception affects only that file.
        /// </summary>
        public void ConvertFilter()
        {
            string[] fileNames = { "RegexFraud.txt", "RegexNames.txt", "RegexWords.txt" };
            // Path.GetDirectoryName of the working directory gives its parent. With a working
            // directory of /srv/game/Bin, for example, the files are read from
            // /srv/game/Excel/Text.
            string file = Path.Combine(Path.GetDirectoryName(Directory.GetCurrentDirectory()), "Excel", "Text");
            foreach (string fileName in fileNames)
            {
                var path = Path.Combine(file, fileName);
                // A missing file is skipped without any message; only files that are present are
                // read and rewritten.
                if (File.Exists(path))
                {
                    try
                    {
                        var text = File.ReadAllText(path);
                        // Splitting on both '\n' and '\r' with RemoveEmptyEntries drops blank
                        // lines and the empty piece between CR and LF, so CRLF and LF files give
                        // the same word list.
                        var words = text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < words.Length; ++i)
                            words[i] = words[i].Trim();
                        // Example: the lines "abc", " d.e " and "" become "abc|d.e". A file that
                        // is already converted holds one line, so running the command again writes
                        // the same text back.
                        text = string.Join('|', words);
                        // The joined text is passed to a new RegexFilter's Init before the write.
                        // If Init throws, the catch below runs and WriteAllText is never reached,
                        // so the file keeps its old content. The filter object itself is not kept.
                        new RegexFilter().Init(text);
                        File.WriteAllText(path, text);
                    }
                    catch (Exception e)
                    {
                        // The error is logged and the loop goes on to the next file name, so one
                        // bad file does not block the others.
                        Log.Error(e);
                    }
                }
            }
        }
        #endregion

        #region Admin API
        /// <summary>
        /// The state value goes unchanged to AdminServerSystem.SetState together with the single
        /// AdminServerComponent. Open and Ready below pass 1 and 2; what the numbers mean is
        /// decided inside AdminServerSystem.
        /// </summary>
        public ETTask<string> SetState(int appId, int state)
        {
            AssertM();
            return AdminServerSystem.SetState(SingleComponent<AdminServerComponent>.Instance, appId, state);
        }

        /// <summary>
        /// Same as the app-id form, but it targets servers by AppType through the other SetState
        /// overload of AdminServerSystem.
        /// </summary>
        public ETTask<string> SetState(AppType appType, int state)
        {
            AssertM();
            return AdminServerSystem.SetState(SingleComponent<AdminServerComponent>.Instance, appType, state);
        }

        /// <summary>
        /// Open calls SetState with 1, so it inherits the AssertM check and the AdminServerSystem
        /// call from there.
        /// </summary>
        public ETTask<string> Open(int appId)
        {
            return this.SetState(appId, 1);
        }

        public ETTask<string> Open(AppType appType)
        {
            return this.SetState(appType, 1);
        }

        /// <summary>
        /// Ready calls SetState with 2, both for a single app id and for an AppType.
        /// </summary>
        public ETTask<string> Ready(int appId)
        {
            return this.SetState(appId, 2);
        }

        public ETTask<string> Ready(AppType appType)
        {
            return this.SetState(appType, 2);
        }

        /// <summary>
        /// District-level form of SetState. OpenDist and ReadyDist below pass 1 and 2 to it, in the
        /// same way Open and Ready do for apps.
        /// </summary>
        public ETTask<string> SetDistState(int distId, int state)
        {
            AssertM();
            return AdminServerSystem.SetDistState(SingleComponent<AdminServerComponent>.Instance, distId, state);
        }

        public ETTask<string> OpenDist(int distId)
        {
            return this.SetDistState(distId, 1);
        }

        public ETTask<string> ReadyDist(int distId)
        {
            return this.SetDistState(distId, 2);
        }

        /// <summary>
        /// Reload has three scopes, chosen by overload: one app id, one AppType, or, in ReloadAll,
        /// the AdminServerSystem.Reload call that takes only the component.
        /// </summary>
        public ETTask<string> Reload(int appId)
        {
            AssertM();
            return AdminServerSystem.Reload(SingleComponent<AdminServerComponent>.Instance, appId);
        }

        public ETTask<string> Reload(AppType appType)
        {
            AssertM();
            return AdminServerSystem.Reload(SingleComponent<AdminServerComponent>.Instance, appType);
        }

        public ETTask<string> ReloadAll()
        {
            AssertM();
            return AdminServerSystem.Reload(SingleComponent<AdminServerComponent>.Instance);
        }

        /// <summary>
        /// distId defaults to 0 and is passed through as it is. This method does not check it
        /// against GameServerConfigCategory.
        /// </summary>
        public ETTask<string> ReloadDist(int distId = 0)
        {
            AssertM();
            return AdminServerSystem.ReloadDist(SingleComponent<AdminServerComponent>.Instance, distId);
        }

        /// <summary>
        /// Shutdown mirrors Reload: one app id, one AppType, or everything through ShutdownAll.
        /// </summary>
        public ETTask<string> Shutdown(int appId)
        {
            AssertM();
            return AdminServerSystem.Shutdown(SingleComponent<AdminServerComponent>.Instance, appId);
        }

        public ETTask<string> Shutdown(AppType appType)
        {
            AssertM();
            return AdminServerSystem.Shutdown(SingleComponent<AdminServerComponent>.Instance, appType);
        }

        /// <summary>
        /// First awaits the AdminServerSystem shutdown of the managed servers. Only after that
        /// finishes, and only when self is true, does it shut down this process through
        /// ServerStateComponentSystem. Passing false leaves the local server running.
        /// </summary>
        public async ETTask ShutdownAll(bool self = true)
        {
            AssertM();
            await AdminServerSystem.Shutdown(SingleComponent<AdminServerComponent>.Instance);
            if (self)
                await ServerStateComponentSystem.Shutdown(SingleComponent<ServerStateComponent>.Instance);
        }

        /// <summary>
        /// distId defaults to 0 and is sent unchanged to AdminServerSystem.ShutdownDist.
        /// </summary>
        public ETTask<string> ShutdownDist(int distId = 0)
        {
            AssertM();
            return AdminServerSystem.ShutdownDist(SingleComponent<AdminServerComponent>.Instance, distId);
        }

        /// <summary>
        /// The single-role horn sends "role", "content" and "dist" to SendHornRole. The array
        /// overload below puts the roles under "list" and uses SendHornRoleBatch.
        /// </summary>
        public ETTask<string> SendRoleHorn(string role, string content, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("SendHornRole", new DData { ["role"] = role, ["content"] = content, ["dist"] = dist });
        }

        public ETTask<string> SendRoleHorn(string[] roles, string content, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("SendHornRoleBatch", new DData { ["list"] = roles, ["content"] = content, ["dist"] = dist });
        }

        /// <summary>
        /// District horns follow the same pairing: one dist goes to SendHornDist, and an array goes
        /// under "list" to SendHornDistBatch.
        /// </summary>
        public ETTask<string> SendDistHorn(int dist, string content)
        {
            AssertM();
            return WebAdminApi.Invoke("SendHornDist", new DData { ["dist"] = dist, ["content"] = content });
        }

        public ETTask<string> SendDistHorn(int[] dists, string content)
        {
            AssertM();
            return WebAdminApi.Invoke("SendHornDistBatch", new DData { ["list"] = dists, ["content"] = content });
        }

        /// <summary>
        /// Scans ids from begin to end inclusive and keeps only those that GameServerConfigCategory
        /// knows. For example, begin 1 and end 5 with configs for 1, 2 and 4 send [1, 2, 4]. If
        /// begin is above end, or nothing matches, an empty array is sent as it is, not the null
        /// list that the content-only overload uses. AssertM runs in the array overload this calls.
        /// </summary>
        public ETTask<string> SendDistHorn(int begin, int end, string content)
        {
            var list = new List<int>();
            for (int dist = begin; dist <= end; ++dist)
            {
                if (GameServerConfigCategory.Instance.GetDist(dist) != null)
                    list.Add(dist);
            }
            return this.SendDistHorn(list.ToArray(), content);
        }

        /// <summary>
        /// 发送全局跑马灯
        /// </summary>
        public ETTask<string> SendDistHorn(string content)
        {
            AssertM();
            // Sends the "list" key with a null value to the same batch request that the array
            // overloads use. Leaving out a district list is expressed this way throughout this
            // file.
            return WebAdminApi.Invoke("SendHornDistBatch", new DData { ["list"] = null, ["content"] = content});
        }

        /// <summary>
        /// Schedules a repeating horn. beginTime is parsed with DateMgr.Game.GetTime as
        /// yyyyMMddHHmmss, and interval and limit are sent unchanged. A dist of 0 or less becomes a
        /// null list, the same as the content-only overload; dist 3, for example, gives the list
        /// [3].
        /// </summary>
        public ETTask<string> AddHornTask(int dist, string content, string beginTime, int interval, int limit)
        {
            AssertM();
            var data = new DData(5);
            data.Set("begin", DateMgr.Game.GetTime(beginTime, "yyyyMMddHHmmss"));
            data.Set("interval", interval);
            data.Set("limit", limit);
            data.Set("content", content);
            data.Set("list", dist <= 0 ? null : new[] { dist });
            return WebAdminApi.Invoke("AddHornTask", data);
        }

        /// <summary>
        /// The array is sent as given. An empty or null dists is not normalised here, unlike the
        /// dist &lt;= 0 check in the single-district overload.
        /// </summary>
        public ETTask<string> AddHornTask(int[] dists, string content, string beginTime, int interval, int limit)
        {
            AssertM();
            var data = new DData(5);
            data.Set("begin", DateMgr.Game.GetTime(beginTime, "yyyyMMddHHmmss"));
            data.Set("interval", interval);
            data.Set("limit", limit);
            data.Set("content", content);
            data.Set("list", dists);
            return WebAdminApi.Invoke("AddHornTask", data);
        }

        /// <summary>
        /// The same task fields with "list" set to null, so this is the district-less form of
        /// AddHornTask.
        /// </summary>
        public ETTask<string> AddHornTask(string content, string beginTime, int interval, int limit)
        {
            AssertM();
            var data = new DData(5);
            data.Set("begin", DateMgr.Game.GetTime(beginTime, "yyyyMMddHHmmss"));
            data.Set("interval", interval);
            data.Set("limit", limit);
            data.Set("content", content);
            data.Set("list", null);
            return WebAdminApi.Invoke("AddHornTask", data);
        }

        /// <summary>
        /// id identifies a horn task for the DelHornTask request. ExportHornTasks and GetHornTasks
        /// below read the task list from the single WebAdminComponent.
        /// </summary>
        public ETTask<string> DelHornTask(long id)
        {
            AssertM();
            return WebAdminApi.Invoke("DelHornTask", new DData { ["id"] = id });
        }

        /// <summary>
        /// ExportHornTasks returns the tasks as DData, while GetHornTasks returns the typed
        /// AdminHornTask objects. Both go through WebAdminSystem with the AdminHornTask type
        /// argument.
        /// </summary>
        public List<DData> ExportHornTasks()
        {
            AssertM();
            return WebAdminSystem.ExportTasks<AdminHornTask>(SingleComponent<WebAdminComponent>.Instance);
        }

        public List<AdminHornTask> GetHornTasks()
        {
            AssertM();
            return WebAdminSystem.GetTasks<AdminHornTask>(SingleComponent<WebAdminComponent>.Instance);
        }

        /// <summary>
        /// Builds the text from the $Mail_MainNoticeContent localization key with time filled in,
        /// then schedules it with no district list. The argument order matters: times becomes the
        /// limit and interval stays the interval, so the defaults ask for 6 horns, 600 apart,
        /// starting at startTime.
        /// </summary>
        public ETTask<string> AddMaintainHornTask(string time, string startTime, int times = 6, int interval = 600)
        {
            var content = App.JoinLocalize("$Mail_MainNoticeContent", time);
            return this.AddHornTask(content, startTime, interval, times);
        }

        /// <summary>
        /// One-off form of the maintenance horn. It uses the same localized text and sends it once
        /// through the content-only SendDistHorn.
        /// </summary>
        public ETTask<string> SendMaintainHorn(string time)
        {
            var content = App.JoinLocalize("$Mail_MainNoticeContent", time);
            return this.SendDistHorn(content);
        }

        /// <summary>
        /// Plain-text role mail with no attachment or send time, sent to SendMailRoleMessage. The
        /// array form goes to the Batch request under "list".
        /// </summary>
        public ETTask<string> SendRoleMail(string role, string title, string content, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("SendMailRoleMessage", new DData { ["role"] = role, ["title"] = title, ["content"] = content, ["dist"] = dist });
        }

        public ETTask<string> SendRoleMail(string[] roles, string title, string content, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("SendMailRoleMessageBatch", new DData { ["list"] = roles, ["title"] = title, ["content"] = content, ["dist"] = dist });
        }

        /// <summary>
        /// Converts the bonus id list with BonusInfos.ToBonus and sets "attach" only when the list
        /// is non-empty. A null or empty list still goes to the SendMailRoleAttach request, just
        /// without an "attach" key.
        /// </summary>
        public ETTask<string> SendRoleMail(string role, string title, string content, int[] bonusList, int dist = 0)
        {
            AssertM();
            var data = new DData();
            data.Set("role", role);
            data.Set("title", title);
            data.Set("content", content);
            if (bonusList != null && bonusList.Length > 0)
            {
                var attach = BonusInfos.ToBonus(bonusList);
                data.Set("attach", attach);
            }
            data.Set("dist", dist);
            return WebAdminApi.Invoke("SendMailRoleAttach", data);
        }

        /// <summary>
        /// Batch version of the attachment mail. It has the same rule for empty bonus lists, and
        /// the roles go under "list".
        /// </summary>
        public ETTask<string> SendRoleMail(string[] roles, string title, string content, int[] bonusList, int dist = 0)
        {
            AssertM();
            var data = new DData();
            data.Set("list", roles);
            data.Set("title", title);
            data.Set("content", content);
            if (bonusList != null && bonusList.Length > 0)
            {
                var attach = BonusInfos.ToBonus(bonusList);
                data.Set("attach", attach);
            }
            data.Set("dist", dist);
            return WebAdminApi.Invoke("SendMailRoleAttachBatch", data);
        }

        /// <summary>
        /// Adds an optional send time. A null or empty sendTime leaves out the "time" key.
        /// Otherwise it must be a 14-digit year, month, day, hour, minute, second string, which
        /// DateMgr.Game.GetTime parses.
        /// </summary>
        public ETTask<string> SendRoleMail(string role, string title, string content, string sendTime, int[] bonusList, int dist = 0)
        {
            AssertM();
            var data = new DData();
            data.Set("role", role);
            data.Set("title", title);
            data.Set("content", content);
            if (!string.IsNullOrEmpty(sendTime))
                data.Set("time", DateMgr.Game.GetTime(sendTime, "yyyyMMddHHmmss"));
            if (bonusList != null && bonusList.Length > 0)
            {
                var attach = BonusInfos.ToBonus(bonusList);
                data.Set("attach", attach);
            }
            data.Set("dist", dist);
            return WebAdminApi.Invoke("SendMailRoleAttach", data);
        }

        /// <summary>
        /// Batch form of the timed attachment mail, with the same rules for optional "time" and
        /// "attach".
        /// </summary>
        public ETTask<string> SendRoleMail(string[] roles, string title, string content, string sendTime, int[] bonusList, int dist = 0)
        {
            AssertM();
            var data = new DData();
            data.Set("list", roles);
            data.Set("title", title);
            data.Set("content", content);
            if (!string.IsNullOrEmpty(sendTime))
                data.Set("time", DateMgr.Game.GetTime(sendTime, "yyyyMMddHHmmss"));
            if (bonusList != null && bonusList.Length > 0)
            {
                var attach = BonusInfos.ToBonus(bonusList);
                data.Set("attach", attach);
            }
            data.Set("dist", dist);
            return WebAdminApi.Invoke("SendMailRoleAttachBatch", data);
        }

        /// <summary>
        /// Takes attachment DData that is already built and sends it without converting or checking
        /// it. A null attach is sent as a null "attach" value.
        /// </summary>
        public ETTask<string> SendRoleMail(string role, string title, string content, DData[] attach, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("SendMailRoleAttach", new DData { ["role"] = role, ["title"] = title, ["content"] = content, ["attach"] = attach, ["dist"] = dist});
        }

        public ETTask<string> SendRoleMail(string[] roles, string title, string content, DData[] attach, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("SendMailRoleAttachBatch", new DData { ["list"] = roles, ["title"] = title, ["content"] = content, ["attach"] = attach, ["dist"] = dist});
        }

        /// <summary>
        /// Config mail: only the mail config id is sent, together with the role and dist, to
        /// SendMailRoleConfig.
        /// </summary>
        public ETTask<string> SendRoleMail(string role, int id, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("SendMailRoleConfig", new DData { ["role"] = role, ["id"] = id, ["dist"] = dist});
        }

        public ETTask<string> SendRoleMail(string[] roles, int id, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("SendMailRoleConfigBatch", new DData { ["list"] = roles, ["id"] = id, ["dist"] = dist});
        }

        /// <summary>
        /// The exported builder data gets "dist" added. The request name depends on
        /// builder.HasAttach(): SendMailDistAttach when there is an attachment, otherwise
        /// SendMailDistMessage.
        /// </summary>
        public ETTask<string> SendDistMail(int dist, WebAdminApi.MailBuilder builder)
        {
            AssertM();
            var data = builder.Export();
            data.Set("dist", dist);
            return WebAdminApi.Invoke(builder.HasAttach() ? "SendMailDistAttach" : "SendMailDistMessage", data);
        }

        /// <summary>
        /// Same choice between Attach and Message as above, but the Batch request names are used
        /// and the ids go under "list".
        /// </summary>
        public ETTask<string> SendDistMail(int[] dists, WebAdminApi.MailBuilder builder)
        {
            AssertM();
            var data = builder.Export();
            data.Set("list", dists);
            return WebAdminApi.Invoke(builder.HasAttach() ? "SendMailDistAttachBatch" : "SendMailDistMessageBatch", data);
        }

        /// <summary>
        /// The same inclusive range scan as the horn version. Districts without a
        /// GameServerConfigCategory entry are dropped before the batch send; begin 1 and end 5 with
        /// configs for 1, 2 and 4, for example, send [1, 2, 4].
        /// </summary>
        public ETTask<string> SendDistMail(int start, int end, WebAdminApi.MailBuilder builder)
        {
            var dists = new List<int>();
            for (int dist = start; dist <= end; ++dist)
            {
                if (GameServerConfigCategory.Instance.GetDist(dist) != null)
                    dists.Add(dist);
            }
            return this.SendDistMail(dists.ToArray(), builder);
        }

        /// <summary>
        /// A null "list" with the Batch request names is the no-district form, used by all the
        /// title/content overloads below.
        /// </summary>
        public ETTask<string> SendDistMail(WebAdminApi.MailBuilder builder)
        {
            AssertM();
            var data = builder.Export();
            data.Set("list", null);
            return WebAdminApi.Invoke(builder.HasAttach() ? "SendMailDistAttachBatch" : "SendMailDistMessageBatch", data);
        }

        /// <summary>
        /// The title/content overloads build an everyone-mail with WebAdminApi.CreateEveryoneMail
        /// and pass it to a builder overload of SendDistMail. AssertM is therefore checked here and
        /// again inside that call.
        /// </summary>
        public ETTask<string> SendDistMail(string title, string content)
        {
            AssertM();
            var data = WebAdminApi.CreateEveryoneMail(title, content);
            return this.SendDistMail(data);
        }

        public ETTask<string> SendDistMail(string title, string content, string sendTime)
        {
            AssertM();
            // sendTime is parsed as yyyyMMddHHmmss and set with SetSendTime. Unlike the role
            // overloads, a null or empty string is not skipped here.
            var data = WebAdminApi.CreateEveryoneMail(title, content).SetSendTime(DateMgr.Game.GetTime(sendTime, "yyyyMMddHHmmss"));
            return this.SendDistMail(data);
        }

        /// <summary>
        /// ToBonus is called on the list as it is, and its result is always set with SetAttach. The
        /// sendTime overloads that take a dist or dists skip SetAttach when the list is empty.
        /// </summary>
        public ETTask<string> SendDistMail(string title, string content, int[] bonusList)
        {
            AssertM();
            var attach = BonusInfos.ToBonus(bonusList);
            var data = WebAdminApi.CreateEveryoneMail(title, content).SetAttach(attach);
            return this.SendDistMail(data);
        }

        public ETTask<string> SendDistMail(string title, string content, string sendTime, int[] bonusList)
        {
            AssertM();

            var attach = BonusInfos.ToBonus(bonusList);
            var data = WebAdminApi.CreateEveryoneMail(title, content).SetSendTime(DateMgr.Game.GetTime(sendTime, "yyyyMMddHHmmss")).SetAttach(attach);
            return this.SendDistMail(data);
        }

        public ETTask<string> SendDistMail(int dist, string title, string content, int[] bonusList)
        {
            AssertM();

            var attach = BonusInfos.ToBonus(bonusList);
            var data = WebAdminApi.CreateEveryoneMail(title, content).SetAttach(attach);
            return this.SendDistMail(dist, data);
        }

        public ETTask<string> SendDistMail(int dist, string title, string content, string sendTime, int[] bonusList)
        {
            AssertM();
            var data = WebAdminApi.CreateEveryoneMail(title, content).SetSendTime(DateMgr.Game.GetTime(sendTime, "yyyyMMddHHmmss"));
            // SetAttach runs only for a non-empty bonus list. Its return value is assigned back to
            // data, so the builder sent is the one that SetAttach returned.
            if (bonusList != null && bonusList.Length > 0)
            {
                var attach = BonusInfos.ToBonus(bonusList);
                data = data.SetAttach(attach);
            }
            return this.SendDistMail(dist, data);
        }

        public ETTask<string> SendDistMail(int[] dists, string title, string content, int[] bonusList)
        {
            AssertM();

            var attach = BonusInfos.ToBonus(bonusList);
            var data = WebAdminApi.CreateEveryoneMail(title, content).SetAttach(attach);
            return this.SendDistMail(dists, data);
        }

        public ETTask<string> SendDistMail(int[] dists, string title, string content, string sendTime, int[] bonusList)
        {
            AssertM();

            var data = WebAdminApi.CreateEveryoneMail(title, content).SetSendTime(DateMgr.Game.GetTime(sendTime, "yyyyMMddHHmmss"));
            if (bonusList != null && bonusList.Length > 0)
            {
                var attach = BonusInfos.ToBonus(bonusList);
                data = data.SetAttach(attach);
            }
            return this.SendDistMail(dists, data);
        }

        /// <summary>
        /// Passes 0 as the dist together with the config id. SendMaintainBonus(type) resolves to
        /// this overload, so both end up in SendDistMail(int dist, int id).
        /// </summary>
        public ETTask<string> SendDistMail(int id)
        {
            return this.SendDistMail(0, id);
        }

        /// <summary>
        /// Config mail for a single district, sent to SendMailDistConfig. The array overload below
        /// sends the ids under "list" to the Batch request.
        /// </summary>
        public ETTask<string> SendDistMail(int dist, int id)
        {
            AssertM();
            return WebAdminApi.Invoke("SendMailDistConfig", new DData { ["dist"] = dist, ["id"] = id });
        }

        public ETTask<string> SendDistMail(int[] dists, int id)
        {
            AssertM();
            return WebAdminApi.Invoke("SendMailDistConfigBatch", new DData { ["list"] = dists, ["id"] = id});
        }

        /// <summary>
        /// Repeating district mail task. The whole exported builder goes under "data", begin is
        /// parsed as yyyyMMddHHmmss, and the target is a one-element list. Unlike AddHornTask, a
        /// dist of 0 here is kept as [0] and not turned into null.
        /// </summary>
        public ETTask<string> AddDistMailTask(int dist, WebAdminApi.MailBuilder builder, string beginTime, int interval, int limit)
        {
            AssertM();
            var data = new DData(5);
            data.Set("begin", DateMgr.Game.GetTime(beginTime, "yyyyMMddHHmmss"));
            data.Set("interval", interval);
            data.Set("limit", limit);
            data.Set("data", builder.Export());
            data.Set("list", new[] { dist });
            return WebAdminApi.Invoke("AddMailDistTask", data);
        }

        public ETTask<string> AddDistMailTask(int[] dists, WebAdminApi.MailBuilder builder, string beginTime, int interval, int limit)
        {
            AssertM();
            var data = new DData(5);
            data.Set("begin", DateMgr.Game.GetTime(beginTime, "yyyyMMddHHmmss"));
            data.Set("interval", interval);
            data.Set("limit", limit);
            data.Set("data", builder.Export());
            data.Set("list", dists);
            return WebAdminApi.Invoke("AddMailDistTask", data);
        }

        /// <summary>
        /// District-less mail task: "list" is null, and all other fields match the two overloads
        /// above.
        /// </summary>
        public ETTask<string> AddDistMailTask(WebAdminApi.MailBuilder builder, string beginTime, int interval, int limit)
        {
            AssertM();
            var data = new DData(5);
            data.Set("begin", DateMgr.Game.GetTime(beginTime, "yyyyMMddHHmmss"));
            data.Set("interval", interval);
            data.Set("limit", limit);
            data.Set("data", builder.Export());
            data.Set("list", null);
            return WebAdminApi.Invoke("AddMailDistTask", data);
        }

        /// <summary>
        /// Removes a district mail task by id. ExportDistMailTasks and GetDistMailTasks read these
        /// tasks from the single WebAdminComponent, typed as AdminDistMailTask.
        /// </summary>
        public ETTask<string> DelDistMailTask(long id)
        {
            AssertM();
            return WebAdminApi.Invoke("DelMailDistTask", new DData { ["id"] = id });
        }

        public List<DData> ExportDistMailTasks()
        {
            AssertM();
            return WebAdminSystem.ExportTasks<AdminDistMailTask>(SingleComponent<WebAdminComponent>.Instance);
        }

        public List<AdminDistMailTask> GetDistMailTasks()
        {
            AssertM();
            return WebAdminSystem.GetTasks<AdminDistMailTask>(SingleComponent<WebAdminComponent>.Instance);
        }

        /// <summary>
        /// The title is passed as the raw localization key, while the content is localized through
        /// App.JoinLocalize with time filled in. SetRoleCreated and SetKeepMailTime are set on the
        /// builder before it is sent to every district through the builder-only overload.
        /// </summary>
        public ETTask<string> SendMaintainMail(string time)
        {
            string title = "$Mail_MainNoticeTitle";
            string content = App.JoinLocalize("$Mail_MainNoticeContent", time);
            var builder = WebAdminApi.CreateMail(title, content);
            builder.SetRoleCreated().SetKeepMailTime();
            return this.SendDistMail(builder);
        }

        /// <summary>
        /// The type is used as a mail config id and sent with dist 0 through SendDistMail(int).
        /// </summary>
        public ETTask<string> SendMaintainBonus(int type)
        {
            return this.SendDistMail(type);
        }

        /// <summary>
        /// Sends one fake-money grant: role, num, name and dist under SendFakeMoney.
        /// </summary>
        public ETTask<string> SendFakeMoney(string role, int num, string name, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("SendFakeMoney", new DData { ["role"] = role, ["num"] = num, ["name"] = name, ["dist"] = dist });
        }

        /// <summary>
        /// Parses entries of the form role:name:num joined by '+'. For example,
        /// "r1:n1:100+r2:n2:50" gives two entries. The order inside each entry is role, name, num,
        /// which differs from the parameter order of the single overload. A bad entry throws before
        /// any request is sent, so either all entries go out or none do.
        /// </summary>
        public ETTask<string> SendFakeMoney(string text, int dist = 0)
        {
            var array = text.Split('+', StringSplitOptions.RemoveEmptyEntries);
            var list = new DData[array.Length];
            for (int i = 0; i < array.Length; ++i)
            {
                // TrimEntries removes spaces around each part. Together with RemoveEmptyEntries,
                // an entry with an empty part such as "r1::100" keeps only two parts, so item[2]
                // throws; a non-numeric num makes int.Parse throw.
                var item = array[i].Split(':', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                list[i] = new DData { ["role"] = item[0], ["name"] = item[1], ["num"] = int.Parse(item[2]) };
            }
            return WebAdminApi.Invoke("SendFakeMoneyBatch", new DData { ["list"] = list, ["dist"] = dist});
        }

        /// <summary>
        /// Tuple form of the batch grant. Each tuple becomes one DData with the same keys as in the
        /// text form.
        /// </summary>
        public ETTask<string> SendFakeMoney((string role, string name, int num)[] roles, int dist = 0)
        {
            AssertM();
            var list = new DData[roles.Length];
            for (int i = 0; i < roles.Length; ++i)
            {
                var item = roles[i];
                list[i] = new DData { ["role"] = item.role, ["name"] = item.name, ["num"] = item.num };
            }
            return WebAdminApi.Invoke("SendFakeMoneyBatch", new DData { ["list"] = list, ["dist"] = dist});
        }

        /// <summary>
        /// The three arrays are read by the index of roles, so names and nums must be at least as
        /// long as roles or the loop throws. Extra items in them are ignored.
        /// </summary>
        public ETTask<string> SendFakeMoney(string[] roles, string[] names, int[] nums, int dist = 0)
        {
            AssertM();
            var list = new DData[roles.Length];
            for (int i = 0; i < roles.Length; ++i)
            {
                list[i] = new DData { ["role"] = roles[i], ["name"] = names[i], ["num"] = nums[i] };
            }
            return WebAdminApi.Invoke("SendFakeMoneyBatch", new DData { ["list"] = list, ["dist"] = dist});
        }
        #endregion

        #region Role Data
        /// <summary>
        /// Calls GetRoleFile through WebAdminApi.Call to get the raw DData result. On success, the
        /// "data" part is written as indented JSON to App.Options.GetRoleFile(role), and a line is
        /// printed. The full result is returned either way, so the callers can judge success
        /// themselves.
        /// </summary>
        private async ETTask<DData> InternalGetRoleFile(string role, int dist)
        {
            var args = new DData { ["role"] = role, ["dist"] = dist };
            var result = await WebAdminApi.Call("GetRoleFile", args);
            if (AdminResult.IsSuccess(result))
            {
                var data = result.QueryData("data");
                string file = App.Options.GetRoleFile(role);
                // WriteAllTextAsync overwrites the file, so exporting the same role again replaces
                // the earlier file.
                await File.WriteAllTextAsync(file, Serializer.JsonText.Serialize(data, true));
                Print("Success export role(" + role + ") data to " + file);
            }
            return result;
        }

        /// <summary>
        /// Adds one export per role to a MultiTask and awaits Run. Every failure is recorded in the
        /// shared failure DData, keyed by role. The method returns that map as JSON if anything
        /// failed, otherwise a serialized AdminResult.Success(). A role listed twice is exported
        /// twice and keeps one entry in the map.
        /// </summary>
        public async ETTask<string> GetRoleFile(string[] roles, int dist = 0)
        {
            AssertM();
            var failure = new DData();
            using (MultiTask task = MultiTask.Create())
            {
                foreach (var role in roles)
                    task.Add(this.InternalGetRoleFile(failure, role, dist));
                await task.Run();
            }
            if (failure.Count > 0)
            {
                return Serializer.JsonText.Serialize(failure, false);
            }
            else
            {
                return Serializer.JsonText.Serialize(AdminResult.Success(), false);
            }
        }

        /// <summary>
        /// Adapter used by the batch export. A failed result is stored under the role key in
        /// failure, and a success leaves nothing behind.
        /// </summary>
        private async ETTask InternalGetRoleFile(DData failure, string role, int dist)
        {
            var result = await this.InternalGetRoleFile(role, dist);
            if (!AdminResult.IsSuccess(result))
            {
                failure.Set(role, result);
            }
        }

        /// <summary>
        /// Single-role export: a success returns the serialized AdminResult.Success(), and a
        /// failure returns the server's result as JSON.
        /// </summary>
        public async ETTask<string> GetRoleFile(string role, int dist = 0)
        {
            AssertM();
            var result = await this.InternalGetRoleFile(role, dist);
            return AdminResult.IsSuccess(result) ? Serializer.JsonText.Serialize(AdminResult.Success(), false) : Serializer.JsonText.Serialize(result, false);
        }

        /// <summary>
        /// Same flow as InternalGetRoleFile but uses the GetRoleFileByName request. The name is
        /// still sent under the "role" key, and the output file is named after the name, not after
        /// a guid.
        /// </summary>
        private async ETTask<DData> InternalGetRoleFileByName(string name, int dist)
        {
            var args = new DData { ["role"] = name, ["dist"] = dist };
            var result = await WebAdminApi.Call("GetRoleFileByName", args);
            if (AdminResult.IsSuccess(result))
            {
                var data = result.QueryData("data");
                string file = App.Options.GetRoleFile(name);
                await File.WriteAllTextAsync(file, Serializer.JsonText.Serialize(data, true));
                Print("Success export role(" + name + ") data to " + file);
            }
            return result;
        }

        /// <summary>
        /// The dist comes first in these by-name overloads, unlike GetRoleFile. Failure keys are
        /// the names that were passed in.
        /// </summary>
        public async ETTask<string> GetRoleFileByName(int dist, string[] names)
        {
            AssertM();
            var failure = new DData();
            using (MultiTask task = MultiTask.Create())
            {
                foreach (var name in names)
                    task.Add(this.InternalGetRoleFileByName(failure, name, dist));
                await task.Run();
            }
            if (failure.Count > 0)
            {
                return Serializer.JsonText.Serialize(failure, false);
            }
            else
            {
                return Serializer.JsonText.Serialize(AdminResult.Success(), false);
            }
        }

        /// <summary>
        /// The role parameter here receives a name from the caller above, and that name becomes the
        /// key in failure.
        /// </summary>
        private async ETTask InternalGetRoleFileByName(DData failure, string role, int dist)
        {
            var result = await this.InternalGetRoleFileByName(role, dist);
            if (!AdminResult.IsSuccess(result))
            {
                failure.Set(role, result);
            }
        }

        public async ETTask<string> GetRoleFileByName(int dist, string name)
        {
            AssertM();
            var result = await this.InternalGetRoleFileByName(name, dist);
            return AdminResult.IsSuccess(result) ? Serializer.JsonText.Serialize(AdminResult.Success(), false) : Serializer.JsonText.Serialize(result, false);
        }
        #endregion

        #region Black and White List
        /// <summary>
        /// 增加IP到黑名单
        /// </summary>
        public ETTask<string> AddBlackIp(string ip, string reason = "", int second = -1)
        {
            AssertM();
            // Each list command in this region has the same shape. Single forms send the key
            // ("ip", "account" or "role"), Batch forms send the same values under "list", and
            // Clear forms send an empty DData. second is always sent under "time", and its default
            // of -1 is passed as it is.
            return WebAdminApi.Invoke("AddBlackIp", new DData { ["ip"] = ip, ["reason"] = reason, ["time"] = second});
        }

        /// <summary>
        /// 批量增加IP到黑名单
        /// </summary>
        public ETTask<string> AddBlackIpBatch(string[] ips, string reason = "", int second = -1)
        {
            AssertM();
            return WebAdminApi.Invoke("AddBlackIpBatch", new DData { ["list"] = ips, ["reason"] = reason, ["time"] = second});
        }

        /// <summary>
        /// 从黑名单中移除IP
        /// </summary>
        public ETTask<string> DelBlackIp(string ip)
        {
            AssertM();
            return WebAdminApi.Invoke("DelBlackIp", new DData { ["ip"] = ip});
        }

        /// <summary>
        /// 从黑名单中批量移除IP
        /// </summary>
        public ETTask<string> DelBlackIpBatch(string[] ips)
        {
            AssertM();
            return WebAdminApi.Invoke("DelBlackIpBatch", new DData { ["list"] = ips});
        }

        /// <summary>
        /// 清空IP黑名单
        /// </summary>
        public ETTask<string> ClearBlackIp()
        {
            AssertM();
            // Clear requests carry no fields, so an empty DData is the whole argument.
            return WebAdminApi.Invoke("ClearBlackIp", new DData());
        }

        /// <summary>
        /// 增加IP到白名单，维护或测试时使用
        /// </summary>
        public ETTask<string> AddWhiteIp(string ip, string memo = "")
        {
            AssertM();
            return WebAdminApi.Invoke("AddWhiteIp", new DData { ["ip"] = ip, ["memo"] = memo});
        }

        /// <summary>
        /// 批量增加IP到白名单
        /// </summary>
        public ETTask<string> AddWhiteIpBatch(string[] ips, string memo = "")
        {
            AssertM();
            return WebAdminApi.Invoke("AddWhiteIpBatch", new DData { ["list"] = ips, ["memo"] = memo});
        }

        /// <summary>
        /// 从白名单中移除IP
        /// </summary>
        public ETTask<string> DelWhiteIp(string ip)
        {
            AssertM();
            return WebAdminApi.Invoke("DelWhiteIp", new DData { ["ip"] = ip});
        }

        /// <summary>
        /// 从白名单中批量移除IP
        /// </summary>
        public ETTask<string> DelWhiteIpBatch(string[] ips)
        {
            AssertM();
            return WebAdminApi.Invoke("DelWhiteIpBatch", new DData { ["list"] = ips});
        }

        /// <summary>
        /// 清空IP白名单
        /// </summary>
        public ETTask<string> ClearWhiteIp()
        {
            AssertM();
            return WebAdminApi.Invoke("ClearWhiteIp", new DData());
        }

        /// <summary>
        /// 增加用户到白名单，维护或测试时使用
        /// </summary>
        public ETTask<string> AddWhiteUser(string account, string memo = "", string channel = null)
        {
            AssertM();
            // Because the initializer always sets the key, a null channel is sent as a null
            // "channel" value rather than being left out.
            return WebAdminApi.Invoke("AddWhiteUser", new DData { ["account"] = account, ["memo"] = memo, ["channel"] = channel });
        }

        /// <summary>
        /// 批量增加用户到白名单
        /// </summary>
        public ETTask<string> AddWhiteUserBatch(string[] accounts, string memo = "", string channel = null)
        {
            AssertM();
            return WebAdminApi.Invoke("AddWhiteUserBatch", new DData { ["list"] = accounts, ["memo"] = memo, ["channel"] = channel });
        }

        /// <summary>
        /// 从白名单中移除用户
        /// </summary>
        public ETTask<string> DelWhiteUser(string account, string channel = null)
        {
            AssertM();
            return WebAdminApi.Invoke("DelWhiteUser", new DData { ["account"] = account, ["channel"] = channel});
        }

        /// <summary>
        /// 从白名单中批量移除用户
        /// </summary>
        public ETTask<string> DelWhiteUserBatch(string[] accounts, string channel = null)
        {
            AssertM();
            return WebAdminApi.Invoke("DelWhiteUserBatch", new DData { ["list"] = accounts, ["channel"] = channel });
        }

        /// <summary>
        /// 清空用户白名单
        /// </summary>
        public ETTask<string> ClearWhiteUser()
        {
            AssertM();
            return WebAdminApi.Invoke("ClearWhiteUser", new DData());
        }

        /// <summary>
        /// 设置维护提示内容
        /// </summary>
        public ETTask<string> SetMaintainTips(string content)
        {
            AssertM();
            return WebAdminApi.Invoke("SetMaintainTips", new DData { ["content"] = content});
        }

        /// <summary>
        /// 增加用户到黑名单
        /// </summary>
        public ETTask<string> AddBlackUser(string account, string reason = "", int second = -1, string channel = null)
        {
            AssertM();
            // Account bans carry reason, time and channel. The by-role variants further down
            // replace account and channel with role and dist.
            return WebAdminApi.Invoke("AddBlackUser", new DData { ["account"] = account, ["reason"] = reason, ["time"] = second, ["channel"] = channel });
        }

        /// <summary>
        /// 批量增加用户黑名单
        /// </summary>
        public ETTask<string> AddBlackUserBatch(string[] accounts, string reason = "", int second = -1, string channel = null)
        {
            AssertM();
            return WebAdminApi.Invoke("AddBlackUserBatch", new DData { ["list"] = accounts, ["reason"] = reason, ["time"] = second, ["channel"] = channel });
        }

        /// <summary>
        /// 从用户黑名单中移除用户
        /// </summary>
        public ETTask<string> DelBlackUser(string account, string channel = null)
        {
            AssertM();
            return WebAdminApi.Invoke("DelBlackUser", new DData { ["account"] = account, ["channel"] = channel });
        }

        /// <summary>
        /// 从用户黑名单中批量移除用户
        /// </summary>
        public ETTask<string> DelBlackUserBatch(string[] accounts, string channel = null)
        {
            AssertM();
            return WebAdminApi.Invoke("DelBlackUserBatch", new DData { ["list"] = accounts, ["channel"] = channel});
        }

        /// <summary>
        /// 清空用户黑名单
        /// </summary>
        public ETTask<string> ClearBlackUser()
        {
            AssertM();
            return WebAdminApi.Invoke("ClearBlackUser", new DData());
        }

        /// <summary>
        /// 从聊天黑名单中增加用户
        /// </summary>
        public ETTask<string> AddBlackChat(string account, string reason = "", int second = -1, string channel = null)
        {
            AssertM();
            return WebAdminApi.Invoke("AddBlackChat", new DData { ["account"] = account, ["reason"] = reason, ["time"] = second, ["channel"] = channel });
        }

        /// <summary>
        /// 从聊天黑名单中批量增加用户
        /// </summary>
        public ETTask<string> AddBlackChatBatch(string[] accounts, string reason = "", int second = -1, string channel = null)
        {
            AssertM();
            return WebAdminApi.Invoke("AddBlackChatBatch", new DData { ["list"] = accounts, ["reason"] = reason, ["time"] = second, ["channel"] = channel });
        }

        /// <summary>
        /// 从聊天黑名单中移除用户
        /// </summary>
        public ETTask<string> DelBlackChat(string account, string channel = null)
        {
            AssertM();
            return WebAdminApi.Invoke("DelBlackChat", new DData { ["account"] = account, ["channel"] = channel });
        }

        /// <summary>
        /// 从聊天黑名单中批量移除用户
        /// </summary>
        public ETTask<string> DelBlackChatBatch(string[] accounts, string channel = null)
        {
            AssertM();
            return WebAdminApi.Invoke("DelBlackChatBatch", new DData { ["list"] = accounts, ["channel"] = channel });
        }

        /// <summary>
        /// 清空聊天黑名单
        /// </summary>
        public ETTask<string> ClearBlackChat()
        {
            AssertM();
            return WebAdminApi.Invoke("ClearBlackChat", new DData());
        }

        /// <summary>
        /// 增加角色的用户到黑名单
        /// </summary>
        public ETTask<string> AddBlackUserByRole(string role, string reason = "", int second = -1, int dist = 0)
        {
            AssertM();
            // The ByRole and Role forms identify the target by role plus dist, with dist
            // defaulting to 0 as in the other role-based commands.
            return WebAdminApi.Invoke("AddBlackUserByRole", new DData { ["role"] = role, ["reason"] = reason, ["time"] = second, ["dist"] = dist});
        }

        /// <summary>
        /// 批量增加角色的用户到黑名单
        /// </summary>
        public ETTask<string> AddBlackUserByRoleBatch(string[] roles, string reason = "", int second = -1, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("AddBlackUserByRoleBatch", new DData { ["list"] = roles, ["reason"] = reason, ["time"] = second, ["dist"] = dist});
        }

        /// <summary>
        /// 将角色关联的用户移除黑名单
        /// </summary>
        public ETTask<string> DelBlackUserByRole(string role, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("DelBlackUserByRole", new DData { ["role"] = role, ["dist"] = dist});
        }

        /// <summary>
        /// 将角色关联的用户批量移除黑名单
        /// </summary>
        public ETTask<string> DelBlackUserByRoleBatch(string[] roles, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("DelBlackUserByRoleBatch", new DData { ["list"] = roles, ["dist"] = dist});
        }

        /// <summary>
        /// 增加角色的用户到聊天黑名单
        /// </summary>
        public ETTask<string> AddBlackChatByRole(string role, string reason = "", int second = -1, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("AddBlackChatByRole", new DData { ["role"] = role, ["reason"] = reason, ["time"] = second, ["dist"] = dist});
        }

        /// <summary>
        /// 批量增加角色的用户到聊天黑名单
        /// </summary>
        public ETTask<string> AddBlackChatByRoleBatch(string[] roles, string reason = "", int second = -1, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("AddBlackChatByRoleBatch", new DData { ["list"] = roles, ["reason"] = reason, ["time"] = second, ["dist"] = dist});
        }

        /// <summary>
        /// 将角色关联的用户移除聊天黑名单
        /// </summary>
        public ETTask<string> DelBlackChatByRole(string role, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("DelBlackChatByRole", new DData { ["role"] = role, ["dist"] = dist});
        }

        /// <summary>
        /// 将角色关联的用户批量移除聊天黑名单
        /// </summary>
        public ETTask<string> DelBlackChatByRoleBatch(string[] roles, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("DelBlackChatByRoleBatch", new DData { ["list"] = roles, ["dist"] = dist });
        }

        /// <summary>
        /// 增加角色到黑名单
        /// </summary>
        public ETTask<string> AddBlackRole(string role, string reason = "", int second = -1, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("AddBlackRole", new DData { ["role"] = role, ["reason"] = reason, ["time"] = second, ["dist"] = dist});
        }

        /// <summary>
        /// 批量增加角色到黑名单
        /// </summary>
        public ETTask<string> AddBlackRoleBatch(string[] roles, string reason = "", int second = -1, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("AddBlackRoleBatch", new DData { ["list"] = roles, ["reason"] = reason, ["time"] = second, ["dist"] = dist});
        }

        /// <summary>
        /// 从角色黑名单中移除角色
        /// </summary>
        public ETTask<string> DelBlackRole(string role, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("DelBlackRole", new DData { ["role"] = role, ["dist"] = dist});
        }

        /// <summary>
        /// 从角色黑名单中批量移除角色
        /// </summary>
        public ETTask<string> DelBlackRoleBatch(string[] roles, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("DelBlackRoleBatch", new DData { ["list"] = roles, ["dist"] = dist});
        }

        /// <summary>
        /// 增加角色到聊天黑名单
        /// </summary>
        public ETTask<string> AddBlackRoleChat(string role, string reason = "", int second = -1, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("AddBlackRoleChat", new DData { ["role"] = role, ["reason"] = reason, ["time"] = second, ["dist"] = dist});
        }

        /// <summary>
        /// 批量增加角色到聊天黑名单
        /// </summary>
        public ETTask<string> AddBlackRoleChatBatch(string[] roles, string reason = "", int second = -1, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("AddBlackRoleChatBatch", new DData { ["list"] = roles, ["reason"] = reason, ["time"] = second, ["dist"] = dist});
        }

        /// <summary>
        /// 从角色聊天黑名单中移除角色
        /// </summary>
        public ETTask<string> DelBlackRoleChat(string role, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("DelBlackRoleChat", new DData { ["role"] = role, ["dist"] = dist});
        }

        /// <summary>
        /// 从角色聊天黑名单中批量移除角色
        /// </summary>
        public ETTask<string> DelBlackRoleChatBatch(string[] roles, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("DelBlackRoleChatBatch", new DData { ["list"] = roles, ["dist"] = dist});
        }

        /// <summary>
        /// 设置过滤词
        /// </summary>
        public ETTask<string> SetFilterWord(string type, string content)
        {
            AssertM();
            // type and content are sent as plain strings. This works through the web admin and
            // does not use the local files that ConvertFilter rewrites.
            return WebAdminApi.Invoke("SetFilterWord", new DData { ["type"] = type, ["content"] = content});
        }
        #endregion

        #region Role Info
        public ETTask<string> SetRoleName(string role, string name, int dist = 0)
        {
            AssertM();
            // Renames a role: role, name and dist are sent to SetRoleName.
            return WebAdminApi.Invoke("SetRoleName", new DData { ["role"] = role, ["name"] = name, ["dist"] = dist});
        }
        #endregion

        #region Party Info
        public ETTask<string> SetPartyBanTime(string party, int time, int dist = 0)
        {
            AssertM();
            // time is sent as given under "time", alongside the party id and dist.
            return WebAdminApi.Invoke("SetPartyBanTime", new DData { ["party"] = party, ["time"] = time, ["dist"] = dist});
        }
        public ETTask<string> SetPartyName(string party, string name, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("SetPartyName", new DData { ["party"] = party, ["name"] = name, ["dist"] = dist });
        }

        public ETTask<string> SetPartyNotice(string party, string notice, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("SetPartyNotice", new DData { ["party"] = party, ["notice"] = notice, ["dist"] = dist });
        }

        public ETTask<string> SetPartySlogan(string party, string slogan, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("SetPartySlogan", new DData { ["party"] = party, ["slogan"] = slogan, ["dist"] = dist });
        }
        #endregion

        #region Other Info
        public ETTask<string> EnableDist(int dist, bool enable = true)
        {
            AssertM();
            // The flag is sent under "active", so passing false switches the district or districts
            // off.
            return WebAdminApi.Invoke("SetEnableDist", new DData { ["dist"] = dist, ["active"] = enable });
        }

        public ETTask<string> EnableDist(int[] dists, bool enable = true)
        {
            AssertM();
            return WebAdminApi.Invoke("SetEnableDistBatch", new DData { ["list"] = dists, ["active"] = enable });
        }

        public ETTask<string> SetMaxRegister(int dist, int num)
        {
            AssertM();
            return WebAdminApi.Invoke("SetMaxRegister", new DData { ["dist"] = dist, ["num"] = num });
        }

        public ETTask<string> SetMaxRegister(int[] dists, int num)
        {
            AssertM();
            return WebAdminApi.Invoke("SetMaxRegisterBatch", new DData { ["list"] = dists, ["num"] = num });
        }

        public ETTask<string> SetDistPriority(int dist, int priority)
        {
            AssertM();
            // priority is sent under "value". SetDistBusy and SetDistRecommend below are built on
            // top of this.
            return WebAdminApi.Invoke("SetDistPriority", new DData { ["dist"] = dist, ["value"] = priority});
        }

        public ETTask<string> SetDistPriority(int[] dists, int priority)
        {
            AssertM();
            return WebAdminApi.Invoke("SetDistPriorityBatch", new DData { ["list"] = dists, ["value"] = priority});
        }

        /// <summary>
        /// 设置区服人数占满
        /// </summary>
        public ETTask<string> SetDistBusy(int dist)
        {
            // Busy is priority 1, for both the single and the array form.
            return this.SetDistPriority(dist, 1);
        }

        /// <summary>
        /// 批量设置区服人数占满
        /// </summary>
        public ETTask<string> SetDistBusy(int[] dists)
        {
            return this.SetDistPriority(dists, 1);
        }

        /// <summary>
        /// 设置区服推荐等级
        /// </summary>
        public ETTask<string> SetDistRecommend(int dist, int priority = 0)
        {
            // Recommendation levels are offset by 10, so they sit above the busy value 1: level 0
            // becomes 10 and level 3 becomes 13. Any negative level becomes 0.
            priority = priority < 0 ? 0 : priority + 10;
            return this.SetDistPriority(dist, priority);
        }

        /// <summary>
        /// 批量设置区服推荐等级
        /// </summary>
        public ETTask<string> SetDistRecommend(int[] dists, int priority = 0)
        {
            priority = priority < 0 ? 0 : priority + 10;
            return this.SetDistPriority(dists, priority);
        }

        /// <summary>
        /// 查询禁进区服列表
        /// </summary>
        public ETTask<DData> GetDisableDists()
        {
            // The query methods from here on call ManagerServerSystem with the single
            // ManagerServerComponent and return its DData or string result unchanged.
            AssertM();
            return ManagerServerSystem.GetDisableDists(SingleComponent<ManagerServerComponent>.Instance);
        }

        /// <summary>
        /// 查询区服状态
        /// </summary>
        public ETTask<string> GetDistState(int dist)
        {
            AssertM();
            return ManagerServerSystem.GetDistState(SingleComponent<ManagerServerComponent>.Instance, dist);
        }

        /// <summary>
        /// 批量查询区服状态
        /// </summary>
        public ETTask<DData> GetDistState(int[] dists)
        {
            AssertM();
            return ManagerServerSystem.GetDistState(SingleComponent<ManagerServerComponent>.Instance, dists);
        }

        /// <summary>
        /// 查询区服状态为state的区服
        /// </summary>
        public ETTask<DData> GetDistsOfState(int state)
        {
            AssertM();
            return ManagerServerSystem.GetDistsOfState(SingleComponent<ManagerServerComponent>.Instance, state);
        }

        /// <summary>
        /// 查询区服状态不为state的区服
        /// </summary>
        public ETTask<DData> GetDistsNonState(int state)
        {
            AssertM();
            return ManagerServerSystem.GetDistsNonState(SingleComponent<ManagerServerComponent>.Instance, state);
        }

        /// <summary>
        /// 查询区服状态异常的区服
        /// </summary>
        public ETTask<DData> GetFailDists()
        {
            AssertM();
            return ManagerServerSystem.GetFailDists(SingleComponent<ManagerServerComponent>.Instance);
        }

        /// <summary>
        /// 查询状态异常的服务器
        /// </summary>
        public ETTask<DData> GetFailServers()
        {
            AssertM();
            return ManagerServerSystem.GetFailServers(SingleComponent<ManagerServerComponent>.Instance);
        }

        /// <summary>
        /// 获得区服配置
        /// </summary>
        public async ETTask<DistCfg> GetDistCfg(int dist)
        {
            // Visits every DistCfg through ManagerServerSystem.ForEach and keeps the one whose
            // DistId matches. If several match, the last one visited wins; if none match, the
            // result is null.
            AssertM();
            DistCfg result = null;
            await ManagerServerSystem.ForEach(SingleComponent<ManagerServerComponent>.Instance, (cfg) =>
            {
                if (cfg.DistId == dist)
                    result = cfg;
            });
            return result;
        }

        /// <summary>
        /// 取角色名称
        /// </summary>
        public ETTask<string> GetRoleName(string role, int dist = 0)
        {
            AssertM();
            // Reads a role's name through the web admin. The array form uses GetRoleNameBatch with
            // "list".
            return WebAdminApi.Invoke("GetRoleName", new DData { ["role"] = role, ["dist"] = dist });
        }

        /// <summary>
        /// 批量取角色名称
        /// </summary>
        public ETTask<string> GetRoleName(string[] roles, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("GetRoleNameBatch", new DData { ["list"] = roles, ["dist"] = dist});
        }

        /// <summary>
        /// 查询角色名称对应的角色标识
        /// </summary>
        public ETTask<string> GetRoleGuid(string role, int dist = 0)
        {
            AssertM();
            return WebAdminApi.Invoke("GetRoleGuid", new DData { ["role"] = role, ["dist"] = dist});
        }
        #endregion

        #region Test Mail/Horn
        /// <summary>
        /// Sends the same everyone-mail total times, awaiting a TimerComponent wait of interval
        /// after each send. The do-while sends at least once, even when total is 0 or negative.
        /// With total 3 there are three sends and three waits, the last wait coming after the final
        /// mail.
        /// </summary>
        public async ETTask StressMail(int total, int interval)
        {
            // The builder is created once, with role-created and keep-time flags, and the same
            // builder is sent on every loop.
            var builder = WebAdminApi.CreateMail("邮件压测", "当前正在进行邮件压力测试，请勿惊慌！");
            builder.SetRoleCreated();
            builder.SetKeepMailTime();
            var index = 0;
            do
            {
                ++index;
                await this.SendDistMail(builder);
                Print($"发送第{index}封压测邮件");
                await TimerComponent.Instance.WaitAsync(interval);
            } while (index < total);
            Print("压测邮件已全部发送完毕！");
        }

        /// <summary>
        /// Same loop for horns: each round sends one district-less horn through SendDistHorn and
        /// then waits interval.
        /// </summary>
        public async ETTask StressHorn(int total, int interval)
        {
            var index = 0;
            do
            {
                ++index;
                await this.SendDistHorn("当前正在进行跑马灯压力测试，请勿惊慌！");
                Print($"发送第{index}个压测跑马灯");
                await TimerComponent.Instance.WaitAsync(interval);
            } while (index < total);
            Print("压测跑马灯已全部发送完毕！");
        }
        #endregion
    }
}
