using System;
using System.Collections.Generic;

namespace ETModel
{
	public interface ILegionLogHandler
	{
		void Clear(Legion legion, string mailbox);
		RedisMailBox MB { get; }
		ETTask<DData> Restore(Dictionary<string, string> datas);
		void Write(Legion legion, DData data);
	}
}
