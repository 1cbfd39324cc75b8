/*
 * Disposable callback wrappers, each generic level inheriting the one with its first type dropped.
 * IAction<T,T2> therefore also has Invoke(T2) and Invoke(), and Equals(Action) matches a wrapper
 * against a plain delegate.
 */
using System;

namespace ETModel
{
    public interface IAction : IDisposable
    {
        void Invoke();
        bool Equals(Action action);
    }

    public interface IAction<in T> : IAction
    {
        void Invoke(T arg);
    }

    public interface IAction<in T, in T2> : IAction<T2>
    {
        void Invoke(T arg, T2 arg2);
    }

    public interface IAction<in T, in T2, in T3> : IAction<T2, T3>
    {
        void Invoke(T arg, T2 arg2, T3 arg3);
    }
}
