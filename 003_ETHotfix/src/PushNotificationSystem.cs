using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// The game's push service is the channel SDK's (Hive).
	/// </summary>
	[ObjectSystem]
	public class PushNotificationComponentAwakeSystem : AwakeSystem<PushNotificationComponent>
	{
		public override void Awake(PushNotificationComponent self)
		{
			self.PN = new HivePushNotification();
		}
	}

	public static class PushNotificationSystem
	{
		public static void PushNotification(PushNotificationComponent self, string token, string title, string content)
		{
			self.PN.Push(token, title, content);
		}

		/// <summary>
		/// Stores the player's push token where the central server's push (CMD_CS2G_PUSHNOTIFICATION)
		/// reads it: field "fbt" of the player's "sp" hash; not awaited.
		/// </summary>
		public static void SetToken(PushNotificationComponent self, string guid, string token)
		{
			Redis.USER.SafeSetHashAsync(RedisConst.GenerateKey(guid, "sp"), "fbt", token).Coroutine();
		}
	}
}
