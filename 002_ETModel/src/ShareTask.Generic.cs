/*
 * Merges concurrent waits on the same string key, so the stored function runs once per key while
 * waits are pending. The first Wait for a key starts that call, and later waits for the key only
 * queue their tasks. When the call finishes, SetResult completes every queued task with the same
 * value; a thrown exception goes to SetException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETModel
{
    public class ShareTask<T> : ShareTask
    {
        /// <summary>
        /// Called with the key to produce the shared result; Set replaces it, which affects only
        /// calls started afterwards.
        /// </summary>
        private Func<string, ETTask<T>> m_Proxy;
        
        public static ShareTask<T> Create(Func<string, ETTask<T>> action)
        {
            return new ShareTask<T> {m_Proxy = action};
        }

        public new ETTask<T> Wait(string key)
        {
            ETTask<T> task = ETTask.Create<T>(true);
            if (!m_Tasks.TryGetValue(key, out List<ETTask> tasks))
            {
                tasks = Pools.GetList<ETTask>();
                m_Tasks.Add(key, tasks);
            }

            // A non-empty list means a call for this key is already running, so the new task just
            // joins it.
            if (tasks.Count > 0)
            {
                tasks.Add(task);
                return task;
            }
            
            tasks.Add(task);
            DoAction(key).Coroutine();

            return task;
        }

        public void Set(Func<string, ETTask<T>> action)
        {
            m_Proxy = action;
        }
        
        public void SetResult(string key, T result)
        {
            // A key with no pending list, because it already completed or was never waited on, is
            // ignored.
            if (!m_Tasks.TryGetValue(key, out List<ETTask> tasks))
            {
                return;
            }

            // Removing the key before completing the tasks means any later Wait for this key
            // starts a fresh call.
            m_Tasks.Remove(key);
            foreach (ETTask<T> t in tasks)
            {
                t.SetResult(result);
            }
            
            Pools.Release(tasks);
        }

        private async ETVoid DoAction(string key)
        {
            try
            {
                T result = await m_Proxy(key);
                SetResult(key, result);
            }
            catch (Exception e)
            {
                SetException(key, e);
            }
        }
    }
}
