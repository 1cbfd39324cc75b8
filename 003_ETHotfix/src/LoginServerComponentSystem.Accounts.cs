/*
 * Handles account login and district registration for the login server. At start-up it restores
 * district records and register counts from Redis, then writes dirty districts back on a timer or
 * after many changes. Logins and reconnects are queued per account through the executor and
 * checked against server state and the login channel. They are then forwarded to the district's
 * game server, after which the ticket and any new role are written to the account's Redis hash.
 * That hash also drives role bind, unbind and transfer, role queries and the GM broadcasts; it
 * holds one field per district id with a role guid, beside the ticket, device and tickett fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using ETModel;

namespace ETHotfix
{
	public static partial class LoginServerComponentSystem
	{
		/// <summary>
		/// Hands back the save task so the caller can await it before the component goes away.
		/// </summary>
		public static ETTask Unload(this LoginServerComponent self)
		{
			return self.SaveAll();
		}

		/// <summary>
		/// Added to DateMgr.Game.Now to give the expiry stored under tickett, so it is counted in
		/// the same unit as that clock.
		/// </summary>
		const int TICKET_EXPIRE_PERIOD = 172800;
		/// <summary>
		/// Redis hash of register counts, with the district id as field; it is also the first key
		/// given to the register Lua script.
		/// </summary>
		const string REGISTER_KEY = "distr";

		public static async ETTask Init(this LoginServerComponent self)
		{
			await self.Restore();
		}

		/// <summary>
		/// Builds every configured district from its saved Redis value, or fresh when none is
		/// saved. It then loads the register counts and only after that marks the districts
		/// syncable.
		/// </summary>
		private static async ETTask Restore(this LoginServerComponent self)
		{
			LoginServerConfig config = App.Config.LoginServer;
			// Keys of Servers2 are district ids as strings; int.Parse below throws if one is not
			// numeric.
			string[] list = config.Servers2.Keys.ToArray();

			foreach (var kv in await Redis.GetDists(list))
			{
				DistInfo dist = kv.Value != null ? DistInfo.Restore(kv.Key, kv.Value) : DistInfo.Create(kv.Key);
				self.Dists.Add(dist.DistId, dist);
				dist.Refresh(config.GetDist(dist.DistId));
			}

			var registerRes = await Redis.LOGIN.GetMultiHashAsync(REGISTER_KEY, list);
			for (int i = 0; i < list.Length; i++)
			{
				// A missing or non-numeric count is skipped, so that district keeps the count it
				// was restored or created with.
				if (int.TryParse(registerRes[i], out int count))
				{
					self.SetRegister(int.Parse(list[i]), count);
				}
			}

			// SaveAsync skips districts that are not syncable, so a save fired while loading
			// writes nothing until counts are in place.
			foreach (var dist in self.Dists)
			{
				dist.Value.SetSyncable();
			}
		}

		/// <summary>
		/// A null config leaves the record as it is; otherwise only the name is copied from the
		/// config.
		/// </summary>
		private static void Refresh(this DistInfo self, GameServerConfig config)
		{
			if (config == null)
			{
				return;
			}
			if (self.Name != config.Name)
			{
				self.Name = config.Name;
			}
		}

		public static void Awake(this LoginServerComponent self)
		{
			RedisConfig redisConfig = App.Redis["Login"];
			// The executor's limit is the Login Redis pool size minus six.
			self.Executor = new CorExecutor(redisConfig.GetPoolSize() - 6);
			// Saves the changed districts every 5 seconds, where the dist server and the manager
			// read them; a change is kept at once only once it was dirtied more than 30 times.
			self.Scanner = Scanner.Delay(5000, 5, self.Save, nameof(LoginServerComponent));
			// Passing true only binds the handlers; the districts themselves are filled later by
			// Init through Restore.
			Load(self, true);
		}

		/// <summary>
		/// Binds the dirty handler of this hotfix; on a reload, districts new to the config are
		/// added and loaded from Redis, and every district takes its config's name.
		/// </summary>
		public static void Load(this LoginServerComponent self, bool isAwake)
		{
			self.DistDirtyProxy = self.OnDistInfoDirty;
			self.Scanner?.Set(self.Save);
			if (isAwake)
			{
				// On awake, the district list is left to Restore, so only the rebinding above
				// runs.
				return;
			}
			LoginServerConfig config = App.Config.LoginServer;
			List<string> added = new List<string>();
			foreach (var kv in config.Servers2)
			{
				// The lookup uses the config's DistId but creation uses the dictionary key, so the
				// two must agree or the district is created again on each reload.
				DistInfo dist = self.GetDist(kv.Value.DistId);
				if (dist == null)
				{
					dist = DistInfo.Create(kv.Key);
					self.Dists.Add(dist.DistId, dist);
					added.Add(kv.Key);
				}
				dist.Refresh(kv.Value);
			}
			if (added.Count > 0)
			{
				// Runs without being awaited; the new districts stay unsyncable, so they are not
				// saved until LoadDists marks them.
				self.LoadDists(added.ToArray()).Coroutine();
			}
		}

        /// <summary>
        /// Same loading steps as Restore, but only for districts added on reload. Afterwards it
        /// posts command 4009 with empty data to the servers of those districts.
        /// </summary>
        private static async ETTask LoadDists(this LoginServerComponent self, string[] list)
        {
			foreach (var kv in await Redis.GetDists(list))
            {
                DistInfo dist = self.GetDist(int.Parse(kv.Key));
                if (kv.Value != null)
                {
                    // A district with no saved value keeps the state it was created with.
                    dist?.Refresh(kv.Value);
                }
            }

            var registerRes = await Redis.LOGIN.GetMultiHashAsync(REGISTER_KEY, list);
            for (int i = 0; i < list.Length; i++)
            {
                int distId = int.Parse(list[i]);
                if (int.TryParse(registerRes[i], out int count))
                {
                    self.SetRegister(distId, count);
                }
                self.GetDist(distId)?.SetSyncable();
            }

			InnerCommand.Post(App.Config.LoginServer.EnumerateDists(list), 4009, DData.Empty);
		}

        /// <summary>
        /// Example: at DirtyTimes 30 nothing happens; at 31 a full save runs, writing every dirty
        /// syncable district, not only this one.
        /// </summary>
        private static void OnDistInfoDirty(this LoginServerComponent self, DistInfo dist)
		{
			if (dist.DirtyTimes <= 30)
			{
				return;
			}
			self.Save();
		}

		private static void Save(this LoginServerComponent self)
		{
			SaveAsync(self).Coroutine();
		}

		/// <summary>
		/// The shared Cache is cleared first, so each run writes only what it gathered itself,
		/// keyed by dist.Index.
		/// </summary>
		private static async ETVoid SaveAsync(this LoginServerComponent self)
		{
			self.Cache.Clear();
			foreach (var dist in self.Dists.Values)
			{
				// Clean districts and those not yet syncable are left out, so loading never writes
				// partial data back.
				if (!dist.IsDirty || !dist.IsSyncable())
				{
					continue;
				}
				self.Cache.Set(dist.Index, dist.Export());
			}

			try
			{
				// With nothing dirty, no Redis call is made.
				if (self.Cache.Count > 0)
				{
					await Redis.SaveDists(self.Cache);
				}
			}
			catch (Exception e)
			{
				// A failed write is logged and not rethrown, because this runs as a detached
				// coroutine with no caller to receive it.
				Log.Error(e);
			}
		}

		/// <summary>
		/// Only the fields present in the report are changed; a report for an unknown district is
		/// ignored.
		/// </summary>
		public static async ETTask MSG_G2L_REPORT_STATE(this LoginServerComponent self, DData args)
        {
            int id = args.QueryInt("dist");
			var dist = self.GetDist(id);
			if (dist != null)
            {
                if (args.ContainsKey("state"))
                {
                    dist.State = args.QueryInt("state");
                }
                if (args.ContainsKey("time"))
                {
                    dist.OpenTime = args.QueryInt("time");
                }
                GameServerConfig config = App.Config.LoginServer.GetDist(id);
                if (config != null)
                {
                    // Asks App for a session to the district's inner address; the result is not
                    // used here.
                    App.GetSession(config.InnerIPPort);
                }
            }
            // Keeps the method's async signature even though no other await runs.
            await ETTask.CompletedTask;
        }

		/// <summary>
		/// 用户登录时，本地同步账号信息
		/// </summary>
		/// <param name="account"></param>
		/// <param name="distId"></param>
		/// <param name="user"></param>
		/// <returns>错误码。如果为null则表示检查通过</returns>
		public static async ETTask<string> SyncLocalAccount(this LoginServerComponent self, string account, int distId, DData user)
		{
			// Chat-ban data is written into the user before the register check, so it is set
			// whether or not the account is already in this district.
			var black = WhiteListSystem.GetBlackChat(SingleComponent<WhiteListComponent>.Instance, account);
			if (black != null)
			{
				user.Set("b_chat", black.Reason);
				user.Set("b_chatt", black.Time);
			}

			// The account's hash has a field per district id once it is registered there; finding
			// it ends the check with no error.
			if (await Redis.LOGIN.ContainsHashEntryAsync(account, distId.ToString()))
			{
				return null;
			}
			//未在该区注册，尝试注册
			return await self.TryRegisterAsync(account, distId);
		}

		/// <summary>
		/// 尝试注册账号
		/// 尝试在该区组注册，如果已有账号则强制使用区内账号
		/// </summary>
		/// <param name="account"></param>
		/// <param name="distId"></param>
		/// <returns>正常返回null，错误返回错误码</returns>
		private static async ETTask<string> TryRegisterAsync(this LoginServerComponent self, string account, int distId)
		{
			//校验区是否可用
			DistInfo dist = self.GetDist(distId);
			// Checks run in this order: district missing, registration disabled globally, district
			// disabled, local count at the limit. The last two are waived for whitelisted
			// accounts.
			if (dist == null)
			{
				return "Server_Dist_Lost";
			}
			if (VER.DisableRegister)
			{
				return "Server_Disable_Register";
			}
			//是否开启注册白名单模式
			var iswhite = WhiteListSystem.IsWhiteUser(SingleComponent<WhiteListComponent>.Instance, account) ? 1 : 0;
			if (dist.Disable && iswhite == 0)
			{
				return "Server_Dist_Disable";
			}
			// Example: Limit 1000 and GetRegister 1000 gives Server_Dist_Full here for a normal
			// account, while a whitelisted one goes on to the script with flag 1.
			if (dist.GetRegister() >= dist.Limit && iswhite == 0)
			{
				return "Server_Dist_Full";
			}
			try
			{
				// The count is raised for the span of the Redis call; the finally block lowers it
				// again on every exit, including the full return and exceptions.
				dist.AddRegister(1);
				//校验注册限制
				long count = await Redis.LOGIN.SafeEvalAsIntAsync(nameof(RedisLua_LoginRegister), new string[] { REGISTER_KEY, account }, new string[] { distId.ToString(), dist.Limit.ToString(), iswhite.ToString() });
				// The script gets the register key and the account as keys, and the district id,
				// limit and whitelist flag as arguments. Zero or less means full; a positive
				// result becomes the district's register count.
				if (count <= 0)
				{
					return "Server_Dist_Full";
				}
				self.SetRegister(distId, (int)count);
				AddHistory(account, distId, DateMgr.Game.Now);
			}
			finally
			{
				dist.SubRegister(1);
			}
			return null;
		}

		/// <summary>
		/// 断线重连
		/// </summary>
		/// <param name="account"></param>
		/// <param name="distId"></param>
		/// <param name="args"></param>
		/// <param name="response"></param>
		/// <param name="reply"></param>
		/// <param name="isAlive">连接是否活跃</param>
		public static async ETTask Reconnect(this LoginServerComponent self, string account, int distId, DData args, L2C_Login response, Action reply, Func<bool> isAlive)
        {
			Tracer.Login.Sample(account, $"Reconnect{self.Executor.Snapshot()}");
			// The wait key is Reconnect plus the account, so reconnects of one account are queued
			// behind each other but not behind logins, which use Login plus the account.
			using (await self.Executor.Wait("Reconnect" + account))
			{
				// The client may have dropped while queued; in that case the message is set but no
				// reply is sent.
				if (!isAlive())
				{
					response.Message = "Server_Connect_Lost";
					return;
				}
				Tracer.Login.Sample(account, self.Executor.Snapshot());
				// Skips channel verification and goes straight to DoLogin with reconnect set, so
				// the stored ticket stands in for the channel check.
				await self.Dispatch(account, () => DoLogin(account, distId, args, response, reply, isAlive, true), nameof(Reconnect), 60000);
			}
		}

		/// <summary>
		/// 服务器登录验证
		/// 并获取服务器的连接信息
		/// </summary>
		/// <param name="account"></param>
		/// <param name="distId"></param>
		/// <param name="args"></param>
		/// <param name="response"></param>
		/// <param name="reply"></param>
		/// <param name="isAlive">连接是否活跃</param>
		public static async ETTask Login(this LoginServerComponent self, string account, int distId, DData args, L2C_Login response, Action reply, Func<bool> isAlive)
		{
			Tracer.Login.Sample(account, $"Login{self.Executor.Snapshot()}");
			using (await self.Executor.Wait("Login" + account))
			{
				if (!isAlive())
				{
					response.Message = "Server_Connect_Lost";
					return;
				}
				Tracer.Login.Sample(account, self.Executor.Snapshot());
				await self.Dispatch(account, () => DoVerify(account, distId, args, response, reply, isAlive), nameof(Login), 60000);
			}
		}

		/// <summary>
		/// Any check that fails sets response.Message and replies, except a lost connection, which
		/// returns without a reply. Exceptions become Server_Error.
		/// </summary>
		private static async ETTask DoVerify(string account, int distId, DData args, L2C_Login response, Action reply, Func<bool> isAlive)
		{
			try
			{
				Tracer.Login.Sample(account, $"DoVerify");

				if (!isAlive())
				{
					response.Message = "Server_Connect_Lost";
					return;
				}

				if (!SingleComponent<ServerStateComponent>.Instance.IsNormal)
				{
					response.Message = "Server_Maintain";
					reply();
					return;
				}

				string channelType = ChannelHelper.GetChannel(account);
				// A channel must be both enabled and registered; either failure gives the same
				// bad-channel message.
				if (!SingleComponent<ChannelComponent>.Instance.IsEnable(channelType))
				{
					response.Message = "Server_Login_Bad_Channel";
					reply();
					return;
				}
				ILoginChannel channel = SingleComponent<ChannelComponent>.Instance.Get(channelType);
				if (channel == null)
				{
					response.Message = "Server_Login_Bad_Channel";
					reply();
					return;
				}
				// A non-null string from the channel is an error code passed to the client as it
				// stands.
				string error = await channel.CheckLogin(account, distId, args);
				Tracer.Login.Sample(account, $"CheckLogin");
				if (error != null)
				{
					response.Message = error;
					reply();
					return;
				}
			}
			catch (Exception e)
			{
				Log.Error(e);
				response.Message = "Server_Error";
				reply();
				return;
			}

			// Called outside the try block, so exceptions in DoLogin are handled by its own catch
			// and not reported twice.
			await DoLogin(account, distId, args, response, reply, isAlive);
		}

		/// <summary>
		/// Loads the account hash, issues or checks the ticket and asks the district's game server
		/// to log the role in. Only after that succeeds are the ticket and any new role saved.
		/// </summary>
		private static async ETTask DoLogin(string account, int distId, DData args, L2C_Login response, Action reply, Func<bool> isAlive, bool reconnect = false)
		{
			try
			{
				Tracer.Login.Sample(account, $"DoLogin");
				
				if (!isAlive())
				{
					response.Message = "Server_Connect_Lost";
					return;
				}

				if (!SingleComponent<ServerStateComponent>.Instance.IsNormal)
				{
					response.Message = "Server_Maintain";
					reply();
					return;
				}
				
				// A device id is required because it is stored with the ticket and checked again
				// on reconnect.
				string deviceId = args.QueryString("_device");
				if (string.IsNullOrEmpty(deviceId))
				{
					response.Message = "Data_Error";
					reply();
					return;
				}

				
				DData loginAccount = await Redis.LOGIN.LoadDDataAsync(account);
				Tracer.Login.Sample(account, $"LoadAccount");

				DData updated = new DData();
				string ticket;
				// A fresh login issues a new ticket and binds it to this device.
				if (!reconnect)
				{
					ticket = GenerateTicket();
					updated.Set("ticket", ticket);
					updated.Set("device", deviceId);
					updated.Set("tickett", DateMgr.Game.Now + TICKET_EXPIRE_PERIOD);
				}
				else
				{
					ticket = args.QueryString("_ticket");
					// A reconnect keeps the client's ticket and only extends its expiry, so the
					// ticket survives as long as reconnects keep arriving.
					if (!CheckTicket(ticket, deviceId, loginAccount))
					{
						response.Message = "User_Login_Bad_Ticket";
						response.Error = 210002;
						reply();
						return;
					}
					updated.Set("tickett", DateMgr.Game.Now + TICKET_EXPIRE_PERIOD);
				}

				// Empty when the account has no role in this district yet; the request then
				// carries role data built from the client's user info so that one can be made.
				string role = loginAccount.QueryString(distId.ToString());
				long cookie = IdGenerater.GenerateId();
				DData loginRequest = new DData(8);
				loginRequest.Set("account", account);
				loginRequest.Set("guid", role);
				loginRequest.Set("dist", distId);
				loginRequest.Set("reconnect", reconnect);
				loginRequest.Set("cookie", cookie);
				loginRequest.Set("user", args.QueryData("_user"));
				loginRequest.Set("log", loginAccount);
				if (string.IsNullOrEmpty(role))
				{
					DData user = args.QueryData("_user");
					DData roledata = new DData(4);
					roledata.Set("account", account);
					roledata.Set("dist", distId);
					roledata.Set("channel", user.Query("channelId"));
					roledata.Set("appId", user.Query("appId"));
					loginRequest.Set("role", roledata);
				}
				//一定要传递account,因为account是log的缓存key
				DData loginResponse = await InnerCommand.Send(distId, 7002, loginRequest);
				Tracer.Login.Sample(account, $"LoginGame");

				// On failure, nothing in updated is saved, so a fresh ticket generated for this
				// attempt is never stored.
				if (!ErrType.IsSuccess(loginResponse))
				{
					response.Message = ErrType.GetErrorDesc(loginResponse);
					reply();
					return;
				}
				// The game server's new role guid is saved under the district id field,
				// registering the role for later logins.
				if (string.IsNullOrEmpty(role))
				{
					role = loginResponse.QueryString("role");
					updated.Set(distId.ToString(), role);
				}
				await Redis.LOGIN.SafeSaveDDataAsync(account, updated);
				Tracer.Login.Sample(account, $"SaveAccount");

				// History is only written on fresh logins, not on reconnects.
				if (!reconnect)
				{
					AddHistory(account, distId, DateMgr.Game.Now);
				}
				// The client gets the game server's outer address, plus the cookie and ticket as
				// protobuf bytes.
				DData result = new DData("cookie", cookie, "ticket", ticket);
				GameServerConfig dist = GameServerConfigCategory.Instance.GetDist(distId);
				response.Address = dist.OuterAddress;
				response.Data = result.ToProtoBytes();
				reply();
			}
			catch (Exception e)
			{
				Log.Error(e);
				response.Message = "Server_Error";
				reply();
			}
		}

		private static string GenerateTicket()
		{
			// Eight random bytes read as one long, written in upper-case hex; a negative value
			// comes out as its full sixteen-digit two's-complement form.
			return BitConverter.ToInt64(RandomNumberGenerator.GetBytes(8), 0).ToString("X2");
		}

		private static bool CheckTicket(string ticket, string deviceId, DData data)
		{
			// The client's ticket and device are checksummed and compared with the checksum of the
			// stored pair, so a ticket presented from another device does not match.
			string ssv = BuildTicketMD5(ticket, deviceId);
			string dsv = BuildTicketMD5(data.QueryString("ticket"), data.QueryString("device"));
			if (ssv != dsv)
			{
				return false;
			}
			// A missing expiry defaults to 0 and so fails. Example: tickett 1000 with Now 1001
			// returns false.
			if (data.QueryLong("tickett", 0) < DateMgr.Game.Now)
			{
				return false;
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private static string BuildTicketMD5(string ticket, string device)
		{
			return Security.MakeChecksum(ticket, device);
		}

		/// <summary>
		/// 只添加已绑定账号的历史时间
		/// 如果未绑定，就算上使用redis的过期特性，没法回调，没法删除下行记录
		/// </summary>
		/// <param name="distId"></param>
		/// <param name="account"></param>
		/// <param name="time"></param>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private static void AddHistory(string account, int distId, long time)
		{
			// Not awaited; writes the time under the district id field of the account's history
			// hash in the DIST store.
			Redis.DIST.SafeSaveDDataAsync(App.LOGIN_HISTORY(account), new DData(distId.ToString(), time)).Coroutine();
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private static void DelHistory(string account, int distId)
		{
			Redis.DIST.SafeRemoveHashAsync(App.LOGIN_HISTORY(account), distId.ToString()).Coroutine();
		}

		/// <summary>
		/// The role field is awaited before history is written, so history is only added once the
		/// binding is saved.
		/// </summary>
		private static async ETTask BindRoleAsync(string account, int distId, string guid)
        {
            await Redis.LOGIN.SaveDDataAsync(account, new DData(distId.ToString(), guid));
            AddHistory(account, distId, DateMgr.Game.Now);
        }

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private static void UnBindRole(string account, int distId)
        {
			// Both removals are started and not awaited, so the method returns before Redis has
			// changed.
			Redis.LOGIN.SafeRemoveHashAsync(account, distId.ToString()).Coroutine();
            DelHistory(account, distId);
        }

		/// <summary>
		/// Gives 0 for a district id that is not known.
		/// </summary>
		public static int GetRegistered(this LoginServerComponent self, int distId)
		{
			DistInfo dist = self.GetDist(distId);
			if (dist != null)
			{
				return dist.GetRegister();
			}
			return 0;
		}

		public static async ETTask<DData> CMD_P2L_QUERY_ROLE_INFO(this LoginServerComponent self, DData args)
		{
			string account = args.QueryString("account");
			string dist = args.QueryString("dist");
			// The raw hash value is read here and deserialized below only after the district
			// config check passes; the dist string is parsed with int.Parse, which throws on
			// non-numeric input.
			string guid = await Redis.LOGIN.GetHashAsync(account, dist);
			if (string.IsNullOrEmpty(guid))
			{
				return ResponseUtil.CommonError("未在该区组创建角色");
			}
			GameServerConfig gameConfig = GameServerConfigCategory.Instance.GetDist(int.Parse(dist));
			if (gameConfig == null)
			{
				return ResponseUtil.CommonError("区组配置缺失");
			}
			guid = Redis.Deserialize<string>(guid);
			DData query = await InnerCommand.Send(gameConfig.InnerIPPort, 4008, new DData("role", guid));
			if (!ErrType.IsSuccess(query))
			{
				return query;
			}
			// The ban flag is only added to a successful game-server reply.
			if (WhiteListSystem.IsBlackUser(SingleComponent<WhiteListComponent>.Instance, account))
			{
				query.Set("ban", true);
			}
			return query;
		}

		/// <summary>
		/// Queries every listed district that holds a role for the account, all at once through
		/// MultiTask. Failed or role-less districts are left out, and the result is empty when the
		/// account has no login data.
		/// </summary>
		public static async ETTask<DData> CMD_D2L_QUERY_ROLES(this LoginServerComponent self, DData args)
		{
			string account = args.QueryString("account");
			List<int> distList = args.QueryIntList("list");
			DData result = new DData();
			var loginData = await Redis.LOGIN.LoadDDataAsync(account);
			if (loginData != null)
			{
				using (MultiTask task = MultiTask.Create())
				{
					foreach (int id in distList)
					{
						string guid = loginData.QueryString(id.ToString());
						if (string.IsNullOrEmpty(guid))
						{
							continue;
						}

						task.Add(Exec(result, id, new DData("role", guid)));
					}
					await task.Run();
				}

			}
			return result;
		}

		/// <summary>
		/// Writes into the shared result under the district id only when the game server reports
		/// success.
		/// </summary>
		internal static async ETTask Exec(DData result, int dist, DData data)
		{
			DData info = await InnerCommand.Send(dist, 4011, data);
			if (ErrType.IsSuccess(info))
            {
				result.Set(dist.ToString(), info);
            }
		}

		public static async ETTask<DData> CMD_D2L_LOGIN_USER(this LoginServerComponent self, DData args)
		{
			string type = args.QueryString("type");
			// The data arrives as a JSON string and is restored before being handed to the named
			// channel's Login.
			DData data = DData.RestoreJson(args.QueryString("data"));
			ILoginChannel channel = SingleComponent<ChannelComponent>.Instance.Get(type);
			if (channel == null)
			{
				return ResponseUtil.CommonError("Server_Login_Bad_Channel");
			}
			return await channel.Login(data);
		}

		public static async ETTask<DData> CMD_G2L_UNBIND_ROLE(this LoginServerComponent self, string account, int distId, string role)
		{
			DistInfo dist = self.GetDist(distId);
			if (dist == null)
			{
				return ResponseUtil.CommonError("Server_Dist_Null");
			}
			DData loginInfo = await Redis.LOGIN.LoadDDataAsync(account);
			if (loginInfo == null)
			{
				return ResponseUtil.CommonError("User_Login_Role_Not_Exist");
			}
			// The role given must equal the one stored for the district, so an unbind cannot
			// remove a different role.
			if (role != loginInfo.QueryString(dist.Index))
			{
				return ResponseUtil.CommonError("User_Role_Not_Match");
			}
			UnBindRole(account, distId);
			LogBase<Log_RoleUnBind>.Create().Log(account, role, dist.DistId);
			return ResponseUtil.Success;
		}

		public static async ETTask<DData> CMD_G2L_BIND_ROLE(this LoginServerComponent self, string account, int distId, string role)
		{
			DistInfo dist = self.GetDist(distId);
			if (dist == null)
			{
				return ResponseUtil.CommonError("Server_Dist_Null");
			}
			if (string.IsNullOrEmpty(role) || string.IsNullOrEmpty(account))
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			DData loginInfo = await Redis.LOGIN.LoadDDataAsync(account);
			// A district field that already exists blocks the bind, even though no role value is
			// compared.
			if (loginInfo != null && loginInfo.ContainsKey(dist.Index))
			{
				return ResponseUtil.CommonError("User_Role_Regiested");
			}
			await BindRoleAsync(account, distId, role);
			return ResponseUtil.Success;
		}

		public static async ETTask<DData> CMD_G2L_TRANSFER_ROLE(this LoginServerComponent self, string account, string newAccount, int distId, string role)
		{
			DistInfo dist = self.GetDist(distId);
			if (dist == null)
			{
				return ResponseUtil.CommonError("Server_Dist_Null");
			}
			DData loginInfo = await Redis.LOGIN.LoadDDataAsync(account);
			if (loginInfo == null || !loginInfo.ContainsKey(dist.Index))
			{
				return ResponseUtil.CommonError("User_Login_Role_Not_Exist");
			}
			if (role != loginInfo.QueryString(dist.Index))
			{
				return ResponseUtil.CommonError("User_Role_Not_Match");
			}
			DData loginInfo2 = await Redis.LOGIN.LoadDDataAsync(newAccount);
			if (loginInfo2 != null && loginInfo2.ContainsKey(dist.Index))
			{
				return ResponseUtil.CommonError("User_Role_Regiested");
			}
			// The new account is bound before the old one is unbound, so in between the role is
			// held by both accounts and never by neither.
			await BindRoleAsync(newAccount, distId, role);
			LogBase<Log_RoleTransfer>.Create().Log(account, newAccount, role, dist.DistId);
			UnBindRole(account, distId);
			return ResponseUtil.Success;
		}

		#region GM

		public static async ETTask BlockUser(this LoginServerComponent self, BlackUser user)
		{
			DData data = await Redis.LOGIN.LoadDDataAsync(user.Account);
			if (data != null)
			{
				DData info = new DData("user", user);
				var loginServer = App.Config.LoginServer;
				// Keys of the account hash include non-numeric ticket fields, which TryParse
				// skips; only configured districts with a stored role get command 7006.
				foreach (var distId in data.Keys)
				{
					if(!int.TryParse(distId, out int id))
					{
						continue;
					}
					GameServerConfig dist = loginServer.GetDist(id);
					if (dist != null)
					{
						string role = data.QueryString(distId);
						if (!string.IsNullOrEmpty(role))
						{
							// One info object is reused, with guid overwritten for each district.
							info.Set("guid", role);
							InnerCommand.Post(dist.InnerIPPort, 7006, info);
						}
					}
				}
			}
		}

		/// <summary>
		/// 封禁聊天
		/// </summary>
		/// <param name="user"></param>
		/// <returns></returns>
		public static async ETTask BanChat(this LoginServerComponent self, BlackChat user)
		{
			// Same walk over the account hash as BlockUser, but posts command 7007.
			DData data = await Redis.LOGIN.LoadDDataAsync(user.Account);
			if (data != null)
			{
				DData info = new DData("user", user);
				var loginServer = App.Config.LoginServer;
				foreach (var distId in data.Keys)
				{
					if (!int.TryParse(distId, out int id))
					{
						continue;
					}
					GameServerConfig dist = loginServer.GetDist(id);
					if (dist != null)
					{
						string role = data.QueryString(distId);
						if (!string.IsNullOrEmpty(role))
						{
							info.Set("guid", role);
							InnerCommand.Post(dist.InnerIPPort, 7007, info);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same walk again, posting 7008 with only the role guid.
		/// </summary>
		public static async ETTask UnBanChat(this LoginServerComponent self, string account)
		{
			DData data = await Redis.LOGIN.LoadDDataAsync(account);
			if (data != null)
			{
				var loginServer = App.Config.LoginServer;
				foreach (var distId in data.Keys)
				{
					if (!int.TryParse(distId, out int id))
					{
						continue;
					}
					GameServerConfig dist = loginServer.GetDist(id);
					if (dist != null)
					{
						string role = data.QueryString(distId);
						if (!string.IsNullOrEmpty(role))
						{
							InnerCommand.Post(dist.InnerIPPort, 7008, new DData("guid", role));
						}
					}
				}
			}
		}

		/// <summary>
		/// GM工具注册账号，如果区组已有角色，就不会注册了
		/// guid不为空时直接绑定该角色，为空时请求区组创建角色
		/// </summary>
		/// <param name="self"></param>
		/// <param name="account"></param>
		/// <param name="distId"></param>
		/// <param name="guid"></param>
		/// <returns></returns>
		public static async ETTask<DData> GMRegister(this LoginServerComponent self, string account, int distId, string guid)
        {
			var dataold = await Redis.LOGIN.LoadDDataAsync(account);
			// Registration runs only when the district field is absent. A present but empty field
			// falls through to binding, and a non-empty one is refused.
			if (dataold==null || !dataold.ContainsKey(distId.ToString()))
            {
				//账号在该区未注册
				await self.TryRegisterAsync(account, distId);
			}
			else
            {
				string oldguid = dataold.QueryString(distId.ToString());
				if (!string.IsNullOrEmpty(oldguid))
                {
					return ResponseUtil.CommonError($"账号已在区组{distId}注册，角色GUID为：{oldguid}");
                }
            }

			// A given guid is stored directly, with no game-server call.
			if (!string.IsNullOrEmpty(guid))
            {
				//移交角色不需要请求
				await Redis.LOGIN.SaveDDataAsync(account, new DData(distId.ToString(), guid));
				return ResponseUtil.Success;
            }

			DData request = new DData();
			request.Set("account", account);
			request.Set("dist", distId);
			// Without a guid, the district is asked with command 7001, and the role it returns is
			// saved under the district id.
			DData query = await InnerCommand.Send(distId, 7001, request);
			if (!ErrType.IsSuccess(query))
            {
				return query;
            }
			await Redis.LOGIN.SaveDDataAsync(account, new DData(distId.ToString(), query.QueryString("role")));
			return query;
		}
		#endregion

	}
}
