using System;
using System.Collections.Generic;

namespace ETModel
{
	public interface IPlayServiceProxy
	{
		PlayServiceConfig Config { get; }
		int Id { get; }
		ETTask<DData> Invoke(ushort msgId, DData args);
		ETTask<DData> Invoke(ushort msgId, Role role, DData args);
		ETTask LoadAsync();
		int No { get; }
		ETTask<DData> SendArea(ushort msgId, DData args);
		void Reload();
		ETTask ResetAsync();
		int Service { get; }
		void Start();
		ETTask UnloadAsync();
	}
}
