using System;
using System.Collections.Generic;

namespace ETModel
{
	/// <summary>
	/// Message bus keyed by string event ids. A handler is reached only by a Publish whose argument
	/// types match its delegate type exactly; others are skipped. Subscriptions are owned by an
	/// instance id and Clear drops all of an owner's. Default is the process-wide bus that
	/// EventSystem.Run also publishes to.
	/// </summary>
	public class MsgManager
	{
		public static readonly MsgManager Default = new MsgManager();

		private struct Handler
		{
			public long Owner;
			public Delegate Action;
		}

		private readonly Dictionary<string, List<Handler>> m_Handlers = new Dictionary<string, List<Handler>>();

		public void Subscribe(long instanceId, string eventId, Delegate action)
		{
			if (!this.m_Handlers.TryGetValue(eventId, out List<Handler> handlers))
			{
				handlers = new List<Handler>();
				this.m_Handlers.Add(eventId, handlers);
			}
			handlers.Add(new Handler { Owner = instanceId, Action = action });
		}

		public void Clear(long instanceId)
		{
			foreach (List<Handler> handlers in this.m_Handlers.Values)
			{
				handlers.RemoveAll(h => h.Owner == instanceId);
			}
		}

		/// <summary>
		/// A snapshot of the handlers, so handlers may subscribe or clear while it is walked.
		/// </summary>
		private Handler[] Get(string eventId)
		{
			if (!this.m_Handlers.TryGetValue(eventId, out List<Handler> handlers) || handlers.Count == 0)
			{
				return Array.Empty<Handler>();
			}
			return handlers.ToArray();
		}

		private static void Invoke<T>(Handler[] handlers, Action<T> invoke) where T : Delegate
		{
			foreach (Handler handler in handlers)
			{
				if (!(handler.Action is T action))
				{
					continue;
				}
				try
				{
					invoke(action);
				}
				catch (Exception e)
				{
					Log.Error(e);
				}
			}
		}

		public void Publish(string eventId)
		{
			Invoke<Action>(this.Get(eventId), action => action());
		}

		public void Publish<A>(string eventId, A a)
		{
			Invoke<Action<A>>(this.Get(eventId), action => action(a));
		}

		public void Publish<A, B>(string eventId, A a, B b)
		{
			Invoke<Action<A, B>>(this.Get(eventId), action => action(a, b));
		}

		public void Publish<A, B, C>(string eventId, A a, B b, C c)
		{
			Invoke<Action<A, B, C>>(this.Get(eventId), action => action(a, b, c));
		}

		public void Publish<A, B, C, D>(string eventId, A a, B b, C c, D d)
		{
			Invoke<Action<A, B, C, D>>(this.Get(eventId), action => action(a, b, c, d));
		}

		public void Publish<A, B, C, D, E>(string eventId, A a, B b, C c, D d, E e)
		{
			Invoke<Action<A, B, C, D, E>>(this.Get(eventId), action => action(a, b, c, d, e));
		}
	}
}
