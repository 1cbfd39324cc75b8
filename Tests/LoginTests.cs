/*
 * Runs AccountServerComponent in-process against a Redis database 9 registered in the static
 * constructor, without the shared test server. One test registers a fresh account, tries a wrong
 * and a right password, and checks that VerifyLogin accepts only the matching user id and token.
 * The other test swaps Settings.SignKey to show that the "syroot" login takes the current key and
 * comes back as GM.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ETHotfix;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The account server's part of a client login, against the redis-server on 127.0.0.1:6379
	/// (database 9, an account of this run): the password login hands out the token that the
	/// login server's verify (command 2001) then checks.
	/// </summary>
	[Collection("MainLoop")]
	public class LoginTests
	{
		/// <summary>
		/// A new account for every run, so the first Register succeeds and the second hits
		/// User_Account_Registed even on a reused database.
		/// </summary>
		private static readonly string Account = "t" + Guid.NewGuid().ToString("N");

		/// <summary>
		/// Each option and component is added only when absent, because others in the "MainLoop"
		/// collection may already have set them up.
		/// </summary>
		static LoginTests()
		{
			Game.EventSystem.Add("ETModel", typeof(Game).Assembly);
			if (App.Options == null)
			{
				App.Prepare(new Options { TempRoot = Path.GetFullPath("LoginTestsTemp") });
			}
			Redis.Register("Account", new RedisConfig { Type = "Account", Host = "127.0.0.1", Port = 6379, DbNo = 9, PoolSize = 4 });
			if (CoroutineLockComponent.Instance == null)
			{
				Game.Scene.AddComponent<CoroutineLockComponent>();
			}
			if (TimerComponent.Instance == null)
			{
				Game.Scene.AddComponent<TimerComponent>();
			}
			Game.Scene.AddSingleton<AccountUserComponent>();
		}

		[Fact]
		public async Task AnAccountLogsInWithItsPasswordAndOnlyItsUserIdAndTokenPassTheVerify()
		{
			AccountServerComponent server = Game.Scene.AddSingleton<AccountServerComponent>();
			Assert.True(ErrType.IsSuccess(await server.Register(Account, "pw")));
			Assert.Equal("User_Account_Registed", ErrType.GetErrorDesc(await server.Register(Account, "pw")));

			Assert.Equal("User_Password_Wrong", ErrType.GetErrorDesc(await server.Login(Account, "bad")));
			DData user = (await server.Login(Account, "pw")).QueryData("user");
			string userId = user.QueryString("userId");
			string token = user.QueryString("token");
			Assert.False(string.IsNullOrEmpty(token));

			// VerifyLogin takes the account formatted for the channel, not the raw account.
			string gameAccount = Account.FormatAccount(GameChannel.None);
			Assert.Equal("User_Wrong_Token", ErrType.GetErrorDesc(await server.VerifyLogin(gameAccount, userId, token + "x")));
			Assert.Equal("User_Wrong_UserId", ErrType.GetErrorDesc(await server.VerifyLogin(gameAccount, userId + "x", token)));
			DData verified = await server.VerifyLogin(gameAccount, userId, token);
			Assert.Equal(Account, verified.QueryData("user").QueryString("account"));
		}

		[Fact]
		public async Task TheRootAccountTakesTheSignKeyOfTheSettings()
		{
			AccountServerComponent server = Game.Scene.AddSingleton<AccountServerComponent>();
			// The built-in key is kept so that the finally block restores it, even when an
			// assertion fails.
			string builtIn = App.Options.Settings.SignKey;
			App.Options.Settings.SignKey = "k" + Guid.NewGuid().ToString("N");
			try
			{
				// Once the key is replaced, the built-in one no longer logs in.
				Assert.False(ErrType.IsSuccess(await server.Login("syroot", builtIn)));
				Assert.True((await server.Login("syroot", App.Options.Settings.SignKey)).QueryData("user").QueryBoolean("isGm"));
			}
			finally
			{
				App.Options.Settings.SignKey = builtIn;
			}
		}
	}
}
