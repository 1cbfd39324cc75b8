using System;
using System.Collections.Generic;

namespace ETModel
{
	public interface IPlayServiceProxy
	{
		PlayServiceConfig Config { get; }
		int Id { get; }
		ETTask LoadAsync();
		int No { get; }
		void Reload();
		ETTask ResetAsync();
		int Service { get; }
		void Start();
		ETTask UnloadAsync();
	}
}
