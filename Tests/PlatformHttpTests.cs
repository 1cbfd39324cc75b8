using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The platform's HTTP services on the shared test server, each request signed as the code checks
	/// it (the placeholder secrets the code ships with): the ProxyServer's /hive/ bonus and dist, a web
	/// mall's products and order (/webpay/), which the ChargeServer's store callback (/store/) pays.
	/// </summary>
	[Collection("Server")]
	public class PlatformHttpTests
	{
		private readonly ServerFixture server;

		public PlatformHttpTests(ServerFixture server)
		{
			this.server = server;
		}

		private DData Post(int basePort, string path, string body, string apiHash = null)
		{
			string text = WebAdminClient.Post(this.server, basePort, path, new StringContent(body, Encoding.UTF8, "application/json"), apiHash == null ? null : "Apihash", apiHash);
			return text.StartsWith("{") ? DData.RestoreJson(text) : new DData("text", text);
		}

		/// <summary>
		/// Signs args as the mall and store do: MD5 of the non-empty fields sorted by key as key=value
		/// joined by '&amp;', followed by the tail (the secret).
		/// </summary>
		private DData Signed(int basePort, string path, string tail, DData args)
		{
			List<string> keys = args.Keys.ToList();
			keys.Sort();
			args.Set("sign", Security.MD5(string.Join("&", keys.Select(key => key + "=" + args.Query(key))) + tail));
			return this.Post(basePort, path, args.ToString());
		}

		[Fact]
		public void AHiveBonusReachesTheRolesMailAndABadHashIsRefused()
		{
			using TestClient role = this.server.Login();
			string body = new DData("idCategory", "playerid", "gameIndex", 3066, "id", role.Account + "@none", "serverId", "100001",
				"reason", "event", "transactionId", role.Account, "detail", new List<DData> { new DData("action", "s", "assetCode", "1001", "amount", 100) },
				"templateMessage", new DData("ko", new DData("title", "Bonus", "body", "A bonus"))).ToString();
			string hash = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes("<HIVE_API_HASH_SALT>" + body))).ToLowerInvariant();

			Assert.Equal(20000, this.Post(20043, "hive/bonus", body, hash).QueryInt("code"));
			string mail = role.Command(2202).QueryData("data").First(kv => ((DData)kv.Value).QueryString("title") == "Bonus").Key;
			Assert.Equal(100, role.Command(2205, new DData("iid", long.Parse(mail))).QueryData("_update").QueryData("profile").QueryLong("gold"));
			role.AssertNoError();
			Assert.Equal(40002, this.Post(20043, "hive/bonus", body, new string('0', 40)).QueryInt("code"));
			// The refusal's error reaches the shared log a moment after the answer; it is awaited here so
			// that the next test's clean-log check does not read it.
			for (int i = 0; i < 50 && !this.server.Log.Contains("Apihash:[" + new string('0', 40)); i++)
			{
				System.Threading.Thread.Sleep(100);
			}
		}

		[Fact]
		public void HiveDistListsTheDistrictOfTheAccountsRole()
		{
			using TestClient role = this.server.Login();
			DData server = this.Post(20043, $"hive/dist?cs_code={role.Account}%40none", "").QueryData("data").QueryDataList("server_list").Single();
			Assert.Equal("100001", server.QueryString("server_id"));
			Assert.Equal(role.Entry.QueryData("role").QueryData("fi").QueryString("n"),
				server.QueryData("additionalinfo").QueryData("user_detail").QueryString("nickname"));
			Assert.Equal(201, this.Post(20043, "hive/dist?cs_code=nobody%40none", "").QueryInt("code"));
			role.AssertNoError();
		}

		[Fact]
		public void AWebMallsProductIsOrderedAndTheStoresSignedCallbackPaysTheRole()
		{
			using TestClient role = this.server.Login();
			string guid = role.ActorId.UID();
			DData Mall() => new DData("appId", 1417, "serverId", "100001", "roleId", guid);
			Assert.Equal(1001, this.Signed(20043, "webpay/products", "&wrong", Mall()).QueryInt("code"));
			DData product = this.Signed(20043, "webpay/products", "&YOUR_QQ_1417_SECRET", Mall()).QueryDataList("products").Single();
			Assert.Equal("diamond_6", product.QueryString("id"));

			DData order = this.Signed(20043, "webpay/newOrder", "&YOUR_QQ_1417_SECRET", Mall().Set("productId", "diamond_6")).QueryData("result");
			string billNo = order.QueryString("cpOrderID");
			Assert.False(role.Command(1403).ContainsKey(billNo));
			Assert.Equal("SUCCESS", this.Signed(20073, "store/qqsy", "&key=YOUR_APP_SECRET_1417", new DData("appId", 1417, "cpOrderID", billNo,
				"callBackInfo", order.QueryString("callBackInfo"), "orderStatus", "SUCCESS", "amount", 600, "currency", "CNY", "orderId", "qq" + billNo)).QueryString("text"));
			// the paid order reaches the role a moment later, which 1403 then lists
			role.Push(507, push => push.ContainsKey(billNo));
			Assert.Equal(1, role.Command(1403).QueryData(billNo).QueryInt("state"));
			role.Command(1404, new DData("billNo", billNo));
			string mail = role.Command(2202).QueryData("data").First(kv => ((DData)kv.Value).QueryString("title") == "Mall").Key;
			Assert.Equal(60, role.Command(2205, new DData("iid", long.Parse(mail))).QueryData("_update").QueryData("profile").QueryLong("diamond"));
			role.AssertNoError();
		}
	}
}
