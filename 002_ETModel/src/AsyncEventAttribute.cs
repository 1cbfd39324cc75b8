using System;

namespace ETModel
{
	/// <summary>
	/// Registers an IAsyncEvent handler; the event type comes from the handler's GetEventType.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class AsyncEventAttribute : BaseAttribute
	{
	}
}
