using System;
using System.Collections.Generic;

namespace ETModel
{
	public interface ILogRecordHandler
	{
		void Clear(string mailbox, bool keepVersion = false);
		ETTask ClearAsync(string mailbox, bool keepVersion = false);
		void Dispose();
		RedisMailBox MB { get; }
		ETTask<DData> Restore(Dictionary<string, string> datas);
		string Type { get; }
		ETTask<long> WriteAsync(string mailbox, DData data);
	}
}
