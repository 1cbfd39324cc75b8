/*
 * Keeps the in-memory table of online players, keyed by actor id, and routes work and messages to
 * them. Per-player work either runs at once under a coroutine lock for that actor id (Dispatch) or
 * is queued on the player's RoleActionComponent (SendAction). Push writes a typed payload into a
 * per-player Redis hash, then queues ProcessPush, which reads every pending entry, runs the
 * matching handlers from PushHandlers concurrently and deletes the fields it read. Send and
 * Broadcast turn DData into protobuf bytes once and pass them to each target's SendMessage. Send
 * skips ids not in the table, and SendAction reports them by returning false.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace ETModel
{
    public class PlayerComponent : SingleComponent<PlayerComponent>
    {
        /// <summary>
        /// 所有玩家
        /// </summary>
        public Dictionary<long, Player> Players = new Dictionary<long, Player>();

        /// <summary>
        /// Keyed by the "_t" value that DoPushAsync stores with each payload.
        /// </summary>
        public Dictionary<string, IPushHandler> PushHandlers = new Dictionary<string, IPushHandler>();

        /// <summary>
        /// GetOrLoad awaits this only on a cache miss, so it must be assigned before that happens;
        /// GetOrLoad does not add the loaded player to Players itself.
        /// </summary>
        public Func<long, ETTask<Player>> LoadPlayerProxy;


        public int Count
        {
            get
            {
                return this.Players.Count;
            }
        }

        public ShareTask Task;
        public Scanner Scanner;

        /// <summary>
        /// 自动回收的周期
        /// </summary>
        public int RecyclePeriod = 300;

        /// <summary>
        /// The null-conditional dispose plus clearing the field means a later dispose finds no
        /// Scanner and does nothing to it.
        /// </summary>
        protected override void OnDisposed()
        {
            base.OnDisposed();

            this.Scanner?.Dispose();
            this.Scanner = null;
        }

        public Player Get(long actorId)
        {
            Player player;
            if (!Players.TryGetValue(actorId, out player))
            {
                return null;
            }
            return player;
        }

        public Player Get(string guid)
        {
            Player player;
            if (!Players.TryGetValue(guid.UID(), out player))
            {
                return null;
            }
            return player;
        }

        /// <summary>
        /// Both arrays are copies, so callers can iterate them while entries are added to or
        /// removed from Players.
        /// </summary>
        public Player[] GetAll()
        {
            return this.Players.Values.ToArray();
        }

        public long[] GetIds()
        {
            return this.Players.Keys.ToArray();
        }

        /// <summary>
        /// A cached player is returned without touching the proxy; otherwise the result is whatever
        /// LoadPlayerProxy produces, possibly null.
        /// </summary>
        public async ETTask<Player> GetOrLoad(long actorId)
        {
            Player player;
            if (Players.TryGetValue(actorId, out player))
            {
                return player;
            }
            return await LoadPlayerProxy(actorId);
        }

        public void Remove(long actorId)
        {
            this.Players.Remove(actorId);
        }

        public void Remove(Player player)
        {
            this.Remove(player.ActorId);
        }

        /// <summary>
        /// Every Dispatch overload takes the CoroutineLockType.Player lock keyed by actor id, so
        /// callbacks for one player run one at a time, even across awaits, while different players
        /// proceed independently. The using block releases the lock even when the action throws.
        /// </summary>
        public async ETTask Dispatch(long actorId, Action action, string name, int overtime = 10000)
        {
            using (await SingleEntity<CoroutineLockComponent>.Instance.Wait(CoroutineLockType.Player, actorId, name))
            {
                action();
            }
        }

        public async ETTask Dispatch(long actorId, Func<ETTask> action, string name, int overtime = 10000)
        {
            using (await SingleEntity<CoroutineLockComponent>.Instance.Wait(CoroutineLockType.Player, actorId, name))
            {
                await action();
            }
        }

        /// <summary>
        /// The lock key is player.ActorId while the callback receives player.Role, so these
        /// overloads serialize with the actor-id overloads above for the same player.
        /// </summary>
        public async ETTask Dispatch(Player player, Action<Role> action, string name, int overtime = 10000)
        {
            using (await SingleEntity<CoroutineLockComponent>.Instance.Wait(CoroutineLockType.Player, player.ActorId, name))
            {
                action(player.Role);
            }
        }

        public async ETTask Dispatch(Player player, DData args, Action<Role, DData> action, string name, int overtime = 10000)
        {
            using (await SingleEntity<CoroutineLockComponent>.Instance.Wait(CoroutineLockType.Player, player.ActorId, name))
            {
                action(player.Role, args);
            }
        }

        public async ETTask Dispatch(Player player, Func<Role, ETTask> action, string name, int overtime = 10000)
        {
            using (await SingleEntity<CoroutineLockComponent>.Instance.Wait(CoroutineLockType.Player, player.ActorId, name))
            {
                await action(player.Role);
            }
        }
        public async ETTask Dispatch(Player player, DData args, Func<Role, DData, ETTask> action, string name, int overtime = 10000)
        {
            using (await SingleEntity<CoroutineLockComponent>.Instance.Wait(CoroutineLockType.Player, player.ActorId, name))
            {
                await action(player.Role, args);
            }
        }

        #region 基础推送

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string GetPushHashId(string guid)
        {
            return RedisConst.GenerateKey(guid, "push");
        }

        /// <summary>
        /// Converts the numeric id with UID() first, then builds the key with the same "push"
        /// suffix as the string overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string GetPushHashId(long actorId)
        {
            return RedisConst.GenerateKey(actorId.UID(), "push");
        }

        /// <summary>
        /// Fire-and-forget: Coroutine() starts DoPushAsync without awaiting, so the caller returns
        /// before the Redis write finishes.
        /// </summary>
        public void Push(long actorId, string type, DData args = null)
        {
            DoPushAsync(actorId, type, args).Coroutine();
        }

        public void Push(string guid, string type, DData args = null)
        {
            DoPushAsync(guid, type, args).Coroutine();
        }

        private async ETVoid DoPushAsync(long actorId, string type, DData args)
        {
            // A freshly generated id as the hash field means several pushes to the same player
            // land in separate fields instead of overwriting each other.
            string field = IdGenerater.GenerateId().UID();
            if (args == null)
            {
                args = new DData();
            }
            // This writes "_t" into the caller's own DData when one is passed in, so the caller's
            // object is changed.
            args.Set("_t", type);
            await Redis.USER.SafeSetHashAsync(GetPushHashId(actorId), field, args.ToRedis());
            // The action is queued only after the write has been awaited, so ProcessPush sees the
            // new entry. If the player is not online, SendAction returns false and the entry stays
            // in Redis for a later ProcessPush.
            this.SendAction(actorId, ProcessPush, "ProcessPush");
        }

        private async ETVoid DoPushAsync(string guid, string type, DData args)
        {
            string field = IdGenerater.GenerateId().UID();
            if (args == null)
            {
                args = new DData();
            }
            args.Set("_t", type);
            await Redis.USER.SafeSetHashAsync(GetPushHashId(guid), field, args.ToRedis());
            // The string overload routes to the same player through guid.UID().
            this.SendAction(guid.UID(), ProcessPush, "ProcessPush");
        }

        /// <summary>
        /// Runs as a queued role action and uses role.DomainKey to locate the push hash. All
        /// handlers are started through MultiTask and awaited together. Afterwards only the fields
        /// read in this pass are removed, so pushes written in the meantime survive for the next
        /// call.
        /// </summary>
        public async ETTask ProcessPush(Role role)
        {
            string ack = GetPushHashId(role.DomainKey);
            Dictionary<string, string> kvPairs = await Redis.USER.GetHashAllAsync(ack);
            if (kvPairs == null || kvPairs.Count == 0)
            {
                return;
            }
            using (MultiTask multiTask = MultiTask.Create())
            {
                foreach (var item in kvPairs)
                {
                    DData data = DData.FromRedis(item.Value);
                    string type = data.QueryString("_t");
                    // An entry whose type has no handler is logged and skipped, but its field is
                    // still deleted at the end with the rest.
                    if (!PushHandlers.TryGetValue(type, out var handler))
                    {
                        Log.Error($"Can't find handler for push {type}");
                        continue;
                    }
                    multiTask.Add(handler.Run(role, data));
                }
                await multiTask.Run();
            }
            await Redis.USER.RemoveMultiHashAsync(ack, kvPairs.Keys);
        }

        #endregion
        #region 动作处理器

        public bool SendAction(string guid, Action<Role> action, string actionName)
        {
            return SendAction(guid.UID(), action, actionName);
        }

        /// <summary>
        /// Returns true whenever the player is in the table, even if it has no RoleActionComponent
        /// and the ?. means nothing is queued.
        /// </summary>
        public bool SendAction(long actorId, Action<Role> action, string actionName)
        {
            if (Players.TryGetValue(actorId, out var player))
            {
                player.GetComponent<RoleActionComponent>()?.Add(action, actionName);
                return true;
            }
            return false;
        }

        public bool SendAction(string guid, Func<Role, ETTask> action, string actionName)
        {
            return SendAction(guid.UID(), action, actionName);
        }

        public bool SendAction(long actorId, Func<Role, ETTask> action, string actionName)
        {
            if (Players.TryGetValue(actorId, out var player))
            {
                player.GetComponent<RoleActionComponent>()?.Add(action, actionName);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Queues on each player present at the moment of the loop; players added later do not
        /// receive it.
        /// </summary>
        public void BroadcastAction(Action<Role> action, string actionName)
        {
            foreach (var item in Players)
            {
                item.Value.GetComponent<RoleActionComponent>()?.Add(action, actionName);
            }
        }

        public void BroadcastAction(Func<Role, ETTask> action, string actionName)
        {
            foreach (var item in Players)
            {
                item.Value.GetComponent<RoleActionComponent>()?.Add(action, actionName);
            }
        }

        #endregion

        #region 推送
        public void Send(string guid, ushort msgId, DData data)
        {
            this.Send(guid.UID(), msgId, data);
        }

        public void Send(string guid, ushort msgId, byte[] data)
        {
            this.Send(guid.UID(), msgId, data);
        }

        public void Send(long actorId, ushort msgId, DData data)
        {
            if (Players.TryGetValue(actorId, out var player))
            {
                player.SendMessage(msgId, data);
            }
        }

        /// <summary>
        /// Private byte-array path: the public string overload and the collection overloads end
        /// here, so one serialized buffer is reused for every recipient.
        /// </summary>
        void Send(long actorId, ushort msgId, byte[] data)
        {
            if (Players.TryGetValue(actorId, out var player))
            {
                player.SendMessage(msgId, data);
            }
        }

        /// <summary>
        /// Serializes once before the loop rather than once per recipient; ids that are not online
        /// are skipped silently.
        /// </summary>
        public void Send(IEnumerable<string> actors, ushort msgId, DData data)
        {
            byte[] bytes = data.ToProtoBytes();
            foreach (var item in actors)
            {
                Send(item.UID(), msgId, bytes);
            }
        }

        public void Send(IEnumerable<string> actors, ushort msgId, byte[] data)
        {
            foreach (var item in actors)
            {
                Send(item.UID(), msgId, data);
            }
        }

        public void Send(IEnumerable<long> actors, ushort msgId, DData data)
        {
            byte[] bytes = data.ToProtoBytes();
            foreach (var item in actors)
            {
                Send(item, msgId, bytes);
            }
        }

        public void Broadcast(ushort msgId, DData data)
        {
            byte[] bytes = data.ToProtoBytes();
            foreach (var item in Players)
            {
                item.Value.SendMessage(msgId, bytes);
            }
        }

        /// <summary>
        /// A null selector sends to every player, the same as the two-argument Broadcast; otherwise
        /// only players for which the selector returns true receive it.
        /// </summary>
        public void Broadcast(ushort msgId, DData data, Func<Player, bool> selector)
        {
            byte[] bytes = data.ToProtoBytes();
            if (selector != null)
            {
                foreach (var item in Players)
                {
                    if (selector(item.Value))
                    {
                        item.Value.SendMessage(msgId, bytes);
                    }
                }
                return;
            }

            foreach (var item in Players)
            {
                item.Value.SendMessage(msgId, bytes);
            }
        }

        /// <summary>
        /// Builds a four-field payload (type, the args array, a generated id and the current game
        /// time) and broadcasts it to all players as message 8.
        /// </summary>
        public void ServerHorn(int type, params object[] args)
        {
            DData data = new DData(4);
            data.Set("type", type);
            data.Set("data", args);
            data.Set("id", IdGenerater.GenerateId());
            data.Set("time", DateMgr.Game.Now);
            ServerHorn(data, null);
        }

        /// <summary>
        /// Same payload as the overload above, but matchFunc limits which players receive it.
        /// </summary>
        public void ServerHorn(int type, Func<Player, bool> matchFunc, params object[] args)
        {
            DData data = new DData(4);
            data.Set("type", type);
            data.Set("data", args);
            data.Set("id", IdGenerater.GenerateId());
            data.Set("time", DateMgr.Game.Now);
            ServerHorn(data, matchFunc);
        }

        public void ServerHorn(DData data, Func<Player, bool> matchFunc = null)
        {
            Broadcast((ushort)8, data, matchFunc);
        }
        #endregion
    }
}
