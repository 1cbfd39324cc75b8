using System;
using System.Collections.Generic;

namespace ETModel
{
	/// <summary>
	/// Message bus keyed by string event ids. A handler is reached only by a Publish whose argument
	/// types match its delegate type exactly; others are skipped. Subscriptions are owned by an
	/// instance id and Clear drops all of an owner's. Default is the process-wide bus that
	/// EventSystem.Run also publishes to.
	/// An event published again from inside one of its own handlers is dropped, which ends chains
	/// of events that would feed themselves; events listed in ExceptEvent are delivered even so.
	/// Once holds keyed subscriptions: one per owner and id, a new one replacing the old, each
	/// reached by every Publish of its event until it is unsubscribed.
	/// </summary>
	public class MsgManager
	{
		public static readonly MsgManager Default = new MsgManager();

		private struct Handler
		{
			public long Owner;
			public long Id;
			public Delegate Action;
		}

		private readonly Dictionary<string, List<Handler>> m_Handlers = new Dictionary<string, List<Handler>>();
		private readonly HashSet<string> m_Dispatching = new HashSet<string>();
		private MsgManager m_Once;

		public readonly HashSet<string> ExceptEvent;

		public MsgManager Once => this.m_Once ??= new MsgManager(this.ExceptEvent);

		public MsgManager() : this(new HashSet<string>())
		{
		}

		private MsgManager(HashSet<string> exceptEvent)
		{
			this.ExceptEvent = exceptEvent;
		}

		/// <summary>
		/// The process timer, for handlers that wait in game time.
		/// </summary>
		public TimerComponent TimerComponent => TimerComponent.Instance;

		public void Subscribe(long instanceId, string eventId, Delegate action)
		{
			if (!this.m_Handlers.TryGetValue(eventId, out List<Handler> handlers))
			{
				handlers = new List<Handler>();
				this.m_Handlers.Add(eventId, handlers);
			}
			handlers.Add(new Handler { Owner = instanceId, Action = action });
		}

		public void Subscribe(string eventId, Delegate action)
		{
			this.Subscribe(0, eventId, action);
		}

		/// <summary>
		/// A keyed subscription: it replaces the owner's earlier one under the same id.
		/// </summary>
		public OnceMsg Subscribe(long instanceId, string eventId, Delegate action, long id)
		{
			this.Unsubscribe(instanceId, id);
			this.Subscribe(instanceId, eventId, action);
			List<Handler> handlers = this.m_Handlers[eventId];
			handlers[handlers.Count - 1] = new Handler { Owner = instanceId, Id = id, Action = action };
			return new OnceMsg { Owner = instanceId, EventId = eventId, Id = id };
		}

		public void Unsubscribe(string eventId, Delegate action)
		{
			if (this.m_Handlers.TryGetValue(eventId, out List<Handler> handlers))
			{
				handlers.RemoveAll(h => Equals(h.Action, action));
			}
		}

		public void Unsubscribe(long instanceId, long id)
		{
			foreach (List<Handler> handlers in this.m_Handlers.Values)
			{
				handlers.RemoveAll(h => h.Owner == instanceId && h.Id == id);
			}
		}

		public void Dispose()
		{
			this.m_Handlers.Clear();
			this.m_Once?.Dispose();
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

		private void Invoke<T>(string eventId, Action<T> invoke) where T : Delegate
		{
			bool except = this.ExceptEvent.Contains(eventId);
			if (!except && !this.m_Dispatching.Add(eventId))
			{
				return;
			}
			try
			{
				Invoke(this.Get(eventId), invoke);
			}
			finally
			{
				if (!except)
				{
					this.m_Dispatching.Remove(eventId);
				}
			}
			this.m_Once?.Invoke(eventId, invoke);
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
			this.Invoke<Action>(eventId, action => action());
		}

		public void Publish<A>(string eventId, A a)
		{
			this.Invoke<Action<A>>(eventId, action => action(a));
		}

		public void Publish<A, B>(string eventId, A a, B b)
		{
			this.Invoke<Action<A, B>>(eventId, action => action(a, b));
		}

		public void Publish<A, B, C>(string eventId, A a, B b, C c)
		{
			this.Invoke<Action<A, B, C>>(eventId, action => action(a, b, c));
		}

		public void Publish<A, B, C, D>(string eventId, A a, B b, C c, D d)
		{
			this.Invoke<Action<A, B, C, D>>(eventId, action => action(a, b, c, d));
		}

		public void Publish<A, B, C, D, E>(string eventId, A a, B b, C c, D d, E e)
		{
			this.Invoke<Action<A, B, C, D, E>>(eventId, action => action(a, b, c, d, e));
		}
	}
}
