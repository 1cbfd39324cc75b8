/*
 * A return type for fire-and-forget async methods, whose bodies are built by
 * AsyncETVoidMethodBuilder. It is never awaited: callers end the call with Coroutine(), whose
 * empty body simply discards the value without a warning.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace ETModel
{
    [AsyncMethodBuilder(typeof(AsyncETVoidMethodBuilder))]
    public struct ETVoid: ICriticalNotifyCompletion
    {
        [DebuggerHidden]
        public void Coroutine()
        {
        }

        /// <summary>
        /// Reports completed and drops any continuation, so nothing is ever scheduled through it.
        /// </summary>
        [DebuggerHidden]
        public bool IsCompleted => true;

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
