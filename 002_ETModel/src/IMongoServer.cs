using System.Net;

namespace ETModel
{
	/// <summary>
	/// A server config that hosts a MongoDB connection: its connection string and the inner
	/// endpoint that DB requests are sent to.
	/// </summary>
	public interface IMongoServer
	{
		string ConnectString { get; }

		IPEndPoint InnerIPPort { get; }
	}
}
