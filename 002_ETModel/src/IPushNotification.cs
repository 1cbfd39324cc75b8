using System.Collections.Generic;

namespace ETModel
{
	public interface IPushNotification
	{
		void Push(List<string> targets, string title, string content);

		void Push(string target, string title, string content);
	}
}
