using System;

namespace ETModel
{
	/// <summary>
	/// The Func counterpart of IAction: each form extends the one without its first argument, so a
	/// wrapper holding bound leading arguments can be invoked with the rest.
	/// </summary>
	public interface IFunc<TResult> : IDisposable
	{
		TResult Invoke();
		bool Equals(Func<TResult> func);
	}

	public interface IFunc<in T, TResult> : IFunc<TResult>
	{
		TResult Invoke(T arg);
	}

	public interface IFunc<in T, in T2, TResult> : IFunc<T2, TResult>
	{
		TResult Invoke(T arg, T2 arg2);
	}

	public interface IFunc<in T, in T2, in T3, TResult> : IFunc<T2, T3, TResult>
	{
		TResult Invoke(T arg, T2 arg2, T3 arg3);
	}
}
