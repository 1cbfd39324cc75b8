/*
 * Admin console helpers that report through the ReplContext given at construction. The reflection
 * wrappers look up a field, property or method, and when the lookup fails they print a "Can't
 * find" line and return null. Other groups inspect coroutine lock queues, convert game time, list
 * players, switch commands off and on by message id, and fetch players for GM use. Methods tied to
 * one server kind check App.AppType and either print nothing or throw InvalidOperationException.
 */
using System;
using System.Reflection;

namespace ETModel
{
    public class Repl
    {
        protected readonly ReplContext m_Context;

        public Repl(ReplContext context)
        {
            m_Context = context;
        }

        #region 反射

        /// <summary>
        /// All lookups defer to the Reflection helper, passing the object, the name and the
        /// optional type through.
        /// </summary>
        public FieldInfo GetFieldInfo(object obj, string field, Type type)
        {
            return Reflection.GetFieldInfo(obj, field, type);
        }

        public object GetField(object obj, string field, Type type = null)
        {
            // Returns null both when the field is missing and when its value is null; only the
            // printed message tells the two apart.
            var info = GetFieldInfo(obj, field, type);
            if (info == null)
            {
                // A null type prints as empty parentheses.
                Print($"Can't find field {field} of {obj}({type})");
                return null;
            }

            return info.GetValue(obj);
        }

        public void SetField(object obj, string field, object value, Type type = null)
        {
            // Setters print and return when the member is missing, so nothing signals the failure
            // to the caller.
            var info = GetFieldInfo(obj, field, type);
            if (info == null)
            {
                Print($"Can't find field {field} of {obj}({type})");
                return;
            }

            info.SetValue(obj, value);
        }

        public PropertyInfo GetPropertyInfo(object obj, string property, Type type = null)
        {
            return Reflection.GetPropertyInfo(obj, property, type);
        }

        public object GetProperty(object obj, string property, Type type = null)
        {
            var info = GetPropertyInfo(obj, property, type);
            if (info == null)
            {
                Print($"Can't find property {property} of {obj}({type})");
                return null;
            }

            return Reflection.GetProperty(info, obj);
        }

        public void SetProperty(object obj, string property, object value, Type type = null)
        {
            var info = GetPropertyInfo(obj, property, type);
            if (info == null)
            {
                Print($"Can't find property {property} of {obj}({type})");
                return;
            }

            Reflection.SetProperty(info, obj, value);
        }

        public MethodInfo GetMethodInfo(object obj, string method, object[] args, Type type = null)
        {
            return Reflection.GetMethodInfo(obj, method, args, type);
        }

        public object Invoke(object obj, string method, object[] args, Type type = null)
        {
            // The same args array is passed to the lookup and to the call.
            var info = GetMethodInfo(obj, method, args, type);
            if (info == null)
            {
                Print($"Can't find method {method} of {obj}({type})");
                return null;
            }

            return Reflection.Invoke(info, obj, args);
        }

        #endregion

        #region Printf

        protected void Print(object msg)
        {
            m_Context.Print(msg);
        }

        protected void Print(string msg)
        {
            m_Context.Print(msg);
        }

        protected void Print(string format, params object[] args)
        {
            m_Context.Print(format, args);
        }

        protected void Print(Exception e)
        {
            m_Context.Print(e);
        }

        #endregion

        #region Group

        /// <summary>
        /// 排队
        /// </summary>
        public virtual void Top()
        {
            //DB:0 || Account:0 || Login:0 || Player:0
            Print($"DB:{GetTop(CoroutineLockType.DB)} || Account:{GetTop(CoroutineLockType.Account)} || " +
                  $"Login:{GetTop(CoroutineLockType.Login)} || Player:{GetTop(CoroutineLockType.Player)}");
        }

        protected virtual int GetTop(CoroutineLockType type)
        {
            // The lock table's total for that type, as printed by Top.
            return SingleEntity<CoroutineLockComponent>.Instance.Get(type).Total;
        }

        /// <summary>
        /// 锁
        /// </summary>
        public virtual CoroutineLockQueue GetLock(CoroutineLockType type, long key)
        {
            // Null means no queue is registered under that key for the type.
            if (SingleEntity<CoroutineLockComponent>.Instance.Get(type).TryGetValue(key, out var queue))
            {
                return queue;
            }

            return null;
        }

        public virtual CoroutineLockQueue GetLockP(string guid)
        {
            // Player locks are keyed by the numeric ID that RadixHelper.UID produces from the
            // guid.
            return GetLock(CoroutineLockType.Player, RadixHelper.UID(guid));
        }

