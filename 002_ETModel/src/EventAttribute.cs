using System;

namespace ETModel
{
	/// <summary>
	/// Registers an IEvent handler under the event id Type; a class may carry several ids.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class EventAttribute : BaseAttribute
	{
		public string Type { get; }

		public EventAttribute(string type)
		{
			this.Type = type;
		}
	}
}
