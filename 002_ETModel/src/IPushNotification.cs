using System.Collections.Generic;

namespace ETModel
{
	/// <summary>
	/// A push service: sends a notification with title and content to one device token or to
	/// several.
	/// </summary>
	public interface IPushNotification
	{
		void Push(List<string> targets, string title, string content);

		void Push(string target, string title, string content);
	}
}
