/*
 * Wraps Func delegates taking zero, one or two arguments in pooled objects that are obtained
 * through Take(true) in each Create. A wrapper can store leading arguments at creation, so its
 * Invoke supplies them. This lets the two- and three-parameter wrappers also serve through IFunc
 * interfaces with fewer parameters. Equals and GetHashCode combine the delegate with the stored
 * arguments. Dispose clears the fields before calling base.Dispose.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
	/// <summary>
	/// 可以对Func的Invoke进行无GC调用的包装类
	/// 只能通过此类包装的Func才能无GC调用
	/// </summary>
	public class FuncWrapper<TResult>: Pool<FuncWrapper<TResult>>, IFunc<TResult>
	{
		private Func<TResult> m_Func;

		/// <summary>
		/// 创建实例
		/// </summary>
		public static FuncWrapper<TResult> Create(Func<TResult> func)
		{
			FuncWrapper<TResult> wrapper = Take(true);
			wrapper.m_Func = func;
			return wrapper;
		}

		public TResult Invoke()
		{
			return m_Func();
		}

		public bool Equals(Func<TResult> func)
		{
			// Compares by delegate equality, so two distinct delegates with the same target and
			// method also match.
			return this.m_Func == func;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is FuncWrapper<TResult> wrapper))
				return false;

			return this.m_Func == wrapper.m_Func;
		}

		public override int GetHashCode()
		{
			return m_Func.GetHashCode();
		}

		public override void Dispose()
		{
			// A null m_Func marks a wrapper already disposed, so a repeated Dispose returns early
			// and base.Dispose runs only once per Create.
			if (this.m_Func == null)
				return;

			this.m_Func = null;
			base.Dispose();
		}

		public static explicit operator FuncWrapper<TResult>(Func<TResult> func)
		{
			// Goes through Create, so each cast takes a wrapper through Take exactly as a direct
			// Create call does.
			return Create(func);
		}
	}

	/// <summary>
	/// 可以对Func的Invoke进行无GC调用的包装类
	/// 只能通过此类包装的Func才能无GC调用
	/// </summary>
	public class FuncWrapper<T, TResult>: Pool<FuncWrapper<T, TResult>>, IFunc<T, TResult>, IFunc<TResult>
	{
		private Func<T, TResult> m_Func;

		private T m_Arg;

		/// <summary>
		/// 创建实例
		/// </summary>
		public static FuncWrapper<T, TResult> Create(Func<T, TResult> func, ref T arg)
		{
			// The arg value is stored into m_Arg at this point, so reassigning the caller's
			// variable afterwards does not change what Invoke passes.
			FuncWrapper<T, TResult> wrapper = Take(true);
			wrapper.m_Func = func;
			wrapper.m_Arg = arg;
			return wrapper;
		}

		/// <summary>
		/// 创建实例
		/// </summary>
		public static FuncWrapper<T, TResult> Create(Func<T, TResult> func)
		{
			// m_Arg is not assigned here and keeps its default, because Dispose resets it, so the
			// parameterless Invoke would pass default(T).
			FuncWrapper<T, TResult> wrapper = Take(true);
			wrapper.m_Func = func;
			return wrapper;
		}

		public TResult Invoke()
		{
			return m_Func(m_Arg);
		}

		public TResult Invoke(T arg)
		{
			return m_Func(arg);
		}

		public bool Equals(Func<TResult> func)
		{
			// Always false, since this wrapper holds a one-argument delegate that cannot be
			// compared with a parameterless Func.
			return false;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is FuncWrapper<T, TResult> wrapper))
				return false;

			return this.m_Func == wrapper.m_Func && EqualityComparer<T>.Default.Equals(this.m_Arg, wrapper.m_Arg);
		}

		public override int GetHashCode()
		{
			// XOR of the delegate hash and the argument hash keeps the hash consistent with
			// Equals, which compares both.
			return m_Func.GetHashCode() ^ EqualityComparer<T>.Default.GetHashCode(m_Arg);
		}

		public override void Dispose()
		{
			if (this.m_Func == null)
				return;

			this.m_Func = null;
            // Resetting the argument stops a pooled wrapper from holding a reference to the old
            // argument.
            this.m_Arg  = default;
			base.Dispose();
		}
	}

	/// <summary>
	/// 可以对Func的Invoke进行无GC调用的包装类
	/// 只能通过此类包装的Func才能无GC调用
	/// </summary>
	public class FuncWrapper<T, T2, TResult>: Pool<FuncWrapper<T, T2, TResult>>, IFunc<T, T2, TResult>, IFunc<T2, TResult>, IFunc<TResult>
	{
		private Func<T, T2, TResult> m_Func;

		private T  m_Arg;
		private T2 m_Arg2;

		/// <summary>
		/// 创建实例
		/// </summary>
		public static FuncWrapper<T, T2, TResult> Create(Func<T, T2, TResult> func, ref T arg, ref T2 arg2)
		{
			FuncWrapper<T, T2, TResult> wrapper = Take(true);
			wrapper.m_Func  = func;
			wrapper.m_Arg   = arg;
			wrapper.m_Arg2  = arg2;
			return wrapper;
		}

		/// <summary>
		/// 创建实例
		/// </summary>
		public static FuncWrapper<T, T2, TResult> Create(Func<T, T2, TResult> func, ref T arg)
		{
			FuncWrapper<T, T2, TResult> wrapper = Take(true);
			wrapper.m_Func = func;
			wrapper.m_Arg  = arg;
			return wrapper;
		}

		/// <summary>
		/// 创建实例
		/// </summary>
		public static FuncWrapper<T, T2, TResult> Create(Func<T, T2, TResult> func)
		{
			FuncWrapper<T, T2, TResult> wrapper = Take(true);
			wrapper.m_Func  = func;
			return wrapper;
		}

		public TResult Invoke()
		{
			return m_Func(m_Arg, m_Arg2);
		}

		public TResult Invoke(T2 arg2)
		{
			// Pairs the stored first argument with a supplied second one; this is the call that
			// IFunc<T2, TResult> exposes.
			return m_Func(m_Arg, arg2);
		}

		public TResult Invoke(T arg, T2 arg2)
		{
			return m_Func(arg, arg2);
		}

		public bool Equals(Func<TResult> func)
		{
			return false;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is FuncWrapper<T, T2, TResult> wrapper))
				return false;

			return this.m_Func == wrapper.m_Func && EqualityComparer<T>.Default.Equals(this.m_Arg, wrapper.m_Arg) && EqualityComparer<T2>.Default.Equals(this.m_Arg2, wrapper.m_Arg2);
		}

		public override int GetHashCode()
		{
			return m_Func.GetHashCode() ^ EqualityComparer<T>.Default.GetHashCode(m_Arg) ^ EqualityComparer<T2>.Default.GetHashCode(m_Arg2);
		}

		public override void Dispose()
		{
			if (this.m_Func == null)
				return;

			this.m_Func = null;
			this.m_Arg  = default;
			this.m_Arg2 = default;
			base.Dispose();
		}
	}
}
