/*
 * Runs a role's rename, chat, friend chat, mail, reward board and account binding commands through
 * TestClient on the shared server, plus one world chat box restore called directly on
 * ChatComponentSystem. Mails come from the web admin's HTTP API in SendMail, and the refresh, take
 * and delete commands key on the mail id it returns. The static constructor registers the
 * connection through which the binding test reads the login server's account hash. The chat box
 * test sets App.AppId to 1 for its run and puts the old value back in finally.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A role's own settings, chat and mail through the client's path on the shared test server:
	/// renaming, a chat that another role receives, and a mail that the web admin sends, whose
	/// attachment the role takes.
	/// </summary>
	[Collection("Server")]
	public class RoleChatMailTests
	{
		private const int Rename = 1008, QueryInfo = 1201, ChatSend = 1205, ChatPush = 508;

		private const int FriendApply = 3203, FriendAgree = 3205, FriendChat = 3222, FriendChatPush = 1103, FriendLoadChat = 3223;

		private const int AccountBind = 1029, Unlock = 1004, RewardBoardAccept = 1651;

		private const int MailRefresh = 2202, MailDelete = 2203, MailAttached = 2205;

		private readonly ServerFixture server;

		static RoleChatMailTests()
		{
			// the login server's account bindings in the shared server's Redis database
			Redis.Register("RoleChatMailLogin", new RedisConfig { Type = "RoleChatMailLogin", Host = "127.0.0.1", Port = 6379, DbNo = 13, PoolSize = 1 });
		}

		public RoleChatMailTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void ARoleRenamesChatsToAnotherRoleAndTakesAMailAttachment()
		{
			using TestClient role = this.server.Login();
			using TestClient other = this.server.Login();
			// The last eight digits of the role's id keep the name apart from other roles' names;
			// an id ending in 67890123 gives R67890123.
			string name = "R" + role.ActorId % 100000000;

			// The rename shows in the update's fi.n and in 1201's Basic.figure.
			Assert.Equal(name, role.Command(Rename, new DData("name", name)).QueryData("_update").QueryData("fi").QueryString("n"));
			Assert.Equal(name, role.Command(QueryInfo).QueryData("Basic").QueryData("figure").QueryString("n"));
			Assert.Equal("Name_Same", role.Refused(Rename, new DData("name", name)));

			string text = "hello " + name;
			role.Command(ChatSend, new DData("c", new Chat { Channel = ChatChannel.Share, Type = ChatType.ShareDraw, Message = text }));
			Chat heard = null;
			// Other roles on the shared server may also chat on 508, so up to five pushes are
			// taken until one carries this text. Each Push call removes the push it returns and
			// every push before it.
			for (int i = 0; i < 5 && heard?.Message != text; i++)
			{
				heard = other.Push(ChatPush).Query<Chat>("c");
			}
			Assert.Equal(text, heard.Message);
			Assert.Equal(role.ActorId, heard.ActorId);
			Assert.Equal(name, heard.Name);

			long version = this.SendMail(role, 100);
			DData mail = role.Command(MailRefresh, new DData("version", 0L)).QueryData("data").QueryData(version.ToString());
			Assert.Equal("T", mail.QueryString("title"));
			DData taken = role.Command(MailAttached, new DData("iid", version));
			Assert.Equal(100L, taken.QueryData("_update").QueryData("profile").QueryLong("gold"));
			// Taking the attachment twice is answered rather than refused: the answer carries a
			// message and no _err.
			Assert.Equal("Mail_Attach_Readed", role.Command(MailAttached, new DData("iid", version)).QueryString("msg"));
			role.AssertNoError();
		}

		[Fact]
		public void TheFirstRenameIsFreeTheNextCostsDiamondsAndATakenNameIsRefused()
		{
			using TestClient role = this.server.Login();
			using TestClient other = this.server.Login();
			string name = "F" + role.ActorId % 100000000;

			// The first rename costs nothing. After the other role is refused the same name, a
			// second rename with no diamonds fails; once 200 diamonds are given it succeeds and
			// leaves 0, so it cost all 200.
			role.Command(Rename, new DData("name", name));
			Assert.Equal("Name_Repeat", other.Refused(Rename, new DData("name", name)));
			Assert.Equal("Name_NotEnough_Diamond", role.Refused(Rename, new DData("name", name + "b")));
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1002, "count", 200) }));
			DData update = role.Command(Rename, new DData("name", name + "b")).QueryData("_update");
			Assert.Equal(0L, update.QueryData("profile").QueryLong("diamond"));
		}

		[Fact]
		public void WorldChatWaitsForProgressAndChatsAreFiveSecondsApart()
		{
			using TestClient role = this.server.Login();

			// A new role lacks the progress that world chat needs; a share chat passes, and
			// another one within five seconds is refused.
			Assert.Equal("Chat_WorldLimit", role.Refused(ChatSend, new DData("c", new Chat { Channel = ChatChannel.World, Type = ChatType.Normal, Message = "hi" })));
			role.Command(ChatSend, new DData("c", new Chat { Channel = ChatChannel.Share, Type = ChatType.ShareDraw }));
			Assert.Equal("Chat_Frequently", role.Refused(ChatSend, new DData("c", new Chat { Channel = ChatChannel.Share, Type = ChatType.ShareDraw })));
		}

		[Fact]
		public void AFriendsChatReachesTheFriendAndLoadsBackLater()
		{
			using TestClient role = this.server.Login();
			using TestClient friend = this.server.Login();
			string guid = role.ActorId.UID(), friendGuid = friend.ActorId.UID();
			var chat = new Chat { Channel = ChatChannel.Friend, Type = ChatType.Normal, Message = "hi friend" };

			// A friend chat needs the bond first, which the apply and the friend's agree make.
			Assert.Equal("Friend_NoBind", role.Refused(FriendChat, new DData("guid", friendGuid, "c", chat)));
			role.Command(FriendApply, new DData("guid", friendGuid));
			friend.Command(FriendAgree, new DData("guid", guid));
			role.Command(FriendChat, new DData("guid", friendGuid, "c", chat));
			Assert.Equal("hi friend", friend.Push(FriendChatPush).Query<Chat>("c").Message);
			// The load asks for this role's chat from version 0; the one message brings it to
			// version 1.
			DData loaded = friend.Command(FriendLoadChat, new DData(guid, 0)).QueryData(guid);
			Assert.Equal(1, loaded.QueryInt("version"));
			Assert.Equal("hi friend", loaded.Query<Chat[]>("list")[0].Message);
		}

		[Fact]
		public void AWorldChatBoxRestoredAtAStartTakesTheNextChatAndSavesAgain()
		{
			// the game server's chat store as a start of app 1 finds it (database 9 of this test run)
			Redis.Register("Common", new RedisConfig { Type = "Common", Host = "127.0.0.1", Port = 6379, DbNo = 9, PoolSize = 1 });
			// The field name is prefixed with app id 1, which App.AppId is set to so that Init
			// finds this box.
			var stored = new Dictionary<string, string> { { "1:ChatWorld", Chat.ToString(new List<Chat> { new Chat { Channel = ChatChannel.World, Message = "before" } }) } };
			int appId = App.AppId;
			App.AppId = 1;
			try
			{
				Wait(Redis.COMMON.SafeSetMultiHashAsync(ETHotfix.ChatComponentSystem.HASH_KEY, stored));
				var chat = new ChatComponent();
				Wait(ETHotfix.ChatComponentSystem.Init(chat));
				ETHotfix.ChatComponentSystem.SendToBox(chat, ChatChannel.World, "ChatWorld", new Chat { Channel = ChatChannel.World, Message = "after" });
				// The restored history keeps its chat ahead of the new one, and only the world box
				// exists; Unload then writes the box back.
				Assert.Equal(new[] { "before", "after" }, chat.Box["ChatWorld"].History.Select(c => c.Message));
				Assert.Single(chat.Box);
				Wait(ETHotfix.ChatComponentSystem.Unload(chat));
			}
			finally
			{
				App.AppId = appId;
			}
		}

		private static void Wait(ETTask task)
		{
			TestSetup.RunMainLoop(() => task.IsCompleted);
			task.GetResult();
		}

		[Fact]
		public void ARewardBoardTaskTakesAUnitAndItsPointsOnce()
		{
			using TestClient role = this.server.Login();
			// The unit in slot 101 of the role's team 1, as the login entry lists it.
			long unit = role.Entry.QueryData("role").QueryData("teams").QueryData("1").QueryData("l").QueryLong("101");

			// Unlocking system 13 sends the reward board in the update, and its first task is the
			// one accepted with that unit.
			DData boards = role.Command(Unlock, new DData("id", 13)).QueryData("_update").QueryData("rboard");
			string board = boards.Keys.First();
			var accept = new DData("IID", board.UID(), "List", new[] { unit });
			// Without points the task is refused. 1500 of item 1271 covers them, the task's s
			// turns to 1, and a second accept finds it working.
			Assert.Equal("RewardBoard_NoEnoughPoints", role.Refused(RewardBoardAccept, accept));
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1271, "count", 1500) }));
			DData update = role.Command(RewardBoardAccept, accept).QueryData("_update");
			Assert.Equal(1, update.QueryData("rboard").QueryData(board).QueryInt("s"));
			Assert.Equal("RewardBoard_Working", role.Refused(RewardBoardAccept, accept));
			role.AssertNoError();
		}

		[Fact]
		public void ABoundAccountLeadsToTheRoleUnderItsChannel()
		{
			using TestClient role = this.server.Login();
			string account = "b" + role.ActorId % 1000000000;

			role.Command(AccountBind, new DData("account", account));
			// The login server keys a bound account by its channel-formatted name and keeps the
			// role's UID under district 100001.
			ETTask<DData> bound = Redis.GetConnection("RoleChatMailLogin").LoadDDataAsync(account.FormatAccount(GameChannel.None));
			TestSetup.RunMainLoop(() => bound.IsCompleted);
			Assert.Equal(role.ActorId.UID(), bound.GetResult()?.QueryString("100001"));
		}

		[Fact]
		public void DeletingAMailGivesItsUntakenAttachmentFirst()
		{
			using TestClient role = this.server.Login();
			long version = this.SendMail(role, 30);

			// The mail id is sent as an int in the list. Deleting pays the untaken 30 gold, and a
			// delete with no list is refused.
			DData deleted = role.Command(MailDelete, new DData("list", new[] { (int)version }));
			Assert.Equal(30L, deleted.QueryData("_update").QueryData("profile").QueryLong("gold"));
			// A district mail that another test sent may stand beside it on the shared server.
			Assert.Null(role.Command(MailRefresh, new DData("version", 0L)).QueryData("data")?.QueryData(version.ToString()));
			Assert.Equal("Data_Error", role.Refused(MailDelete));
		}

		/// <summary>
		/// The web admin's mail with gold to the role; gives back the mail's id, the version the role is told.
		/// </summary>
		private long SendMail(TestClient role, int gold)
		{
			// One Gold attachment of the given amount, for district 100001, titled T.
			string body = $"{{\"role\":\"{role.ActorId.UID()}\",\"title\":\"T\",\"content\":\"C\",\"dist\":100001,\"attach\":[{{\"t\":\"Gold\",\"num\":{gold}}}]}}";
			using var http = new HttpClient();
			// The shipped rows' port 20013, moved by this run's offset, serves the admin API.
			HttpResponseMessage answer = http.PostAsync($"http://127.0.0.1:{this.server.MovedPort(20013)}/admin/api/SendMailRoleAttach",
				new StringContent(body, Encoding.UTF8)).GetAwaiter().GetResult();
			Assert.Contains("\"code\":0", answer.Content.ReadAsStringAsync().GetAwaiter().GetResult());
			return role.Push(7).QueryLong("version");
		}
	}
}
