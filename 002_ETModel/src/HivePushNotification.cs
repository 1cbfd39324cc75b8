/*
 * Push notification implementation whose push and scan methods are empty; the constant holds a
 * sandbox endpoint.
 */
using System.Collections.Generic;
using System.Net.Http;

namespace ETModel
{
	/// <summary>
	/// 热云推送服务
	/// </summary>
	public class HivePushNotification : IPushNotification
	{
		private const string PushUrl = "https://sandbox-notification.withhive.com/push/send"; //测试服务器环境

		public void Push(List<string> targets, string title, string content)
		{
		}

		public void Push(string target, string title, string content)
		{
		}

		public void Scan()
		{
			
		}
	}
}
