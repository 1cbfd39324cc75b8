using System;

namespace ETModel
{
	/// <summary>
	/// Event handler without arguments. The generic forms take the arguments of EventSystem.Run;
	/// they are reached only through Run with exactly those argument types, and Handle (Run without
	/// arguments) throws for them, which EventSystem logs.
	/// </summary>
	public abstract class AEvent : IEvent
	{
		public void Handle()
		{
			this.Run();
		}

		public abstract void Run();
	}

	public abstract class AEvent<A> : IEvent
	{
		public void Handle()
		{
			throw new NotSupportedException($"{this.GetType()} 需要参数 {typeof(A)}");
		}

		public abstract void Run(A a);
	}

	public abstract class AEvent<A, B> : IEvent
	{
		public void Handle()
		{
			throw new NotSupportedException($"{this.GetType()} 需要参数 {typeof(A)}, {typeof(B)}");
		}

		public abstract void Run(A a, B b);
	}

	public abstract class AEvent<A, B, C> : IEvent
	{
		public void Handle()
		{
			throw new NotSupportedException($"{this.GetType()} 需要参数 {typeof(A)}, {typeof(B)}, {typeof(C)}");
		}

		public abstract void Run(A a, B b, C c);
	}

	public abstract class AEvent<A, B, C, D> : IEvent
	{
		public void Handle()
		{
			throw new NotSupportedException($"{this.GetType()} 需要参数 {typeof(A)}, {typeof(B)}, {typeof(C)}, {typeof(D)}");
		}

		public abstract void Run(A a, B b, C c, D d);
	}

	public abstract class AEvent<A, B, C, D, E> : IEvent
	{
		public void Handle()
		{
			throw new NotSupportedException($"{this.GetType()} 需要参数 {typeof(A)}, {typeof(B)}, {typeof(C)}, {typeof(D)}, {typeof(E)}");
		}

		public abstract void Run(A a, B b, C c, D d, E e);
	}
}
