/*
 * Handles the life of a PlayerSession. Awake binds a player to a network session with OnDisconnect
 * as the drop handler, then registers the session in PlayerSessionComponent; Destroy unregisters
 * it. A drop is handed to PlayerComponent.Dispatch on the player's actor, and a session that is no
 * longer the player's current one is just disposed. Logout stores offline times, settles and syncs
 * the figure, publishes leave-world, flushes the role, reports the logout, then schedules
 * disposal. Replace and Kickout send the client a prompt message before closing with a reason;
 * Login picks a login state and records the login.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class PlayerSessionAwakeSystem : AwakeSystem<PlayerSession, Player, Session, LoginParameter>
    {
        /// <summary>
        /// 创建
        /// </summary>
        public override void Awake(PlayerSession self, Player player, Session session, LoginParameter parameter)
        {
            self.Awake(player, session, parameter);
        }
    }

    [ObjectSystem]
    public class PlayerSessionDestorySystem : DestroySystem<PlayerSession>
    {
        /// <summary>
        /// 销毁
        /// </summary>
        public override void Destroy(PlayerSession self)
        {
            self.Destory();
        }
    }

    public static class PlayerSessionSystem
    {
        /// <summary>
        /// 创建
        /// 绑定玩家与网络会话，断线时下线，加入 SessionComponent
        /// </summary>
        public static void Awake(this PlayerSession self, Player player, Session session, LoginParameter parameter)
        {
            self.LoginParameter = parameter;
            // OnDisconnect is handed to Bind as the callback for when the network session fails.
            self.Bind(player, session, self.OnDisconnect);
            // The session is registered only after Bind, so the component never holds a session
            // with no player bound.
            SingleComponent<PlayerSessionComponent>.Instance.Add(self);
        }

        /// <summary>
        /// 销毁
        /// 从 SessionComponent 里移除
        /// </summary>
        public static void Destory(this PlayerSession self)
        {
            SingleComponent<PlayerSessionComponent>.Instance.Remove(self);
        }

        /// <summary>
        /// 断开连接
        /// 玩家下线操作
        /// Session.Error 的处理
        /// </summary>
        public static void OnDisconnect(this PlayerSession self)
        {
            // A session whose player is missing, or whose player has since moved to another
            // session (for example after a replace), is only disposed, so the newer session is
            // left alone.
            if (self.Player == null || self.Player?.Session != self)
            {
                self.Dispose();
                return;
            }
            // OnDisconnect is synchronous, so the dispatched task is started with Coroutine and
            // not awaited.
            SingleComponent<PlayerComponent>.Instance.Dispatch(self.Player.ActorId, () =>
            {
                return self.DoDisconnect();
            }, "OnDisconnect", 10000).Coroutine();
        }

        private static async ETTask DoDisconnect(this PlayerSession self)
        {
            // The same check runs again when the dispatched action executes, because the player's
            // session may have changed while the action was queued.
            if (self.Player == null || self.Player?.Session != self)
            {
                self.Dispose();
                return;
            }
            await self.Close(5);
        }

        /// <summary>
        /// 登出
        /// </summary>
        public static async ETTask Logout(PlayerSession self)
        {
            // The session is removed before the awaits below, so Unload's GetIds stops listing it
            // while the rest of logout is still running.
            SingleComponent<PlayerSessionComponent>.Instance.Remove(self);
            // One timestamp feeds the figure, the legion member and Balance, so all three record
            // the same offline moment.
            int now = DateMgr.Local.Now;
            self.Player.Figure.LastOfflineTime = now;
            // The legion's member keeps the offline time too (an impeachment and the war read it).
            LegionMember member = LegionSystem.GetZoneLegion(SingleComponent<LegionComponent>.Instance, self.Player.Role.Legion.Guid)?.GetMember(self.Player.Guid);
            if (member != null)
                member.LastOfflineTime = now;
            // The figure is settled up to now before Sync pushes it.
            RoleObjectExtension.Balance(self.Player.Figure, now);
            SingleComponent<FigureComponent>.Instance.Sync(self.Player);
            // Leave-world handlers are awaited before FlushAsync, so any changes they make to the
            // role are part of the flush.
            await AsyncEvent.LeaveWorld.Publish(self.Player.Role);
            await self.Player.Role.FlushAsync();
            LogUtil.LogLogin(self.Player, self.State);
            TA.SetLogout(self.Player, self.State);
            SingleComponent<ChannelComponent>.Instance.Get(self.Player.User?.Channel)?.ReportLogout(self.Player);
            self.ToBeDispose(1000);
        }
        
        /// <summary>
        /// 顶号
        /// </summary>
        public static async ETTask Replace(this PlayerSession self, string prompt = null)
        {
            // An empty or null prompt falls back to a default key, so the client always gets a
            // message text.
            if (string.IsNullOrEmpty(prompt))
            {
                prompt = "User_Login_Replace";
            }
            // The notice is sent before Close is awaited.
            self.SendMessage((ushort)ELoginMessageId.LoginReplace, new DData("msg", prompt));
            await self.Close((int)EDestoryReason.Logout);
        }
        
        /// <summary>
        /// 强制下线
        /// </summary>
        public static async ETTask Kickout(this PlayerSession self, string prompt = null)
        {
            if (string.IsNullOrEmpty(prompt))
            {
                prompt = "Server_Maintain_Kick";
            }
            self.SendMessage((ushort)ELoginMessageId.LoginKickout, new DData("msg", prompt));
            await self.Close((int)EDestoryReason.Kickout);
        }

        /// <summary>
        /// 登录
        /// </summary>
        public static void Login(this PlayerSession self, bool replace)
        {
            // A replace wins over the reconnect flag; only when neither applies is the login
            // counted as new.
            if (replace)
            {
                self.SetState(ELoginState.Login_Relpace);
            }
            else if (self.LoginParameter.IsReconnect)
            {
                self.SetState(ELoginState.Login_Reconnect);
            }
            else
            {
                self.SetState(ELoginState.Login_New);
            }
            // The state is set first so both the log and TA record the state chosen above.
            LogUtil.LogLogin(self.Player, self.State);
            TA.SetLogin(self.Player, self.State, self.LoginParameter.LogData);
            var role = self.Player.Role;
            role.SerProfile.Login();
            role.Figure.LastOnlineTime = DateMgr.Local.Now;
            SingleComponent<FigureComponent>.Instance.Sync(self.Player);
            role.Update();
            SingleComponent<ChannelComponent>.Instance.Get(self.Player.User?.Channel)?.ReportLogin(self.Player);
        }
    }
}
