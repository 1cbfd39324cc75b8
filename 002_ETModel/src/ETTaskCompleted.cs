/*
 * An awaitable that is already finished. Because IsCompleted is always true, an await on it calls
 * GetResult at once and never hands over a continuation, so the two continuation hooks can stay
 * empty. Async methods returning it are built by AsyncETTaskCompletedMethodBuilder.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace ETModel
{
    [AsyncMethodBuilder(typeof(AsyncETTaskCompletedMethodBuilder))]
    public class ETTaskCompleted: ICriticalNotifyCompletion
    {
        [DebuggerHidden]
        public ETTaskCompleted GetAwaiter()
        {
            // The instance is its own awaiter, so awaiting it allocates nothing extra.
            return this;
        }

        [DebuggerHidden]
        public bool IsCompleted => true;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void GetResult()
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void OnCompleted(Action continuation)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void UnsafeOnCompleted(Action continuation)
        {
        }
    }
}
