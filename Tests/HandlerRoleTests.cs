using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The role a message handler of Hotfix.dll registers on, which matters only when the roles
	/// run as separate processes (AllServer hosts them all): a message is handled by the role it
	/// is sent to, where the components its handler uses live.
	/// </summary>
	public class HandlerRoleTests
	{
		private static readonly List<(Type Handler, AppType Role)> Handlers = typeof(ETHotfix.DBInsertRequestHandler).Assembly.GetTypes()
			.Where(type => type.GetCustomAttribute<MessageHandlerAttribute>() != null)
			.Select(type => (type, type.GetCustomAttribute<MessageHandlerAttribute>().Type))
			.ToList();

		/// <summary>
		/// The commands and notices to a game server (named *2G_: from the cross, region, login and
		/// other game servers) use the game server's components (legions, ranks, themes, figures).
		/// </summary>
		[Fact]
		public void MessagesToTheGameServerAreHandledThere()
		{
			var toGame = Handlers.Where(h => Regex.IsMatch(h.Handler.Name, "^(CMD|MSG)_[A-Z0-9]+2G_")).ToList();
			Assert.Contains(toGame, h => h.Handler.Name == "CMD_G2G_LEGION_JOIN");
			Assert.All(toGame, h => Assert.True(h.Role.HasFlag(AppType.GameServer), $"{h.Handler.Name}: {h.Role}"));
		}

		/// <summary>
		/// Every DB request (DBProxyComponent sends each to the MongoServer row) is handled on each
		/// role that hosts the DB: the MongoServer, and the Manager and Charge servers, which are
		/// their own.
		/// </summary>
		[Fact]
		public void EveryDBRequestIsHandledOnEachRoleThatHostsTheDB()
		{
			var requests = typeof(DBInsertRequest).Assembly.GetTypes().Where(t => Regex.IsMatch(t.Name, "^DB[A-Za-z]+Request$") && typeof(IRequest).IsAssignableFrom(t)).ToList();
			Assert.Equal(11, requests.Count);
			foreach (Type request in requests)
			{
				(Type Handler, AppType Role) handler = Handlers.Single(h => h.Handler.BaseType.IsGenericType && h.Handler.BaseType.GetGenericArguments()[0] == request);
				Assert.True(handler.Role.HasFlag(AppType.IMongoServer), $"{handler.Handler.Name}: {handler.Role}");
			}
		}
	}
}
