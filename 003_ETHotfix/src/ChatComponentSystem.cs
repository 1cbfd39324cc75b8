/*
 * Game-server chat logic: the ET object systems route Awake, Load and Update into these extension
 * methods, which keep one ChatBox of history per name in self.Box. The boxes are persisted to a
 * Redis hash: Restore reads it when Init is called, and Save writes it on Unload or Clear.
 * SendToBox adds a message and marks its box dirty, and the next Update broadcasts what each dirty
 * box hands out. Command handlers validate and send player chats, grant share-draw bonuses, and
 * apply bans sent from other servers. self.Buffer is one list reused by every step, so its
 * contents are read straight after each fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class ChatComponentAwakeSystem : AwakeSystem<ChatComponent>
    {
        public override void Awake(ChatComponent self)
        {
            ChatComponentSystem.Awake(self);
        }
    }

    [ObjectSystem]
    public class ChatComponentLoadSystem : LoadSystem<ChatComponent>
    {
        public override void Load(ChatComponent self)
        {
            self.Load();
        }
    }

    [ObjectSystem]
    public class ChatComponentUpdateSystem : UpdateSystem<ChatComponent>
    {
        public override void Update(ChatComponent self)
        {
            ChatComponentSystem.Update(self);
        }
    }

    public static class ChatComponentSystem
    {
        /// <summary>
        /// Name of the Redis hash; each field is a box Key and each value is that box's serialized
        /// history.
        /// </summary>
        public static string HASH_KEY = "Chat";
        /// <summary>
        /// Minimum gap between chats, compared with DateMgr.Game.Now in CheckTimeLimit, so it uses
        /// the same units.
        /// </summary>
        public static int INTERVAL = 5;
        /// <summary>
        /// Longest message CheckMessage accepts, counted in UTF-16 chars via string.Length.
        /// </summary>
        public static int MAX_LENGTH = 160;

        public static void Awake(this ChatComponent self)
        {
            self.Load();
        }

        /// <summary>
        /// Loads persisted history. Awake only calls Load, so boxes stay empty until this is
        /// awaited.
        /// </summary>
        public static ETTask Init(this ChatComponent self)
        {
            return self.Restore();
        }

        public static ETTask Unload(this ChatComponent self)
        {
            return self.Save();
        }

        /// <summary>
        /// Rebuilds boxes from every hash field whose key RadixHelper.Starts with this app's id,
        /// skipping fields that fail any parse step.
        /// </summary>
        private static async ETTask Restore(this ChatComponent self)
        {
            var major = App.AppId.ToString();
            var data = await Redis.COMMON.SafeGetHashAllAsync(HASH_KEY);
            if (data != null)
            {
                foreach (var kv in data)
                {
                    if (!RadixHelper.Starts(kv.Key, major)) continue;
                    // Name is the text after the first ':'. For key "3:Alice" that is "Alice".
                    // With no ':', IndexOf gives -1 and the whole key is kept.
                    var name = kv.Key.Substring(kv.Key.IndexOf(':') + 1);
                    if (name.Contains('@')) continue;
                    var channel = RadixHelper.Channel(kv.Key);
                    if (channel < 0) continue;
                    // The same shared Buffer is filled by Chat.Load and then handed to the new
                    // ChatBox.
                    var history = self.Buffer;
                    if (!Chat.Load(name, kv.Value, history)) continue;
                    // Assignment rather than Add, so a later field with the same name replaces an
                    // earlier box.
                    self.Box[name] = new ChatBox(channel, kv.Key, name, history);
                }
            }
        }

        private static void Scan(this ChatComponent self)
        {
            // Starts the save without awaiting it, so failures are not observed here.
            self.Save().Coroutine();
        }

        /// <summary>
        /// Writes one field per box, in one multi-set call. Dictionary.Add throws if two boxes
        /// share a Key. When there are no boxes, nothing is written.
        /// </summary>
        private static async ETTask Save(this ChatComponent self)
        {
            var data = new Dictionary<string, string>();
            foreach (var box in self.Box.Values)
            {
                box.GetHistory(self.Buffer);
                data.Add(box.Key, Chat.ToString(self.Buffer));
            }
            if (data.Count > 0) await Redis.COMMON.SafeSetMultiHashAsync(HASH_KEY, data);
        }

        /// <summary>
        /// Flushes boxes marked by SendToBox. Take moves their pending chats into Buffer, and only
        /// non-empty batches are sent.
        /// </summary>
        public static void Update(this ChatComponent self)
        {
            foreach (var box in self.Dirties)
            {
                box.Take(self.Buffer);
                if (self.Buffer.Count > 0)
                {
                    // Party-channel boxes are named after a legion, so their batch goes only to
                    // that legion. Every other channel goes to all players.
                    if (box.Channel == ChatChannel.Party)
                        LegionSystem.Broadcast(SingleComponent<LegionComponent>.Instance, box.Name, (ushort)ChatOpCode.S2C_Chat, Pack(self.Buffer));
                    else
                        SingleComponent<PlayerComponent>.Instance.Broadcast((ushort)ChatOpCode.S2C_Chat, Pack(self.Buffer));
                }
            }
            // Cleared after the loop, so a box must be marked again by a later SendToBox to be
            // flushed again.
            self.Dirties.Clear();
        }

        /// <summary>
        /// Empties every box and saves the emptied state right away (not awaited). The
        /// channel-scoped overloads below do not save.
        /// </summary>
        public static void Clear(this ChatComponent self)
        {
            foreach (var box in self.Box.Values) box.Clear();
            self.Save().Coroutine();
        }

        public static void Clear(this ChatComponent self, int channel)
        {
            foreach (var box in self.Box.Values)
            {
                if (box.Channel == channel) box.Clear();
            }
        }

        public static void Clear(this ChatComponent self, int channel, int chatType)
        {
            foreach (var box in self.Box.Values)
            {
                // Drops only entries of the given chatType from boxes in that channel.
                if (box.Channel == channel) box.Remove(chatType);
            }
        }

        public static void Remove(this ChatComponent self, string guid)
        {
            // Converts the guid to an actor id and strips that actor's messages from every box.
            self.Remove(RadixHelper.UID(guid));
        }

        public static void Remove(this ChatComponent self, long actorId)
        {
            foreach (var box in self.Box.Values) box.Remove(actorId);
        }

        public static void Remove(this ChatComponent self, int channel, long id)
        {
            foreach (var box in self.Box.Values)
            {
                // Deletes a single message by id, but only in boxes of the given channel.
                if (box.Channel == channel) box.RemoveHistory(id);
            }
        }

        public static AChat GetHandler(this ChatComponent self, int channel)
        {
            // The 'as' cast yields null when the stored handler is not an AChat. Callers use ?. or
            // a null check for that reason.
            return self.Handlers.GetValue(channel) as AChat;
        }

        public static void SendToBox(this ChatComponent self, int channel, string name, Chat chat)
        {
            // Boxes are keyed by name alone. A name already used keeps the box of the channel that
            // created it.
            if (!self.Box.TryGetValue(name, out ChatBox box))
            {
                box = new ChatBox(channel, $"{channel}:{name}", name, 100);
                self.Box.Add(box.Name, box);
            }
            box.Add(chat);
            // Queues the box for broadcast on the next Update.
            self.Dirties.Add(box);
        }

        public static void Sync(this ChatComponent self, Role role)
        {
            foreach (var handler in self.Handlers.Values) handler.Sync(role);
        }

        /// <summary>
        /// Sends one box's history to a single role, and sends nothing if the box is missing or
        /// empty.
        /// </summary>
        public static void Sync(this ChatComponent self, Role role, string name)
        {
            if (self.Box.TryGetValue(name, out ChatBox box))
            {
                box.GetHistory(self.Buffer);
                if (self.Buffer.Count > 0) role.SendMessage((ushort)ChatOpCode.S2C_Chat, Pack(self.Buffer));
            }
        }

        /// <summary>
        /// Same as above but returns the packed history; an empty DData means there is no box or no
        /// history.
        /// </summary>
        public static DData Sync(this ChatComponent self, string name)
        {
            if (self.Box.TryGetValue(name, out ChatBox box))
            {
                box.GetHistory(self.Buffer);
                if (self.Buffer.Count > 0) return Pack(self.Buffer);
            }
            return new DData();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static DData Pack(List<Chat> chats)
        {
            // The client reads the list under the "cs" key.
            return new DData("cs", chats);
        }

        public static void SendChat(this ChatComponent self, Role role, Chat chat)
        {
            // A channel with no handler drops the chat silently.
            self.GetHandler(chat.Channel)?.Send(role, chat);
        }

        /// <summary>
        /// Overwrites the sender fields with the role's id, name, icon, frames and title and gives
        /// a fresh id and timestamp, so client-supplied values are never kept.
        /// </summary>
        public static void SendChat(this ChatComponent self, string target, Chat chat, Role role)
        {
            chat.Id = IdGenerater.GenerateId();
            chat.Time = DateMgr.Game.Now;
            chat.ActorId = role.ActorId;
            chat.Name = role.Name;
            chat.Icon = role.Icon;
            chat.HeadFrame = role.Figure.Frame;
            chat.ChatFrame = role.Profile.ChatFrame;
            chat.Title = role.Figure.Title;
            self.GetHandler(chat.Channel)?.Send(chat, target);
        }

        //聊天/发送
        public static async ETTask<DData> CMD_CHAT_SEND(this ChatComponent self, Role role, DData args)
        {
            // Steps run in order: parse, find the handler, check the channel limit, run the
            // handler's own Check, send, then apply side effects. Any failure returns an error
            // before anything is sent.
            var chat = args.Query<Chat>("c");
            if (chat == null) return ResponseUtil.CommonError();
            var handler = self.GetHandler(chat.Channel);
            if (handler == null) return ResponseUtil.CommonError();
            // Only Normal and ShareDraw chats are gated by the charge and level limits of
            // CheckChannelLimit.
            if (chat.Type == ChatType.Normal || chat.Type == ChatType.ShareDraw)
            {
                var limitMsg = SingleComponent<ChatComponent>.Instance.CheckChannelLimit(role, chat.Channel);
                if (limitMsg != null) return ResponseUtil.CommonError(limitMsg);
            }
            var errMsg = await handler.Check(role, chat);
            if (errMsg != null) return ResponseUtil.CommonError(errMsg);
            handler.Send(role, chat);
            role.LastChatTime = DateMgr.Game.Now;
            // The weekly flag makes this bonus a once-per-week grant for sharing a normal draw.
            if (chat.Type == ChatType.ShareNormalDraw && !role.Weekly.IsDrawShared)
            {
                role.Weekly.IsDrawShared = true;
                role.GiveBonus(1002, 100, "十连分享");
            }
            // Recorded for every successful send, whatever its type.
            role.AddRecord(RecordType.SHARE);
            return await ResponseUtil.SuccessTask();
        }

        //聊天/举报
        public static async ETTask<DData> CMD_CHAT_REPORT(this ChatComponent self, Role role, DData args)
        {
            return await ResponseUtil.SuccessTask();
        }

        //聊天/分享抽卡
        public static async ETTask<DData> CMD_CHAT_SHARE_DRAW(this ChatComponent self, Role role, DData args)
        {
            // CheckShareDrawBonus enforces a daily cap and rejects repeated ids. When no config is
            // selected, nothing is recorded but success is still returned.
            var id = args.QueryString("id");
            var msg = self.CheckShareDrawBonus(role, id);
            if (msg != null) return ResponseUtil.CommonError(msg);
            var cfg = ShareDrawConfigCategory.Instance.Select();
            if (cfg != null)
            {
                // Creates the daily list on first use. The id is recorded even when the config has
                // no item to give.
                var ids = role.Daily.ShareDrawRecords ?? new List<string>();
                ids.Add(id);
                role.Daily.ShareDrawRecords = ids;
                if (cfg.Item > 0) role.GiveBonus(cfg.Item, cfg.Amount, "十连分享");
            }
            return ResponseUtil.Success;
        }

        //聊天/禁言
        public static async ETTask MSG_L2G_BAN_CHAT(this ChatComponent self, DData args)
        {
            // Ban details are only pushed to a player who is online here. A negative Time means a
            // permanent ban, and that player's messages are also purged whether or not they are
            // online.
            var guid = args.QueryString("guid");
            var ban = args.Query<BlackChat>("user");
            var player = SingleComponent<PlayerComponent>.Instance.Get(guid);
            if (player != null && player.User != null)
            {
                player.User.BanChatTips = ban.Reason;
                player.User.BanChatTime = ban.Time;
                player.SyncUser();
            }
            if (ban.Time < 0)
            {
                //永久禁言
                SingleComponent<ChatComponent>.Instance.Remove(guid);
            }
            await ETTask.CompletedTask;
        }

        //聊天/解除禁言
        public static async ETTask MSG_L2G_UNBAN_CHAT(this ChatComponent self, DData args)
        {
            // Clears ban tips and time for an online player and syncs the user. Nothing else is
            // touched.
            var guid = args.QueryString("guid");
            var player = SingleComponent<PlayerComponent>.Instance.Get(guid);
            if (player != null && player.User != null)
            {
                player.User.BanChatTips = null;
                player.User.BanChatTime = 0;
                player.SyncUser();
            }
            await ETTask.CompletedTask;
        }

        //聊天/跨服聊天
        public static async ETTask MSG_G2G_CROSS_CHAT(this ChatComponent self, DData args)
        {
            var chat = args.Query<Chat>("c");
            // A chat forwarded from another server is passed to the Cross handler's Receive and
            // dropped when no handler is registered.
            self.GetHandler(ChatChannel.Cross)?.Receive(chat);
            await ETTask.CompletedTask;
        }

        //聊天/检查时间间隔
        public static string CheckTimeLimit(this ChatComponent self, Role role)
        {
            // With LastChatTime 100 and INTERVAL 5, Now 104 gives "Chat_Frequently" and Now 105
            // gives null.
            if (role.LastChatTime + INTERVAL <= DateMgr.Game.Now) return null;
            return "Chat_Frequently";
        }

        //聊天/检查频道限制
        public static string CheckChannelLimit(this ChatComponent self, Role role, int channel)
        {
            // Passing either threshold is enough. A role with nothing charged and pass level 60
            // clears World (55) but fails Cross (75).
            string Check(Role r, int charged, int pass, string errMsg)
            {
                if (r.Charge.TotalCharged >= charged) return null;
                if (r.TotalPassLevel >= pass) return null;
                return errMsg;
            }

            switch (channel)
            {
                case ChatChannel.World:
                    return Check(role, 6, 55, "Chat_WorldLimit");
                case ChatChannel.Cross:
                    return Check(role, 30, 75, "Chat_CrossLimit");
                // Channels other than World and Cross have no limit.
                default:
                    return null;
            }
        }

        //聊天/消息检查
        public static string CheckMessage(this ChatComponent self, string message)
        {
            // Whitespace-only text counts as empty. A 161-char message gives "Chat_TooLong".
            if (string.IsNullOrWhiteSpace(message)) return "Chat_Empty";
            if (message.Length > MAX_LENGTH) return "Chat_TooLong";
            return null;
        }


        //聊天/分享抽卡检查
        public static string CheckShareDrawBonus(this ChatComponent self, Role role, string id)
        {
            // Null or empty ids are rejected. At most 10 distinct ids are accepted per daily
            // record list.
            if (string.IsNullOrEmpty(id)) return "Chat_Empty";
            var ids = role.Daily.ShareDrawRecords;
            if (ids != null)
            {
                if (ids.Count >= 10) return "Chat_ShareDrawTimes";
                if (ids.Contains(id)) return "Chat_SharedTheirs";
            }
            return null;
        }
    }

    [AsyncEvent]
    public class EnterWorld_Chat : AAsyncEvent<AsyncEvent.EnterWorld>
    {
        /// <summary>
        /// On entering the world, every handler syncs its state to the arriving role.
        /// </summary>
        protected override async ETTask Run(AsyncEvent.EnterWorld arg)
        {
            ChatComponentSystem.Sync(SingleComponent<ChatComponent>.Instance, arg.Role);
            await ETTask.CompletedTask;
        }
    }
}
