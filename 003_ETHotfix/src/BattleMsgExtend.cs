/*
 * Wraps the battle message manager so a BattleComponent can subscribe and unsubscribe callbacks by
 * event id, with overloads for Action delegates taking zero to five arguments. Each call goes
 * through component.BattleField, and the null-conditional access makes a method do nothing, or
 * return null, while the component has no battle field. For persistent subscriptions, autoClear
 * decides whether the component's InstanceId is registered along with the handler. One-shot
 * subscriptions go to MsgManager.Once and are identified by the pair of InstanceId and a long id,
 * which UnsubscribeOnce needs to cancel them.
 */
using ETModel;
using System;

namespace ETHotfix
{
    public static class BattleMsgExtend
    {
        /// <summary>订阅Action类型事件</summary>
        public static void Subscribe(this BattleComponent component, string eventId, Action action, bool autoClear = true)
        {
            // With autoClear, the component's InstanceId is passed along with the handler. The
            // cast to Delegate selects the owner-keyed Subscribe overload rather than the typed
            // one used in the else branch.
            if (autoClear)
            {
                component.BattleField?.MsgManager.Subscribe(component.InstanceId, eventId, (Delegate)action);
            }
            else
            {
                // No owner id is passed here, so nothing in this class links the handler to the
                // component; the only removal offered here is Unsubscribe with the same delegate.
                component.BattleField?.MsgManager.Subscribe(eventId, action);
            }
        }

        /// <summary>订阅Action类型事件</summary>
        public static void Subscribe<T>(this BattleComponent component, string eventId, Action<T> action, bool autoClear = true)
        {
            // The generic overloads, up to five type parameters, repeat the same two branches;
            // only the Action arity changes.
            if (autoClear)
            {
                component.BattleField?.MsgManager.Subscribe(component.InstanceId, eventId, (Delegate)action);
            }
            else
            {
                component.BattleField?.MsgManager.Subscribe(eventId, action);
            }
        }

        /// <summary>订阅Action类型事件</summary>
        public static void Subscribe<T, X>(this BattleComponent component, string eventId, Action<T, X> action, bool autoClear = true)
        {
            if (autoClear)
            {
                component.BattleField?.MsgManager.Subscribe(component.InstanceId, eventId, (Delegate)action);
            }
            else
            {
                component.BattleField?.MsgManager.Subscribe(eventId, action);
            }
        }

        /// <summary>订阅Action类型事件</summary>
        public static void Subscribe<T, X, Y>(this BattleComponent component, string eventId, Action<T, X, Y> action, bool autoClear = true)
        {
            if (autoClear)
            {
                component.BattleField?.MsgManager.Subscribe(component.InstanceId, eventId, (Delegate)action);
            }
            else
            {
                component.BattleField?.MsgManager.Subscribe(eventId, action);
            }
        }

        /// <summary>订阅Action类型事件</summary>
        public static void Subscribe<T, X, Y, Z>(this BattleComponent component, string eventId, Action<T, X, Y, Z> action, bool autoClear = true)
        {
            if (autoClear)
            {
                component.BattleField?.MsgManager.Subscribe(component.InstanceId, eventId, (Delegate)action);
            }
            else
            {
                component.BattleField?.MsgManager.Subscribe(eventId, action);
            }
        }

        /// <summary>订阅Action类型事件</summary>
        public static void Subscribe<T, X, Y, Z, W>(this BattleComponent component, string eventId, Action<T, X, Y, Z, W> action, bool autoClear = true)
        {
            if (autoClear)
            {
                component.BattleField?.MsgManager.Subscribe(component.InstanceId, eventId, (Delegate)action);
            }
            else
            {
                component.BattleField?.MsgManager.Subscribe(eventId, action);
            }
        }

        /// <summary>取消订阅Action类型事件</summary>
        public static void Unsubscribe(this BattleComponent component, string eventId, Action callBack)
        {
            // Unsubscribe passes only the eventId and the delegate, never the component's
            // InstanceId.
            component.BattleField?.MsgManager.Unsubscribe(eventId, callBack);
        }

        /// <summary>取消订阅Action类型事件</summary>
        public static void Unsubscribe<T>(this BattleComponent component, string eventId, Action<T> callBack)
        {
            component.BattleField?.MsgManager.Unsubscribe(eventId, callBack);
        }

        /// <summary>取消订阅Action类型事件</summary>
        public static void Unsubscribe<T, X>(this BattleComponent component, string eventId, Action<T, X> callBack)
        {
            component.BattleField?.MsgManager.Unsubscribe(eventId, callBack);
        }

