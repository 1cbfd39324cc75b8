/*
 * Async method builders, in the shape the C# compiler's builder pattern calls, for methods whose
 * task types are ETTask, ETTask<T>, ETVoid and ETTaskCompleted. Start runs the state machine
 * synchronously up to its first await that is not yet complete. At that await the builder wraps a
 * copy of the state machine in an AsyncETMoveNextRunner and gives the runner's MoveNext delegate
 * to the awaiter as its continuation. The same runner serves every later await in that call and is
 * released when SetResult or SetException ends it. The task builders pass results and exceptions
 * to their ETTask, while the void builder only logs exceptions through Log.Error.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace ETModel
{
    /// <summary>
    /// Holds a heap copy of the state machine so the awaiter can resume it through a plain Action.
    /// MoveNext is created once in the constructor, so every await in one call hands out the same
    /// delegate.
    /// </summary>
    class AsyncETMoveNextRunner<TStateMachine> : ConcurrentPool<AsyncETMoveNextRunner<TStateMachine>>, IAsyncETMoveNextRunner where TStateMachine : IAsyncStateMachine
    {
        TStateMachine m_StateMachine;

        public Action MoveNext { get; }

        /// <summary>
        /// Empty, so when a builder disposes its runner it only drops its own reference to it.
        /// </summary>
        public override void Dispose()
        {

        }

        /// <summary>
        /// runner is assigned before the state machine is copied. In compiler-generated code,
        /// runner refers to the builder field inside that same state machine, so the copy already
        /// carries the runner: its later awaits reuse it, and its SetResult or SetException release
        /// it. Copying first would leave the copy with a null runner, and a new runner would be
        /// made at each await.
        /// </summary>
        public static void SetStateMachine(ref TStateMachine stateMachine, ref IAsyncETMoveNextRunner runner)
        {
            AsyncETMoveNextRunner<TStateMachine> reusableStateMachine = new AsyncETMoveNextRunner<TStateMachine>();
            runner = reusableStateMachine;
            reusableStateMachine.m_StateMachine = stateMachine;
        }

        public AsyncETMoveNextRunner()
        {
            MoveNext = Run;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        void Run()
        {
            m_StateMachine.MoveNext();
        }
    }

    /// <summary>
    /// Builder whose Task is always null and whose SetResult does nothing, so callers get no
    /// completion signal. An exception from the body is logged, not rethrown.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    public struct AsyncETTaskCompletedMethodBuilder
    {
        [DebuggerHidden]
        public static AsyncETTaskCompletedMethodBuilder Create() => default;

        public ETTaskCompleted Task => null;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void SetException(Exception e)
        {
            Log.Error(e);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void SetResult()
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            // Runs the body once, synchronously, on the calling thread.
            stateMachine.MoveNext();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }
    }

    [StructLayout(LayoutKind.Auto)]
    public struct ETAsyncTaskMethodBuilder
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public static ETAsyncTaskMethodBuilder Create()
        {
            var result = new ETAsyncTaskMethodBuilder();
            // The task exists from Create on, so Task has an object to return whichever path the
            // body takes.
            result.tcs = ETTask.Create(true);
            return result;
        }
        [DebuggerHidden]
        public ETTask Task => tcs;

        private ETTask tcs;

        private IAsyncETMoveNextRunner m_Runner;
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void SetException(Exception exception)
        {
            // A method that throws before its first pending await never made a runner, hence the
            // null check. The runner is released before the task is faulted.
            if(m_Runner != null)
            {
                m_Runner.Dispose();
                m_Runner = null;
            }
            tcs.SetException(exception);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void SetResult()
        {
            if (m_Runner != null)
            {
                m_Runner.Dispose();
                m_Runner = null;
            }
            tcs.SetResult();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            // Only the first pending await of a call creates the runner; later awaits run in the
            // copy the runner holds, find it already stored there and reuse it.
            if(m_Runner == null)
            {
                AsyncETMoveNextRunner<TStateMachine>.SetStateMachine(ref stateMachine, ref m_Runner);
            }
            // When the awaiter completes it calls the runner's MoveNext, which resumes the heap
            // copy of the state machine, not the caller's original.
            awaiter.OnCompleted(m_Runner.MoveNext);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        [System.Security.SecuritySafeCritical]
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(
            ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            if (m_Runner == null)
            {
                AsyncETMoveNextRunner<TStateMachine>.SetStateMachine(ref stateMachine, ref m_Runner);
            }
            awaiter.UnsafeOnCompleted(m_Runner.MoveNext);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            // Runs the body on the calling thread until it finishes or reaches an await that is
            // not yet complete.
            stateMachine.MoveNext();
        }
        
        /// <summary>
        /// Empty: the runner, not this hook, ties the state machine to its builder.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }
    }
    
    /// <summary>
    /// Same flow as ETAsyncTaskMethodBuilder, except that SetResult passes the method's return
    /// value to the ETTask&lt;T&gt;.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    public struct ETAsyncTaskMethodBuilder<T>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public static ETAsyncTaskMethodBuilder<T> Create()
        {
            var result = new ETAsyncTaskMethodBuilder<T>();
            result.tcs = ETTask<T>.Create(true);
            return result;
        }
        
        [DebuggerHidden]
        public ETTask<T> Task => tcs;

        private ETTask<T> tcs;
        
        private IAsyncETMoveNextRunner m_Runner;
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void SetException(Exception exception)
        {
            if (m_Runner != null)
            {
                m_Runner.Dispose();
                m_Runner = null;
            }
            tcs.SetException(exception);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void SetResult(T ret)
        {
            if (m_Runner != null)
            {
                m_Runner.Dispose();
                m_Runner = null;
            }
            tcs.SetResult(ret);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            if (m_Runner == null)
            {
                AsyncETMoveNextRunner<TStateMachine>.SetStateMachine(ref stateMachine, ref m_Runner);
            }
            awaiter.OnCompleted(m_Runner.MoveNext);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        [System.Security.SecuritySafeCritical]
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(
            ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            if (m_Runner == null)
            {
                AsyncETMoveNextRunner<TStateMachine>.SetStateMachine(ref stateMachine, ref m_Runner);
            }
            awaiter.UnsafeOnCompleted(m_Runner.MoveNext);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }
    }

    /// <summary>
    /// Fire-and-forget builder: Task is a default ETVoid that holds none of this builder's state.
    /// An exception that escapes the body goes only to Log.Error, so the caller never sees it.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    public struct AsyncETVoidMethodBuilder
    {
        private IAsyncETMoveNextRunner m_Runner;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public static AsyncETVoidMethodBuilder Create() => default;

        [DebuggerHidden]
        public ETVoid Task => default;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void SetException(Exception e)
        {
            if (m_Runner != null)
            {
                m_Runner.Dispose();
                m_Runner = null;
            }
            Log.Error(e);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void SetResult()
        {
            if (m_Runner != null)
            {
                m_Runner.Dispose();
                m_Runner = null;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            if (m_Runner == null)
            {
                AsyncETMoveNextRunner<TStateMachine>.SetStateMachine(ref stateMachine, ref m_Runner);
            }
            awaiter.OnCompleted(m_Runner.MoveNext);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        [System.Security.SecuritySafeCritical]
        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(
            ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            if (m_Runner == null)
            {
                AsyncETMoveNextRunner<TStateMachine>.SetStateMachine(ref stateMachine, ref m_Runner);
            }
            awaiter.UnsafeOnCompleted(m_Runner.MoveNext);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [DebuggerHidden]
        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }
    }
}
