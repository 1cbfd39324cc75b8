/*
 * Push notification implementation whose two Push overloads accept their arguments and do nothing.
 */
using System.Collections.Generic;

namespace ETModel
{
	public class NonePushNotification: IPushNotification
	{
		public void Push(List<string> targets, string title, string content)
		{
		}

		public void Push(string target, string title, string content)
		{
		}
	}
}
