/*
 * Base handler for bullet chats in one room. Check runs the cooldown, a room-specific expiry
 * check, the ban check and the word filters. A banned or fraudulent chat is not rejected; it is
 * marked so that Send returns it only to the sender. Send stamps the sender's fields and passes
 * other chats to DoSend. Zone rooms post to all dists with a time version, and other rooms store
 * the chat in the local bullet-chat box. Receive takes chats from other dists and tells the box
 * whether the chat came from this dist.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public abstract class ABulletChat : IBulletChatHandler
    {
        /// <summary>
        /// Only chats of this type go through the length and word checks.
        /// </summary>
        private const int FilteredType = 0;

        public abstract int Room { get; }

        protected abstract bool IsZone { get; }

        public virtual string Check(Role role, BulletChat chat)
        {
            var ret = ChatComponentSystem.CheckTimeLimit(SingleComponent<ChatComponent>.Instance, role);
            if (ret != null) return ret;
            ret = CheckExpired(role, chat);
            if (ret != null) return ret;
            // A banned sender gets no error: the chat is marked Forbidden and Send returns it only
            // to the sender.
            if (role.SerProfile.IsBanChat || role.Player.User.IsBanChat)
            {
                chat.State = ChatState.Forbidden;
                return null;
            }
            if (chat.Type == FilteredType)
            {
                ret = ChatComponentSystem.CheckMessage(SingleComponent<ChatComponent>.Instance, chat.Message);
                if (ret != null) return ret;
                if (!WordFilter.I.CheckFraud(chat.Message))
                { chat.State = ChatState.Fraud; return null; }
                if (!WordFilter.I.CheckWord(chat.Message))
                { chat.State = ChatState.Illegal; chat.Filter(); return null; }
            }
            return null;
        }

        protected virtual string CheckExpired(Role role, BulletChat chat)
        {
            return null;
        }

        public void Receive(int dist, BulletChat chat)
        {
            BulletChatComponentSystem.SendToBox(SingleComponent<BulletChatComponent>.Instance, chat, dist == App.DistId);
        }

        public void Send(Role role, BulletChat chat)
        {
            chat.Id = IdGenerater.GenerateId();
            chat.ActorId = role.ActorId;
            chat.Name = role.Name;
            chat.Dist = role.Figure.DistId;
            switch (chat.State)
            {
                case ChatState.Forbidden:
                case ChatState.Fraud:
                    role.SendMessage((ushort)BulletChatOpCode.S2C_Chat, new DData("c", chat));
                    break;
                default:
                    DoSend(role, chat);
                    break;
            }
            // The room is logged offset by 10000, so room 1 is logged as 10001.
            if (chat.Type == ChatType.Normal) TA.LogChat(role.Player, 10000 + chat.Room, chat.GetLogMessage(), chat.State);
        }

        protected virtual void DoSend(Role role, BulletChat chat)
        {
            if (IsZone)
            {
                // The chat is posted with this server's dist id, which the receiving side compares
                // with App.DistId in Receive.
                Api.Zone.PostDists(GetTimeVersion(), (ushort)BulletChatOpCode.C2S_Chat, new DData("c", chat, "dist", App.DistId));
            }
            else
            {
                BulletChatComponentSystem.SendToBox(SingleComponent<BulletChatComponent>.Instance, chat, true);
            }
        }

        /// <summary>
        /// The default version is the current time; the cup room uses its timer's start time.
        /// </summary>
        protected virtual long GetTimeVersion()
        {
            return DateMgr.Game.Now;
        }
    }

    public class BullletChatZoneCup : ABulletChat
    {
        public override int Room => 1;

        protected override bool IsZone => true;

        /// <summary>
        /// Refuses a bullet chat whose screen is not the current cup round.
        /// </summary>
        protected override string CheckExpired(Role role, BulletChat chat)
        {
            if (CupMatchSystem.GetRound(SingleComponent<CupMatchComponent>.Instance) != chat.Screen)
                return "ZoneCup_Round_Over";
            return null;
        }

        protected override long GetTimeVersion()
        {
            return SingleComponent<CupMatchComponent>.Instance.Timer.StartTime;
        }
    }

    /// <summary>
    /// Legion cup room; unlike the cup room, it keeps the default time version.
    /// </summary>
    public class BullletChatZoneLegionCup : ABulletChat
    {
        public override int Room => 2;

        protected override bool IsZone => true;

        protected override string CheckExpired(Role role, BulletChat chat)
        {
            if (LegionCupMatchSystem.GetRound(SingleComponent<LegionCupMatchComponent>.Instance) != chat.Screen)
                return "ZoneLegionCup_Round_Over";
            return null;
        }
    }
}
