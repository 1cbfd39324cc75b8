/*
 * Base classes for lifecycle systems. Each one pairs a target type T, returned by Type(), with one
 * stage id from ObjectSystemType. Its Run method casts an untyped object to T and calls the
 * abstract stage method that a subclass implements. Awake has variants that take up to four extra
 * arguments, and all of them share the non-generic AwakeSystem base, so they report the same stage
 * id.
 */
using System;

namespace ETModel
{
    /// <summary>
    /// The stage ids run from 0 to 7, and Max equals the number of stages, one past the highest id.
    /// </summary>
    public class ObjectSystemType
    {
        public const int Awake = 0;
        public const int Start = 1;
        public const int Destroy = 2;
        public const int Update = 3;
        public const int LateUpdate = 4;
        public const int FixedUpdate = 5;
        public const int Load = 6;
        public const int Deserialize = 7;

        public const int Max = 8;
    }

    /// <summary>
    /// Declares Type() abstract so the generic subclasses can return typeof(T), while code that
    /// holds only an AwakeSystem can still read the stage and the target type.
    /// </summary>
    public abstract class AwakeSystem : IObjectSystem, IAwakeSystem
    {
        public int System => ObjectSystemType.Awake;
        public abstract Type Type();
    }

    public abstract class AwakeSystem<T> : AwakeSystem, IAwake
    {
        public override Type Type()
        {
            return typeof(T);
        }

        /// <summary>
        /// Takes a plain object so a caller that knows only the interface can dispatch; the cast
        /// throws InvalidCastException if o is of another type.
        /// </summary>
        public void Run(object o)
        {
            this.Awake((T) o);
        }

        public abstract void Awake(T self);
    }

    public abstract class AwakeSystem<T, A> : AwakeSystem, IAwake<A>
    {
        public override Type Type()
        {
            return typeof(T);
        }

        /// <summary>
        /// The extra argument is passed through unchanged, so the A of the system must match what
        /// the caller supplies through IAwake&lt;A&gt;.
        /// </summary>
        public void Run(object o, A a)
        {
            this.Awake((T) o, a);
        }

        public abstract void Awake(T self, A a);
    }

    public abstract class AwakeSystem<T, A, B> : AwakeSystem, IAwake<A, B>
    {
        public override Type Type()
        {
            return typeof(T);
        }

        public void Run(object o, A a, B b)
        {
            this.Awake((T) o, a, b);
        }

        public abstract void Awake(T self, A a, B b);
    }

    public abstract class AwakeSystem<T, A, B, C> : AwakeSystem, IAwake<A, B, C>
    {
        public override Type Type()
        {
            return typeof(T);
        }

        public void Run(object o, A a, B b, C c)
        {
            this.Awake((T)o, a, b, c);
        }

        public abstract void Awake(T self, A a, B b, C c);
    }

    public abstract class AwakeSystem<T, A, B, C, D> : AwakeSystem, IAwake<A, B, C, D>
    {
        public override Type Type()
        {
            return typeof(T);
        }

        public void Run(object o, A a, B b, C c, D d)
        {
            this.Awake((T)o, a, b, c, d);
        }

        public abstract void Awake(T self, A a, B b, C c, D d);
    }

    /// <summary>
    /// Unlike the Awake family, each of the other stage systems implements Type() directly, with no
    /// shared non-generic base.
    /// </summary>
    public abstract class DestroySystem<T> : IObjectSystem, IDestroySystem
    {
        public int System => ObjectSystemType.Destroy;

        public void Run(object o)
        {
            this.Destroy((T) o);
        }

        public Type Type()
        {
            return typeof(T);
        }

        public abstract void Destroy(T self);
    }

    public abstract class DeserializeSystem<T> : IObjectSystem, IDeserializeSystem
    {
        public int System => ObjectSystemType.Deserialize;

        /// <summary>
        /// Uses the same cast rule as Awake: an object that is not a T throws before Deserialize
        /// runs.
        /// </summary>
        public void Run(object o)
        {
            this.Deserialize((T) o);
        }

        public Type Type()
        {
            return typeof(T);
        }

        public abstract void Deserialize(T self);
    }

    public abstract class FixedUpdateSystem<T> : IObjectSystem, IFixedUpdateSystem
    {
        public int System => ObjectSystemType.FixedUpdate;

        public void Run(object o)
        {
            this.FixedUpdate((T) o);
        }

        public Type Type()
        {
            return typeof(T);
        }

        public abstract void FixedUpdate(T self);
    }

    public abstract class LateUpdateSystem<T> : IObjectSystem, ILateUpdateSystem
    {
        public int System => ObjectSystemType.LateUpdate;

        public void Run(object o)
        {
            this.LateUpdate((T) o);
        }

        public Type Type()
        {
            return typeof(T);
        }

        public abstract void LateUpdate(T self);
    }

    public abstract class LoadSystem<T> : IObjectSystem, ILoadSystem
    {
        public int System => ObjectSystemType.Load;

        public void Run(object o)
        {
            this.Load((T) o);
        }

        public Type Type()
        {
            return typeof(T);
        }

        public abstract void Load(T self);
    }

    public abstract class StartSystem<T> : IObjectSystem, IStartSystem
    {
        public int System => ObjectSystemType.Start;

        public void Run(object o)
        {
            this.Start((T) o);
        }

        public Type Type()
        {
            return typeof(T);
        }

        public abstract void Start(T self);
    }

    public abstract class UpdateSystem<T> : IObjectSystem, IUpdateSystem
    {
        public int System => ObjectSystemType.Update;

        public void Run(object o)
        {
            this.Update((T) o);
        }

        public Type Type()
        {
            return typeof(T);
        }

        public abstract void Update(T self);
    }
}
