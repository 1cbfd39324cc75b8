using System;
using System.Threading;

namespace ETModel
{
	/// <summary>
	/// Ids of this process. GenerateId packs the Unix second of creation (bits 32 up), the AppId
	/// (bits 16-31) and a counter (bits 0-15), so GetTime recovers the second and ids of different
	/// processes never collide; up to 65536 ids per second are unique. Instance ids are AppId in
	/// bits 48 up and a counter below, never 0, which marks a disposed component.
	/// </summary>
	public static class IdGenerater
	{
		public static int AppId;

		private static int s_Value;

		private static long s_InstanceValue;

		public static long GenerateId()
		{
			long time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			long value = (ushort) Interlocked.Increment(ref s_Value);
			return (time << 32) + ((long) (ushort) AppId << 16) + value;
		}

		public static long GenerateInstanceId()
		{
			return ((long) (ushort) AppId << 48) + Interlocked.Increment(ref s_InstanceValue);
		}

		/// <summary>
		/// The Unix second at which GenerateId made id.
		/// </summary>
		public static long GetTime(long id)
		{
			return id >> 32;
		}
	}
}
