using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// An operator's HTTP calls to the shared test server's manager (/admin/ and /audit/), and a
	/// player's login with an account it already has, which the web admin tests need beside
	/// ServerFixture.
	/// </summary>
	internal static class WebAdminClient
	{
		private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		/// <summary>
		/// An /admin/api/ operation with JSON args, as the session of token when one is given.
		/// </summary>
		public static DData Api(ServerFixture server, string api, DData args, string token = null)
		{
			return Post(server, "admin/api/" + api, new StringContent(args.ToString(), Encoding.UTF8, "application/json"), token);
		}

		/// <summary>
		/// An admin user's login (its password sent as Base64); the answer's data holds the token.
		/// </summary>
		public static DData Login(ServerFixture server, string account, string password)
		{
			DData args = new DData("account", account, "password", Convert.ToBase64String(Encoding.UTF8.GetBytes(password)));
			return Post(server, "admin/login", new StringContent(args.ToString(), Encoding.UTF8, "application/json"), null);
		}

		/// <summary>
		/// An /audit/ request with form fields, signed as the audit server checks: MD5 of its secret
		/// and each signed field as key=value, in the order given.
		/// </summary>
		public static DData Audit(ServerFixture server, string path, Dictionary<string, string> form, params string[] signed)
		{
			StringBuilder sign = new StringBuilder("YOUR_APP_SECRET");
			foreach (string key in signed)
			{
				sign.Append(key).Append('=').Append(form[key]);
			}
			form["sign"] = Security.MD5(sign.ToString());
			return Post(server, "audit/" + path, new FormUrlEncodedContent(form), null);
		}

		/// <summary>
		/// Logs in again with an account the server knows (password "pw", as TestClient registers
		/// it) up to the game server; gives back the refusal of the login or the game login, null
		/// when the role entered.
		/// </summary>
		public static string GameLogin(ServerFixture server, string gameAccount)
		{
			NetOuterComponent network = new NetOuterComponent();
			try
			{
				network.Awake(NetworkProtocol.TCP, 2);
				network.MessagePacker = new ProtobufPacker();
				network.MessageDispatcher = new Ignore();
				network.MultiPacketHandler = new ProtobufMultiPacket();
				Session login = network.Connect($"127.0.0.1:{server.MovedPort(20091)}");
				string account = gameAccount.Substring(0, gameAccount.IndexOf('@'));
				DData user = DData.RestoreJson(Call<A2C_Login>(login, new C2A_Login { Account = account, Password = "pw" }).Message).QueryData("user");
				DData extensions = new DData("_device", "d1", "_user", new DData(), "userId", user.QueryString("userId"), "token", user.QueryString("token"));
				L2C_Login dist = Call<L2C_Login>(login, new C2L_Login { DistId = 100001, Account = gameAccount, Version = "1.0.0", Data = extensions.ToProtoBytes() });
				if (!string.IsNullOrEmpty(dist.Message))
				{
					return dist.Message;
				}
				Session game = network.Connect(dist.Address);
				G2C_Login entered = Call<G2C_Login>(game, new C2G_Login { Key = DData.FromProtoBytes(dist.Data).QueryLong("cookie"), Account = gameAccount, Version = "1.0.0" });
				return string.IsNullOrEmpty(entered.Message) ? null : entered.Message;
			}
			finally
			{
				network.Dispose();
			}
		}

		/// <summary>
		/// A GET of a path on a role's HTTP port (the dist server's /Dist/ and /Version/).
		/// </summary>
		public static DData Get(ServerFixture server, int basePort, string path)
		{
			return DData.RestoreJson(http.GetStringAsync($"http://127.0.0.1:{server.MovedPort(basePort)}/{path}").GetAwaiter().GetResult());
		}

		private class Ignore: IMessageDispatcher
		{
			public void Dispatch(Session session, ushort opcode, object message)
			{
			}
		}

		private static T Call<T>(Session session, IRequest request) where T: IResponse
		{
			ETTask<IResponse> task = session.Call(request);
			TestSetup.RunMainLoop(() => task.IsCompleted);
			Assert.True(task.IsCompleted, $"{request.GetType().Name} unanswered");
			return (T)task.GetResult();
		}

		/// <summary>
		/// A POST of a path on a role's HTTP port, with one header where its name is given; gives back
		/// the answer's text.
		/// </summary>
		public static string Post(ServerFixture server, int basePort, string path, HttpContent content, string header, string value)
		{
			using HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, $"http://127.0.0.1:{server.MovedPort(basePort)}/{path}") { Content = content };
			if (header != null)
			{
				request.Headers.TryAddWithoutValidation(header, value);
			}
			using HttpResponseMessage response = http.Send(request);
			return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
		}

		private static DData Post(ServerFixture server, string path, HttpContent content, string token)
		{
			return DData.RestoreJson(Post(server, 20013, path, content, token == null ? null : "Authorization", "Bearer " + token));
		}
	}
}
