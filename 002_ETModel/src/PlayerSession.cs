/*
 * Binds one player to one network session and tracks how the session entered and left through
 * State. Bind wires the two together and attaches components to the session. Close runs once, then
 * hands off to the CloseProxy hook, or disposes directly when no hook is set. Disposing closes the
 * session and unbinds the player. Send and Call only act while the session is open. The
 * SendMessage overloads go through static sender hooks that are set elsewhere.
 */
using System;
using ETModel;

namespace ETModel
{
    public class PlayerSession : Entity
    {
        /// <summary>
        /// Codes 1 to 4 describe how a session was entered and codes 5 to 8 how it was left. They
        /// are recorded through Bind, SetState or Close.
        /// </summary>
        public const int STATE_NULL = 0;
        public const int STATE_ENTER_LOGIN = 1; // 初次登陆
        public const int STATE_ENTER_RELOGIN = 2; // 重登
        public const int STATE_ENTER_REPLACE = 3; // 顶号
        public const int STATE_ENTER_CUSTODY = 4; // 切换

        public const int STATE_LEAVE_DISCONNECT = 5; // 断开（特指断线）
        public const int STATE_LEAVE_LOGOUT = 5; // 注销
        public const int STATE_LEAVE_KICKOUT = 6; // 踢出
        public const int STATE_LEAVE_REPLACE = 7; // 被顶
        public const int STATE_LEAVE_CUSTODY = 8; // 切换

        /// <summary>
        /// These static hooks are shared by every session. While they are null, Close falls back to
        /// Dispose and SendMessage does nothing.
        /// </summary>
        public static Func<PlayerSession, ETTask> CloseProxy;
        public static Action<PlayerSession, ushort, DData> MessageSender;
        public static Action<PlayerSession, ushort, byte[]> MessageBSender;

        /// <summary>
        /// 网络会话
        /// </summary>
        public Session Session;

        /// <summary>
        /// 玩家
        /// </summary>
        public Player Player;

        /// <summary>
        /// 登陆参数
        /// </summary>
        public LoginParameter LoginParameter;

        /// <summary>
        /// 标识是否已经关闭会话
        /// </summary>
        private bool m_IsClosed = false;

        /// <summary>
        /// 会话IP信息
        /// </summary>
        public string IP => Session?.Channel?.RemoteAddress.Address.ToString();

        /// <summary>
        /// 标识是否可以收发数据
        /// </summary>
        public bool IsConnected => !m_IsClosed && Session != null && !Session.IsDisposed;

        /// <summary>
        /// Holds the last code given to Bind (always 0), SetState or Close. Dispose does not reset
        /// it.
        /// </summary>
        public int State { get; private set; }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            // The session is disposed before the player is unbound, and both references are
            // cleared so they are not used again after disposal.
            Session?.Dispose();
            Session = null;
            Player?.Unbind(this);
            Player = null;
        }

        /// <summary>
        /// 玩家绑定
        /// </summary>
        /// <param name="player"></param>
        /// <param name="session"></param>
        /// <param name="listener"></param>
        public void Bind(Player player, Session session, Action listener)
        {
            // The player is bound first, and then the session receives a PlayerProxy pointing to
            // the player and a listener that runs when the session is disposed. Clearing
            // m_IsClosed lets a session that was closed earlier be reused.
            Player = player;
            Player.Bind(this);
            Session = session;
            Session.AddComponent<PlayerProxy>().Player = player;
            Session.AddComponent<SessionDisposeListener>().Listener = listener;
            m_IsClosed = false;
            State = STATE_NULL;
        }

        public void SetState(int state)
        {
            State = state;
        }

        public async ETTask Close(int state)
        {
            // Only the first call has any effect: State records that first leave code, and later
            // calls return straight away.
            if (m_IsClosed)
            {
                return;
            }
            State = state;
            m_IsClosed = true;
            if (CloseProxy != null)
            {
                // When the hook is set, it becomes responsible for disposing this session.
                await CloseProxy(this);
            }
            else
            {
                Dispose();
            }
        }

        /// <summary>
        /// 将netWork session放入线程,在指定毫秒之后删除
        /// </summary>
        public void ToBeDispose(long millisecond = 1000L)
        {
            Session?.ToBeClose(millisecond);
            // Session is cleared before Dispose so that OnDisposed does not dispose it
            // immediately, which leaves the delayed ToBeClose (default 1000 ms) to close it.
            Session = null;
            Dispose();
        }

        public void Send(IMessage message, bool silent = false)
        {
            // When the session is not connected, the message is dropped without any error.
            if (IsConnected)
            {
                Session.Send(message, silent);
            }
        }
        
        public ETTask<IResponse> Call(IRequest request, bool silent = false)
        {
            if (IsConnected)
            {
                return Session.Call(request, silent);
            }

            // When the session is not connected this returns null rather than a task, so callers
            // must check for null before awaiting.
            return null;
        }

        public void SendMessage(ushort msgId, DData data)
        {
            // Neither overload checks IsConnected; that check is left to the installed sender.
            MessageSender?.Invoke(this, msgId, data);
        }

        public void SendMessage(ushort msgId, byte[] data)
        {
            MessageBSender?.Invoke(this, msgId, data);
        }
    }

    /// <summary>
    /// A component that runs the stored callback when its session is disposed, then clears the
    /// callback so it cannot run a second time.
    /// </summary>
    public class SessionDisposeListener : Component
    {
        public  Action Listener;

        protected override void OnDisposed()
        {
            base.OnDisposed();
            Listener?.Invoke();
            Listener = null;
        }
    }
}
