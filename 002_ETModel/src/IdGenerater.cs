using System;

namespace ETModel
{
	/// <summary>
	/// Unique ids for this server process: bits 32-62 are the seconds since 2020-01-01 (UTC),
	/// bits 16-31 the app id that made the id, bits 0-15 a sequence within that second. A second
	/// whose sequence runs out borrows the next second, so ids keep increasing. App id 0 marks
	/// ids made for robots.
	/// </summary>
	public static class IdGenerater
	{
		public const long Epoch = 1577836800;

		internal const int SequenceBits = 16;
		internal const int AppIdBits = 16;
		private const int TimeShift = SequenceBits + AppIdBits;

		private static readonly object locker = new object();
		private static long lastTime;
		private static long sequence;

		/// <summary>
		/// Set by App.Initialize to this process's app id.
		/// </summary>
		public static int AppId { get; set; }

		public static long GenerateId()
		{
			return GenerateId(AppId);
		}

		public static long GenerateId(int appId)
		{
			lock (locker)
			{
				long time = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - Epoch;
				if (time > lastTime)
				{
					lastTime = time;
					sequence = 0;
				}
				else if (++sequence >> SequenceBits != 0)
				{
					++lastTime;
					sequence = 0;
				}
				return (lastTime << TimeShift) | ((long)(appId & ((1 << AppIdBits) - 1)) << SequenceBits) | sequence;
			}
		}

		/// <summary>
		/// An id for an object of this process, unique like GenerateId.
		/// </summary>
		public static long GenerateInstanceId()
		{
			return GenerateId();
		}

		/// <summary>
		/// The unix time in seconds at which the id was made.
		/// </summary>
		public static long GetTime(long id)
		{
			return (id >> TimeShift) + Epoch;
		}
	}
}
