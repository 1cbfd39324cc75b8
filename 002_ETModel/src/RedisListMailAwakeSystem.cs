/*
 * Forwards the Awake event's database type, mail type and capacity to
 * RedisListMailComponent.Awake.
 */
namespace ETModel
{
    [ObjectSystem]
	public class RedisListMailAwakeSystem : AwakeSystem<RedisListMailComponent, string, string, int>
	{
		public override void Awake(RedisListMailComponent self, string dbType, string mailType, int capacity)
		{
			self.Awake(dbType, mailType, capacity);
		}
	}
}
