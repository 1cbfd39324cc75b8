/*
 * Transports a NetworkComponent can build its service on, TCP or WebSocket.
 */
namespace ETModel
{
	public enum NetworkProtocol
	{
		TCP,
		WebSocket,
	}
}
