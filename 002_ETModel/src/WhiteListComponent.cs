/*
 * In-memory block and allow lists, keyed by IP address for IPs and by string for users and chats,
 * plus sets of local whitelisted and local addresses. Entries are filled and read elsewhere. This
 * component only holds them and seeds the loopback address.
 */
using System.Collections.Generic;
using System.Net;

namespace ETModel
{
	public class WhiteListComponent : SingleComponent<WhiteListComponent>
	{
		public Dictionary<IPAddress, BlackIp> BlackIps = new Dictionary<IPAddress, BlackIp>();
        public Dictionary<IPAddress, WhiteIp> WhiteIps = new Dictionary<IPAddress, WhiteIp>();

        public HashSet<IPAddress> LocalWhiteIps = new HashSet<IPAddress>();
        public HashSet<IPAddress> LocalIps = new HashSet<IPAddress>();

        public Dictionary<string, BlackUser> BlackUsers = new Dictionary<string, BlackUser>();
        public Dictionary<string, WhiteUser> WhiteUsers = new Dictionary<string, WhiteUser>();

        public Dictionary<string, BlackChat> BlackChats = new Dictionary<string, BlackChat>();

        public void LoadLocalIPs()
        {
            // Adds only the IPv4 loopback address 127.0.0.1. Being a HashSet, repeated calls leave
            // a single entry.
            LocalIps.Add(IPAddress.Loopback);
        }
    }
}
