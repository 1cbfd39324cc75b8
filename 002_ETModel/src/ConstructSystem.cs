using System;

namespace ETModel
{
	/// <summary>
	/// Builds an R for a component from three arguments. Filed with the awake handlers of T, like
	/// StringMethodSystem; awake dispatch skips it.
	/// </summary>
	public abstract class ConstructSystem<T, A, B, C, R> : IObjectSystem
	{
		public int System => ObjectSystemType.Awake;

		public Type Type()
		{
			return typeof(T);
		}

		protected abstract R Run(T self, A a, B b, C c);
	}
}
