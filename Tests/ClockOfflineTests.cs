using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The clock's work on a role that has logged off, on a server of its own (it shifts the
	/// clock): the shift recycles the logged-off role (its heartbeat is then days old) while the
	/// day's jobs queue actions on it, and the role, saved whole, logs in again on the new day.
	/// </summary>
	[Collection("Server")]
	public class ClockOfflineTests
	{
		/// <summary>
		/// A level-60 role logs off; another role shifts the clock ten days. The day's actions on
		/// the recycled role run nothing (no error through its missing role), and the role, loaded
		/// again from its saved castle (UnitId 90001, level 60), logs in and shows level 60.
		/// </summary>
		[Fact]
		public void ALevelSixtyRoleLoggedOffAcrossShiftedDaysLogsInAgain()
		{
			using TestServer own = new TestServer(2, 11);
			string account;
			using (TestClient first = own.Login())
			{
				account = first.Account;
				first.Gm("unit_oper", new DData("type", "castle_lv", "lv", 60));
			}
			using TestClient other = own.Login();
			other.Gm("shift_time", new DData("value", 864000));
			try
			{
				other.Push(6, push => push.QueryData("_update").ContainsKey("daily"));
				using TestClient back = own.Login(account);
				Assert.Equal(60, back.Command(1201).QueryData("Basic").QueryData("figure").QueryInt("lv"));
			}
			finally
			{
				other.Gm("shift_time", new DData("value", 0));
			}
			other.AssertNoError();
		}
	}
}
