/*
 * Runs the web admin command API. The constructor scans this class for public methods tagged with
 * WebAdminApiAttribute and stores each one, under its method name, as a delegate in a
 * case-insensitive table. The Execute overloads look a command up in that table, run the handler
 * and turn the admin exception types into AdminResult responses. The overload that takes a user
 * also checks permission bits, limits how often the user may act, writes audit records and handles
 * idempotent commands. Handlers check their DData arguments and pass work to game, login, charge
 * or dist servers through the shared Send helpers, which wrap the arguments in an oper envelope
 * and collect failures per target. Scheduled admin tasks come back in through Invoke with an
 * argument set built from the stored task.
 */
using ETModel;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace ETHotfix
{
	/// <summary>
	/// The instance is a stateless dispatcher apart from its two lookup tables, its regexes and the
	/// default channel. Every handler has the same (AdminUser, DData) to ETTask&lt;DData&gt; shape,
	/// so the constructor can bind it as a delegate. Handlers report results as AdminResult DData
	/// values, or by throwing the WebAdminMissArgument, WebAdminBadArgument or WebAdminGrant
	/// exceptions, which Execute catches.
	/// </summary>
	public class WebAdminApi : IWebAdminApi
	{
		/// <summary>
		/// Name of the Redis hash on Redis.GLOBAL that holds admin accounts. Each field is an
		/// account name and each value is the serialized AdminUser. UserAdd, UserDelete and
		/// UserGetAll read and write this hash directly.
		/// </summary>
		public const string HASH_KEY = "admin";
		public const string VERSION_KEY = "admin_version";

		/// <summary>
		/// Accepts 3 to 8 letters or digits, ignoring case. For example "Ab1" matches, while "ab"
		/// (too short), "abcdefghi" (nine characters) and "ab_c" (underscore) do not.
		/// </summary>
		protected Regex m_AccountRegex = new Regex(@"^[a-z0-9]{3,8}$", RegexOptions.IgnoreCase);
		/// <summary>
		/// Accepts 8 to 16 characters made of digits, letters or non-word symbols. The two
		/// lookaheads reject strings made only of digits or only of letters. So "12345678" and
		/// "abcdefgh" fail, while "abc12345" and "abcdefg!" pass. Callers test the Base64-decoded
		/// password, not the raw argument.
		/// </summary>
		protected Regex m_PasswordRegex = new Regex(@"^(?![0-9]+$)(?![a-zA-Z]+$)[0-9A-Za-z\W]{8,16}$");
		/// <summary>
		/// Read once, when the instance is built. The blacklist and whitelist handlers use it
		/// whenever the "channel" argument is missing or empty.
		/// </summary>
		private readonly string m_DefaultChannel = App.Options.Channel;

		/// <summary>
		/// Maps a handler name to a delegate bound to this instance. Because the key comparer
		/// ignores case, "usersetpassword" and "UserSetPassword" find the same handler.
		/// </summary>
		private readonly Dictionary<string, Func<AdminUser, DData, ETTask<DData>>> m_Api;
		/// <summary>
		/// Holds the same keys as m_Api, because the constructor adds to both together.
		/// Execute(user, ...) can therefore use the indexer here once the m_Api lookup has
		/// succeeded.
		/// </summary>
		private readonly Dictionary<string, WebAdminApiAttribute> m_Attributes;

		public WebAdminApi()
		{
			// Both tables use an invariant culture, case-insensitive comparer, so command names
			// from the web side need not match the method name's casing.
			m_Api = new Dictionary<string, Func<AdminUser, DData, ETTask<DData>>>(StringComparer.InvariantCultureIgnoreCase);
			m_Attributes = new Dictionary<string, WebAdminApiAttribute>(StringComparer.InvariantCultureIgnoreCase);

			Type funcType = typeof(Func<AdminUser, DData, ETTask<DData>>);
			// Only methods that carry WebAdminApiAttribute are registered. Overloads without the
			// attribute, such as the private static SetEnableDist(int, DData), are skipped. Two
			// tagged methods whose names differ only in casing would make Dictionary.Add throw
			// here.
			foreach (var mi in GetType().GetMethods(Reflection.BindingPublicInvoker))
			{
				WebAdminApiAttribute aa = mi.GetCustomAttribute<WebAdminApiAttribute>();
				if (aa != null)
				{
					// Delegate.CreateDelegate binds the method to this instance. It throws if a
					// tagged method's signature differs from (AdminUser, DData) returning
					// ETTask<DData>, so every tagged handler must keep exactly that shape.
					m_Api.Add(mi.Name, Delegate.CreateDelegate(funcType, this, mi) as Func<AdminUser, DData, ETTask<DData>>);
					m_Attributes.Add(mi.Name, aa);
				}
			}
		}

		/// <summary>
		/// Runs a command without a user through Call and returns the response as JSON text. The
		/// scheduled-task runners below use it, and they log the returned string.
		/// </summary>
		public async static ETTask<string> Invoke(string cmd, DData args)
		{
			DData response = await Call(cmd, args);
			return Serializer.JsonText.Serialize(response);
		}

		/// <summary>
		/// Call stamps a "_tid" only when args has none, so an id set earlier through the public
		/// SetTransactionId survives. It then hands the command to WebAdminSystem.Execute on the
		/// WebAdminComponent singleton.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static ETTask<DData> Call(string cmd, DData args)
		{
			SetTransactionId(args);
			return WebAdminSystem.Execute(SingleComponent<WebAdminComponent>.Instance, cmd, args);
		}

		/// <summary>
		/// This overload takes no user. It runs the handler as the component's Root user and skips
		/// the permission, frequency, audit and idempotency steps of the user overload. The command
		/// name is matched as given, without removing dashes.
		/// </summary>
		public async ETTask<DData> Execute(string cmd, DData args)
		{
			if (args == null) return AdminResult.Argument;

			// An unknown command name returns NotSupport before any handler runs.
			if (!m_Api.TryGetValue(cmd, out var api)) return AdminResult.NotSupport;

			try
			{
				return await api.Invoke(SingleComponent<WebAdminComponent>.Instance.Root, args);
			}
			catch (WebAdminGrantException)
			{
				// The four catch blocks turn handler exceptions into responses. A grant failure
				// becomes Privilege, a missing argument becomes error 1001 with the argument name
				// as the message, and a bad argument uses its own Code. Anything else is logged
				// and wrapped by AdminResult.Exception.
				return AdminResult.Privilege;
			}
			catch (WebAdminMissArgumentException e)
			{
				return AdminResult.Error(1001, e.Message);
			}
			catch (WebAdminBadArgumentException e)
			{
				return AdminResult.Error(e.Code);
			}
			catch (Exception e)
			{
				Log.Error(e);
				return AdminResult.Exception(e);
			}
		}

		/// <summary>
		/// This is the full pipeline for a signed-in admin. In order, it resolves the handler,
		/// checks permission, applies the rate limit, logs, assigns a transaction id, writes the
		/// audit record, runs the handler and, for idempotent commands, writes failures back. It
		/// maps exceptions the same way as the user-less overload but stores the result in response
		/// instead of returning early.
		/// </summary>
		public async ETTask<DData> Execute(AdminUser user, string cmd, DData args)
		{
			if (args == null) return AdminResult.Argument;

			// Dashes are removed before the lookup, so "user-set-password" resolves to
			// UserSetPassword. The original cmd, with its dashes, is what gets logged and stored
			// in LastOper.
			string api = cmd.Replace("-", "", StringComparison.InvariantCulture);
			if (!m_Api.TryGetValue(api, out var func)) return AdminResult.NotSupport;

			WebAdminApiAttribute attrib = m_Attributes[api];

			// 权限检查
			if (user.Privilege < 99)
			{
				// Only users below privilege 99 have their permission bits checked against the
				// attribute. Privilege 99 and above passes every permission check here, although
				// handlers may still call Privilege() themselves.
				if (!user.CheckPermission(attrib.Permission)) return AdminResult.Privilege;
			}

			// A Frequency above zero means the user must wait that long after their previous
			// command of any kind. LastOperTime is shared by all commands. For example, with
			// Frequency 5 and LastOperTime 100, a call at Now 103 is rejected (105 > 103), while a
			// call at 105 or later goes through.
			if (attrib.Frequency > 0)
			{
				if (user.LastOperTime + attrib.Frequency > DateMgr.Game.Now)
					return AdminResult.Frequency;
			}

			DData response = null;
			string transactionId = null;
			try
			{
				// If args contains a "password" key, the whole argument set is logged as "***",
				// not just that field.
				Log.Info($"{user.Account} execute: {cmd}/{(args.ContainsKey("password") ? "***" : args.ToString())}");
				// LastOper and LastOperTime are updated before the handler runs, so a command that
				// later fails or throws still counts toward the frequency limit.
				user.LastOper = cmd;
				user.LastOperTime = DateMgr.Game.Now;

				// Takes "_tid" out of args before the handler sees it. When it is missing, a new
				// id is made, unless the second argument is true, in which case a missing-argument
				// exception is thrown and caught below.
				transactionId = GetTransactionId(args, attrib.Idempotent && VER.False);

				if (attrib.Idempotent)
				{
					// For idempotent commands, a non-null result from TryInsertAsync is returned
					// to the caller unchanged and the handler is not invoked. A null result lets
					// the handler run.
					response = await AdminAuditLog.TryInsertAsync(user, transactionId, cmd, args);
					if (response != null)
					{
						return response;
					}
				}
				else
				{
					// Non-idempotent commands are only logged to the audit trail and then always
					// run.
					AdminAuditLog.Log(user, transactionId, cmd, args);
				}

				response = await func.Invoke(user, args);
			}
			catch (WebAdminGrantException)
			{
				response = AdminResult.Privilege;
			}
			catch (WebAdminMissArgumentException e)
			{
				response = AdminResult.Error(1001, e.Message);
			}
			catch (WebAdminBadArgumentException e)
			{
				response = AdminResult.Error(e.Code);
			}
			catch (Exception e)
			{
				Log.Error(e);
				response = AdminResult.Exception(e);
			}

			// Only idempotent commands that failed, and that reached the point of getting a
			// transaction id, have their audit row updated with the serialized failure. Successful
			// responses are not written back here. If an exception was thrown before
			// GetTransactionId ran, transactionId is still null and this step is skipped.
			if (attrib.Idempotent && !string.IsNullOrEmpty(transactionId) && !AdminResult.IsSuccess(response))
				AdminAuditLog.Update(transactionId, Serializer.JsonText.Serialize(response));

			return response;
		}

		/// <summary>
		/// Overwrites any existing "_tid". Because Call only adds a tid when none is present, the
		/// value set here is the one Execute later reads.
		/// </summary>
		public static void SetTransactionId(DData data, string transactionId)
		{
			data.Set("_tid", transactionId);
		}

		/// <summary>
		/// Adds a generated "_tid" only when args lacks one. This is the default Call relies on.
		/// </summary>
		private static void SetTransactionId(DData data)
		{
			if (!data.ContainsKey("_tid"))
			{
				data.Set("_tid", RadixHelper.UID(IdGenerater.GenerateId()));
			}
		}

		/// <summary>
		/// The read-then-remove order matters. Handlers receive args without "_tid", so the id
		/// never reaches the forwarded payloads. An empty or missing id is replaced by a new one
		/// unless require is true.
		/// </summary>
		private static string GetTransactionId(DData args, bool require)
		{
			string transactionId = args.QueryString("_tid");
			args.Remove("_tid");

			if (string.IsNullOrEmpty(transactionId))
			{
				if (require) throw new WebAdminMissArgumentException("_tid");
				transactionId = RadixHelper.UID(IdGenerater.GenerateId());
			}

			return transactionId;
		}

		/// <summary>
		/// Every message sent to another server uses this two-key envelope: "oper" holds the
		/// AdminOper as an int and "args" holds the handler's payload.
		/// </summary>
		private static DData BuildOperArgs(AdminOper oper, DData args)
		{
			DData data = new DData(2);
			data.Set("oper", (int)oper);
			data.Set("args", args);
			return data;
		}

		/// <summary>
		/// Sends to one server and returns its response as SendOper produced it, with no failure
		/// aggregation.
		/// </summary>
		public static async ETTask<DData> Send(AServerConfig config, AdminOper oper, DData args)
		{
			DData oargs = BuildOperArgs(oper, args);
			DData response = await SendOper(config.InnerIPPort, oargs);
			return response;
		}

		/// <summary>
		/// Sends the same envelope to every config in the list as tasks run together, and waits for
		/// all of them. Non-success responses are gathered in failure. Any failure gives error 1008
		/// with that map, and an empty list gives Success.
		/// </summary>
		public static async ETTask<DData> Send(IEnumerable<AServerConfig> list, AdminOper oper, DData args)
		{
			DData oargs = BuildOperArgs(oper, args);

			DData failure = new DData();
			using (MultiTask task = MultiTask.Create())
			{
				foreach (var config in list)
				{
					task.Add(Send(failure, config, oargs));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		/// <summary>
		/// Same as the list overload, except configs the selector rejects get nothing and cannot
		/// appear in the failure map.
		/// </summary>
		public static async ETTask<DData> Send(IEnumerable<AServerConfig> list, AdminOper oper, DData args, Func<AServerConfig, bool> selector)
		{
			DData oargs = BuildOperArgs(oper, args);

			DData failure = new DData();
			using (MultiTask task = MultiTask.Create())
			{
				foreach (var config in list)
				{
					if (!selector(config)) continue;
					task.Add(Send(failure, config, oargs));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		/// <summary>
		/// Does not aggregate. The handler receives every response from the selected servers,
		/// successes and failures alike, and the caller decides what to keep.
		/// </summary>
		private static async ETTask Send(IEnumerable<AServerConfig> list, AdminOper oper, DData args, Func<AServerConfig, bool> selector, Action<DData> handler)
		{
			DData oargs = BuildOperArgs(oper, args);

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var config in list)
				{
					if (!selector(config)) continue;
					task.Add(Send(config, oargs, handler));
				}

				await task.Run();
			}
		}

		/// <summary>
		/// Sends to one server and passes whatever SendOper returns straight to the handler.
		/// </summary>
		async static ETTask Send(AServerConfig config, DData args, Action<DData> handler)
		{
			handler(await SendOper(config.InnerIPPort, args));
		}

		/// <summary>
		/// Records only non-success responses. Game server entries are keyed by DistIdStr and other
		/// servers by AppIdStr, so two configs with the same key leave only the last response
		/// written.
		/// </summary>
		private static async ETTask Send(DData result, AServerConfig config, DData args)
		{
			DData response = await SendOper(config.InnerIPPort, args);
			if (!AdminResult.IsSuccess(response))
			{
				GameServerConfig gameConfig = config as GameServerConfig;
				if (gameConfig != null)
				{
					result.Set(gameConfig.DistIdStr, response);
				}
				else
				{
					result.Set(config.AppIdStr, response);
				}
			}
		}

		/// <summary>
		/// Sends the envelope as inner command 1007 through InnerCommand.Post and collects no
		/// responses, so callers get no per-server result.
		/// </summary>
		public static async ETTask Post(IEnumerable<AServerConfig> list, AdminOper oper, DData args)
		{
			DData oargs = BuildOperArgs(oper, args);
			InnerCommand.Post(list, 1007, oargs);
		}

		public static async ETTask Post(IEnumerable<AServerConfig> list, AdminOper oper, DData args, Func<AServerConfig, bool> selector)
		{
			DData oargs = BuildOperArgs(oper, args);
			InnerCommand.Post(list, 1007, oargs, selector);
		}

		/// <summary>
		/// Each request is inner command 1005. A transport-level failure, as judged by ErrType,
		/// becomes error 1006 carrying the error description. Otherwise the admin server's own
		/// response is returned unchanged, so callers still check AdminResult.IsSuccess on it.
		/// </summary>
		private static async ETTask<DData> SendOper(System.Net.IPEndPoint innerIPPort, DData args)
		{
			DData response = await InnerCommand.Send(innerIPPort, 1005, args);
			if (!ErrType.IsSuccess(response)) return AdminResult.Error(1006, ErrType.GetErrorDesc(response));
			return response;
		}

		/// <summary>
		/// Routes to a game server for one role or party id. An empty id gives 5001. The dist
		/// number is tried first. If that finds no server, the server is looked up from the app id
		/// derived from the id. An exception in that step is logged and gives 5007, and a lookup
		/// that still yields null gives 4001.
		/// </summary>
		private static async ETTask<DData> SendRole(string role, AdminOper oper, DData args, int dist = 0)
		{
			if (string.IsNullOrEmpty(role)) return AdminResult.Error(5001);

			// 支持指定大区编号, 寻找不到大区时依据角色ID
			GameServerConfig config = GameServerConfigCategory.Instance.GetDist(dist);
			if (config == null)
			{
				try
				{
					config = GameServerConfigCategory.Instance.Get(RadixHelper.AppId(role));
				}
				catch (Exception e)
				{
					Log.Error(e);
					return AdminResult.Error(5007);
				}
			}
			if (config == null) return AdminResult.Error(4001);

			return await Send(config, oper, args);
		}

		/// <summary>
		/// Sends to one dist's game server and returns its response directly. An unknown dist gives
		/// 4001.
		/// </summary>
		private static async ETTask<DData> SendSingleDist(int dist, AdminOper oper, DData args)
		{
			GameServerConfig config = GameServerConfigCategory.Instance.GetDist(dist);
			if (config == null) return AdminResult.Error(4001);

			DData oargs = BuildOperArgs(oper, args);
			return await SendOper(config.InnerIPPort, oargs);
		}

		private static async ETTask SendSingleDist(int dist, AdminOper oper, DData args, Action<DData> handler)
		{
			handler(await SendSingleDist(dist, oper, args));
		}

		/// <summary>
		/// Dist 0 sends to every game server listed by the manager config and combines the results
		/// as Send(list) does. Any other dist goes to that one server.
		/// </summary>
		private static ETTask<DData> SendDist(int dist, AdminOper oper, DData args)
		{
			if (dist == 0)
			{
				// 发送给所有大区
				return Send(App.Config.ManagerServer.GetServers(AppType.GameServer), oper, args);
			}
			return SendSingleDist(dist, oper, args);
		}

		/// <summary>
		/// Unlike SendDist, dist 0 first refreshes the dist table and then sends only to game
		/// servers whose DistCfg exists and is not Disable. The refresh has to finish before the
		/// selector runs so the filter reads the current state.
		/// </summary>
		private static async ETTask<DData> SendActivedDist(int dist, AdminOper oper, DData args)
		{
			if (dist == 0)
			{
				// 刷新大区配置
				await ManagerServerSystem.UpdateDists(SingleComponent<ManagerServerComponent>.Instance);
				// 发送给所有可用大区
				return await Send(App.Config.ManagerServer.GetServers(AppType.GameServer), oper, args,
					(v) =>
					{
						DistCfg d = ManagerServerSystem.GetDist(SingleComponent<ManagerServerComponent>.Instance, v.AppIdStr);
						return d != null && !d.Disable;
					});
			}
			return await SendSingleDist(dist, oper, args);
		}

		/// <summary>
		/// Handler-based version of SendActivedDist. Dist 0 refreshes the table and streams every
		/// response from each enabled dist to the handler. Any other dist passes the single
		/// SendSingleDist response to it.
		/// </summary>
		private static async ETTask SendActivedDist(int dist, AdminOper oper, DData args, Action<DData> handler)
		{
			if (dist == 0)
			{
				// 刷新大区配置
				await ManagerServerSystem.UpdateDists(SingleComponent<ManagerServerComponent>.Instance);
				// 发送给所有可用大区
				await Send(App.Config.ManagerServer.GetServers(AppType.GameServer), oper, args,
					(v) =>
					{
						DistCfg d = ManagerServerSystem.GetDist(SingleComponent<ManagerServerComponent>.Instance, v.AppIdStr);
						return d != null && !d.Disable;
					}, handler);
			}
			else
			{
				await SendSingleDist(dist, oper, args, handler);
			}
		}

		/// <summary>
		/// Selects the dist's game config but sends to its LoginServer endpoint, not to the game
		/// server itself. Unknown dists give 4001.
		/// </summary>
		private static async ETTask<DData> SendLoginByDist(int dist, AdminOper oper, DData args)
		{
			// 支持指定大区
			GameServerConfig config = GameServerConfigCategory.Instance.GetDist(dist);
			if (config == null) return AdminResult.Error(4001);

			DData oargs = BuildOperArgs(oper, args);
			return await SendOper(config.LoginServer.InnerIPPort, oargs);
		}

		/// <summary>
		/// Picks a charge server through ChargeServerConfigCategory.Select with RandomX.I. If none
		/// is returned, the result is error 1006, the same code SendOper uses for transport
		/// failures.
		/// </summary>
		private static async ETTask<DData> SendChargeServer(AdminOper oper, DData args)
		{
			ChargeServerConfig config = ChargeServerConfigCategory.Instance.Select(RandomX.I);
			if (config == null) return AdminResult.Error(1006);

			DData oargs = BuildOperArgs(oper, args);
			var r = await SendOper(config.InnerIPPort, oargs);
			return r;
		}

		/// <summary>
		/// Sends to every configured dist server and combines failures as Send(list) does.
		/// </summary>
		private static ETTask<DData> SendDistServers(AdminOper oper, DData args)
		{
			return Send(DistServerConfigCategory.Instance.Values, oper, args);
		}

		#region 通用校验

		/// <summary>
		/// Because of Conditional("DEBUG"), calls to Require are removed from non-DEBUG builds,
		/// argument evaluation included. The missing-key exception is therefore only thrown in
		/// DEBUG builds.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		protected void Require(DData data, params string[] keys)
		{
			for (int i = 0; i < keys.Length; ++i)
			{
				if (!data.ContainsKey(keys[i])) throw new WebAdminMissArgumentException(keys[i]);
			}
		}

		[System.Diagnostics.Conditional("DEBUG")]
		protected void Require(bool assert, DData data, params string[] keys)
		{
		}

		/// <summary>
		/// Throws instead of returning, so a handler can stop with one line. The Execute overloads
		/// turn WebAdminGrantException into AdminResult.Privilege.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		protected void Privilege(AdminUser user, int privilege)
		{
			if (user.Privilege < privilege) throw new WebAdminGrantException();
		}

		/// <summary>
		/// A null or empty account fails before the regex is tried.
		/// </summary>
		protected bool IsValidAccount(string account)
		{
			if (string.IsNullOrEmpty(account)) return false;
			return m_AccountRegex.IsMatch(account);
		}

		/// <summary>
		/// Expects the decoded password text. Callers decode the Base64 argument with
		/// Security.FromBase64 before calling this.
		/// </summary>
		protected bool IsValidPassword(string password)
		{
			if (string.IsNullOrEmpty(password)) return false;
			return m_PasswordRegex.IsMatch(password);
		}

		#endregion

		#region 管理员账号

		/// <summary>
		/// The "password" argument arrives Base64-encoded. It is checked in decoded form, but the
		/// encoded string is what goes to WebAdminSystem.SetPassword.
		/// </summary>
		[WebAdminApi(AdminPermission.CommonOper)]
		public async ETTask<DData> UserSetPassword(AdminUser user, DData args)
		{
			string account = args.QueryString("account");
			string password = args.QueryString("password");

			if (!IsValidPassword(Security.FromBase64(password))) return AdminResult.Error(2005);

			// When changing their own password, a user at privilege exactly 100 gets 2001.
			// Everyone else must pass the current password in "raw" for CheckPassword, or gets
			// 2003.
			if (account == user.Account)
			{
				// 修改自己的密码，可以不需要super权限
				if (user.Privilege == 100) return AdminResult.Error(2001);

				string raw = args.QueryString("raw");
				if (!WebAdminSystem.CheckPassword(user, raw)) return AdminResult.Error(2003);

				await WebAdminSystem.SetPassword(user, password);
			}
			else
			{
				// 设置其他人的密码，必须至少是root以上的权限
				Privilege(user, 99);

				// Changing another account needs privilege 99 or above, enforced by Privilege(),
				// which throws. The target must exist (2002) and have strictly lower privilege
				// than the caller (2001). For example, a 99 cannot reset another 99.
				AdminUser target = await WebAdminSystem.GetOrLoad(SingleComponent<WebAdminComponent>.Instance, account);
				if (target == null) return AdminResult.Error(2002);

				if (target.Privilege >= user.Privilege) return AdminResult.Error(2001);

				await WebAdminSystem.SetPassword(target, password);

				// After another account's password changes, the component refreshes that account's
				// token.
				WebAdminSystem.UpdateToken(SingleComponent<WebAdminComponent>.Instance, target);
			}

			return AdminResult.Success();
		}

		/// <summary>
		/// 修改管理员账户的昵称
		/// </summary>
		[WebAdminApi(AdminPermission.CommonOper)]
		public async ETTask<DData> UserSetName(AdminUser user, DData args)
		{
			// Works like UserSetPassword but needs no current-password check. The name is passed
			// through without validation. Self-edits are refused only at privilege 100, and edits
			// to others need privilege 99 or above and a target with strictly lower privilege.
			string account = args.QueryString("account");
			string name = args.QueryString("name");

			if (user.Account == account)
			{
				if (user.Privilege == 100) return AdminResult.Error(2001);

				await WebAdminSystem.SetName(user, name);
			}
			else
			{
				Privilege(user, 99);

				AdminUser target = await WebAdminSystem.GetOrLoad(SingleComponent<WebAdminComponent>.Instance, account);
				if (target == null) return AdminResult.Error(2002);

				if (target.Privilege >= user.Privilege) return AdminResult.Error(2001);

				await WebAdminSystem.SetName(target, name);
			}

			return AdminResult.Success();
		}

		/// <summary>
		/// The new account's privilege must be strictly below the caller's, otherwise 2006. A
		/// caller at 99 can create privilege 98 and below.
		/// </summary>
		[WebAdminApi(AdminPermission.UserOper)]
		public async ETTask<DData> UserAdd(AdminUser user, DData args)
		{
			string account = args.QueryString("account");
			if (!IsValidAccount(account)) return AdminResult.Error(2004);

			string password = args.QueryString("password");
			if (!IsValidPassword(Security.FromBase64(password))) return AdminResult.Error(2005);

			int privilege = args.QueryInt("privilege");
			if (user.Privilege <= privilege) return AdminResult.Error(2006);

			long permission = args.QueryLong("permission");
			// The CommonOper bit is always set. Below privilege 99 the UserOper bit is then
			// cleared. At 99 and above the requested mask is discarded and replaced by
			// long.MaxValue, which sets every non-sign bit. For example, privilege 50 with
			// permission 0 ends with only the CommonOper bit.
			BitsHelper.SetBit(ref permission, (int)AdminPermission.CommonOper, true);

			if (privilege < 99) BitsHelper.SetBit(ref permission, (int)AdminPermission.UserOper, false);
			else permission = long.MaxValue;

			AdminUser target = AdminUser.Create(account, WebAdminSystem.Password(password), privilege, permission, args.QueryString("name"));

			// SetHashIfNotExistsAsync leaves an existing field untouched and returns false, so a
			// duplicate account name gives 2007 rather than overwriting.
			if (!await Redis.GLOBAL.SetHashIfNotExistsAsync(HASH_KEY, account, target.ToRedis()))
				return AdminResult.Error(2007);

			return AdminResult.Success();
		}

		[WebAdminApi(AdminPermission.UserOper)]
		public async ETTask<DData> UserDelete(AdminUser user, DData args)
		{
			string account = args.QueryString("account");
			if (user.Account == account) return AdminResult.Error(2001);

			AdminUser target = await WebAdminSystem.GetOrLoad(SingleComponent<WebAdminComponent>.Instance, account);
			if (target == null) return AdminResult.Error(2002);

			if (user.Privilege <= target.Privilege) return AdminResult.Error(2006);

			await Redis.GLOBAL.SafeRemoveHashAsync(HASH_KEY, account);

			WebAdminSystem.Logout(SingleComponent<WebAdminComponent>.Instance, target);

			return AdminResult.Success();
		}

		/// <summary>
		/// Replaces the target's permission mask. The CommonOper bit is forced on, and UserOper is
		/// cleared for targets below privilege 99. Unlike UserAdd, targets at 99 or above keep the
		/// requested bits instead of receiving long.MaxValue.
		/// </summary>
		[WebAdminApi(AdminPermission.UserOper)]
		public async ETTask<DData> UserGrant(AdminUser user, DData args)
		{
			string account = args.QueryString("account");
			if (user.Account == account) return AdminResult.Error(2001);

			AdminUser target = await WebAdminSystem.GetOrLoad(SingleComponent<WebAdminComponent>.Instance, account);
			if (target == null) return AdminResult.Error(2002);

			if (user.Privilege <= target.Privilege) return AdminResult.Error(2006);

			long permission = args.QueryLong("permission");
			BitsHelper.SetBit(ref permission, (int)AdminPermission.CommonOper, true);

			if (target.Privilege < 99) BitsHelper.SetBit(ref permission, (int)AdminPermission.UserOper, false);

			// The new mask is stored, and UpdateToken then refreshes the target's token in the
			// component.
			await WebAdminSystem.SetPermission(target, permission);

			WebAdminSystem.UpdateToken(SingleComponent<WebAdminComponent>.Instance, target);

			return AdminResult.Success();
		}

		/// <summary>
		/// Reads every account from the Redis hash. For each one it prefers the in-memory AdminUser
		/// when the component has one and otherwise rebuilds it from the stored value. Only
		/// accounts at or below the caller's privilege are exported, and the caller's own account
		/// is included.
		/// </summary>
		[WebAdminApi(AdminPermission.UserOper)]
		public async ETTask<DData> UserGetAll(AdminUser user, DData args)
		{
			var users = await Redis.GLOBAL.GetHashAllAsync(HASH_KEY);

			List<DData> list = new List<DData>();
			foreach (var kv in users)
			{
				AdminUser redisUser = WebAdminSystem.GetUser(SingleComponent<WebAdminComponent>.Instance, kv.Key);
				if (redisUser == null) redisUser = AdminUser.Restore(kv.Value);

				if (user.Privilege >= redisUser.Privilege) list.Add(redisUser.ExportForUser());
			}

			return AdminResult.Success(new DData("users", list));
		}

		#endregion

		#region 喇叭

		/// <summary>
		/// An empty content throws bad-argument 2308, which Execute turns into an error response. A
		/// "role" key is added only when a role is given, so dist-wide horns carry content alone.
		/// </summary>
		private static DData BuildHorn(string content, string role = null)
		{
			if (string.IsNullOrEmpty(content)) throw new WebAdminBadArgumentException(2308);
			if (!string.IsNullOrEmpty(role)) return new DData("role", role, "content", content);
			return new DData("content", content);
		}

		/// <summary>
		/// BuildHorn runs before SendRole, so empty content fails with 2308 before the role id is
		/// checked.
		/// </summary>
		[WebAdminApi(AdminPermission.RoleHorn)]
		public ETTask<DData> SendHornRole(AdminUser user, DData args)
		{
			string role = args.QueryString("role");
			return SendRoleHorn(role, BuildHorn(args.QueryString("content"), role), args.QueryInt("dist"));
		}

		private static ETTask<DData> SendRoleHorn(string role, DData data, int dist)
		{
			return SendRole(role, AdminOper.SendHornRole, data, dist);
		}

		/// <summary>
		/// An empty list throws 5002. Each role gets its own horn payload, and all sends run
		/// together. Failures are keyed by role id, so a repeated role leaves one entry. Any
		/// failure gives 1008 with the map.
		/// </summary>
		[WebAdminApi(AdminPermission.RoleHorn)]
		public async ETTask<DData> SendHornRoleBatch(AdminUser user, DData args)
		{
			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) throw new WebAdminBadArgumentException(5002);

			int dist = args.QueryInt("dist");
			string content = args.QueryString("content");

			DData failure = new DData();
			async ETTask doSendHornRoleBatch(string role, DData data)
			{
				DData response = await SendRoleHorn(role, data, dist);
				if (!AdminResult.IsSuccess(response)) failure.Set(role, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var role in list)
				{
					task.Add(doSendHornRoleBatch(role, BuildHorn(content, role)));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		/// <summary>
		/// Dist 0 reaches every game server through SendDist, not only the enabled ones.
		/// </summary>
		[WebAdminApi(AdminPermission.DistHorn)]
		public ETTask<DData> SendHornDist(AdminUser user, DData args)
		{
			return SendDistHorn(args.QueryInt("dist"), BuildHorn(args.QueryString("content")));
		}

		/// <summary>
		/// With no "list" the horn goes to dist 0, meaning all game servers. Otherwise each dist is
		/// sent separately and failures are keyed by the dist number as a string.
		/// </summary>
		[WebAdminApi(AdminPermission.DistHorn)]
		public async ETTask<DData> SendHornDistBatch(AdminUser user, DData args)
		{
			DData data = BuildHorn(args.QueryString("content"));

			int[] list = args.QueryIntArray("list");
			if (list == null || list.Length == 0) return await SendDistHorn(0, data);

			DData failure = new DData();
			async ETTask doSendHornDistBatch(int dist)
			{
				DData response = await SendDistHorn(dist, data);
				if (!AdminResult.IsSuccess(response)) failure.Set(dist.ToString(), response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var dist in list)
				{
					task.Add(doSendHornDistBatch(dist));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		/// <summary>
		/// Uses SendDist, not SendActivedDist, so disabled dists still receive horns.
		/// </summary>
		private static ETTask<DData> SendDistHorn(int dist, DData data)
		{
			return SendDist(dist, AdminOper.SendHornDist, data);
		}

		/// <summary>
		/// Empty content returns 2308 directly instead of throwing. The stored Targets may be null
		/// when no "list" is given. In that case the scheduled run calls SendHornDistBatch with a
		/// null list, which broadcasts to dist 0.
		/// </summary>
		[WebAdminApi(AdminPermission.DistHorn)]
		public async ETTask<DData> AddHornTask(AdminUser user, DData args)
		{
			string content = args.QueryString("content");
			if (string.IsNullOrEmpty(content)) return AdminResult.Error(2308);

			AdminHornTask task = AdminTask.Create<AdminHornTask>(user.Account, args.QueryInt("begin"), args.QueryInt("interval"), args.QueryInt("limit"));
			task.Targets = args.QueryIntArray("list");
			task.Content = args.QueryString("content");

			return await WebAdminSystem.AddTaskAsync(SingleComponent<WebAdminComponent>.Instance, task);
		}

		/// <summary>
		/// Deletes a horn task by the "id" argument through WebAdminSystem.
		/// </summary>
		[WebAdminApi(AdminPermission.DistHorn)]
		public ETTask<DData> DelHornTask(AdminUser user, DData args)
		{
			return WebAdminSystem.DelTaskAsync<AdminHornTask>(SingleComponent<WebAdminComponent>.Instance, args.QueryLong("id"));
		}

		/// <summary>
		/// Returns the exported horn tasks under "list". The awaited CompletedTask only gives the
		/// async method an await.
		/// </summary>
		[WebAdminApi(AdminPermission.DistHorn)]
		public async ETTask<DData> GetHornTask(AdminUser user, DData args)
		{
			List<DData> list = WebAdminSystem.ExportTasks<AdminHornTask>(SingleComponent<WebAdminComponent>.Instance);
			await ETTask.CompletedTask;
			return AdminResult.Success(new DData("list", list));
		}

		#endregion

		#region 邮件

		/// <summary>
		/// Returns a builder holding only title and content, with no flags set.
		/// </summary>
		public static MailBuilder CreateMail(string title, string content)
		{
			return new MailBuilder(title, content);
		}

		/// <summary>
		/// Same as CreateMail, but presets the "created" and "keep" flags.
		/// </summary>
		public static MailBuilder CreateEveryoneMail(string title, string content)
		{
			MailBuilder builder = new MailBuilder(title, content);
			builder.SetRoleCreated();
			builder.SetKeepMailTime();
			return builder;
		}

		/// <summary>
		/// Fluent builder that collects mail fields in one DData. Each setter returns the builder
		/// so calls can be chained, and Export returns a new DData built from the collected data.
		/// </summary>
		public class MailBuilder
		{
			DData m_Data;

			public MailBuilder(string title, string content)
			{
				m_Data = new DData("title", title, "content", content);
			}

			public bool HasAttach() { return m_Data.ContainsKey("attach"); }

			/// <summary>
			/// A null or empty array leaves any existing "attach" unchanged. It does not clear it.
			/// </summary>
			public MailBuilder SetAttach(DData[] data)
			{
				if (data != null && data.Length > 0) m_Data.Set("attach", data);
				return this;
			}

			/// <summary>
			/// Skips null or empty bonus sets, so HasAttach stays false for them.
			/// </summary>
			public MailBuilder SetAttach(BonusInfos infos)
			{
				if (infos != null && !infos.IsEmpty) m_Data.Set("attach", infos.ToArray());
				return this;
			}

			/// <summary>
			/// Only positive times are stored. Zero or a negative value leaves "time" absent.
			/// </summary>
			public MailBuilder SetSendTime(int time)
			{
				if (time > 0) m_Data.Set("time", time);
				return this;
			}

			public MailBuilder SetKeepMailTime()
			{
				m_Data.Set("keep", true);
				return this;
			}

			public MailBuilder SetRoleCreated()
			{
				m_Data.Set("created", true);
				return this;
			}

			public MailBuilder SetRoleLevel(int level)
			{
				m_Data.Set("level", level);
				return this;
			}

			public MailBuilder SetVipLevel(int level)
			{
				m_Data.Set("vip", level);
				return this;
			}

			public MailBuilder SetChannel(int channel)
			{
				m_Data.Set("channel", channel);
				return this;
			}

			/// <summary>
			/// Export builds a new DData from m_Data. ToString serializes the builder's own data to
			/// JSON.
			/// </summary>
			public DData Export() { return new DData(m_Data); }
			public override string ToString() { return Serializer.JsonText.Serialize(m_Data); }
		}

		/// <summary>
		/// Checks and builds a personal mail. A blank or whitespace title throws 2102, empty
		/// content throws 2103, and when attachments are required a missing or empty "attach"
		/// throws 2105. The mail is created with type 9. Attachments get the label "管理员", and
		/// "time" is read as an int and widened to long before being passed on.
		/// </summary>
		private static DData BuildRoleMail(DData args, bool hasAttach)
		{
			string title = args.QueryString("title");
			if (string.IsNullOrWhiteSpace(title)) throw new WebAdminBadArgumentException(2102);

			string content = args.QueryString("content");
			if (string.IsNullOrEmpty(content)) throw new WebAdminBadArgumentException(2103);

			if (hasAttach)
			{
				DData[] attach = args.QueryDataArray("attach"); // 道具
				if (attach == null || attach.Length == 0) throw new WebAdminBadArgumentException(2105);

				return Mail.Personal.Create(title, content).SetType(9)
						.SetAttach(attach, "管理员").SetSendTime((long)args.QueryInt("time")).Export();
			}

			return Mail.Personal.Create(title, content).SetType(9)
						.SetSendTime((long)args.QueryInt("time")).Export();
		}

		/// <summary>
		/// The game server receives the mail inside {target, mail}, with the role id repeated as
		/// "target".
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private static ETTask<DData> SendRoleMail(string role, DData mail, int dist)
		{
			return SendRole(role, AdminOper.SendMailRole, new DData("target", role, "mail", mail), dist);
		}

		/// <summary>
		/// Builds the mail without attachments and sends it to one role, routed by "role" and
		/// "dist".
		/// </summary>
		[WebAdminApi(AdminPermission.RoleMailMessage)]
		public ETTask<DData> SendMailRoleMessage(AdminUser user, DData args)
		{
			DData mail = BuildRoleMail(args, false);
			return SendRoleMail(args.QueryString("role"), mail, args.QueryInt("dist"));
		}

		/// <summary>
		/// The mail is built and checked once before any send, so a bad title or content fails the
		/// whole batch up front. The same mail DData is then shared by every role's send.
		/// </summary>
		[WebAdminApi(AdminPermission.RoleMailMessage)]
		public async ETTask<DData> SendMailRoleMessageBatch(AdminUser user, DData args)
		{
			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) throw new WebAdminBadArgumentException(5002);

			DData mail = BuildRoleMail(args, false);
			int dist = args.QueryInt("dist");

			DData failure = new DData();
			async ETTask doSendMailRoleMessageBatch(string role)
			{
				DData response = await SendRoleMail(role, mail, dist);
				if (!AdminResult.IsSuccess(response)) failure.Set(role, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var role in list)
				{
					task.Add(doSendMailRoleMessageBatch(role));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		/// <summary>
		/// Same as the message version, but attachments are required and the attribute marks the
		/// command idempotent, so Execute records it through TryInsertAsync.
		/// </summary>
		[WebAdminApi(AdminPermission.RoleMailAttach, true)]
		public ETTask<DData> SendMailRoleAttach(AdminUser user, DData args)
		{
			DData mail = BuildRoleMail(args, true);
			return SendRoleMail(args.QueryString("role"), mail, args.QueryInt("dist"));
		}

		[WebAdminApi(AdminPermission.RoleMailAttach, true)]
		public async ETTask<DData> SendMailRoleAttachBatch(AdminUser user, DData args)
		{
			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) throw new WebAdminBadArgumentException(5002);

			DData mail = BuildRoleMail(args, true);
			int dist = args.QueryInt("dist");

			DData failure = new DData();
			async ETTask doSendMailRoleAttachBatch(string role)
			{
				DData response = await SendRoleMail(role, mail, dist);
				if (!AdminResult.IsSuccess(response)) failure.Set(role, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var role in list)
				{
					task.Add(doSendMailRoleAttachBatch(role));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		/// <summary>
		/// Forwards the caller's whole argument set, including role and dist, as the SendMailConfig
		/// payload.
		/// </summary>
		[WebAdminApi(AdminPermission.RoleMailAttach, true)]
		public ETTask<DData> SendMailRoleConfig(AdminUser user, DData args)
		{
			return SendRole(args.QueryString("role"), AdminOper.SendMailConfig, args, args.QueryInt("dist"));
		}

		/// <summary>
		/// Each role's payload is rebuilt from just "role" and the shared "id", so other caller
		/// arguments are not forwarded in the batch.
		/// </summary>
		[WebAdminApi(AdminPermission.RoleMailAttach, true)]
		public async ETTask<DData> SendMailRoleConfigBatch(AdminUser user, DData args)
		{
			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) throw new WebAdminBadArgumentException(5002);

			int dist = args.QueryInt("dist");

			DData failure = new DData();
			async ETTask doSendMailRoleListBatch(string role)
			{
				DData data = new DData("role", role, "id", args.Query("id"));
				DData response = await SendRole(role, AdminOper.SendMailConfig, data, dist);
				if (!AdminResult.IsSuccess(response)) failure.Set(role, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var role in list)
				{
					task.Add(doSendMailRoleListBatch(role));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		/// <summary>
		/// Builds an everyone-mail. Title, content and attachment checks use the same codes as
		/// BuildRoleMail. The created and keep flags follow the boolean arguments. Vip, level and
		/// channel filters are applied only when positive, so 0 or a missing value means no filter,
		/// while "time" is always passed on as a long.
		/// </summary>
		private static DData BuildEveryoneMail(DData args, bool hasAttach)
		{
			string title = args.QueryString("title");
			if (string.IsNullOrWhiteSpace(title)) throw new WebAdminBadArgumentException(2102);

			string content = args.QueryString("content");
			if (string.IsNullOrEmpty(content)) throw new WebAdminBadArgumentException(2103);

			Mail.Everyone mail = Mail.Everyone.Create(title, content).SetType(9);

			if (hasAttach)
			{
				DData[] attach = args.QueryDataArray("attach"); // 道具
				if (attach == null || attach.Length == 0) throw new WebAdminBadArgumentException(2105);

				mail.SetAttach(attach, "管理员");
			}

			mail.SetSendTime(args.QueryLong("time"));

			if (args.QueryBoolean("created")) mail.CheckRoleCreated();
			if (args.QueryBoolean("keep")) mail.KeepSendTime();

			int vip = args.QueryInt("vip");
			if (vip > 0) mail.SetVipLevel(vip);

			int level = args.QueryInt("level");
			if (level > 0) mail.SetRoleLevel(level);

			int channel = args.QueryInt("channel");
			if (channel > 0) mail.SetChannel(channel);

			return mail.Export();
		}

		/// <summary>
		/// SendActivedDist means dist 0 reaches only the dists that are enabled after a refresh.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private static ETTask<DData> SendDistMail(int dist, DData mail)
		{
			return SendActivedDist(dist, AdminOper.SendMailDist, mail);
		}

		[WebAdminApi(AdminPermission.DistMailMessage, true)]
		public ETTask<DData> SendMailDistMessage(AdminUser user, DData args)
		{
			DData mail = BuildEveryoneMail(args, false);
			return SendDistMail(args.QueryInt("dist"), mail);
		}

		/// <summary>
		/// An empty or missing "list" sends once to dist 0. Otherwise each listed dist is sent on
		/// its own and failures are keyed by the dist number as a string.
		/// </summary>
		[WebAdminApi(AdminPermission.DistMailMessage, true)]
		public async ETTask<DData> SendMailDistMessageBatch(AdminUser user, DData args)
		{
			DData mail = BuildEveryoneMail(args, false);
			if (!AdminResult.IsSuccess(mail)) return mail;

			int[] list = args.QueryIntArray("list");
			if (list == null || list.Length == 0) return await SendDistMail(0, mail);

			DData failure = new DData();
			async ETTask doSendMailDistMessageBatch(int dist)
			{
				DData response = await SendDistMail(dist, mail);
				if (!AdminResult.IsSuccess(response)) failure.Set(dist.ToString(), response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var dist in list)
				{
					task.Add(doSendMailDistMessageBatch(dist));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		[WebAdminApi(AdminPermission.DistMailAttach, true)]
		public ETTask<DData> SendMailDistAttach(AdminUser user, DData args)
		{
			DData mail = BuildEveryoneMail(args, true);
			return SendDistMail(args.QueryInt("dist"), mail);
		}

		/// <summary>
		/// Same flow as the message batch, but attachments are required.
		/// </summary>
		[WebAdminApi(AdminPermission.DistMailAttach, true)]
		public async ETTask<DData> SendMailDistAttachBatch(AdminUser user, DData args)
		{
			DData data = BuildEveryoneMail(args, true);

			int[] list = args.QueryIntArray("list");
			if (list == null || list.Length == 0) return await SendDistMail(0, data);

			DData failure = new DData();
			async ETTask doSendMailDistAttachBatch(int dist)
			{
				DData response = await SendDistMail(dist, data);
				if (!AdminResult.IsSuccess(response)) failure.Set(dist.ToString(), response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var dist in list)
				{
					task.Add(doSendMailDistAttachBatch(dist));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		/// <summary>
		/// Forwards the caller's whole argument set to the chosen dist, or to every enabled dist
		/// when dist is 0.
		/// </summary>
		[WebAdminApi(AdminPermission.DistMailAttach, true)]
		public ETTask<DData> SendMailDistConfig(AdminUser user, DData args)
		{
			return SendActivedDist(args.QueryInt("dist"), AdminOper.SendMailConfig, args);
		}

		/// <summary>
		/// The payload contains only "id". A missing list sends to every enabled dist, and a given
		/// list is sent per dist with string-keyed failures.
		/// </summary>
		[WebAdminApi(AdminPermission.DistMailAttach, true)]
		public async ETTask<DData> SendMailDistConfigBatch(AdminUser user, DData args)
		{
			DData data = new DData("id", args.Query("id"));

			int[] list = args.QueryIntArray("list");
			if (list == null || list.Length == 0) return await SendActivedDist(0, AdminOper.SendMailConfig, data);

			DData failure = new DData();
			async ETTask distListConfigSend(int dist)
			{
				DData response = await SendActivedDist(dist, AdminOper.SendMailConfig, data);
				if (!AdminResult.IsSuccess(response)) failure.Set(dist.ToString(), response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var dist in list)
				{
					task.Add(distListConfigSend(dist));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		/// <summary>
		/// Stores a role mail task. "list" must not be empty (5002). The mail fields sit under the
		/// nested "data" object, and whether it has a non-empty "attach" decides the attach flag.
		/// </summary>
		[WebAdminApi(AdminPermission.RoleMailAttach, true)]
		public async ETTask<DData> AddMailRoleTask(AdminUser user, DData args)
		{
			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) throw new WebAdminBadArgumentException(5002);

			DData data = args.QueryData("data");
			DData[] attach = data.QueryDataArray("attach");
			bool hasAttach = attach != null && attach.Length != 0;

			// Called only for its checks: a bad title, content or attachment throws here. The
			// built mail is discarded, and the task keeps the raw "data" JSON from ToString.
			BuildRoleMail(data, hasAttach);

			AdminRoleMailTask task = AdminTask.Create<AdminRoleMailTask>(user.Account, args.QueryInt("begin"), args.QueryInt("interval"), args.QueryInt("limit"));
			task.Targets = list;
			task.Content = data.ToString();
			task.HasAttach = hasAttach;

			return await WebAdminSystem.AddTaskAsync(SingleComponent<WebAdminComponent>.Instance, task);
		}

		[WebAdminApi(AdminPermission.RoleMailAttach, true)]
		public ETTask<DData> DelMailRoleTask(AdminUser user, DData args)
		{
			return WebAdminSystem.DelTaskAsync<AdminRoleMailTask>(SingleComponent<WebAdminComponent>.Instance, args.QueryLong("id"));
		}

		/// <summary>
		/// Stores a dist mail task. Its "data" is checked with the same BuildRoleMail rules and the
		/// result is discarded. Targets may be null, and at run time the batch handler treats that
		/// as dist 0.
		/// </summary>
		[WebAdminApi(AdminPermission.DistMailAttach, true)]
		public async ETTask<DData> AddMailDistTask(AdminUser user, DData args)
		{
			DData data = args.QueryData("data");
			DData[] attach = data.QueryDataArray("attach");
			bool hasAttach = attach != null && attach.Length != 0;

			BuildRoleMail(data, hasAttach);

			AdminDistMailTask task = AdminTask.Create<AdminDistMailTask>(user.Account, args.QueryInt("begin"), args.QueryInt("interval"), args.QueryInt("limit"));
			task.Targets = args.QueryIntArray("list");
			task.Content = data.ToString();
			task.HasAttach = hasAttach;

			return await WebAdminSystem.AddTaskAsync(SingleComponent<WebAdminComponent>.Instance, task);
		}

		[WebAdminApi(AdminPermission.DistMailAttach, true)]
		public ETTask<DData> DelMailDistTask(AdminUser user, DData args)
		{
			return WebAdminSystem.DelTaskAsync<AdminDistMailTask>(SingleComponent<WebAdminComponent>.Instance, args.QueryLong("id"));
		}

		#endregion

		#region 物品/礼包码

		/// <summary>
		/// Writes "state" into the caller's args, replacing any existing value, and sends the query
		/// to a randomly chosen charge server.
		/// </summary>
		private ETTask<DData> QueryOrderInternal(int state, DData args)
		{
			args.Set("state", state);
			return SendChargeServer(AdminOper.QueryOrder, args);
		}

		/// <summary>
		/// The five QueryOrder commands differ only in the state they pass: 0, 1, 2, 5 and 6.
		/// </summary>
		[WebAdminApi(AdminPermission.OrderOper)]
		public ETTask<DData> QueryOrderBuild(AdminUser user, DData args)
		{
			return QueryOrderInternal(0, args);
		}

		[WebAdminApi(AdminPermission.OrderOper)]
		public ETTask<DData> QueryOrderPaid(AdminUser user, DData args)
		{
			return QueryOrderInternal(1, args);
		}

		[WebAdminApi(AdminPermission.OrderOper)]
		public ETTask<DData> QueryOrderShipped(AdminUser user, DData args)
		{
			return QueryOrderInternal(2, args);
		}

		[WebAdminApi(AdminPermission.OrderOper)]
		public ETTask<DData> QueryOrderRefund(AdminUser user, DData args)
		{
			return QueryOrderInternal(5, args);
		}

		[WebAdminApi(AdminPermission.OrderOper)]
		public ETTask<DData> QueryOrderConsumed(AdminUser user, DData args)
		{
			return QueryOrderInternal(6, args);
		}

		/// <summary>
		/// Needs at least one of "billNo" or "orderId", otherwise 6001. The full args go to the
		/// role's game server, which "role" and "dist" select.
		/// </summary>
		[WebAdminApi(AdminPermission.OrderOper, true)]
		public async ETTask<DData> RefundOrder(AdminUser user, DData args)
		{
			if (string.IsNullOrEmpty(args.QueryString("billNo")) && string.IsNullOrEmpty(args.QueryString("orderId")))
				return AdminResult.Error(6001);

			return await SendRole(args.QueryString("role"), AdminOper.RefundOrder, args, args.QueryInt("dist"));
		}

		[WebAdminApi(AdminPermission.OrderOper, true)]
		public async ETTask<DData> RepayOrder(AdminUser user, DData args)
		{
			if (string.IsNullOrEmpty(args.QueryString("billNo")) && string.IsNullOrEmpty(args.QueryString("orderId")))
				return AdminResult.Error(6001);

			return await SendRole(args.QueryString("role"), AdminOper.RepayOrder, args, args.QueryInt("dist"));
		}

		/// <summary>
		/// Asks the first entry of GetAllDists for the gift types. If indexing throws, for example
		/// on an empty result, the error is logged and 5007 is returned. A null first entry gives
		/// 4001.
		/// </summary>
		[WebAdminApi(AdminPermission.CommonOper)]
		public async ETTask<DData> GetGiftNames(AdminUser user, DData args)
		{
			GameServerConfig proto;
			try
			{
				proto = App.Config.ManagerServer.GetAllDists()[0];
			}
			catch (Exception e)
			{
				Log.Error(e);
				return AdminResult.Error(5007);
			}

			if (proto == null) return AdminResult.Error(4001);

			return await Send(proto, AdminOper.QueryGiftType, args);
		}

		#endregion

		#region 修改数据

		/// <summary>
		/// The word filter must accept the new name, otherwise 2302. The whole argument set then
		/// goes to the role's game server.
		/// </summary>
		[WebAdminApi(AdminPermission.GMToolUserName, true)]
		public async ETTask<DData> SetRoleName(AdminUser user, DData args)
		{
			if (!WordFilterSystem.IsLegalName(SingleComponent<WordFilterComponent>.Instance, args.QueryString("name"))) return AdminResult.Error(2302);

			return await SendRole(args.QueryString("role"), AdminOper.SetRoleName, args, args.QueryInt("dist"));
		}

		/// <summary>
		/// The name is optional. It is filtered only when present, so a profile update without a
		/// name skips the check. Routing uses the "party" id through SendRole.
		/// </summary>
		[WebAdminApi(AdminPermission.GMToolUserName, true)]
		public async ETTask<DData> SetPartyProfile(AdminUser user, DData args)
		{
			string name = args.QueryString("name");
			if (!string.IsNullOrEmpty(name) && !WordFilterSystem.IsLegalName(SingleComponent<WordFilterComponent>.Instance, name))
				return AdminResult.Error(2302);

			return await SendRole(args.QueryString("party"), AdminOper.SetPartyProfile, args, args.QueryInt("dist"));
		}

		/// <summary>
		/// SetPartyBanTime, SetPartyNotice and SetPartySlogan all send the caller's args as
		/// AdminOper.SetPartyProfile with no local checks. SetPartyName differs only by its
		/// required name filter.
		/// </summary>
		[WebAdminApi(AdminPermission.GMToolUserName, true)]
		public ETTask<DData> SetPartyBanTime(AdminUser user, DData args)
		{
			return SendRole(args.QueryString("party"), AdminOper.SetPartyProfile, args, args.QueryInt("dist"));
		}

		[WebAdminApi(AdminPermission.GMToolUserName, true)]
		public async ETTask<DData> SetPartyName(AdminUser user, DData args)
		{
			if (!WordFilterSystem.IsLegalName(SingleComponent<WordFilterComponent>.Instance, args.QueryString("name")))
				return AdminResult.Error(2302);

			return await SendRole(args.QueryString("party"), AdminOper.SetPartyProfile, args, args.QueryInt("dist"));
		}

		[WebAdminApi(AdminPermission.GMToolUserName, true)]
		public ETTask<DData> SetPartyNotice(AdminUser user, DData args)
		{
			return SendRole(args.QueryString("party"), AdminOper.SetPartyProfile, args, args.QueryInt("dist"));
		}

		[WebAdminApi(AdminPermission.GMToolUserName, true)]
		public ETTask<DData> SetPartySlogan(AdminUser user, DData args)
		{
			return SendRole(args.QueryString("party"), AdminOper.SetPartyProfile, args, args.QueryInt("dist"));
		}

		/// <summary>
		/// "name" must be non-empty (5005), and "num" must be from 1 to 100000 inclusive (4008).
		/// For example, 0 and 100001 are rejected and 100000 passes. The dist argument, not the one
		/// inside args, decides routing.
		/// </summary>
		private static async ETTask<DData> DoSendFakeMoney(DData args, int dist)
		{
			if (string.IsNullOrEmpty(args.QueryString("name"))) return AdminResult.Error(5005);

			int num = args.QueryInt("num");
			if (num <= 0 || num > 100000) return AdminResult.Error(4008);

			return await SendRole(args.QueryString("role"), AdminOper.SendFakeMoney, args, dist);
		}

		[WebAdminApi(AdminPermission.RedPack, true)]
		public ETTask<DData> SendFakeMoney(AdminUser user, DData args)
		{
			return DoSendFakeMoney(args, args.QueryInt("dist"));
		}

		/// <summary>
		/// Each "list" element is a full argument set for one player, checked on its own by
		/// DoSendFakeMoney. The top-level "dist" is used for every element, and failures are keyed
		/// by each element's "role".
		/// </summary>
		[WebAdminApi(AdminPermission.RedPack, true)]
		public async ETTask<DData> SendFakeMoneyBatch(AdminUser user, DData args)
		{
			DData[] list = args.QueryDataArray("list");
			if (list == null || list.Length == 0) return AdminResult.Error(4009);

			int dist = args.QueryInt("dist");

			DData failure = new DData();
			async ETTask doSendFakeMoneyBatch(DData player)
			{
				DData response = await DoSendFakeMoney(player, dist);
				if (!AdminResult.IsSuccess(response)) failure.Set(player.QueryString("role"), response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var player in list)
				{
					task.Add(doSendFakeMoneyBatch(player));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		#endregion

		#region 查询数据

		/// <summary>
		/// Type 0 in the payload marks a lookup by role id, routed through SendRole.
		/// </summary>
		[WebAdminApi(AdminPermission.GetGMTool)]
		public ETTask<DData> GetRoleFile(AdminUser user, DData args)
		{
			string role = args.QueryString("role");
			return SendRole(role, AdminOper.ExportRole, new DData("role", role, "type", 0), args.QueryInt("dist"));
		}

		/// <summary>
		/// Type 1 marks a lookup by name. The raw "role" value is sent, and dist 0 sends it to
		/// every game server through SendDist.
		/// </summary>
		[WebAdminApi(AdminPermission.GetGMTool)]
		public ETTask<DData> GetRoleFileByName(AdminUser user, DData args)
		{
			return SendDist(args.QueryInt("dist"), AdminOper.ExportRole, new DData("role", args.Query("role"), "type", 1));
		}

		[WebAdminApi(AdminPermission.GetGMTool)]
		public ETTask<DData> GetRoleName(AdminUser user, DData args)
		{
			return SendRole(args.QueryString("role"), AdminOper.GetRoleName, args, args.QueryInt("dist"));
		}

		/// <summary>
		/// Successful responses are merged with Copy into one result, and failed ones are stored
		/// under their role id. The merged DData is returned directly, not wrapped by AdminResult,
		/// and no 1008 code is produced.
		/// </summary>
		[WebAdminApi(AdminPermission.GetGMTool)]
		public async ETTask<DData> GetRoleNameBatch(AdminUser user, DData args)
		{
			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) return AdminResult.Error(4009);

			int dist = args.QueryInt("dist");

			DData result = new DData();
			async ETTask doGetRoleNameBatch(string role)
			{
				DData response = await SendRole(role, AdminOper.GetRoleName, new DData("role", role), dist);
				if (AdminResult.IsSuccess(response)) result.Copy(response);
				else result.Set(role, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var role in list)
				{
					task.Add(doGetRoleNameBatch(role));
				}

				await task.Run();
			}

			return result;
		}

		/// <summary>
		/// Uses the handler form of SendActivedDist. Each successful reply adds its "dist" value as
		/// a string key mapped to its "role". Failures are dropped without a trace, and the plain
		/// map is returned.
		/// </summary>
		[WebAdminApi(AdminPermission.GetGMTool)]
		public async ETTask<DData> GetRoleGuid(AdminUser user, DData args)
		{
			int dist = args.QueryInt("dist");

			DData result = new DData();
			await SendActivedDist(dist, AdminOper.GetRoleGuid, args, (response) =>
			{
				if (AdminResult.IsSuccess(response))
				{
					var data = AdminResult.GetSuccess(response);
					result.Set(data.Query("dist").ToString(), data.Query("role"));
				}
			});

			return result;
		}

		/// <summary>
		/// Only the role id and the item number, read as an int, are forwarded.
		/// </summary>
		[WebAdminApi(AdminPermission.GetGMTool)]
		public ETTask<DData> QueryItem(AdminUser user, DData args)
		{
			string role = args.QueryString("role");
			return SendRole(role, AdminOper.QueryItem, new DData("role", role, "item", args.QueryInt("item")), args.QueryInt("dist"));
		}

		/// <summary>
		/// Forwards role, item, type and num, each read as an int. The attribute marks the command
		/// idempotent.
		/// </summary>
		[WebAdminApi(AdminPermission.ItemOper, true)]
		public ETTask<DData> SetItem(AdminUser user, DData args)
		{
			string role = args.QueryString("role");
			return SendRole(role, AdminOper.SetItem, new DData("role", role, "item", args.QueryInt("item"), "type", args.QueryInt("type"), "num", args.QueryInt("num")), args.QueryInt("dist"));
		}

		/// <summary>
		/// Kicks a role off the game server chosen by SendRole, sending only the role id.
		/// </summary>
		[WebAdminApi(AdminPermission.KickRole)]
		public ETTask<DData> KickoutRole(AdminUser user, DData args)
		{
			string role = args.QueryString("role");
			return SendRole(role, AdminOper.KickoutRole, new DData("role", role), args.QueryInt("dist"));
		}

		/// <summary>
		/// Looks up low-level role data by role id. The name-based version below sends type 1
		/// through SendDist instead.
		/// </summary>
		[WebAdminApi(AdminPermission.GetGMTool)]
		public ETTask<DData> QueryRoleLowDataByGuid(AdminUser user, DData args)
		{
			string role = args.QueryString("role");
			return SendRole(role, AdminOper.ExportRoleLowData, new DData("role", role), args.QueryInt("dist"));
		}

		[WebAdminApi(AdminPermission.GetGMTool)]
		public ETTask<DData> QueryRoleLowDataByName(AdminUser user, DData args)
		{
			return SendDist(args.QueryInt("dist"), AdminOper.ExportRoleLowData, new DData("role", args.Query("role"), "type", 1));
		}

		#endregion

		#region 大区管理

		/// <summary>
		/// These three helpers send to the dist's login server, not the game server, through
		/// SendLoginByDist.
		/// </summary>
		private static ETTask<DData> SetEnableDist(int dist, DData args)
		{
			return SendLoginByDist(dist, AdminOper.EnableDist, args);
		}

		private static ETTask<DData> SetMaxRegister(int dist, DData args)
		{
			return SendLoginByDist(dist, AdminOper.SetMaxRegister, args);
		}

		private static ETTask<DData> SetDistPriority(int dist, DData args)
		{
			return SendLoginByDist(dist, AdminOper.SetDistPriority, args);
		}

		/// <summary>
		/// GetServers and GetDists return the manager component's lists under "list", without
		/// contacting other servers.
		/// </summary>
		[WebAdminApi(AdminPermission.CommonOper)]
		public async ETTask<DData> GetServers(AdminUser user, DData args)
		{
			List<DData> list = await ManagerServerSystem.GetServers(SingleComponent<ManagerServerComponent>.Instance);
			return AdminResult.Success(new DData("list", list));
		}

		[WebAdminApi(AdminPermission.CommonOper)]
		public async ETTask<DData> GetDists(AdminUser user, DData args)
		{
			List<DData> list = await ManagerServerSystem.GetDists(SingleComponent<ManagerServerComponent>.Instance);
			return AdminResult.Success(new DData("list", list));
		}

		[WebAdminApi(AdminPermission.DistEnable)]
		public ETTask<DData> SetEnableDist(AdminUser user, DData args)
		{
			return SetEnableDist(args.QueryInt("dist"), args);
		}

		/// <summary>
		/// An empty list throws 4007. Each dist gets its own {dist, active} payload, so the single
		/// "active" flag applies to all of them. Failures are keyed by dist string.
		/// </summary>
		[WebAdminApi(AdminPermission.DistEnable)]
		public async ETTask<DData> SetEnableDistBatch(AdminUser user, DData args)
		{
			int[] list = args.QueryIntArray("list");
			if (list == null || list.Length == 0) throw new WebAdminBadArgumentException(4007);

			bool active = args.QueryBoolean("active");

			DData failure = new DData();
			async ETTask doSetEnableDistBatch(int dist)
			{
				DData response = await SetEnableDist(dist, new DData("dist", dist, "active", active));
				if (!AdminResult.IsSuccess(response)) failure.Set(dist.ToString(), response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var dist in list)
				{
					task.Add(doSetEnableDistBatch(dist));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		[WebAdminApi(AdminPermission.DistConfig)]
		public ETTask<DData> SetMaxRegister(AdminUser user, DData args)
		{
			return SetMaxRegister(args.QueryInt("dist"), args);
		}

		/// <summary>
		/// Same batch shape as SetEnableDistBatch, with a shared "num" sent to each dist's login
		/// server.
		/// </summary>
		[WebAdminApi(AdminPermission.DistConfig)]
		public async ETTask<DData> SetMaxRegisterBatch(AdminUser user, DData args)
		{
			int[] list = args.QueryIntArray("list");
			if (list == null || list.Length == 0) throw new WebAdminBadArgumentException(4007);

			int num = args.QueryInt("num");

			DData failure = new DData();
			async ETTask doSetMaxRegisterBatch(int dist)
			{
				DData response = await SetMaxRegister(dist, new DData("dist", dist, "num", num));
				if (!AdminResult.IsSuccess(response)) failure.Set(dist.ToString(), response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var dist in list)
				{
					task.Add(doSetMaxRegisterBatch(dist));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		[WebAdminApi(AdminPermission.DistConfig)]
		public ETTask<DData> SetDistPriority(AdminUser user, DData args)
		{
			return SetDistPriority(args.QueryInt("dist"), args);
		}

		/// <summary>
		/// Same batch shape, with a shared "value" sent as each dist's priority.
		/// </summary>
		[WebAdminApi(AdminPermission.DistConfig)]
		public async ETTask<DData> SetDistPriorityBatch(AdminUser user, DData args)
		{
			int[] list = args.QueryIntArray("list");
			if (list == null || list.Length == 0) throw new WebAdminBadArgumentException(4007);

			int value = args.QueryInt("value");

			DData failure = new DData();
			async ETTask doSetDistPriorityBatch(int dist)
			{
				DData response = await SetDistPriority(dist, new DData("dist", dist, "value", value));
				if (!AdminResult.IsSuccess(response)) failure.Set(dist.ToString(), response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var dist in list)
				{
					task.Add(doSetDistPriorityBatch(dist));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}
		#endregion

		/// <summary>
		/// Starts the task as a coroutine and returns at once. Its result and any exception stay
		/// inside DoExecute instead of reaching the caller.
		/// </summary>
		public void Execute(AdminTask task)
		{
			DoExecute(task).Coroutine();
		}

		private async ETVoid DoExecute(AdminTask task)
		{
			// Times goes up before the run, so the first log line reports 1. The new count is
			// stored only by UpdateTaskAsync at the end.
			task.Times++;

			string result = null;
			if (task is AdminHornTask horn)
			{
				result = await DoHornTask(horn);
			}
			else if (task is AdminRoleMailTask roleMail)
			{
				result = await DoRoleMailTask(roleMail);
			}
			else if (task is AdminDistMailTask distMail)
			{
				result = await DoDistMailTask(distMail);
			}
			else
			{
				// An unknown task type throws here, before the log line and the UpdateTaskAsync
				// call, so its increased Times is never saved.
				throw new NotImplementedException($"未支持的定时任务{task.GetType().Name}");
			}

			// 定时任务执行完将结果写到日志文件
			Log.Event($"第{task.Times}次执行定时任务{task.GetType().Name}({task.Id})，执行结果为：{result}");

			// The updated task is written back after every run, whatever the command's result text
			// was.
			await WebAdminSystem.UpdateTaskAsync(SingleComponent<WebAdminComponent>.Instance, task);
		}

		/// <summary>
		/// Replays the stored dist targets and content as a SendHornDistBatch call. Going through
		/// Invoke and Call, it gets a fresh "_tid" and runs as the component's Root user.
		/// </summary>
		private ETTask<string> DoHornTask(AdminHornTask task)
		{
			DData args = new DData("list", task.Targets, "content", task.Content);
			return Invoke("SendHornDistBatch", args);
		}

		/// <summary>
		/// The stored mail JSON is restored, and "time" and "list" are set on top of it. The task's
		/// NextTime becomes the mail send time, and its targets become the role list. HasAttach
		/// chooses between the attach and message batch commands.
		/// </summary>
		private async ETTask<string> DoRoleMailTask(AdminRoleMailTask task)
		{
			DData data = DData.RestoreJson(task.Content);
			data.Set("time", task.NextTime);
			data.Set("list", task.Targets);

			if (task.HasAttach) return await Invoke("SendMailRoleAttachBatch", data);

			return await Invoke("SendMailRoleMessageBatch", data);
		}

		/// <summary>
		/// Mirrors DoRoleMailTask, but routes to the dist mail batch commands, whose empty list
		/// means dist 0.
		/// </summary>
		private async ETTask<string> DoDistMailTask(AdminDistMailTask task)
		{
			DData data = DData.RestoreJson(task.Content);
			data.Set("time", task.NextTime);
			data.Set("list", task.Targets);

			if (task.HasAttach) return await Invoke("SendMailDistAttachBatch", data);

			return await Invoke("SendMailDistMessageBatch", data);
		}
		#region 黑名单

		/// <summary>
		/// A "time" of 0, including a missing one, returns 4002. Other values, negative ones
		/// included, are forwarded with the rest of args to the role's game server.
		/// </summary>
		[WebAdminApi(AdminPermission.BlackRole)]
		public async ETTask<DData> AddBlackRole(AdminUser user, DData args)
		{
			int time = args.QueryInt("time");
			if (time == 0) return AdminResult.Error(4002);

			string role = args.QueryString("role");
			int dist = args.QueryInt("dist");
			return await SendRole(role, AdminOper.AddBlackRole, args, dist);
		}

		/// <summary>
		/// Each role gets a {role, time, reason} payload. The single-role form instead forwards the
		/// caller's full args.
		/// </summary>
		[WebAdminApi(AdminPermission.BlackRole)]
		public async ETTask<DData> AddBlackRoleBatch(AdminUser user, DData args)
		{
			int time = args.QueryInt("time");
			if (time == 0) return AdminResult.Error(4002);

			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) return AdminResult.Error(5002);

			int dist = args.QueryInt("dist");
			string reason = args.QueryString("reason");

			DData failure = new DData();
			async ETTask doAddBlackRoleBatch(string role)
			{
				DData response = await SendRole(role, AdminOper.AddBlackRole, new DData("role", role, "time", time, "reason", reason), dist);
				if (!AdminResult.IsSuccess(response)) failure.Set(role, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var role in list)
				{
					task.Add(doAddBlackRoleBatch(role));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		[WebAdminApi(AdminPermission.BlackRole)]
		public ETTask<DData> DelBlackRole(AdminUser user, DData args)
		{
			string role = args.QueryString("role");
			int dist = args.QueryInt("dist");
			return SendRole(role, AdminOper.DelBlackRole, args, dist);
		}

		[WebAdminApi(AdminPermission.BlackRole)]
		public async ETTask<DData> DelBlackRoleBatch(AdminUser user, DData args)
		{
			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) return AdminResult.Error(5002);

			int dist = args.QueryInt("dist");

			DData failure = new DData();
			async ETTask doDelBlackRoleBatch(string role)
			{
				DData response = await SendRole(role, AdminOper.DelBlackRole, new DData("role", role), dist);
				if (!AdminResult.IsSuccess(response)) failure.Set(role, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var role in list)
				{
					task.Add(doDelBlackRoleBatch(role));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		[WebAdminApi(AdminPermission.BlackRole)]
		public async ETTask<DData> AddBlackRoleChat(AdminUser user, DData args)
		{
			int time = args.QueryInt("time");
			if (time == 0) return AdminResult.Error(4002);

			string role = args.QueryString("role");
			int dist = args.QueryInt("dist");
			return await SendRole(role, AdminOper.AddBlackRoleChat, args, dist);
		}

		[WebAdminApi(AdminPermission.BlackRole)]
		public async ETTask<DData> AddBlackRoleChatBatch(AdminUser user, DData args)
		{
			int time = args.QueryInt("time");
			if (time == 0) return AdminResult.Error(4002);

			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) return AdminResult.Error(5002);

			int dist = args.QueryInt("dist");
			string reason = args.QueryString("reason");

			DData failure = new DData();
			async ETTask doAddBlackRoleChatBatch(string role)
			{
				DData response = await SendRole(role, AdminOper.AddBlackRoleChat, new DData("role", role, "time", time, "reason", reason), dist);
				if (!AdminResult.IsSuccess(response)) failure.Set(role, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var role in list)
				{
					task.Add(doAddBlackRoleChatBatch(role));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		[WebAdminApi(AdminPermission.BlackRole)]
		public ETTask<DData> DelBlackRoleChat(AdminUser user, DData args)
		{
			string role = args.QueryString("role");
			int dist = args.QueryInt("dist");
			return SendRole(role, AdminOper.DelBlackRoleChat, args, dist);
		}

		[WebAdminApi(AdminPermission.BlackRole)]
		public async ETTask<DData> DelBlackRoleChatBatch(AdminUser user, DData args)
		{
			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) return AdminResult.Error(5002);

			int dist = args.QueryInt("dist");

			DData failure = new DData();
			async ETTask doDelBlackRoleChatBatch(string role)
			{
				DData response = await SendRole(role, AdminOper.DelBlackRoleChat, new DData("role", role), dist);
				if (!AdminResult.IsSuccess(response)) failure.Set(role, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var role in list)
				{
					task.Add(doDelBlackRoleChatBatch(role));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		/// <summary>
		/// The batch payload also carries "dist", which the role-based blacklist calls on the user
		/// side include but the role-only ones above do not.
		/// </summary>
		[WebAdminApi(AdminPermission.BlackUser)]
		public async ETTask<DData> AddBlackUserByRole(AdminUser user, DData args)
		{
			int time = args.QueryInt("time");
			if (time == 0) return AdminResult.Error(4002);

			string role = args.QueryString("role");
			int dist = args.QueryInt("dist");
			return await SendRole(role, AdminOper.AddBlackUserByRole, args, dist);
		}

		[WebAdminApi(AdminPermission.BlackUser)]
		public async ETTask<DData> AddBlackUserByRoleBatch(AdminUser user, DData args)
		{
			int time = args.QueryInt("time");
			if (time == 0) return AdminResult.Error(4002);

			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) return AdminResult.Error(5002);

			int dist = args.QueryInt("dist");
			string reason = args.QueryString("reason");

			DData failure = new DData();
			async ETTask doAddBlackUserByRoleBatch(string role)
			{
				// "dist" appears both inside the payload and as the routing argument of SendRole.
				DData response = await SendRole(role, AdminOper.AddBlackUserByRole, new DData("role", role, "time", time, "reason", reason, "dist", dist), dist);
				if (!AdminResult.IsSuccess(response)) failure.Set(role, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var role in list)
				{
					task.Add(doAddBlackUserByRoleBatch(role));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		[WebAdminApi(AdminPermission.BlackUser)]
		public ETTask<DData> DelBlackUserByRole(AdminUser user, DData args)
		{
			string role = args.QueryString("role");
			int dist = args.QueryInt("dist");
			return SendRole(role, AdminOper.DelBlackUserByRole, args, dist);
		}

		[WebAdminApi(AdminPermission.BlackUser)]
		public async ETTask<DData> DelBlackUserByRoleBatch(AdminUser user, DData args)
		{
			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) return AdminResult.Error(5002);

			int dist = args.QueryInt("dist");

			DData failure = new DData();
			async ETTask doDelBlackUserByRoleBatch(string role)
			{
				DData response = await SendRole(role, AdminOper.DelBlackUserByRole, new DData("role", role, "dist", dist), dist);
				if (!AdminResult.IsSuccess(response)) failure.Set(role, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var role in list)
				{
					task.Add(doDelBlackUserByRoleBatch(role));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		[WebAdminApi(AdminPermission.BlackUser)]
		public async ETTask<DData> AddBlackChatByRole(AdminUser user, DData args)
		{
			int time = args.QueryInt("time");
			if (time == 0) return AdminResult.Error(4002);

			string role = args.QueryString("role");
			int dist = args.QueryInt("dist");
			return await SendRole(role, AdminOper.AddBlackChatByRole, args, dist);
		}

		[WebAdminApi(AdminPermission.BlackUser)]
		public async ETTask<DData> AddBlackChatByRoleBatch(AdminUser user, DData args)
		{
			int time = args.QueryInt("time");
			if (time == 0) return AdminResult.Error(4002);

			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) return AdminResult.Error(5002);

			int dist = args.QueryInt("dist");
			string reason = args.QueryString("reason");

			DData failure = new DData();
			async ETTask doAddBlackChatByRoleBatch(string role)
			{
				DData response = await SendRole(role, AdminOper.AddBlackChatByRole, new DData("role", role, "time", time, "reason", reason, "dist", dist), dist);
				if (!AdminResult.IsSuccess(response)) failure.Set(role, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var role in list)
				{
					task.Add(doAddBlackChatByRoleBatch(role));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		[WebAdminApi(AdminPermission.BlackUser)]
		public ETTask<DData> DelBlackChatByRole(AdminUser user, DData args)
		{
			string role = args.QueryString("role");
			int dist = args.QueryInt("dist");
			return SendRole(role, AdminOper.DelBlackChatByRole, args, dist);
		}

		[WebAdminApi(AdminPermission.BlackUser)]
		public async ETTask<DData> DelBlackChatByRoleBatch(AdminUser user, DData args)
		{
			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) return AdminResult.Error(5002);

			int dist = args.QueryInt("dist");

			DData failure = new DData();
			async ETTask doDelBlackChatByRoleBatch(string role)
			{
				DData response = await SendRole(role, AdminOper.DelBlackChatByRole, new DData("role", role, "dist", dist), dist);
				if (!AdminResult.IsSuccess(response)) failure.Set(role, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var role in list)
				{
					task.Add(doDelBlackChatByRoleBatch(role));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		/// <summary>
		/// Account blacklisting is handled by the local WhiteListComponent rather than forwarded to
		/// a game server. A missing channel falls back to m_DefaultChannel.
		/// </summary>
		[WebAdminApi(AdminPermission.BlackUser)]
		public async ETTask<DData> AddBlackUser(AdminUser user, DData args)
		{
			int time = args.QueryInt("time");
			if (time == 0) return AdminResult.Error(4002);

			string channel = args.QueryString("channel");
			if (string.IsNullOrEmpty(channel)) channel = m_DefaultChannel;

			return await WhiteListSystem.AddBlackUserAsync(SingleComponent<WhiteListComponent>.Instance,
				args.QueryString("account"), time, args.QueryString("reason"), channel);
		}

		/// <summary>
		/// A zero time gives 4002 and an empty list gives 5002. Reason and channel are read once
		/// and shared by every account, and failures are keyed by account.
		/// </summary>
		[WebAdminApi(AdminPermission.BlackUser)]
		public async ETTask<DData> AddBlackUserBatch(AdminUser user, DData args)
		{
			int time = args.QueryInt("time");
			if (time == 0) return AdminResult.Error(4002);

			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) return AdminResult.Error(5002);

			string reason = args.QueryString("reason");

			string channel = args.QueryString("channel");
			if (string.IsNullOrEmpty(channel)) channel = m_DefaultChannel;

			DData failure = new DData();
			async ETTask doAddBlackUserBatch(string account)
			{
				DData response = await WhiteListSystem.AddBlackUserAsync(SingleComponent<WhiteListComponent>.Instance, account, time, reason, channel);
				if (!AdminResult.IsSuccess(response)) failure.Set(account, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var account in list)
				{
					task.Add(doAddBlackUserBatch(account));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		/// <summary>
		/// Removes one account from the blacklist for the chosen channel, or for the default
		/// channel when none is given.
		/// </summary>
		[WebAdminApi(AdminPermission.BlackUser)]
		public ETTask<DData> DelBlackUser(AdminUser user, DData args)
		{
			string channel = args.QueryString("channel");
			if (string.IsNullOrEmpty(channel)) channel = m_DefaultChannel;

			return WhiteListSystem.DelBlackUserAsync(SingleComponent<WhiteListComponent>.Instance,
				args.QueryString("account"), channel);
		}

		[WebAdminApi(AdminPermission.BlackUser)]
		public async ETTask<DData> DelBlackUserBatch(AdminUser user, DData args)
		{
			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) return AdminResult.Error(4004);

			string channel = args.QueryString("channel");
			if (string.IsNullOrEmpty(channel)) channel = m_DefaultChannel;

			DData failure = new DData();
			async ETTask doDelBlackUserBatch(string account)
			{
				DData response = await WhiteListSystem.DelBlackUserAsync(SingleComponent<WhiteListComponent>.Instance, account, channel);
				if (!AdminResult.IsSuccess(response)) failure.Set(account, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var account in list)
				{
					task.Add(doDelBlackUserBatch(account));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		/// <summary>
		/// Clears the whole account blacklist in one call. No arguments are read.
		/// </summary>
		[WebAdminApi(AdminPermission.BlackUser)]
		public ETTask<DData> ClearBlackUser(AdminUser user, DData args)
		{
			return WhiteListSystem.ClearBlackUserAsync(SingleComponent<WhiteListComponent>.Instance);
		}

		[WebAdminApi(AdminPermission.BlackUser)]
		public async ETTask<DData> AddBlackChat(AdminUser user, DData args)
		{
			int time = args.QueryInt("time");
			if (time == 0) return AdminResult.Error(4002);

			string channel = args.QueryString("channel");
			if (string.IsNullOrEmpty(channel)) channel = m_DefaultChannel;

			return await WhiteListSystem.AddBlackChatAsync(SingleComponent<WhiteListComponent>.Instance,
				args.QueryString("account"), time, args.QueryString("reason"), channel);
		}

		[WebAdminApi(AdminPermission.BlackUser)]
		public async ETTask<DData> AddBlackChatBatch(AdminUser user, DData args)
		{
			int time = args.QueryInt("time");
			if (time == 0) return AdminResult.Error(4002);

			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) return AdminResult.Error(4004);

			string reason = args.QueryString("reason");

			string channel = args.QueryString("channel");
			if (string.IsNullOrEmpty(channel)) channel = m_DefaultChannel;

			DData failure = new DData();
			async ETTask doAddBlackChatBatch(string account)
			{
				DData response = await WhiteListSystem.AddBlackChatAsync(SingleComponent<WhiteListComponent>.Instance, account, time, reason, channel);
				if (!AdminResult.IsSuccess(response)) failure.Set(account, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var account in list)
				{
					task.Add(doAddBlackChatBatch(account));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		[WebAdminApi(AdminPermission.BlackUser)]
		public ETTask<DData> DelBlackChat(AdminUser user, DData args)
		{
			string channel = args.QueryString("channel");
			if (string.IsNullOrEmpty(channel)) channel = m_DefaultChannel;

			return WhiteListSystem.DelBlackChatAsync(SingleComponent<WhiteListComponent>.Instance,
				args.QueryString("account"), channel);
		}

		[WebAdminApi(AdminPermission.BlackUser)]
		public async ETTask<DData> DelBlackChatBatch(AdminUser user, DData args)
		{
			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) return AdminResult.Error(5002);

			string channel = args.QueryString("channel");
			if (string.IsNullOrEmpty(channel)) channel = m_DefaultChannel;

			DData failure = new DData();
			async ETTask doDelBlackChatBatch(string account)
			{
				DData response = await WhiteListSystem.DelBlackChatAsync(SingleComponent<WhiteListComponent>.Instance, account, channel);
				if (!AdminResult.IsSuccess(response)) failure.Set(account, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var account in list)
				{
					task.Add(doDelBlackChatBatch(account));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		[WebAdminApi(AdminPermission.BlackUser)]
		public ETTask<DData> ClearBlackChat(AdminUser user, DData args)
		{
			return WhiteListSystem.ClearBlackChatAsync(SingleComponent<WhiteListComponent>.Instance);
		}

		/// <summary>
		/// IP blacklisting takes no channel. A zero time gives 4002, and the ip and reason strings
		/// are passed unchecked.
		/// </summary>
		[WebAdminApi(AdminPermission.BlackIp)]
		public async ETTask<DData> AddBlackIp(AdminUser user, DData args)
		{
			int time = args.QueryInt("time");
			if (time == 0) return AdminResult.Error(4002);

			return await WhiteListSystem.AddBlackIpAsync(SingleComponent<WhiteListComponent>.Instance,
				args.QueryString("ip"), time, args.QueryString("reason"));
		}

		[WebAdminApi(AdminPermission.BlackIp)]
		public async ETTask<DData> AddBlackIpBatch(AdminUser user, DData args)
		{
			int time = args.QueryInt("time");
			if (time == 0) return AdminResult.Error(4002);

			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) return AdminResult.Error(4004);

			string reason = args.QueryString("reason");

			DData failure = new DData();
			async ETTask doAddBlackIpBatch(string ip)
			{
				DData response = await WhiteListSystem.AddBlackIpAsync(SingleComponent<WhiteListComponent>.Instance, ip, time, reason);
				if (!AdminResult.IsSuccess(response)) failure.Set(ip, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var ip in list)
				{
					task.Add(doAddBlackIpBatch(ip));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		[WebAdminApi(AdminPermission.BlackIp)]
		public ETTask<DData> DelBlackIp(AdminUser user, DData args)
		{
			return WhiteListSystem.DelBlackIpAsync(SingleComponent<WhiteListComponent>.Instance, args.QueryString("ip"));
		}

		[WebAdminApi(AdminPermission.BlackIp)]
		public async ETTask<DData> DelBlackIpBatch(AdminUser user, DData args)
		{
			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) return AdminResult.Error(4004);

			DData failure = new DData();
			async ETTask doDelBlackIpBatch(string ip)
			{
				DData response = await WhiteListSystem.DelBlackIpAsync(SingleComponent<WhiteListComponent>.Instance, ip);
				if (!AdminResult.IsSuccess(response)) failure.Set(ip, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var ip in list)
				{
					task.Add(doDelBlackIpBatch(ip));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		[WebAdminApi(AdminPermission.BlackIp)]
		public ETTask<DData> ClearBlackIp(AdminUser user, DData args)
		{
			return WhiteListSystem.ClearBlackIpAsync(SingleComponent<WhiteListComponent>.Instance);
		}

		#endregion

		#region 白名单

		/// <summary>
		/// Whitelist commands are all gated by MaintainOper and handled locally by the
		/// WhiteListComponent.
		/// </summary>
		[WebAdminApi(AdminPermission.MaintainOper)]
		public ETTask<DData> AddWhiteIp(AdminUser user, DData args)
		{
			return WhiteListSystem.AddWhiteIpAsync(SingleComponent<WhiteListComponent>.Instance,
				args.QueryString("ip"), args.QueryString("memo"));
		}

		[WebAdminApi(AdminPermission.MaintainOper)]
		public async ETTask<DData> AddWhiteIpBatch(AdminUser user, DData args)
		{
			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) return AdminResult.Error(4004);

			string memo = args.QueryString("memo");

			DData failure = new DData();
			async ETTask doAddWhiteIpBatch(string ip)
			{
				DData response = await WhiteListSystem.AddWhiteIpAsync(SingleComponent<WhiteListComponent>.Instance, ip, memo);
				if (!AdminResult.IsSuccess(response)) failure.Set(ip, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var ip in list)
				{
					task.Add(doAddWhiteIpBatch(ip));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		[WebAdminApi(AdminPermission.MaintainOper)]
		public ETTask<DData> DelWhiteIp(AdminUser user, DData args)
		{
			return WhiteListSystem.DelWhiteIpAsync(SingleComponent<WhiteListComponent>.Instance, args.QueryString("ip"));
		}

		[WebAdminApi(AdminPermission.MaintainOper)]
		public async ETTask<DData> DelWhiteIpBatch(AdminUser user, DData args)
		{
			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) return AdminResult.Error(4004);

			DData failure = new DData();
			async ETTask doDelWhiteIpBatch(string ip)
			{
				DData response = await WhiteListSystem.DelWhiteIpAsync(SingleComponent<WhiteListComponent>.Instance, ip);
				if (!AdminResult.IsSuccess(response)) failure.Set(ip, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var ip in list)
				{
					task.Add(doDelWhiteIpBatch(ip));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		[WebAdminApi(AdminPermission.MaintainOper)]
		public ETTask<DData> ClearWhiteIp(AdminUser user, DData args)
		{
			return WhiteListSystem.ClearWhiteIpAsync(SingleComponent<WhiteListComponent>.Instance);
		}

		/// <summary>
		/// Adds an account to the whitelist for the given channel, or for the default channel when
		/// "channel" is empty.
		/// </summary>
		[WebAdminApi(AdminPermission.MaintainOper)]
		public ETTask<DData> AddWhiteUser(AdminUser user, DData args)
		{
			string channel = args.QueryString("channel");
			if (string.IsNullOrEmpty(channel)) channel = m_DefaultChannel;

			return WhiteListSystem.AddWhiteUserAsync(SingleComponent<WhiteListComponent>.Instance,
				args.QueryString("account"), args.QueryString("memo"), channel);
		}

		[WebAdminApi(AdminPermission.MaintainOper)]
		public async ETTask<DData> AddWhiteUserBatch(AdminUser user, DData args)
		{
			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) return AdminResult.Error(4004);

			string channel = args.QueryString("channel");
			if (string.IsNullOrEmpty(channel)) channel = m_DefaultChannel;

			string memo = args.QueryString("memo");

			DData failure = new DData();
			async ETTask doAddWhiteUserBatch(string account)
			{
				DData response = await WhiteListSystem.AddWhiteUserAsync(SingleComponent<WhiteListComponent>.Instance, account, memo, channel);
				if (!AdminResult.IsSuccess(response)) failure.Set(account, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var account in list)
				{
					task.Add(doAddWhiteUserBatch(account));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		[WebAdminApi(AdminPermission.MaintainOper)]
		public ETTask<DData> DelWhiteUser(AdminUser user, DData args)
		{
			string channel = args.QueryString("channel");
			if (string.IsNullOrEmpty(channel)) channel = m_DefaultChannel;

			return WhiteListSystem.DelWhiteUserAsync(SingleComponent<WhiteListComponent>.Instance,
				args.QueryString("account"), channel);
		}

		[WebAdminApi(AdminPermission.MaintainOper)]
		public async ETTask<DData> DelWhiteUserBatch(AdminUser user, DData args)
		{
			string[] list = args.QueryStringArray("list");
			if (list == null || list.Length == 0) return AdminResult.Error(4004);

			string channel = args.QueryString("channel");
			if (string.IsNullOrEmpty(channel)) channel = m_DefaultChannel;

			DData failure = new DData();
			async ETTask doDelWhiteUserBatch(string account)
			{
				DData response = await WhiteListSystem.DelWhiteUserAsync(SingleComponent<WhiteListComponent>.Instance, account, channel);
				if (!AdminResult.IsSuccess(response)) failure.Set(account, response);
			}

			using (MultiTask task = MultiTask.Create())
			{
				foreach (var account in list)
				{
					task.Add(doDelWhiteUserBatch(account));
				}

				await task.Run();
			}

			if (failure.Count > 0) return AdminResult.Error(1008, failure);

			return AdminResult.Success();
		}

		[WebAdminApi(AdminPermission.MaintainOper)]
		public ETTask<DData> ClearWhiteUser(AdminUser user, DData args)
		{
			return WhiteListSystem.ClearWhiteUserAsync(SingleComponent<WhiteListComponent>.Instance);
		}

		/// <summary>
		/// Sends the caller's args to every dist server through SendDistServers. Any failure gives
		/// 1008 with the failed servers.
		/// </summary>
		[WebAdminApi(AdminPermission.MaintainOper)]
		public ETTask<DData> SetMaintainTips(AdminUser user, DData args)
		{
			return SendDistServers(AdminOper.SetMaintainTips, args);
		}

		/// <summary>
		/// Passes the "type" and "content" strings straight to the word-filter component. The
		/// attribute marks the command idempotent.
		/// </summary>
		[WebAdminApi(AdminPermission.FilterWord, true)]
		public ETTask<DData> SetFilterWord(AdminUser user, DData args)
		{
			return WordFilterSystem.SetFilterWordAsync(SingleComponent<WordFilterComponent>.Instance, args.QueryString("type"), args.QueryString("content"));
		}

		#endregion
	}
}
