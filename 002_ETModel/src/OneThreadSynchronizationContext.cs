/*
 * Runs callbacks on one owner thread, the thread whose ManagedThreadId is captured when the shared
 * Instance is built. Post from that thread runs the callback at once, while Post from any other
 * thread, and PostNext from any thread, puts it on a concurrent queue. The owner must call Update
 * again and again to run queued work, and exceptions thrown by callbacks are logged instead of
 * passed on.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace ETModel
{
    public class OneThreadSynchronizationContext: SynchronizationContext
    {
        public static OneThreadSynchronizationContext Instance { get; } = new OneThreadSynchronizationContext();
        
        /// <summary>
        /// Set during construction, so the owner is the thread that first creates Instance; Update
        /// does not check which thread calls it.
        /// </summary>
        private readonly int mainThreadId = Thread.CurrentThread.ManagedThreadId;
        
        private readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
        
        private Action currentAction;
        
        public bool IsMainThread => mainThreadId == Thread.CurrentThread.ManagedThreadId;

        public void Update()
        {
            int count = this.queue.Count;
            while (count-- > 0)
            {
                // Drains only what was queued when this call began. Items enqueued while draining,
                // including PostNext from a running action, run in the next call.
                if (!this.queue.TryDequeue(out this.currentAction))
                {
                    // Stops early if the queue runs out before the snapshot count is used up, as
                    // can happen when another caller dequeues at the same time.
                    return;
                }

                try
                {
                    this.currentAction();
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }

        public override void Post(SendOrPostCallback callback, object state)
        {
            if (Thread.CurrentThread.ManagedThreadId == this.mainThreadId)
            {
                try
                {
                    callback(state);
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
                
                return;
            }

            // Wraps the callback so the queue holds only Action, and the wrapped callback runs
            // later in Update.
            this.queue.Enqueue(() => { callback(state); });
        }

        public void Post(Action action)
        {
            if (Thread.CurrentThread.ManagedThreadId == this.mainThreadId)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
                
                return;
            }
            
            this.queue.Enqueue(action);
        }

        /// <summary>
        /// 传送到下一帧执行
        /// </summary>
        /// <param name="action"></param>
        public void PostNext(Action action)
        {
            // Unlike Post, this queues even on the owner thread, so the action waits for a later
            // Update.
            this.queue.Enqueue(action);
        }
    }
}
