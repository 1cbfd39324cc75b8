/*
 * Merges asynchronous work by string key: m_Tasks maps each key with pending work to the ETTask
 * objects waiting for it. The first waiter for a key starts the work. That is either a handler run
 * detached through DoSingleTask, or, in the multi-key Wait, one batch call with all keys not yet
 * pending. Later waiters only join the list. SetResult and SetException remove the key, complete
 * every waiter and return the list to the pool, so whoever drives a batch must call one of them
 * for each key.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETModel
{
    public class ShareTask
    {
        /// <summary>
        /// A key is present only while its work is pending. A new list gets its first waiter right
        /// after creation, so it never stays empty.
        /// </summary>
        protected Dictionary<string, List<ETTask>> m_Tasks = new Dictionary<string, List<ETTask>>();
        private Func<string, ETTask> m_SingleTask;
        private Func<string, bool> m_Filter;
        private Action<List<string>> m_BatchTask;
        
        public int Count => m_Tasks.Count;
        public Dictionary<string, List<ETTask>> Tasks => m_Tasks;

        public static ShareTask Create()
        {
            return new ShareTask();
        }

        public static ShareTask Create(Func<string, ETTask> action)
        {
            return new ShareTask {m_SingleTask = action};
        }
        
        public static ShareTask<T> Create<T>(Func<string, ETTask<T>> action)
        {
            return ShareTask<T>.Create(action);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsProcessing(string guid)
        {
            return m_Tasks.ContainsKey(guid);
        }
        
        public async ETTask Wait(IEnumerable<string> keys)
        {
            using (var multiTask = MultiTask.Create())
            {
                // These are the keys with no entry yet, checked before WaitSingleTask adds them,
                // and the batch action must start them.
                List<string> notTask = null;
                if (m_Filter != null)
                {
                    foreach (var key in keys)
                    {
                        // Keys for which the filter returns true are skipped entirely: they get no
                        // waiter and are not sent to the batch.
                        if (!m_Filter(key))
                        {
                            // A key repeated in keys is sent to the batch once, because its first
                            // occurrence creates the entry.
                            if (!m_Tasks.ContainsKey(key))
                            {
                                notTask ??= new List<string>();
                                notTask.Add(key);
                            }
                            // No handler is passed, so this only registers the waiter and leaves
                            // starting the work to m_BatchTask.
                            multiTask.Add(WaitSingleTask(key));
                        }
                    }
                }
                else
                {
                    foreach (var key in keys)
                    {
                        if (!m_Tasks.ContainsKey(key))
                        {
                            notTask ??= new List<string>();
                            notTask.Add(key);
                        }
                        multiTask.Add(WaitSingleTask(key));
                    }
                }

                if (notTask != null)
                {
                    // This runs synchronously after all waiters are registered. For keys a and b
                    // where only b is already pending, it receives just a.
                    m_BatchTask(notTask);
                }

                // MultiTask logs a failed key instead of rethrowing, so this completes even when
                // some keys get SetException.
                await multiTask.Run();
            }
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask Wait(string key)
        {
            // Without a handler from Create or Set, m_SingleTask is null and the waiter only waits
            // for an outside SetResult or SetException.
            return WaitSingleTask(key, m_SingleTask);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask Wait(string key, Func<string, ETTask> handler)
        {
            return WaitSingleTask(key, handler);
        }

        private ETTask WaitSingleTask(string key, Func<string, ETTask> handler = null)
        {
            ETTask task = ETTask.Create(true);
            if (!m_Tasks.TryGetValue(key, out List<ETTask> tasks))
            {
                tasks = Pools.GetList<ETTask>();
                m_Tasks.Add(key, tasks);
            }
            // Work for this key is already running, so nothing is started again and the handler
            // passed by this caller is ignored.
            if (tasks.Count > 0)
            {
                tasks.Add(task);
                return task;
            }
            
            tasks.Add(task);

            if (handler != null)
            {
                DoSingleTask(key, handler).Coroutine();
            }

            return task;
        }

        public ShareTask Set(Func<string, ETTask> task)
        {
            m_SingleTask = task;
            return this;
        }
        
        public ShareTask SetBatch(Action<List<string>> task, Func<string, bool> filter = null)
        {
            m_BatchTask = task;
            m_Filter = filter;
            return this;
        }
        
        private async ETVoid DoSingleTask(string key, Func<string, ETTask> handler)
        {
            try
            {
                await handler(key);
                // Completing after the handler returns wakes every waiter that joined meanwhile,
                // not only the first one.
                SetResult(key);
            }
            catch (Exception e)
            {
                SetException(key, e);
            }
        }
        
        public void SetResult(IEnumerable<string> keys)
        {
            foreach (string key in keys)
            {
                SetResult(key);
            }
        }

        public void SetResult(string key)
        {
            if (!m_Tasks.TryGetValue(key, out List<ETTask> tasks))
            {
                return;
            }

            // Removing the key before completing the waiters lets a continuation that waits on the
            // same key start new work rather than join a finished list.
            m_Tasks.Remove(key);
            foreach (ETTask t in tasks)
            {
                t.SetResult();
            }
            
            Pools.Release(tasks);
        }

        public void SetException(IEnumerable<string> keys, Exception e)
        {
            foreach (string key in keys)
            {
                SetException(key, e);
            }
        }

        public void SetException(string key, Exception e)
        {
            // An unknown key, for example one already completed, is ignored, so the waiters of a
            // key are completed only once.
            if (!m_Tasks.TryGetValue(key, out List<ETTask> tasks))
            {
                return;
            }

            m_Tasks.Remove(key);

            foreach (ETTask task in tasks)
            {
                task.SetException(e);
            }
            
            Pools.Release(tasks);
        }
    }
}
