using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    public static partial class GameplaySystem
    {
        /// <summary>
        /// Starts the scan that saves dirty domains; its period (5 s) is not fixed by any file.
        /// </summary>
        public static ETTask Init(this GameplayComponent self)
        {
            self.Scanner = Scanner.Delay(RandomX.I.Next(10000), 5, self.Scan, nameof(GameplayComponent));
            return ETTask.CompletedTask;
        }

        public static void Load(this GameplayComponent self)
        {
            self.Scanner?.Set(self.Scan);
        }

        /// <summary>
        /// GM time shift. The component's only timed check is the save scan, so a backward shift
        /// runs it at once: domains changed before the shift are saved before the clock repeats.
        /// No file fixes this; forward shifts wait for the scanner.
        /// </summary>
        public static void OnShiftTime(this GameplayComponent self, bool backward)
        {
            if (backward)
            {
                self.Scan();
            }
        }

        /// <summary>
        /// 卸载时。
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static async ETTask Unload(this GameplayComponent self)
        {
            // The scanner is disposed and nulled before draining, so a second Unload skips it.
            if (self.Scanner != null)
            {
                self.Scanner.Dispose();
                self.Scanner = null;
            }
            Log.EventYellow("等待玩法数据全部保存。");
            // Loops until every domain has saved. A domain whose save keeps failing stays in Datas
            // and is retried on each pass, so this keeps looping while any save fails.
            while (self.Datas.Count > 0)
            {
                await self.DoRecycle();
            }
            Log.EventYellow($"玩法数据已全部保存完毕。");
        }
        /// <summary>
        /// 回收玩法数据
        /// </summary>
        private static async ETTask DoRecycle(this GameplayComponent self)
        {
            if (self.Datas.Count > 0)
            {
                using (MultiTask task = MultiTask.Create())
                {
                    // The snapshot is needed because successful saves remove entries from Datas
                    // while the tasks run.
                    foreach (var item in self.Datas.Values.ToArray())
                    {
                        task.Add(self.DoRecycle(item));
                    }
                    await task.Run();
                }
            }
        }
        private static async ETTask DoRecycle(this GameplayComponent self, GameplayDomain domain)
        {
            // Only a successful save removes the domain. A failed one stays for the next pass.
            if (await domain.SaveAsync())
            {
                Log.EventYellow($"玩法数据{domain.DomainKey}保存完毕。");
                self.Datas.Remove(domain.DomainKey);
            }
        }
        /// <summary>
        /// 扫描更新整个GameplayDomain
        /// </summary>
        /// <param name="self"></param>
        private static void Scan(this GameplayComponent self)
        {
            if (self.Dirties.Count > 0)
            {
                // Dirties is copied into the reused Caches list, so the loop does not iterate
                // Dirties itself.
                self.Caches.Clear();
                self.Caches.AddRange(self.Dirties.Values);
                foreach (var item in self.Caches)
                {
                    // Saves are started without awaiting, so Scan returns before they finish.
                    item.SaveAsync().Coroutine();
                }
                self.Caches.Clear();
            }
        }

        /// <summary>
        /// 获取玩法的域数据
        /// 该指令用于从中台同大厅玩法得到数据。
        /// </summary>
        /// <param name="self"></param>
        /// <param name="server"></param>
        /// <param name="domainKey"></param>
        /// <param name="objectKeys"></param>
        /// <returns></returns>
        public static async ETTask<DData> GetDomainAsync(this GameplayComponent self, AServerConfig server, string domainKey, string[] objectKeys = null)
        {
            // Asks another server for a domain, optionally limited to objectKeys. Any error reply
            // becomes null.
            DData result = await InnerCommand.Send(server.InnerIPPort, IMSGID.CMD_S2S_GET_GAMEPLAY_DATA, new DData("key", domainKey, "list", objectKeys));
            return ErrType.IsSuccess(result) ? result : null;
        }

        /// <summary>
        /// 获取玩法数据
        /// </summary>
        /// <param name="self"></param> 
        /// <returns></returns>
        public static async ETTask<DData> CMD_S2S_GET_GAMEPLAY_DATA(this GameplayComponent self, DData args)
        {
            string domainKey = args.QueryString("key");
            GameplayDomain domain = self.Get(domainKey);
            // An unknown domain key answers Data_Failed, which GetDomainAsync turns into null.
            if (domain == null)
            {
                return ResponseUtil.CommonError("Data_Failed");
            }
            return domain.Export(args.QueryStringArray("list"));
        }
    }
}
