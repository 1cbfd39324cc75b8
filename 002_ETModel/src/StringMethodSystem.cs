using System;

namespace ETModel
{
	/// <summary>
	/// A named check on a component that answers with a message key (null when allowed). These are
	/// registered through [ObjectSystem] and filed with the awake handlers of T; awake dispatch skips
	/// them because they implement no IAwake.
	/// </summary>
	public abstract class StringMethodSystem<T, A, B> : IObjectSystem
	{
		public int System => ObjectSystemType.Awake;

		public Type Type()
		{
			return typeof(T);
		}

		protected abstract string Run(T self, A a, B b);
	}

	public abstract class StringMethodSystem<T, A, B, C> : IObjectSystem
	{
		public int System => ObjectSystemType.Awake;

		public Type Type()
		{
			return typeof(T);
		}

		protected abstract string Run(T self, A a, B b, C c);
	}

	public abstract class StringMethodSystem<T, A, B, C, D> : IObjectSystem
	{
		public int System => ObjectSystemType.Awake;

		public Type Type()
		{
			return typeof(T);
		}

		protected abstract string Run(T self, A a, B b, C c, D d);
	}

	public abstract class StringMethodSystem<T, A, B, C, D, E> : IObjectSystem
	{
		public int System => ObjectSystemType.Awake;

		public Type Type()
		{
			return typeof(T);
		}

		protected abstract string Run(T self, A a, B b, C c, D d, E e);
	}
}
