using System;

namespace ETModel
{
	/// <summary>
	/// Async handler of the events of type T that EventSystem.Publish sends.
	/// </summary>
	public abstract class AAsyncEvent<T> : IAsyncEvent
	{
		public Type GetEventType()
		{
			return typeof(T);
		}

		public ETTask Handle(object obj)
		{
			return this.Run((T) obj);
		}

		protected abstract ETTask Run(T arg);
	}
}
