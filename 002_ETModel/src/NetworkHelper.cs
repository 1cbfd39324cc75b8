using System.Net;

namespace ETModel
{
	public static class NetworkHelper
	{
		/// <summary>
		/// Endpoint of an IP address in text form, such as "127.0.0.1", and a port; a host name
		/// resolves to its first address.
		/// </summary>
		public static IPEndPoint ToIPEndPoint(string host, int port)
		{
			if (!IPAddress.TryParse(host, out IPAddress address))
			{
				address = Dns.GetHostAddresses(host)[0];
			}
			return new IPEndPoint(address, port);
		}

		public static IPEndPoint ToIPEndPoint(IPAddress address, int port)
		{
			return new IPEndPoint(address, port);
		}

		/// <summary>
		/// "host:port"; the last ':' splits.
		/// </summary>
		public static IPEndPoint ToIPEndPoint(string address)
		{
			int index = address.LastIndexOf(':');
			string host = address.Substring(0, index);
			int port = int.Parse(address.Substring(index + 1));
			return ToIPEndPoint(host, port);
		}
	}
}
