namespace ETModel
{
	public static class RedisManager
	{
	}
}
