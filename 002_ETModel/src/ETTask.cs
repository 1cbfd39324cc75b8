using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace ETModel
{
    /// <summary>
    /// Awaitable result of an async method or of a hand-made completion source (Create, then
    /// SetResult or SetException). A continuation registered from a thread with a synchronization
    /// context runs back on that context when the task completes on another thread, so work
    /// resumes on the main loop through OneThreadSynchronizationContext.
    /// </summary>
    [AsyncMethodBuilder(typeof(ETAsyncTaskMethodBuilder))]
    public class ETTask: ICriticalNotifyCompletion
    {
        public static ETTask CompletedTask { get; } = new ETTask { state = AwaiterStatus.Succeeded };

        protected AwaiterStatus state;

        private ExceptionDispatchInfo exception;

        private Action continuation;

        private SynchronizationContext context;

        /// <summary>
        /// fromPool is kept for the callers; every task is a fresh instance, so one awaited
        /// twice or held after completion is never reused under them.
        /// </summary>
        [DebuggerHidden]
        public static ETTask Create(bool fromPool = false)
        {
            return new ETTask();
        }

        [DebuggerHidden]
        public static ETTask<T> Create<T>(bool fromPool = false)
        {
            return ETTask<T>.Create(fromPool);
        }

        [DebuggerHidden]
        public ETTask GetAwaiter()
        {
            return this;
        }

        public bool IsCompleted => this.state != AwaiterStatus.Pending;

        [DebuggerHidden]
        public void GetResult()
        {
            this.ThrowIfFaulted();
        }

        protected void ThrowIfFaulted()
        {
            switch (this.state)
            {
                case AwaiterStatus.Faulted:
                    this.exception.Throw();
                    break;
                case AwaiterStatus.Pending:
                    throw new InvalidOperationException("ETTask is not completed yet");
            }
        }

        /// <summary>
        /// Fire and forget: an exception of the task is logged, never thrown to the caller.
        /// </summary>
        [DebuggerHidden]
        public async ETVoid Coroutine()
        {
            await this;
        }

        [DebuggerHidden]
        public void SetResult()
        {
            this.Complete(AwaiterStatus.Succeeded, null);
        }

        [DebuggerHidden]
        public void SetException(Exception e)
        {
            this.Complete(AwaiterStatus.Faulted, ExceptionDispatchInfo.Capture(e));
        }

        protected void Complete(AwaiterStatus status, ExceptionDispatchInfo e)
        {
            if (this.state != AwaiterStatus.Pending)
            {
                throw new InvalidOperationException("ETTask completed twice");
            }
            this.state = status;
            this.exception = e;
            Action action = this.continuation;
            SynchronizationContext ctx = this.context;
            this.continuation = null;
            this.context = null;
            if (action == null)
            {
                return;
            }
            if (ctx != null && ctx != SynchronizationContext.Current)
            {
                ctx.Post(_ => action(), null);
                return;
            }
            action();
        }

        [DebuggerHidden]
        public void OnCompleted(Action action)
        {
            this.UnsafeOnCompleted(action);
        }

        [DebuggerHidden]
        public void UnsafeOnCompleted(Action action)
        {
            if (this.state != AwaiterStatus.Pending)
            {
                action();
                return;
            }
            this.context = SynchronizationContext.Current;
            this.continuation += action;
        }
    }

    [AsyncMethodBuilder(typeof(ETAsyncTaskMethodBuilder<>))]
    public class ETTask<T>: ETTask
    {
        private T value;

        [DebuggerHidden]
        public new static ETTask<T> Create(bool fromPool = false)
        {
            return new ETTask<T>();
        }

        [DebuggerHidden]
        public new ETTask<T> GetAwaiter()
        {
            return this;
        }

        [DebuggerHidden]
        public new T GetResult()
        {
            this.ThrowIfFaulted();
            return this.value;
        }

        [DebuggerHidden]
        public void SetResult(T result)
        {
            this.value = result;
            this.Complete(AwaiterStatus.Succeeded, null);
        }
    }
}
