/*
 * Fetch builds a new instance through Activator.CreateInstance on every call; the generic form
 * casts it to T.
 */
using System;

namespace ETModel
{
	public class MessagePool
	{
		public static MessagePool Instance { get; } = new MessagePool();

		public object Fetch(Type type)
		{
			return Activator.CreateInstance(type);
		}

		public T Fetch<T>() where T : class
		{
			return (T)this.Fetch(typeof(T));
		}

		public void Recycle(object obj)
		{
		}
	}
}
