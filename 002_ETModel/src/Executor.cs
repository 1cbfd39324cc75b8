using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace ETModel
{
    /// <summary>
    /// A fixed set of worker threads for blocking work. Each name is hashed to one thread, so
    /// work under the same name runs in the order it was dispatched. Wait completes its task back
    /// on the main loop through OneThreadSynchronizationContext, so the awaiting code resumes
    /// there.
    /// </summary>
    public class Executor : IDisposable
    {
        public static readonly Executor I = new Executor(nameof(Executor), Environment.ProcessorCount);

        private readonly BlockingCollection<Action>[] m_Queues;

        private readonly Thread[] m_Threads;

        public Executor(string name, int threadCount)
        {
            m_Queues = new BlockingCollection<Action>[threadCount];
            m_Threads = new Thread[threadCount];
            for (int i = 0; i < threadCount; i++)
            {
                m_Queues[i] = new BlockingCollection<Action>();
                m_Threads[i] = new Thread(Run) { Name = $"{name}-{i}", IsBackground = true };
                m_Threads[i].Start(m_Queues[i]);
            }
        }

        /// <summary>
        /// Managed id of the first worker thread (the only one of a one-thread executor).
        /// </summary>
        public int ThreadId => m_Threads[0].ManagedThreadId;

        public void Dispatch(Action action, string name)
        {
            m_Queues[(name.GetHashCode() & int.MaxValue) % m_Queues.Length].Add(action);
        }

        /// <summary>
        /// Runs action on the worker of name; the task ends on the main loop, faulted if the
        /// action threw.
        /// </summary>
        public ETTask Wait(Action action, string name)
        {
            var tcs = ETTask.Create(true);
            Dispatch(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    OneThreadSynchronizationContext.Instance.Post(() => tcs.SetException(e));
                    return;
                }
                OneThreadSynchronizationContext.Instance.Post(tcs.SetResult);
            }, name);
            return tcs;
        }

        /// <summary>
        /// Runs func on the worker of name and ends with its result on the main loop. A func that
        /// hands back a Task (an async lambda, as RunBattle passes) ends only when that task ends,
        /// faulted if the task failed.
        /// </summary>
        public ETTask<T> Wait<T>(Func<T> func, string name)
        {
            var tcs = ETTask.Create<T>(true);
            Dispatch(() =>
            {
                T result;
                try
                {
                    result = func();
                }
                catch (Exception e)
                {
                    OneThreadSynchronizationContext.Instance.Post(() => tcs.SetException(e));
                    return;
                }
                if (result is Task task)
                {
                    task.ContinueWith(t => OneThreadSynchronizationContext.Instance.Post(() =>
                    {
                        if (t.IsFaulted)
                        {
                            tcs.SetException(t.Exception.InnerException);
                            return;
                        }
                        tcs.SetResult(result);
                    }), TaskContinuationOptions.ExecuteSynchronously);
                    return;
                }
                OneThreadSynchronizationContext.Instance.Post(() => tcs.SetResult(result));
            }, name);
            return tcs;
        }

        /// <summary>
        /// Work already queued still runs; the threads end when their queues are empty.
        /// </summary>
        public void Dispose()
        {
            foreach (var queue in m_Queues)
            {
                queue.CompleteAdding();
            }
        }

        private static void Run(object queue)
        {
            foreach (var action in ((BlockingCollection<Action>)queue).GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }
    }
}
