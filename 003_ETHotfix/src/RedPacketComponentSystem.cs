/*
 * Manages red packets on a game server. Packets with range id 3, 4 or 5 are forwarded to the
 * default zone and claimed there, while the rest are kept in a RedPacket gameplay domain that Init
 * loads, and are announced through the player component. Claims are capped at 10 per role per day
 * and draw a random free slot whose amount comes from config. The reply holds the packet, its
 * creator's figure, every claimer's figure and the bonus. Fully claimed packets are dropped on
 * Init and on the daily event, and theme removal drops all packets of a theme.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class RedPacketComponentAwakeSystem : AwakeSystem<RedPacketComponent>
    {
        public override void Awake(RedPacketComponent self)
        {
            RedPacketComponentSystem.Awake(self);
        }
    }

    [ObjectSystem]
    public class RedPacketComponentLoadSystem : LoadSystem<RedPacketComponent>
    {
        public override void Load(RedPacketComponent self)
        {
            RedPacketComponentSystem.Load(self);
        }
    }

    public static class RedPacketComponentSystem
    {
        /// <summary>
        /// Awake only calls Load, which has an empty body; the packet store is created later by
        /// Init.
        /// </summary>
        public static void Awake(this RedPacketComponent self)
        {
            self.Load();
        }

        public static void Load(this RedPacketComponent self)
        {
        }

        /// <summary>
        /// Init must finish before the other methods run, since they all read self.Data; pruning
        /// runs right after the domain is created.
        /// </summary>
        public static async ETTask Init(this RedPacketComponent self)
        {
            self.Data = await GameplayDomain.Create<RedPacket>();
            await self.TryBalanceDaily();
        }

        public static async ETTask Unload(this RedPacketComponent self)
        {
        }

        public static string AddPacket(this RedPacketComponent self, string playerGuid, string playerName, int dist, int themeId, int packetId, int strId, int rangeId, int randomId)
        {
            var guid = RadixHelper.UID(IdGenerater.GenerateId());
            // Zone-wide ranges are not stored locally: the creation arguments go to the default
            // zone under message id 17002, and only the generated guid is returned.
            if (rangeId == 4 || rangeId == 5 || rangeId == 3)
            {
                var args = new DData(9);
                args.Set("player", playerGuid);
                args.Set("name", playerName);
                args.Set("guid", guid);
                args.Set("p1", dist);
                args.Set("p2", themeId);
                args.Set("p3", packetId);
                args.Set("p4", strId);
                args.Set("p5", rangeId);
                args.Set("p6", randomId);
                Api.Zone.PostDefaultZone(17002, args);
            }
            else
            {
                // Other ranges are stored with the current game time and pushed out at once
                // through the player component.
                var packet = self.Data.PacketDatas.CreateNewPacket(guid, playerGuid, playerName, dist, themeId, packetId, strId, rangeId, randomId, DateMgr.Game.Now);
                PlayerComponentSystem.ServerRedPacket(SingleComponent<PlayerComponent>.Instance, packetId, packet.ExportMessage());
            }
            return guid;
        }

        public static async ETTask<DData> TryRewardRedPacket(this RedPacketComponent self, Role role, string guid, bool isZone, bool sendChat)
        {
            // The daily cap is checked first, so a role with 10 claims gets an error on either
            // path.
            if (role.Daily.RedPacketDailyTimes >= 10)
            {
                return ResponseUtil.CommonError(ErrTypes.DataError);
            }
            if (isZone)
            {
                // On the zone path the zone picks the reward; the role is paid and its daily count
                // raised only when both item and num are nonzero, and the zone's result is
                // returned either way.
                var rep = await Api.Zone.SendDefaultZone(17003, new DData("player", role.Guid, "guid", guid));
                if (ErrType.IsSuccess(rep))
                {
                    var reresult = rep.QueryInt("item", 0);
                    var renum = rep.QueryInt("num", 0);
                    var relt = rep.QueryData("result");
                    var rename = rep.QueryString("name", null);
                    if (reresult != 0 && renum != 0)
                    {
                        role.GiveBonus(reresult, renum, "领取红包");
                        relt.Set("bonus", role.ExportBonus());

                        role.Daily.RedPacketDailyTimes += 1;
                    }
                    return relt;
                }
                // A failed zone reply is passed straight back.
                return rep;
            }
            var packet = self.Data.PacketDatas.GetPacketData(guid);
            // An unknown guid is reported as an expired packet.
            if (packet == null)
            {
                return ResponseUtil.CommonError(ErrTypes.ThemeRedPacketOutTime);
            }
            var playerData = packet.PlayerData;
            // Each role may claim a packet only once.
            if (playerData.ContainsKey(role.Guid))
            {
                return ResponseUtil.CommonError(ErrTypes.DataError);
            }
            var cfg = RedPacketConfigCategory.Instance.Get(packet.PacketId);
            // The creator's figure is fetched before the claim so it can be attached to the
            // response under f.
            var pf = await Api.Figure.GetAsync(packet.PlayerGuid);
            // A full packet pays nothing and leaves the daily count alone, but the packet state
            // below is still returned.
            if (playerData.Count < cfg.GetCount)
            {
                int num;
                // Slot amounts come from the config's RandomCount list keyed by the packet's
                // random id; each claimer's stored value is a slot index into it.
                var array = cfg.RandomCount.QueryIntArray(packet.RandomId.ToString());
                // When the creator is the first to claim, the draw is bounded by at most the first
                // 5 slots; for example, 8 slots give a bound of 5.
                if (role.Guid == packet.PlayerGuid && playerData.Count == 0)
                {
                    num = RandomX.I.Next(Math.Min(5, array.Length));
                }
                else
                {
                    // Other claimers draw only among free slots: each slot starts at weight 1,
                    // claimed indices are zeroed, and the free count is passed along, so 6 slots
                    // with 2 claimed leave 4.
                    var mq = new int[array.Length];
                    for (var i = 0; i < array.Length; i++)
                    {
                        mq[i] = 1;
                    }
                    foreach (var item in playerData.Keys)
                    {
                        mq[playerData.QueryInt(item, 0)] = 0;
                    }
                    num = RandomX.I.Select(mq, mq.Length - playerData.Count);
                }
                packet.PlayerData.Add(role.Guid, num);
                packet.PlayerData = packet.PlayerData;
                // The bonus is the amount at the drawn slot, paid in the config's item.
                role.GiveBonus(cfg.ItemId, array[num], "领取红包");
                role.Daily.RedPacketDailyTimes += 1;
            }
            var result = packet.Export();
            result.SetData("f", pf);
            var keys = packet.PlayerData.Keys;
            var figures = new DData();
            // The figures of every claimer, this role included, are resolved into fs, keyed by
            // role guid.
            await Api.Figure.ResolveAsync(keys, (a, key, figure) =>
            {
                a.Set(key, figure.BuildFriendFigure());
            }, figures);
            result.Add("fs", figures);
            result.SetData("bonus", role.ExportBonus());
            return result;
        }

        /// <summary>
        /// Sends a role at most 20 local packets that it has not claimed and that still have free
        /// slots. If there are fewer than 20, it merges in the zone's list, and local entries win
        /// on a guid clash because TryAdd keeps existing keys. Nothing is sent when the combined
        /// list is empty.
        /// </summary>
        public static async ETTask TryGetPacketList(this RedPacketComponent self, Role role)
        {
            var resultData = new DData();
            foreach (RedPacketData data in self.Data.PacketDatas.Values)
            {
                if (resultData.Count >= 20)
                {
                    break;
                }
                if (!data.PlayerData.ContainsKey(role.Guid))
                {
                    var cfg = RedPacketConfigCategory.Instance.Get(data.PacketId);
                    if (data.PlayerData.Count < cfg.GetCount)
                    {
                        resultData.Add(data.Guid, data.ExportMessage());
                    }
                }
            }
            if (resultData.Count < 20)
            {
                var rep = await Api.Zone.SendDefaultZone(17004, new DData("player", role.Guid));
                if (ErrType.IsSuccess(rep))
                {
                    foreach (var kvp in rep)
                    {
                        resultData.TryAdd(kvp.Key, kvp.Value);
                    }
                }
            }
            if (resultData.Count == 0)
            {
                return;
            }
            role.SendMessage(ClientMessagePath.MSG_RED_PACKET_LIST, resultData);
        }

        /// <summary>
        /// Removes packets whose claims have reached the config count; guids are gathered first and
        /// removed after the loop, so the collection is not changed while it is enumerated.
        /// </summary>
        private static async ETTask TryBalanceDaily(this RedPacketComponent self)
        {
            var list = new List<string>();
            foreach (RedPacketData data in self.Data.PacketDatas.Values)
            {
                var cfg = RedPacketConfigCategory.Instance.Get(data.PacketId);
                if (data.PlayerData.Count >= cfg.GetCount)
                {
                    list.Add(data.Guid);
                }
            }
            if (list.Count > 0)
            {
                for (var i = 0; i < list.Count; i++)
                {
                    self.Data.PacketDatas.Remove(list[i]);
                }
            }
        }

        /// <summary>
        /// Drops every locally stored packet of a theme; packets held by the zone are not touched
        /// here.
        /// </summary>
        public static void TryRemoveByTheme(this RedPacketComponent self, int themeId)
        {
            if (self.Data.PacketDatas.Count == 0)
            {
                return;
            }
            var list = new List<string>();
            foreach (RedPacketData data in self.Data.PacketDatas.Values)
            {
                if (data.ThemeId == themeId)
                {
                    list.Add(data.Guid);
                }
            }
            if (list.Count > 0)
            {
                for (var i = 0; i < list.Count; i++)
                {
                    self.Data.PacketDatas.Remove(list[i]);
                }
            }
        }

        private static void OnDailyEvent(this RedPacketComponent self)
        {
            if (self.Data.PacketDatas == null || self.Data.PacketDatas.Count == 0)
            {
                return;
            }
            // Started without awaiting, so the event handler does not wait for pruning to finish.
            self.TryBalanceDaily().Coroutine();
        }

        /// <summary>
        /// On zone sync, the packet id and data from the zone message go to the player component,
        /// as with a locally created packet.
        /// </summary>
        public static async ETTask MSG_CS2G_ZONE_RED_PACKET_SYNC(this RedPacketComponent self, DData args)
        {
            var id = args.QueryInt("id", 0);
            var data = args.QueryData("data");
            PlayerComponentSystem.ServerRedPacket(SingleComponent<PlayerComponent>.Instance, id, data);
        }

        [Event("Daily")]
        public class Event_RedPacket_Day : AEvent
        {
            public override void Run()
            {
                // Only game servers prune on the daily event.
                if (!AppTypeHelper.Is(App.AppType, AppType.GameServer))
                {
                    return;
                }
                RedPacketComponentSystem.OnDailyEvent(SingleComponent<RedPacketComponent>.Instance);
            }
        }
    }
}
