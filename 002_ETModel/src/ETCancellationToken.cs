/*
 * A pooled cancellation token that keeps a list of IAction callbacks and runs them once when
 * cancelled. m_Actions has three states: the shared read-only ArrayX Empty after Create, a list
 * the token owns once something is registered, and null after Cancel or Dispose, which IsCancel
 * reports. Cancel runs and disposes every callback, then disposes the token itself.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETModel
{
    /// <summary>
    /// 取消令牌
    /// 注意：token取消后会自动回收，不可再调用内部的方法，会发生错误
    /// </summary>
    public class ETCancellationToken : Pool<ETCancellationToken>
    {
        private ArrayX<IAction> m_Actions;

        /// <summary>
        /// True only while Invoke walks the callbacks; Register, Remove and Dispose check it so the
        /// list is not changed or freed during the walk.
        /// </summary>
        private bool m_Invoking = false;

        public static ETCancellationToken Create(bool isPool = true)
        {
            var token = Take(isPool);
            token.m_Actions = ArrayX<IAction>.Empty;
            token.m_Invoking = false;
            return token;
        }
        /// <summary>
        /// 注册
        /// </summary>
        /// <param name="action"></param>
        public void Register(IAction action)
        {
            // An action registered during cancellation is disposed without being run.
            if(m_Invoking)
            {
                action.Dispose();
                return;
            }
            // The shared Empty list cannot be added to, so the first registration swaps in a list
            // this token owns.
            if(m_Actions.IsReadonly)
            {
                m_Actions = ArrayX<IAction>.Create(1);
            }
            m_Actions.Add(action);
        }

        /// <summary>
        /// 注册
        /// </summary>
        /// <param name="callback"></param>
        public void Register(Action callback)
        {
            this.Register(ActionWrapper.Create(callback));
        }

        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        public void Remove(Action callback)
        {
            if(m_Invoking || callback == null)
            {
                return;
            }
            if (m_Actions != null)
            {
                foreach (var action in m_Actions)
                {
                    // Matches an IAction to the delegate through its Equals, then removes and
                    // disposes only the first match. Unlike the IAction overload, this does not
                    // put the shared Empty list back when the list becomes empty.
                    if (action.Equals(callback))
                    {
                        m_Actions.Remove(action);
                        action.Dispose();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="action"></param>
        /// <param name="dispose"></param>
        public void Remove(IAction action, bool dispose = false)
        {
            if(m_Invoking || action == null)
            {
                return;
            }
            if(m_Actions != null)
            {
                // The action is disposed only when it was actually in the list and dispose is
                // true.
                if (m_Actions.Remove(action) && dispose)
                {
                    action.Dispose();
                }
                // An owned list that has become empty is freed and replaced by the shared Empty
                // list.
                if(!m_Actions.IsReadonly && m_Actions.Count <= 0)
                {
                    m_Actions.Dispose();
                    m_Actions = ArrayX<IAction>.Empty;
                }
            }
        }

        /// <summary>
        /// 取消了，就无法再取消
        /// </summary>
        /// <returns></returns>
        public bool IsCancel()
        {
            return m_Invoking || m_Actions == null;
        }
        
        /// <summary>
        /// 取消，只可回调一次，再次调用时无效
        /// </summary>
        public void Cancel()
        {
            // A null list means the token was already cancelled or disposed, so this only recycles
            // the object through Dispose.
            if(m_Actions == null)
            {
                this.Dispose();
                return;
            }
            Invoke();
        }

        public override void Dispose()
        {
            if (m_Invoking)
            {
                return;
            }
            if (m_Actions != null)
            {
                foreach (var action in m_Actions)
                {
                    action.Dispose();
                }
                m_Actions.Dispose();
                m_Actions = null;
            }
            base.Dispose();
        }

        private void Invoke()
        {
            try
            {
                m_Invoking = true;
                foreach (var action in m_Actions)
                {
                    try
                    {
                        action.Invoke();
                    }
                    catch (Exception e)
                    {
                        Log.Error(e);
                    }
                    // Each action is disposed right after its call, even when the call threw.
                    action.Dispose();
                }
            }
            catch(Exception e)
            {
                Log.Error(e);
            }
            finally
            {
                // The list is nulled and m_Invoking cleared before this.Dispose, because Dispose
                // returns early while m_Invoking is true. With the list already null, Dispose
                // skips the callbacks, which are already disposed, and only recycles the token.
                m_Actions.Dispose();
                m_Actions = null;
                m_Invoking = false;
                this.Dispose();
            }
        }
    }
}
