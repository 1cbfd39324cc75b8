using System;
using System.Collections.Generic;

namespace ETModel
{
	public interface IBattleRecordHandler
	{
		ETTask<byte[]> QueryAsync(Int64 group, String id, Boolean byPower = false);
	}
}