        /// <summary>取消订阅Action类型事件</summary>
        public static void Unsubscribe<T, X, Y>(this BattleComponent component, string eventId, Action<T, X, Y> callBack)
        {
            component.BattleField?.MsgManager.Unsubscribe(eventId, callBack);
        }

        /// <summary>取消订阅Action类型事件</summary>
        public static void Unsubscribe<T, X, Y, Z>(this BattleComponent component, string eventId, Action<T, X, Y, Z> callBack)
        {
            component.BattleField?.MsgManager.Unsubscribe(eventId, callBack);
        }

        /// <summary>取消订阅Action类型事件</summary>
        public static void Unsubscribe<T, X, Y, Z, W>(this BattleComponent component, string eventId, Action<T, X, Y, Z, W> callBack)
        {
            component.BattleField?.MsgManager.Unsubscribe(eventId, callBack);
        }

        /// <summary>订阅一次性消息</summary>
        public static OnceMsg SubscribeOnce(this BattleComponent component, string eventId, Action action, long id = 0)
        {
            // With no battle field there is no manager and no id source, so nothing is registered
            // and null is returned; callers have to handle a null OnceMsg.
            if (component.BattleField == null) return null;

            // An id of 0 is replaced by a fresh one from IDGenerater before registering. A caller
            // that wants to cancel later through UnsubscribeOnce can pass its own nonzero id so it
            // knows the id in advance.
            if (id == 0)
            {
                id = component.BattleField.IDGenerater.Get();
            }
            // The component's InstanceId and the id are both passed along; UnsubscribeOnce later
            // supplies the same pair.
            return component.BattleField.MsgManager.Once.Subscribe(component.InstanceId, eventId, action, id);
        }
        /// <summary>订阅一次性消息</summary>
        public static OnceMsg SubscribeOnce<T>(this BattleComponent component, string eventId, Action<T> action, long id = 0)
        {
            if (component.BattleField == null) return null;

            if (id == 0)
            {
                id = component.BattleField.IDGenerater.Get();
            }
            return component.BattleField?.MsgManager.Once.Subscribe(component.InstanceId, eventId, action, id);
        }

        /// <summary>订阅一次性消息</summary>
        public static OnceMsg SubscribeOnce<T, X>(this BattleComponent component, string eventId, Action<T, X> action, long id = 0)
        {
            // Same steps as the zero-argument version: return null when there is no battle field,
            // then substitute a generated id for 0.
            if (component.BattleField == null) return null;
            if (id == 0)
            {
                id = component.BattleField.IDGenerater.Get();
            }
            return component.BattleField.MsgManager.Once.Subscribe(component.InstanceId, eventId, action, id);
        }

        /// <summary>订阅一次性消息</summary>
        public static OnceMsg SubscribeOnce<T, X, Y>(this BattleComponent component, string eventId, Action<T, X, Y> action, long id = 0)
        {
            if (component.BattleField == null) return null;
            if (id == 0)
            {
                id = component.BattleField.IDGenerater.Get();
            }
            return component.BattleField.MsgManager.Once.Subscribe(component.InstanceId, eventId, action, id);
        }

        /// <summary>订阅一次性消息</summary>
        public static OnceMsg SubscribeOnce<T, X, Y, Z>(this BattleComponent component, string eventId, Action<T, X, Y, Z> action, long id = 0)
        {
            if (component.BattleField == null) return null;
            if (id == 0)
            {
                id = component.BattleField.IDGenerater.Get();
            }
            return component.BattleField.MsgManager.Once.Subscribe(component.InstanceId, eventId, action, id);
        }

        /// <summary>订阅一次性消息</summary>
        public static OnceMsg SubscribeOnce<T, X, Y, Z, W>(this BattleComponent component, string eventId, Action<T, X, Y, Z, W> action, long id = 0)
        {
            if (component.BattleField == null) return null;
            if (id == 0)
            {
                id = component.BattleField.IDGenerater.Get();
            }
            return component.BattleField.MsgManager.Once.Subscribe(component.InstanceId, eventId, action, id);
        }

        /// <summary>取消订阅一次性消息</summary>
        public static void UnsubscribeOnce(this BattleComponent component, long id)
        {
            // The component, its BattleField and the MsgManager are each null-checked, so this
            // does not throw on a null component or on one already detached from its battle field.
            // The id must be the one used when subscribing.
            component?.BattleField?.MsgManager?.Once.Unsubscribe(component.InstanceId, id);
        }
    }
}
