/*
 * Base for SDK HTTP handlers that look up a player's roles through inner commands.
 * QueryRoleListAsync asks the dist server (command 3001) which dists hold roles for the account
 * and groups those dists by login server. It then queries each login server at once through Fetch
 * (command 4010), passing every role through a selector supplied by the caller. The two
 * QueryRoleAsync overloads fetch a single role: one by dist, through that dist's login server
 * (3002), and one by role id, from the game server found from the id (3008).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    /// <summary> Sdk 公共服务器 </summary>
    public abstract class SdkApiService : AHttpHandler
    {
        /// <summary>
        /// Returns object because the result is either an error DData or a List&lt;DData&gt; of the
        /// selected roles. An empty dist reply gives User_Login_Role_Not_Exist, and if no login
        /// server adds anything the result is Server_Error.
        /// </summary>
        protected async ETTask<object> QueryRoleListAsync(string account, Func<GameServerConfig, DData, DData> selector)
        {
            var loginArgs = new DData("account", account);
            var jsonData = await InnerCommand.Send(App.Config.DistServer.InnerIPPort, 3001, loginArgs);
            if (!ErrType.IsSuccess(jsonData))
            {
                return jsonData;
            }
            if (jsonData.Count == 0)
            {
                return ResponseUtil.CommonError("User_Login_Role_Not_Exist");
            }
            // The reply's keys are dist ids written as text; a non-numeric key makes int.Parse
            // throw. Dists with no config are dropped. For example, keys "1", "2" and "5", where 1
            // and 2 share login server A and 5 is on B, give two groups.
            var loginServers = from v in jsonData.Keys.Select((v) => int.Parse(v))
                               where GameServerConfigCategory.Instance.GetDist(v) != null
                               group v by ((GameServerConfig)GameServerConfigCategory.Instance.GetDist(v)).LoginServer into s
                               select s;
            var datas = new List<DData>(jsonData.Count);
            // One Fetch per login server is added and all of them are awaited together. Each one
            // appends to the same datas list.
            using (var task = MultiTask.Create())
            {
                foreach (var loginServer in loginServers)
                {
                    // The group itself, the dist ids that belong to this login server, is sent as
                    // "list".
                    var args = new DData("list", loginServer, "account", account);
                    task.Add(Fetch(loginServer.Key, datas, args, selector));
                }
                await task.Run();
            }
            if (datas.Count == 0)
            {
                return ResponseUtil.CommonError("Server_Error");
            }
            return datas;
        }

        /// <summary>
        /// distId must name a configured dist, because its config is used straight away to reach
        /// the login server.
        /// </summary>
        protected async ETTask<DData> QueryRoleAsync(string account, int distId, Func<GameServerConfig, DData, DData> selector)
        {
            var config = GameServerConfigCategory.Instance.GetDist(distId);
            var loginArgs = new DData("dist", distId, "account", account);
            var jsonData = await InnerCommand.Send(config.LoginServer.InnerIPPort, 3002, loginArgs);
            if (!ErrType.IsSuccess(jsonData))
            {
                return jsonData;
            }
            return selector(config, jsonData);
        }

        /// <summary>
        /// The game server to ask is found from the role id through RadixHelper.AppId.
        /// </summary>
        protected async ETTask<DData> QueryRoleAsync(string role, Func<GameServerConfig, DData, DData> selector)
        {
            var config = GameServerConfigCategory.Instance.Get(RadixHelper.AppId(role));
            var frontArgs = new DData("role", role);
            var jsonData = await InnerCommand.Send(config.InnerIPPort, 3008, frontArgs);
            if (!ErrType.IsSuccess(jsonData))
            {
                return jsonData;
            }
            return selector(config, jsonData);
        }

        /// <summary>
        /// A failed reply adds nothing. Dist keys with no config are skipped, and each remaining
        /// value is passed to the selector as a DData, or as null if it is not one.
        /// </summary>
        internal static async ETTask Fetch(AServerConfig loginServer, List<DData> datas, DData args, Func<GameServerConfig, DData, DData> selector)
        {
            var jsonData = await InnerCommand.Send(loginServer.InnerIPPort, 4010, args);
            if (ErrType.IsSuccess(jsonData))
            {
                foreach (var distData in jsonData)
                {
                    var dist = GameServerConfigCategory.Instance.GetDist(int.Parse(distData.Key));
                    if (dist != null)
                    {
                        datas.Add(selector(dist, distData.Value as DData));
                    }
                }
            }
        }
    }
}