        public CoroutineLockQueue GetLockA(string account)
        {
            // The key is string.GetHashCode, so a lookup only matches a queue taken with the same
            // hash of the same account in this process. A null account throws.
            return GetLock(CoroutineLockType.Account, account.GetHashCode());
        }

        public CoroutineLockQueue GetLockL(string account)
        {
            // Same hashing as GetLockA, but in the Login lock table.
            return GetLock(CoroutineLockType.Login, account.GetHashCode());
        }

        #endregion

        #region Time

        public virtual long Time(string desc)
        {
            return DateMgr.Game.GetTime(desc);
        }

        public virtual string Time(long time, string format = "yyyy-MM-dd HH:mm:ss")
        {
            return DateMgr.Game.GetTimeDesc(time, format);
        }

        public virtual string Now()
        {
            // Uses the game clock, not the local clock used by the data components.
            return DateMgr.Game.GetFormatTime("yyyy-MM-dd HH:mm:ss");
        }

        #endregion

        #region Player

        public virtual void Total()
        {
            // On any other server kind nothing is printed.
            if (IsGameServer)
            {
                // Prints session count over player count, e.g. 3/10 for 3 sessions and 10 players.
                Print(
                    $"游戏服[{App.DistId}]当前用户：{SingleComponent<PlayerSessionComponent>.Instance.Count}/{SingleComponent<PlayerComponent>.Instance.Count}");
            }
        }

        public virtual void Detail()
        {
            if (IsGameServer)
            {
                // Detail starts with the same summary line that Total prints.
                Total();
                // One line per player that GetAll returns, with the active flag showing
                // IsConnected.
                foreach (var p in SingleComponent<PlayerComponent>.Instance.GetAll())
                {
                    Print(
                        $"[{p.Guid}-{p.Name}-{p.Role.Profile.Ip}-{p.Role.Profile.Address}-active:{p.IsConnected}]");
                }
            }
        }

        #endregion

        #region Command

        /// <summary>
        /// Disable and Enable form a pair: Disable switches msgId off in CommandComponent, and
        /// Enable calls Restore for it. Both do nothing when no CommandComponent instance exists.
        /// </summary>
        public virtual void Disable(ushort msgId)
        {
            SingleComponent<CommandComponent>.Instance?.Disable(msgId);
        }

        public virtual void Enable(ushort msgId)
        {
            SingleComponent<CommandComponent>.Instance?.Restore(msgId);
        }

        #endregion

        #region GM

        public virtual Role ROB(string guid)
        {
            // Throws InvalidOperationException off a game server, and returns null if no player
            // has that guid.
            AssertG();

            return SingleComponent<PlayerComponent>.Instance.Get(guid)?.Role;
        }

        public virtual Player POB(string guid)
        {
            AssertG();

            return SingleComponent<PlayerComponent>.Instance.Get(guid);
        }

        public virtual Player[] POBS()
        {
            AssertG();

            return SingleComponent<PlayerComponent>.Instance.GetAll();
        }

        /// <summary>
        /// Each flag tests the running app's App.AppType against one server kind through
        /// AppTypeHelper.
        /// </summary>
        public bool IsGameServer { get { return AppTypeHelper.Is(App.AppType, AppType.GameServer); } }
        public bool IsManagerServer { get { return AppTypeHelper.Is(App.AppType, AppType.ManagerServer); } }
        public bool IsLoginServer { get { return AppTypeHelper.Is(App.AppType, AppType.LoginServer); } }
        public bool IsChargeServer { get { return AppTypeHelper.Is(App.AppType, AppType.ChargeServer); } }
        public bool IsAccountServer { get { return AppTypeHelper.Is(App.AppType, AppType.AccountServer); } }

        /// <summary>
        /// Each Assert helper throws InvalidOperationException with a message naming the required
        /// server kind, e.g. AssertG on a login server throws with GameServer.
        /// </summary>
        protected void AssertA()
        {
            if (!IsAccountServer)
            {
                throw new InvalidOperationException("AccountServer");
            }
        }

        protected void AssertM()
        {
            if (!IsManagerServer)
            {
                throw new InvalidOperationException("ManagerServer");
            }
        }

        protected void AssertG()
        {
            if (!IsGameServer)
            {
                throw new InvalidOperationException("GameServer");
            }
        }

        protected void AssertL()
        {
            if (!IsLoginServer)
            {
                throw new InvalidOperationException("LoginServer");
            }
        }

        protected void AssertC()
        {
            if (!IsChargeServer)
            {
                throw new InvalidOperationException("ChargeServer");
            }
        }

        #endregion
    }
}
