using System;

namespace ETModel
{
	/// <summary>
	/// A named method on a component returning R. Filed with the awake handlers of T, like
	/// StringMethodSystem; awake dispatch skips it.
	/// </summary>
	public abstract class MethodSystem<T, A, R> : IObjectSystem
	{
		public int System => ObjectSystemType.Awake;

		public Type Type()
		{
			return typeof(T);
		}

		protected abstract R Run(T self, A a);
	}
}
