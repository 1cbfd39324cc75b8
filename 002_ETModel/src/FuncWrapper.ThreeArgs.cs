/*
 * Binds a three-argument function to zero to three leading arguments and exposes it as shorter
 * IFunc shapes, so a caller that supplies only the trailing arguments can run it. Instances come
 * from Pool's Take and go back through Dispose, which clears the function and arguments first.
 * Equals and GetHashCode use the delegate and all three stored arguments, so two wrappers over the
 * same function and values match.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class FuncWrapper<T, T2, T3, TResult> : Pool<FuncWrapper<T, T2, T3, TResult>>, IFunc<T, T2, T3, TResult>, IFunc<T2, T3, TResult>, IFunc<T3, TResult>, IFunc<TResult>
    {
        Func<T, T2, T3, TResult> m_Func;

        T m_Arg;
        T2 m_Arg2;
        T3 m_Arg3;

        public static FuncWrapper<T, T2, T3, TResult> Create(Func<T, T2, T3, TResult> func, ref T arg, ref T2 arg2, ref T3 arg3)
        {
            // Only the current values behind the ref parameters are copied into fields, so later
            // assignments to the caller's variables do not reach the wrapper.
            var wrapper = FuncWrapper<T, T2, T3, TResult>.Take();
            wrapper.m_Func = func;
            wrapper.m_Arg = arg;
            wrapper.m_Arg2 = arg2;
            wrapper.m_Arg3 = arg3;
            return wrapper;
        }

        /// <summary>
        /// Fields not given here, such as m_Arg3, stay at their default because Dispose resets
        /// every argument before a wrapper goes back to the pool.
        /// </summary>
        public static FuncWrapper<T, T2, T3, TResult> Create(Func<T, T2, T3, TResult> func, ref T arg, ref T2 arg2)
        {
            var wrapper = FuncWrapper<T, T2, T3, TResult>.Take();
            wrapper.m_Func = func;
            wrapper.m_Arg = arg;
            wrapper.m_Arg2 = arg2;
            return wrapper;
        }

        public static FuncWrapper<T, T2, T3, TResult> Create(Func<T, T2, T3, TResult> func, ref T arg)
        {
            var wrapper = FuncWrapper<T, T2, T3, TResult>.Take();
            wrapper.m_Func = func;
            wrapper.m_Arg = arg;
            return wrapper;
        }

        public static FuncWrapper<T, T2, T3, TResult> Create(Func<T, T2, T3, TResult> func)
        {
            var wrapper = FuncWrapper<T, T2, T3, TResult>.Take();
            wrapper.m_Func = func;
            return wrapper;
        }

        public TResult Invoke()
        {
            return m_Func(m_Arg, m_Arg2, m_Arg3);
        }

        /// <summary>
        /// Each shorter Invoke uses stored values for the leading parameters and the caller's
        /// values for the rest. For example, Create(f, ref a, ref b) with a = 1 and b = 2, then
        /// Invoke(3), calls f(1, 2, 3).
        /// </summary>
        public TResult Invoke(T3 arg3)
        {
            return m_Func(m_Arg, m_Arg2, arg3);
        }

        public TResult Invoke(T2 arg2, T3 arg3)
        {
            return m_Func(m_Arg, arg2, arg3);
        }

        public TResult Invoke(T arg, T2 arg2, T3 arg3)
        {
            return m_Func(arg, arg2, arg3);
        }

        public bool Equals(Func<TResult> func)
        {
            return false;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is FuncWrapper<T, T2, T3, TResult>))
                return false;
            FuncWrapper<T, T2, T3, TResult> wrapper = (FuncWrapper<T, T2, T3, TResult>)obj;
            // Delegate equality compares target and method, and the arguments use their types'
            // default comparers.
            return m_Func == wrapper.m_Func && EqualityComparer<T>.Default.Equals(this.m_Arg, wrapper.m_Arg) && EqualityComparer<T2>.Default.Equals(this.m_Arg2, wrapper.m_Arg2) && EqualityComparer<T3>.Default.Equals(this.m_Arg3, wrapper.m_Arg3);
        }

        public override int GetHashCode()
        {
            return m_Func.GetHashCode() ^ EqualityComparer<T>.Default.GetHashCode(this.m_Arg) ^ EqualityComparer<T2>.Default.GetHashCode(this.m_Arg2) ^ EqualityComparer<T3>.Default.GetHashCode(this.m_Arg3);
        }

        public override void Dispose()
        {
            // The null check makes a second Dispose do nothing, so one wrapper is not released to
            // the pool twice.
            if (m_Func != null)
            {
                this.m_Func = null;
                this.m_Arg = default;
                this.m_Arg2 = default;
                this.m_Arg3 = default;
                base.Dispose();
            }
        }
    }
}
