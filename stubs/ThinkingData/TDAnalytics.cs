// Stands in for the ThinkingData SDK's client: turns each call into an event and hands it to a consumer.
using System;
using System.Collections.Generic;

namespace ThinkingData.Analytics
{
	public class TDAnalytics
	{
		private readonly ITDConsumer consumer;

		public TDAnalytics(ITDConsumer consumer)
		{
			this.consumer = consumer;
		}

		public void Track(string accountId, string distinctId, string eventName, Dictionary<string, object> properties)
		{
			if (string.IsNullOrEmpty(eventName))
				throw new TDException("The event name must be provided.");
			this.Add(accountId, distinctId, "track", eventName, properties);
		}

		public void UserSet(string accountId, string distinctId, Dictionary<string, object> properties) => this.Add(accountId, distinctId, "user_set", null, properties);

		public void UserSetOnce(string accountId, string distinctId, Dictionary<string, object> properties) => this.Add(accountId, distinctId, "user_setOnce", null, properties);

		public void UserAdd(string accountId, string distinctId, Dictionary<string, object> properties) => this.Add(accountId, distinctId, "user_add", null, properties);

		/// <summary>Hands on what the consumer still holds and closes it.</summary>
		public void Close() => this.consumer.Close();

		/// <summary>
		/// Preset fields ("#time", "#ip", ...) move from the properties to the event itself; an
		/// event without "#time" gets the current local time.
		/// </summary>
		private void Add(string accountId, string distinctId, string type, string eventName, Dictionary<string, object> properties)
		{
			if (string.IsNullOrEmpty(accountId) && string.IsNullOrEmpty(distinctId))
				throw new TDException("account id or distinct id must be provided.");
			var evt = new Dictionary<string, object> { ["#type"] = type, ["#time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") };
			if (!string.IsNullOrEmpty(accountId))
				evt["#account_id"] = accountId;
			if (!string.IsNullOrEmpty(distinctId))
				evt["#distinct_id"] = distinctId;
			if (eventName != null)
				evt["#event_name"] = eventName;
			var props = new Dictionary<string, object>();
			foreach (KeyValuePair<string, object> kv in properties)
			{
				if (kv.Key.StartsWith("#"))
					evt[kv.Key] = kv.Value;
				else
					props[kv.Key] = kv.Value;
			}
			evt["properties"] = props;
			this.consumer.Send(evt);
		}
	}

	/// <summary>Where the client's events go: the model's batch consumers, or TDLogConsumer.</summary>
	public interface ITDConsumer
	{
		void Send(Dictionary<string, object> message);
		void Flush();
		void Close();
	}

	public class TDException : Exception
	{
		public TDException(string message) : base(message)
		{
		}

		public TDException(string message, Exception inner) : base(message, inner)
		{
		}
	}

	public static class TDLog
	{
		public static bool Enable;

		public static void Log(string format, params object[] args)
		{
			if (Enable)
				Console.WriteLine("[ThinkingData] " + string.Format(format, args));
		}
	}
}
