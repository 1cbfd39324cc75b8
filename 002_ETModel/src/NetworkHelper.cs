using System.Net;

namespace ETModel
{
	public static class NetworkHelper
	{
		/// <summary>
		/// Endpoint of an IP address in text form, such as "127.0.0.1", and a port.
		/// </summary>
		public static IPEndPoint ToIPEndPoint(string host, int port)
		{
			return new IPEndPoint(IPAddress.Parse(host), port);
		}

		public static IPEndPoint ToIPEndPoint(IPAddress address, int port)
		{
			return new IPEndPoint(address, port);
		}
	}
}
