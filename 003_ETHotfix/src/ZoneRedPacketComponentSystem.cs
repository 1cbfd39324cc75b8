/*
 * Keeps the cross-server zone's red packets. A send message creates a packet and broadcasts it to
 * the dists, and a claim request hands each player one reward slot. A list request returns open
 * packets the player hasn't claimed, and fully claimed packets are purged on Init and on the daily
 * event. All state lives in self.Data.PacketDatas, keyed by packet guid, where each packet's
 * PlayerData maps a claimer's guid to the reward slot index they took. Init must finish before any
 * request handler runs, because Init is what creates Data.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class ZoneRedPacketComponentAwakeSystem : AwakeSystem<ZoneRedPacketComponent>
    {
        public override void Awake(ZoneRedPacketComponent self)
        {
            ZoneRedPacketComponentSystem.Awake(self);
        }
    }

    /// <summary>
    /// Runs on hot reload, but Load has an empty body, so reloading leaves the packet data as it
    /// is.
    /// </summary>
    [ObjectSystem]
    public class ZoneRedPacketComponentLoadSystem : LoadSystem<ZoneRedPacketComponent>
    {
        public override void Load(ZoneRedPacketComponent self)
        {
            ZoneRedPacketComponentSystem.Load(self);
        }
    }

    public static class ZoneRedPacketComponentSystem
    {
        public static void Awake(this ZoneRedPacketComponent self)
        {
            self.Load();
        }

        public static void Load(this ZoneRedPacketComponent self)
        {
        }

        public static async ETTask Init(this ZoneRedPacketComponent self)
        {
            // Data is created here and not in Awake, so every handler below relies on Init having
            // completed.
            self.Data = await GameplayDomain.Create<ZoneRedPacket>();
            // Purges packets that are already fully claimed before any request is served.
            await self.TryBalanceDaily();
        }

        public static async ETTask Unload(this ZoneRedPacketComponent self)
        {
        }

        public static async ETTask MergeAsync(this ZoneRedPacketComponent self, CrossServerConfig target, IList<CrossServerConfig> sources)
        {
            Log.EventBlue($"战区 [{target.Id}] 开始执行 [红包系统] 合并操作");

            // Sources are merged one at a time; a source whose ZoneRedPacket domain can't be
            // fetched is logged and skipped, and the loop goes on with the rest.
            foreach (var source in sources)
            {
                var domain = await GameplaySystem.GetDomainAsync(SingleComponent<GameplayComponent>.Instance, source, "ZoneRedPacket");

                if (domain != null)
                {
                    self.Data.Refresh(domain);
                }
                else
                {
                    Log.EventRed($"[红包系统] 从战区 [{source.Id}] 合并数据失败");
                }
            }
        }


        /// <summary>
        /// 发送红包
        /// </summary>
        public static async ETTask MSG_G2CS_ZONE_RED_PACKET_SEND(this ZoneRedPacketComponent self, DData args)
        {
            var player = args.QueryString("player");
            var name = args.QueryString("name");
            var guid = args.QueryString("guid");
            // The packet parameters arrive positionally as p1 to p6: dist, theme id, packet config
            // id, text id, range id and random-table id.
            var dist = args.QueryInt("p1");
            var themeId = args.QueryInt("p2");
            var packetId = args.QueryInt("p3");
            var strId = args.QueryInt("p4");
            var rangeId = args.QueryInt("p5");
            var randomId = args.QueryInt("p6");

            await self.AddPacket(player, name, guid, dist, themeId, packetId, strId, rangeId, randomId);
        }

        /// <summary>
        /// 添加红包
        /// </summary>
        public static async ETTask AddPacket(this ZoneRedPacketComponent self, string playerGuid, string playerName, string guid,
            int dist, int themeId, int packetId, int strId, int rangeId, int randomId)
        {
            // The packet is stamped with the game clock's Now, and then the config id and exported
            // packet are broadcast to the dists as message 17001.
            var data = self.Data.PacketDatas.CreateNewPacket(guid, playerGuid, playerName, dist, themeId, packetId, strId, rangeId, randomId, DateMgr.Game.Now);
            await Api.Zone.SendDists(17001, new DData("id", packetId, "data", data.ExportMessage()), 0);
        }

        /// <summary>
        /// 领取红包
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_ZONE_RED_PACKET_REWARD(this ZoneRedPacketComponent self, DData args)
        {
            var player = args.QueryString("player");
            var guid = args.QueryString("guid");

            return await self.TryRewardRedPacket(player, guid);
        }

        /// <summary>
        /// 尝试领取红包
        /// </summary>
        public static async ETTask<DData> TryRewardRedPacket(this ZoneRedPacketComponent self, string playerGuid, string guid)
        {
            // The checks run in order: the packet exists, this player hasn't claimed yet, and its
            // config exists; each failure returns a different common error key.
            var packet = self.Data.PacketDatas.GetPacketData(guid);

            // 红包不存在
            if (packet == null)
            {
                return ResponseUtil.CommonError("Theme_RedPacket_OutTime");
            }

            // PlayerData maps each claimer's guid to the slot index they drew, so its Count is the
            // number of claims made so far.
            DData reward = packet.PlayerData;

            // 已经领取
            if (reward.ContainsKey(playerGuid))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var packetConfig = RedPacketConfigCategory.Instance.Get(packet.PacketId);

            // 找不到红包配置
            if (packetConfig == null)
            {
                return ResponseUtil.CommonError("Server_Dist_Version_Error");
            }

            var result = new DData();

            // 还有红包，那就分一个
            if(reward.Count < packetConfig.GetCount)
            {
                int index = 0;
                // Slot amounts come from the config's RandomCount row named by the packet's
                // RandomId, with one array index per slot.
                var randomArray = packetConfig.RandomCount.QueryIntArray(packet.RandomId.ToString(), false);

                if(playerGuid == packet.PlayerGuid && reward.Count == 0)
                {
                    // 如果是红包的主人第一次领取
                    // 那么在前5个里面随机抽取一个
                    index = RandomX.I.Next(System.Math.Min(5, randomArray.Length));
                }
                else
                {
                    // 权重就是所有的奖励都是相同的，进行一个没被领取的大小排序
                    var weightArray = new int[randomArray.Length];
                    // Each slot starts at weight 1 and each slot index already taken is zeroed, so
                    // only free slots can be drawn. For example, 5 slots with indices 0 and 3
                    // taken give [0,1,1,0,1] and a total weight of 5 - 2 = 3.
                    for (int i = 0; i < randomArray.Length; i++)
                    {
                        weightArray[i] = 1;
                    }
                    foreach (var key in reward.Keys)
                    {
                        weightArray[reward.QueryInt(key)] = 0;
                    }

                    // The total passed equals the number of weight-1 entries only while each
                    // claimer holds a distinct index.
                    index = RandomX.I.Select(weightArray, weightArray.Length - reward.Count);
                }

                // 奖励
                packet.PlayerData.Add(playerGuid, index);
                packet.PlayerData = packet.PlayerData;

                result.Add("item", packetConfig.ItemId);
                // num is the amount at the drawn index, while item is the config's single ItemId
                // for every slot.
                result.Add("num", randomArray[index]);
            }

            // The export is taken after this claim is added, so it already includes the new
            // player's slot.
            var dartsData = packet.Export();

            // The owner's figure is attached under f, and its n field becomes the reply's
            // top-level name.
            var ownerFigure = await Api.Figure.GetAsync(packet.PlayerGuid);
            var name = ownerFigure.QueryString("n");

            dartsData.SetData("f", ownerFigure);

            var keys = packet.PlayerData.Keys;
            var figures = new DData();

            // Figures for every claimer, the new one included, are collected into figures keyed by
            // guid, each converted with BuildFriendFigure.
            await Api.Figure.ResolveAsync(keys, (a, key, figure) =>
            {
                a.Set(key, figure.BuildFriendFigure());
            }, figures);

            dartsData.Add("fs", figures);
            result.Add("result", dartsData);

            result.SetString("name", name);

            return result;
        }

        /// <summary>
        /// 获得可以领取的红包列表
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_ZONE_RED_PACKET_GET_LIST(this ZoneRedPacketComponent self, DData args)
        {
            var player = args.QueryString("player");

            return await self.TryGetPacketList(player);
        }

        /// <summary>
        /// 尝试领取红包列表
        /// </summary>
        public static async ETTask<DData> TryGetPacketList(this ZoneRedPacketComponent self, string guid)
        {
            // 没有红包
            if (self.Data.PacketDatas.Count == 0)
            {
                // No packets yields an empty DData, not an error.
                return new DData();
            }

            var result = new DData();

            foreach (RedPacketData packet in self.Data.PacketDatas.Values)
            {
                // The reply is capped at 20 packets, and which 20 are returned follows the
                // enumeration order of PacketDatas.Values.
                if (result.Count >= 20)
                {
                    break;
                }

                // 已经领取
                if (packet.PlayerData.ContainsKey(guid))
                {
                    continue;
                }

                var packetConfig = RedPacketConfigCategory.Instance.Get(packet.PacketId);
                // Full packets are left out even when this player hasn't claimed; they stay stored
                // until the daily balance removes them.
                if(packet.PlayerData.Count < packetConfig.GetCount)
                {
                    result.Add(packet.Guid, packet.ExportMessage());
                }
            }

            return result;
        }

        private static async ETTask TryBalanceDaily(this ZoneRedPacketComponent self)
        {
            // Guids are gathered first and removed afterwards, so PacketDatas isn't modified while
            // its Values are being enumerated.
            var balanceRedPacket = new List<string>();

            foreach (RedPacketData packet in self.Data.PacketDatas.Values)
            {
                var packetConfig = RedPacketConfigCategory.Instance.Get(packet.PacketId);
                if(packet.PlayerData.Count >= packetConfig.GetCount)
                {
                    balanceRedPacket.Add(packet.Guid);
                }
            }

            if(balanceRedPacket.Count > 0)
            {
                for (int i = 0; i < balanceRedPacket.Count; i++)
                {
                    self.Data.PacketDatas.Remove(balanceRedPacket[i]);
                }
            }
        }

        /// <summary>
        /// Drops every packet of the given theme, claimed or not, using the same gather-then-remove
        /// pattern.
        /// </summary>
        public static void TryRemoveByTheme(this ZoneRedPacketComponent self, int themeId)
        {
            var packets = new List<string>();

            foreach (RedPacketData packet in self.Data.PacketDatas.Values)
            {
                if(packet.ThemeId == themeId)
                {
                    packets.Add(packet.Guid);
                }
            }

            if (packets.Count > 0)
            {
                for (int i = 0; i < packets.Count; i++)
                {
                    self.Data.PacketDatas.Remove(packets[i]);
                }
            }
        }

        private static void OnDailyEvent(this ZoneRedPacketComponent self)
        {
            if (self.Data.PacketDatas == null || self.Data.PacketDatas.Count == 0)
            {
                return;
            }

            // Started without awaiting; Coroutine lets the async purge run from this synchronous
            // event path.
            self.TryBalanceDaily().Coroutine();
        }

        public static async ETTask MSG_CS2G_ZONE_RED_PACKET_REMOVE(this ZoneRedPacketComponent self, DData args)
        {
            // Removes every packet of the theme named by id; nothing is returned to the sender.
            var themeId = args.QueryInt("id");

            self.TryRemoveByTheme(themeId);
        }

        [Event("Daily")]
        public class Event_ZoneRedPacket_Day : AEvent
        {
            public override void Run()
            {
                // The daily event fires in every app type, but only cross-server processes purge
                // red packets.
                if (!AppTypeHelper.Is(App.AppType, AppType.CrossServer))
                {
                    return;
                }

                SingleComponent<ZoneRedPacketComponent>.Instance.OnDailyEvent();
            }
        }
    }
}
