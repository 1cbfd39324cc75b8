/*
 * Holds a string-to-string word table, a set of channel ids, a share task, and WeChat access-token
 * state: the token, its expiry time and the message-check URL.
 */
using System.Collections.Generic;

namespace ETModel
{
	public class WordFilterComponent: SingleComponent<WordFilterComponent>
	{
		public Dictionary<string, string> Datas = new Dictionary<string, string>();
		public HashSet<int> WeChatChannel = new HashSet<int>();
		
		public ShareTask Task;
		public string WeChatAccessToken;
		public long WeChatTokenExpiredTime;
		public string WeChatMessageCheckUrl;
	}
}
