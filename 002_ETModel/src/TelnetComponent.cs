/*
 * Hosts the telnet service. Awake starts it on an endpoint, each accepted channel is started at
 * once, and logins are checked against a fixed list of credential hashes. Disposal tears the
 * service down and clears the reference, so Update then does nothing.
 */
namespace ETModel
{
	public class TelnetComponent: Component
	{
		/// <summary>
		/// 授权列表
		/// </summary>
		private static readonly string[] s_AuthDatas = {
			"SHA256_HEX_OF_ACCOUNT_AND_PASSWORD_1"
			,"SHA256_HEX_OF_ACCOUNT_AND_PASSWORD_2"
		};

		protected TelnetService Service;

		public void Awake(System.Net.IPEndPoint iPEndPoint)
		{
			// Registers the code-page encoding provider so that legacy code-page encodings become
			// available through Encoding.GetEncoding.
			System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
			Service = new TelnetService(iPEndPoint, OnAccept);
			Service.OnAuthHandler += OnAuth;
		}

		public void OnAccept(AChannel channel)
		{
			channel.Start();
		}

		/// <summary>
		/// 认证处理
		/// </summary>
		public bool OnAuth(TelnetClient client)
		{
			// A login passes when the lowercase hex SHA-256 of the UTF-8 text "account@password"
			// equals any entry in the list.
			string hash = HashCredential(client.Account + "@" + client.Password);
			foreach (var authData in s_AuthDatas)
			{
				if (hash == authData)
					return true;
			}
			return false;
		}

		private static string HashCredential(string text)
		{
			using (var sha = System.Security.Cryptography.SHA256.Create())
			{
				byte[] digest = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text));
				return System.Convert.ToHexString(digest).ToLowerInvariant();
			}
		}

		public void Update()
		{
			if (Service == null)
				return;

			Service.Update();
		}

		protected override void OnDisposed()
		{
			base.OnDisposed();

			Service?.Dispose();
			Service = null;
		}
	}
}
