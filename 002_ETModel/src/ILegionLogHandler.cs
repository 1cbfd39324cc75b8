using System;
using System.Collections.Generic;

namespace ETModel
{
	public interface ILegionLogHandler
	{
		void Clear(Legion legion, string mailbox);
		RedisMailBox MB { get; }
		void Write(Legion legion, DData data);
	}
}
