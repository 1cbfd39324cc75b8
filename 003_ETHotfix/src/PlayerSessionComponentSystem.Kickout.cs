/*
 * Manages player sessions as a component. Load points the static hooks shared by every
 * PlayerSession at this class: closing goes to PlayerSessionSystem.Logout, and sending goes to the
 * SendMessage overloads here. Unload kicks out online players in rounds until none are left. Each
 * kickout, by actor id or by string uid, goes through PlayerComponent.Dispatch, which looks up the
 * session and kicks it if it is found.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 客户端重连的SessionComponent
    /// </summary>
    public static class PlayerSessionComponentSystem
    {
        /// <summary>
        /// 重写SessionComponent的Awake方法
        /// </summary>
        public static void Awake(this PlayerSessionComponent self)
        {
            // Awake only calls Load, so the static hooks are set as soon as the component wakes.
            self.Load();
        }

        /// <summary>
        /// 加载
        /// 初始化静态函数
        /// </summary>
        public static void Load(this PlayerSessionComponent self)
        {
            // These are static, so assigning them here affects all PlayerSession instances at
            // once.
            PlayerSession.CloseProxy = PlayerSessionSystem.Logout;
            PlayerSession.MessageSender = SendMessage;
            PlayerSession.MessageBSender = SendMessage;
        }

        /// <summary>
        /// 卸载
        /// 强制下线所有在线玩家，直到完全下线
        /// </summary>
        public static async ETTask Unload(this PlayerSessionComponent self, string prompt = null)
        {
            Log.EventYellow("等待在线用户全部强制下线。");
            while (true)
            {
                // Ids are read again on every pass, so any player still present after a round is
                // kicked again.
                long[] actorIds = self.GetIds();
                if (actorIds.Length == 0) { break; }

                Log.EventYellow($"仍有{actorIds.Length}个用户在线。");
                using (MultiTask task = MultiTask.Create())
                {
                    foreach (long actorId in actorIds)
                    {
                        // Kickouts in one round run at the same time, and the whole round is
                        // awaited before the ids are checked again.
                        task.Add(self.Kickout(actorId, prompt));
                    }
                    await task.Run();
                }
            }
            Log.EventYellow("在线用户已全部强制下线。");
        }

        /// <summary>
        /// 下线操作 actorId
        /// </summary>
        public static ETTask Kickout(this PlayerSessionComponent self, long actorId, string prompt = null)
        {
            return SingleComponent<PlayerComponent>.Instance.Dispatch(actorId, () =>
            {
                return self.DoKickout(actorId, prompt);
            }, "Kickout", 10000);
        }
        
        /// <summary>
        /// 下线操作 Uid
        /// </summary>
        public static ETTask Kickout(this PlayerSessionComponent self, string guid, string prompt = null)
        {
            // The string uid becomes the numeric actorId through RadixHelper.UID, then takes the
            // same dispatch path.
            return self.Kickout(RadixHelper.UID(guid), prompt);
        }
        
        private static async ETTask DoKickout(this PlayerSessionComponent self, long actorId, string prompt)
        {
            PlayerSession session = self.Get(actorId);
            // A missing session is skipped, so kicking an id that has already left does nothing.
            if (session != null)
            {
                await PlayerSessionSystem.Kickout(session, prompt);
            }
        }
        
        #region MessageSender
        private static void SendMessage(PlayerSession session, ushort msgId, DData data)
        {
            // DData is turned into bytes with ToProtoBytes and passed on to the byte overload.
            SendMessage(session, msgId, data.ToProtoBytes());
        }

        private static void SendMessage(PlayerSession session, ushort msgId, byte[] data)
        {
            session.Send(new G2C_CommonM() { MsgId = msgId, Data = data }, false);
        }
        #endregion
    }
}
