/*
 * An async event handler reports the event type it accepts and handles a boxed event object. The
 * IAwake variants run synchronously on an object with zero to four typed arguments.
 */
using System;

namespace ETModel
{
    public interface IAsyncEvent
    {
        Type GetEventType();
        ETTask Handle(object obj);
    }

    public interface IAwake
    {
        void Run(object o);
    }

    public interface IAwake<A>
    {
        void Run(object o, A a);
    }

    public interface IAwake<A, B>
    {
        void Run(object o, A a, B b);
    }

    public interface IAwake<A, B, C>
    {
        void Run(object o, A a, B b, C c);
    }

    public interface IAwake<A, B, C, D>
    {
        void Run(object o, A a, B b, C c, D d);
    }
}
