/*
 * Base of the per-channel chat handlers that ChatComponent finds by Channel, with one subclass
 * each for party, world, cross, system and share. Check applies the cooldown, ban, length and
 * word-filter rules. Send stamps the sender's data, runs the OnBuild hook, then returns forbidden
 * or fraud chats only to the sender and passes all others to DoSend for routing. The Send(chat,
 * target) overload serves server-made messages and skips Check. Party chats go to the legion's
 * master copy, world, cross and system chats go into fixed named boxes, and share chats are
 * broadcast directly.
 */
using System;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public abstract class AChat : IChat
    {
        /// <summary>
        /// The cooldown error comes first, and the ban check runs before any content checks, so a
        /// banned user's text is never filtered.
        /// </summary>
        public override async ETTask<string> Check(Role role, Chat chat)
        {
            var ret = ChatComponentSystem.CheckTimeLimit(SingleComponent<ChatComponent>.Instance, role);
            if (ret != null) return ret;
            if (role.SerProfile.IsBanChat || role.Player.User.IsBanChat)
            {
                chat.State = ChatState.Forbidden;
                return null;
            }
            if (chat.Type == ChatType.Normal)
            {
                ret = ChatComponentSystem.CheckMessage(SingleComponent<ChatComponent>.Instance, chat.Message);
                if (ret != null) return ret;
                // The asynchronous word-filter service can reject the message with an error before
                // the local fraud and word checks run.
                ret = await WordFilterSystem.CheckMessage(SingleComponent<WordFilterComponent>.Instance, role.Player, chat.Message);
                if (ret != null) return ret;
                // Fraud chats are only returned to the sender; illegal ones are filtered and then
                // sent normally through DoSend.
                if (!WordFilter.I.CheckFraud(chat.Message))
                { chat.State = ChatState.Fraud; return null; }
                if (!WordFilter.I.CheckWord(chat.Message))
                { chat.State = ChatState.Illegal; chat.Filter(); return null; }
            }
            return null;
        }

        /// <summary>
        /// Sealed, so subclasses change sending only through OnBuild and DoSend.
        /// </summary>
        public override sealed void Send(Role role, Chat chat)
        {
            chat.Id = IdGenerater.GenerateId();
            chat.Time = DateMgr.Game.Now;
            chat.ActorId = role.ActorId;
            chat.Name = role.Name;
            chat.Icon = role.Icon;
            chat.HeadFrame = role.Figure.Frame;
            chat.ChatFrame = role.Profile.ChatFrame;
            chat.Title = role.Figure.Title;
            chat.Relics = role.Figure.Relics;
            OnBuild(role, chat);
            switch (chat.State)
            {
                case ChatState.Forbidden:
                case ChatState.Fraud:
                    role.SendMessage((ushort)ChatOpCode.S2C_Chat, Pack(chat));
                    break;
                default:
                    DoSend(role, chat);
                    break;
            }
            // Only Normal chats are logged, with their channel and final state.
            if (chat.Type == ChatType.Normal) TA.LogChat(role.Player, chat.Channel, chat.GetLogMessage(), chat.State);
        }

        /// <summary>
        /// By default a channel pushes no history; ChatShare keeps this default and so keeps none.
        /// </summary>
        public override void Sync(Role role)
        {

        }

        /// <summary>
        /// Only ChatCross accepts chats relayed from other servers.
        /// </summary>
        public override void Receive(Chat chat)
        {
            throw new NotSupportedException();
        }

        protected virtual void OnBuild(Role role, Chat chat) { }

        protected abstract void DoSend(Role role, Chat chat);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected static DData Pack(Chat chat)
        {
            return new DData("c", chat);
        }
    }

    public class ChatParty : AChat
    {
        public override int Channel => ChatChannel.Party;

        public override async ETTask<string> Check(Role role, Chat chat)
        {
            // Party chat needs legion membership before the shared checks run.
            if (!role.Legion.IsJoin) return "Legion_NotJoin";
            return await base.Check(role, chat);
        }

        /// <summary>
        /// The target is a legion guid: a legion on this app gets its box written directly, and any
        /// other legion is posted to its zone dist.
        /// </summary>
        public override void Send(Chat chat, string target)
        {
            if (RadixHelper.AppId(target) == App.AppId)
            {
                ChatComponentSystem.SendToBox(SingleComponent<ChatComponent>.Instance, Channel, target, chat);
            }
            else
            {
                Api.Legion.PostZoneDist(target, (ushort)ChatOpCode.C2S_PartyChat, new DData("legion", target, "chat", chat));
            }
        }

        /// <summary>
        /// Only the master copy of a zone legion stores the chat, and other copies forward it to
        /// the master. With no zone legion the chat is dropped.
        /// </summary>
        protected override void DoSend(Role role, Chat chat)
        {
            var legion = LegionSystem.GetZoneLegion(SingleComponent<LegionComponent>.Instance, role.Legion.Guid);
            if (legion != null)
            {
                if (legion.IsMaster) ChatComponentSystem.SendToBox(SingleComponent<ChatComponent>.Instance, Channel, legion.Guid, chat);
                else legion.PostMaster((ushort)ChatOpCode.C2S_PartyChat, new DData("legion", legion.Guid, "chat", chat));
            }
        }

        /// <summary>
        /// Tags the chat with the legion's guid and name.
        /// </summary>
        protected override void OnBuild(Role role, Chat chat)
        {
            var legion = LegionSystem.GetZoneLegion(SingleComponent<LegionComponent>.Instance, role.Legion.Guid);
            if (legion != null)
            {
                chat.TargetGuid = legion.Guid;
                chat.TargetName = legion.Name;
            }
        }

        public override void Sync(Role role)
        {
            var guid = role.Legion.Guid;
            // A role with no legion guid gets no party history.
            if (guid != null) ChatComponentSystem.Sync(SingleComponent<ChatComponent>.Instance, role, guid);
        }
    }

    public class ChatWorld : AChat
    {
        public override int Channel => ChatChannel.World;

        public override void Send(Chat chat, string target = null)
        {
            // Both paths write the single "ChatWorld" box, which Update then broadcasts to every
            // player.
            ChatComponentSystem.SendToBox(SingleComponent<ChatComponent>.Instance, Channel, "ChatWorld", chat);
        }

        protected override void DoSend(Role role, Chat chat)
        {
            ChatComponentSystem.SendToBox(SingleComponent<ChatComponent>.Instance, Channel, "ChatWorld", chat);
        }

        public override void Sync(Role role)
        {
            ChatComponentSystem.Sync(SingleComponent<ChatComponent>.Instance, role, "ChatWorld");
        }
    }

    public class ChatCross : AChat
    {
        /// <summary>
        /// Cross chats of this type are dropped on a server that has not joined a zone legion.
        /// </summary>
        private const int LegionChatType = 7;

        public override int Channel => ChatChannel.Cross;

        public override void Send(Chat chat, string target = null)
        {
            throw new NotSupportedException();
        }

        protected override void OnBuild(Role role, Chat chat)
        {
            // Stamps the sending dist.
            chat.Dist = App.DistId;
        }

        protected override void DoSend(Role role, Chat chat)
        {
            // Writes no local box; ChatCross stores chats only through Receive.
            Api.Zone.PostDists((ushort)ChatOpCode.S2G_CrossChat, Pack(chat), 0);
        }

        public override void Receive(Chat chat)
        {
            if (chat.Type == LegionChatType && !LegionSystem.IsJoinZone(SingleComponent<LegionComponent>.Instance)) return;

            ChatComponentSystem.SendToBox(SingleComponent<ChatComponent>.Instance, Channel, "ChatCross", chat);
        }

        public override void Sync(Role role)
        {
            ChatComponentSystem.Sync(SingleComponent<ChatComponent>.Instance, role, "ChatCross");
        }
    }

    public class ChatSystem : AChat
    {
        public override int Channel => ChatChannel.System;

        /// <summary>
        /// Players can never send system chats; this check always refuses them.
        /// </summary>
        public override async ETTask<string> Check(Role role, Chat chat)
        {
            return "Chat_BadChannel";
        }

        public override void Send(Chat chat, string target)
        {
            // A null target stores the chat in the "ChatSystem" box for everyone; otherwise it
            // goes straight to that one player and is not stored.
            if (target == null)
            {
                ChatComponentSystem.SendToBox(SingleComponent<ChatComponent>.Instance, Channel, "ChatSystem", chat);
            }
            else
            {
                SingleComponent<PlayerComponent>.Instance.Send(target, (ushort)ChatOpCode.S2C_Chat, Pack(chat));
            }
        }

        protected override void DoSend(Role role, Chat chat)
        {
            throw new NotSupportedException();
        }

        public override void Sync(Role role)
        {
            ChatComponentSystem.Sync(SingleComponent<ChatComponent>.Instance, role, "ChatSystem");
        }
    }

    public class ChatShare : AChat
    {
        public override int Channel => ChatChannel.Share;

        public override async ETTask<string> Check(Role role, Chat chat)
        {
            // Refuses a chat whose channel ChatType.IsShareChannel does not accept.
            if (!ChatType.IsShareChannel(chat.Channel)) return "Chat_BadChannel";
            return await base.Check(role, chat);
        }

        public override void Send(Chat chat, string target)
        {
            throw new NotSupportedException();
        }

        protected override void DoSend(Role role, Chat chat)
        {
            // Share chats are broadcast at once and never stored, so they have no history.
            SingleComponent<PlayerComponent>.Instance.Broadcast((ushort)ChatOpCode.S2C_Chat, Pack(chat));
        }
    }
}
