using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// Game-side proxy of the castle train camps, one a train service (11-20), as
	/// AreaTrainServiceProxy is on the area side; without it the game skips the shipped train
	/// services, and the GM's areatrain reset finds none.
	/// </summary>
	[PlayServiceProxy(AppType.GameServer, 11)]
	[PlayServiceProxy(AppType.GameServer, 12)]
	[PlayServiceProxy(AppType.GameServer, 13)]
	[PlayServiceProxy(AppType.GameServer, 14)]
	[PlayServiceProxy(AppType.GameServer, 15)]
	[PlayServiceProxy(AppType.GameServer, 16)]
	[PlayServiceProxy(AppType.GameServer, 17)]
	[PlayServiceProxy(AppType.GameServer, 18)]
	[PlayServiceProxy(AppType.GameServer, 19)]
	[PlayServiceProxy(AppType.GameServer, 20)]
	public class TrainServiceProxy : GamePlayServiceProxy
	{
	}
}
