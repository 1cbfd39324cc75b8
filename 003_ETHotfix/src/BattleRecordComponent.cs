/*
 * Extension methods that drive BattleRecordComponent and its per-key BattleRecords lists. Load
 * creates one handler per ABattleRecordHandler subclass and indexes it by battle type. Init,
 * Unload and Clear let each handler queue work on a single MultiTask and then await it all
 * together. The Record helpers route a finished battle to its type's handler, and the CMD methods
 * look up the handler from the "type" argument to serve client and cross-app requests.
 * BattleRecords keeps a list per group plus a set of dirty groups, and only dirty groups are
 * exported for saving.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public static class BattleRecordSystem
    {
        public static void Awake(this BattleRecordComponent self)
        {
            self.Load();
        }

        /// <summary>
        /// Clears first so a repeated Load rebuilds the table instead of adding to it; every
        /// handler needs a parameterless constructor for Activator.CreateInstance.
        /// </summary>
        public static void Load(this BattleRecordComponent self)
        {
            var handlerTypes = Game.EventSystem.GetSubclass(typeof(ABattleRecordHandler));
            self.Handlers.Clear();
            foreach (var type in handlerTypes)
            {
                var method = Activator.CreateInstance(type) as ABattleRecordHandler;
                self.Handlers.Add(method.Type, method);
            }
        }

        public static ETTask Init(this BattleRecordComponent self)
        {
            return self.Restore();
        }

        public static ETTask Unload(this BattleRecordComponent self)
        {
            return self.Save();
        }

        /// <summary>
        /// Every handler queues its loads before anything runs, so all Redis reads proceed together
        /// under one await.
        /// </summary>
        private static async ETTask Restore(this BattleRecordComponent self)
        {
            using (MultiTask task = MultiTask.Create())
            {
                foreach (var handler in self.Handlers)
                {
                    handler.Value.Restore(task);
                }
                await task.Run();
            }
        }

        /// <summary>
        /// Starts a save without waiting for it, so the caller returns before the writes finish.
        /// </summary>
        private static void Scan(this BattleRecordComponent self)
        {
            self.Save().Coroutine();
        }

        private static async ETTask Save(this BattleRecordComponent self)
        {
            using (MultiTask task = MultiTask.Create())
            {
                foreach (var handler in self.Handlers)
                {
                    handler.Value.Save(task);
                }
                await task.Run();
            }
        }

        public async static ETTask Clear(this BattleRecordComponent self)
        {
            using (MultiTask task = MultiTask.Create())
            {
                foreach (var handler in self.Handlers)
                {
                    handler.Value.Clear(task);
                }
                await task.Run();
            }
        }

        /// <summary>
        /// Returns null for an unregistered type; the CMD methods check for this and answer with a
        /// common error.
        /// </summary>
        public static IBattleRecordHandler Get(this BattleRecordComponent self, Int32 type)
        {
            if (self.Handlers.TryGetValue(type, out var rtn))
            {
                return rtn;
            }
            return null;
        }

        public static IBattleRecordHandler Get(this BattleRecordComponent self, BattleType type)
        {
            return self.Get((int)type);
        }

        /// <summary>
        /// Without addIfNotExist, a missing key yields null rather than a new list.
        /// </summary>
        public static BattleRecords GetRecords(this BattleRecordComponent self, String type, Boolean addIfNotExist = false)
        {
            if (!self.Records.TryGetValue(type, out var records))
            {
                if (addIfNotExist)
                {
                    records = new BattleRecords();
                    self.Records.Add(type, records);
                }
            }
            return records;
        }

        public static void RecordNormal(this BattleRecordComponent self, Player player, Int32 chapter, Int32 level, DData data, Int64 power)
        {
            self.Record(BattleType.Normal, player, BattleRecordGroup.GetNormal(chapter, level), data, power);
        }

        /// <summary>
        /// The level itself is used as the group.
        /// </summary>
        public static void RecordTower(this BattleRecordComponent self, Player player, Int32 level, DData data, Int64 power)
        {
            self.Record(BattleType.Tower, player, level, data, power);
        }

        public static void RecordRaceTower(this BattleRecordComponent self, Player player, Int32 race, Int32 level, DData data, Int64 power)
        {
            self.Record(BattleType.RaceTower, player, BattleRecordGroup.GetRaceTower(race, level), data, power);
        }

        public static void RecordTrialTowerTower(this BattleRecordComponent self, Player player, Int32 level, DData data, Int64 power, BattleType type)
        {
            self.Record(type, player, level, data, power);
        }

        /// <summary>
        /// Passes the player's guid to the guid overload of Insert, so the CheckInsert hook of
        /// Insert(Player, ...) is not consulted on this path.
        /// </summary>
        public static void Record(this BattleRecordComponent self, BattleType type, Player player, Int32 group, DData data, Int64 power)
        {
            self.Get(type).Insert(player.Guid, group, data, power);
        }

        /// <summary>
        /// Uses group 0 and the default power of 0; handlers such as the Ladder one replace group 0
        /// with guid.UID() and return the id of the saved log.
        /// </summary>
        public static String RecordLadder(this BattleRecordComponent self, String guid, DData data)
        {
            return self.Record(BattleType.Ladder, guid, 0, data);
        }

        public static String RecordLegionBoss(this BattleRecordComponent self, String guid, DData data)
        {
            return self.Record(BattleType.LegionBoss, guid, 0, data);
        }

        public static String RecordLegionWar(this BattleRecordComponent self, String guid, DData data)
        {
            return self.Record(BattleType.LegionWar, guid, 0, data);
        }

        public static String RecordCastlePeak(this BattleRecordComponent self, String guid, DData data)
        {
            return self.Record(BattleType.CastlePeak, guid, 0, data);
        }

        public static String RecordZoneDan(this BattleRecordComponent self, String guid, DData data)
        {
            return self.Record(BattleType.ZoneDan, guid, 0, data);
        }

        public static String RecordCastleTrainCamp(this BattleRecordComponent self, String guid, DData data)
        {
            return self.Record(BattleType.CastleTrainCamp, guid, 0, data);
        }

        public static String RecordGodRegion(this BattleRecordComponent self, String guid, DData data)
        {
            return self.Record(BattleType.GodRegion, guid, 0, data);
        }

        public static String RecordRallyMatch(this BattleRecordComponent self, String guid, DData data)
        {
            return self.Record(BattleType.RallyMatch, guid, 0, data);
        }

        public static String RecordAreaGodFall(this BattleRecordComponent self, String guid, DData data)
        {
            return self.Record(BattleType.GodFall, guid, 0, data);
        }

        /// <summary>
        /// Power defaults to 0; the guid-only helpers above never pass one.
        /// </summary>
        public static String Record(this BattleRecordComponent self, BattleType type, String guid, Int32 group, DData data, Int64 power = 0)
        {
            return self.Get(type).Insert(guid, group, data, power);
        }

        /// <summary>
        /// Appends the record, evicting first when the group is full: the power list drops its last
        /// entry and the time list its first. With capacity 5 and a full time list, the entry at
        /// index 0, the earliest added, goes and the new record becomes index 4. The power list is
        /// then re-sorted, and the group is marked dirty for the next save.
        /// </summary>
        public static void Insert(this BattleRecords self, Int32 group, String id, String guid, Int64 power, Int64 time, Int32 capacity, Boolean byPower = false)
        {
            var data = BattleRecord.Create(id, guid, time, power);

            if (!self.Datas.TryGetValue(group, out var group_list))
            {
                // Created with room for capacity records, since Insert evicts before adding once a
                // group is full.
                group_list = new List<BattleRecord>(capacity);
                self.Datas.Add(group, group_list);
            }

            if (group_list.Count >= capacity)
            {
                if (byPower)
                {
                    group_list.RemoveAt(group_list.Count - 1);
                }
                else
                {
                    group_list.RemoveAt(0);
                }
            }

            group_list.Add(data);
            if (byPower)
            {
                group_list.SortQ(v => (UInt64)v.Power, true);
            }
            self.Dirties.Add(group);
        }

        /// <summary>
        /// True when the group is new or not yet full; a full group admits the record only if its
        /// power is below the last entry's, which is the entry Insert evicts.
        /// </summary>
        public static Boolean CheckInsert(this BattleRecords self, Int32 group, Int64 power, Int32 capacity)
        {
            if (!self.Datas.TryGetValue(group, out var group_list))
            {
                return true;
            }

            if (group_list.Count >= capacity)
            {
                return power < group_list[group_list.Count - 1].Power;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds groups from saved data whose keys are group numbers written as text by
        /// GetForSave, keeping at most capacity entries per group in stored order. If a key fails
        /// to parse or a value is not a DData array, the exception is caught and the raw data
        /// logged. The remaining groups are then skipped, while groups already added stay.
        /// </summary>
        public static void Restore(this BattleRecords self, DData data, Int32 capacity)
        {
            if (data != null)
            {
                try
                {
                    foreach (var item in data)
                    {
                        var group = Int32.Parse(item.Key);
                        var value = item.Value as DData[];
                        var group_list = new List<BattleRecord>(capacity);
                        foreach (var info in value)
                        {
                            group_list.Add(BattleRecord.Restore(info));
                            if (group_list.Count >= capacity)
                            {
                                break;
                            }
                        }
                        self.Datas.Add(group, group_list);
                    }
                }
                catch (Exception) { Log.Error(data.ToString()); }
            }
        }

        /// <summary>
        /// Empties data and dirty marks together, so every dirty group stays present in Datas,
        /// which GetForSave relies on.
        /// </summary>
        public static void Clear(this BattleRecords self)
        {
            self.Datas.Clear();
            self.Dirties.Clear();
        }

        /// <summary>
        /// Walks each list backwards so RemoveAt does not shift entries not yet visited. For each
        /// group touched, removed ends up holding one record id, the last one matched on the
        /// backward walk, and the group is marked dirty.
        /// </summary>
        public static void Remove(this BattleRecords self, String guid, Dictionary<Int32, String> removed)
        {
            foreach (var kv in self.Datas)
            {
                var group_list = kv.Value;
                for (Int32 i = group_list.Count - 1; i >= 0; i--)
                {
                    if (group_list[i].Guid == guid)
                    {
                        removed[kv.Key] = group_list[i].ID;
                        group_list.RemoveAt(i);
                        self.Dirties.Add(kv.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Exports only groups marked dirty, as group-number-to-list entries; returns null when
        /// nothing is dirty, so no write happens.
        /// </summary>
        public static DData GetForSave(this BattleRecords self)
        {
            if (self.Dirties.Count > 0)
            {
                DData dd = new DData();
                foreach (var group in self.Dirties)
                {
                    var group_list = self.Datas[group];
                    var ddl = new List<DData>(group_list.Count);
                    foreach (var data in group_list)
                    {
                        ddl.Add(data.Export());
                    }
                    dd.Set(group.ToString(), ddl);
                }
                return dd;
            }
            return null;
        }

        /// <summary>
        /// Returns null for an unknown group; otherwise one client entry per record, in list order.
        /// </summary>
        public static List<DData> ExportToClient(this BattleRecords self, Int32 group)
        {
            var group_list = self.Datas.GetValueOrDefault(group);
            if (group_list == null)
            {
                return null;
            }
            var ddl = new List<DData>(group_list.Count);
            foreach (var data in group_list)
            {
                ddl.Add(data.ExportToClient());
            }
            return ddl;
        }

        /// <summary>
        /// Caches the client DData on the record: id, guid, time and power are set once, while
        /// icon, name and frame are refreshed from FigureComponent on every call, so later profile
        /// changes show up. The same object is returned each time, so every caller shares it.
        /// </summary>
        public static DData ExportToClient(this BattleRecord self)
        {
            var figure = SingleComponent<FigureComponent>.Instance;
            if (self.Client != null)
            {
                self.Client.Set("icon", figure.GetIcon(self.Guid));
                self.Client.Set("name", figure.GetName(self.Guid));
                self.Client.Set("frame", figure.GetFrame(self.Guid));
                return self.Client;
            }
            // Capacity 7 matches the seven fields set below.
            var data = new DData(7);
            data.Set("id", self.ID);
            data.Set("guid", self.Guid);
            data.Set("time", self.Time);
            data.Set("power", self.Power);
            data.Set("icon", figure.GetIcon(self.Guid));
            data.Set("name", figure.GetName(self.Guid));
            data.Set("frame", figure.GetFrame(self.Guid));
            self.Client = data;
            return data;
        }

        /// <summary>
        /// Returns a common error for an unknown type; otherwise the handler's current lists for
        /// the requested group.
        /// </summary>
        public static async ETTask<DData> CMD_LOAD_BATTLE_RECORD(this BattleRecordComponent self, DData args)
        {
            var handler = self.Get(args.QueryInt("type"));
            if (handler == null)
            {
                return ResponseUtil.CommonError();
            }

            return handler.LoadRecords(args.QueryInt("group"));
        }

        public static async ETTask<DData> CMD_QUERY_BATTLE_RECORD(this BattleRecordComponent self, Player player, DData args)
        {
            var handler = self.Get(args.QueryInt("type"));
            if (handler == null)
            {
                return ResponseUtil.CommonError();
            }

            // A group of 0 means the requesting player's own ActorId; writing it back into args
            // keeps that value if the request is forwarded.
            var group = args.QueryLong("group");
            if (group == 0)
            {
                group = player.ActorId;
                args.Set("group", group);
            }

            var id = args.QueryString("id");

            // When the id's AppId() differs from this app's, the query is forwarded with the
            // updated args and that reply is returned unchanged.
            if (App.AppId != id.AppId())
            {
                return await Api.Zone.SendDist(id, 7034, args);
            }

            var bytes = await handler.QueryAsync(group, args.QueryString("id"), args.QueryBoolean("power"));
            return new DData("b", bytes);
        }

        /// <summary>
        /// Same lookup as CMD_QUERY_BATTLE_RECORD, but with no player and no forwarding: the group
        /// is used as given, so 0 is not replaced.
        /// </summary>
        public static async ETTask<DData> CMD_G2G_QUERY_BATTLE_LOG(this BattleRecordComponent self, DData args)
        {
            var handler = self.Get(args.QueryInt("type"));
            if (handler == null)
            {
                return ResponseUtil.CommonError();
            }

            var bytes = await handler.QueryAsync(args.QueryLong("group"), args.QueryString("id"), args.QueryBoolean("power"));
            return new DData("b", bytes);
        }

    }
}
