/*
 * Gate-side login and account handling for a LoginComponent. Awake builds a CorExecutor from the
 * User Redis pool size, and that executor serializes role creation and login per account. A login
 * passes through three steps. TryLoginAsync takes the lock and checks the session is still alive.
 * Login checks server state, client version and the LoginParameter registered earlier by
 * CMD_L2G_LOGIN_DIST. DoLogin then runs on the player's dispatch queue: it displaces any existing
 * session, replies, enters the world, and always pushes state and saves. The other commands relay
 * bind, unbind and transfer requests to the login server, answer role queries, and kick or block
 * players through the same dispatcher.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public static class LoginComponentSystem
	{
		public static void Awake(this LoginComponent self)
		{
			RedisConfig config = App.Redis["User"];
			self.Executor = new CorExecutor(config.GetPoolSize());
		}

		public static async ETTask<DData> CMD_L2G_CREATE_ROLE(this LoginComponent self, DData args)
		{
			// The id is generated first and returned to the caller in guid form.
			long actorId = IdGenerater.GenerateId();
			await RoleSystem.CreateRole(actorId, args);
			return new DData("role", RadixHelper.UID(actorId));
		}

        #region 跨服登陆
        /// <summary>
        /// 用于跨服创角登录
        /// </summary>
        /// <param name="self"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_L2G_LOGIN_DIST(this LoginComponent self, DData args)
        {
			string guid = args.QueryString("guid");
			if (string.IsNullOrEmpty(guid))//创角登录
            {
				long actorId = IdGenerater.GenerateId();
				// Holds a per-account lock from the executor, so concurrent creations for one
				// account do not overlap.
				using (await self.Executor.Wait($"{"CreateRole"}{args.Query("account")}"))
				{
					await RoleSystem.CreateRole(actorId, args.QueryData("role"));
				}
				guid = RadixHelper.UID(actorId);
				// The role payload is dropped and the new guid added, so the stored parameter
				// matches an existing-role login.
				args.Remove("role");
				args.Set("guid", guid);
				// Login fetches these parameters by request.Key and refuses the client if they are
				// absent or belong to another account.
				self.Add(new LoginParameter(args), Timer.MINUTE);
				return new DData("role", guid);
			}else//登录
            {
				self.Add(new LoginParameter(args), Timer.MINUTE);
				return ResponseUtil.Success;
            }
        }

		public static async ETTask<DData> CMD_G2L_UNBIND_ROLE(this LoginComponent self, Role role)
        {
			DData args = new DData("account", role.SerProfile.Account, "dist", role.Figure.DistId, "role", role.Guid);
			return await InnerCommand.Send(AppType.LoginServer, InnerOperation.LOGIN_AUTH_UNBIND_ROLE, args);
		}

		public static async ETTask<DData> CMD_ACCOUNT_BIND(this LoginComponent self, Role role, DData args)
		{
			string account = args.QueryString("account");
			if (string.IsNullOrEmpty(account))
			{
				return ResponseUtil.CommonError("User_Wrong_UserId");
			}
			// The account is formatted for the app's channel before the login server sees it.
			account = ChannelHelper.FormatAccount(account, App.Options.Channel);
			DData addition = new DData("account", account, "role", role.Guid, "dist", role.Figure.DistId);
			DData result = await InnerCommand.Send(AppType.LoginServer, InnerOperation.LOGIN_AUTH_BIND_ACCOUNT, addition);
			return result;
		}

		public static async ETTask<DData> CMD_ACCOUNT_UNBINDTRANSFER(this LoginComponent self, Role role, DData args)
        {
			string account = args.QueryString("account");
			if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(role.Player.Account))
			{
				return ResponseUtil.CommonError("User_Wrong_UserId");
			}
			account = ChannelHelper.FormatAccount(account, App.Options.Channel);
			//第一步：解除绑定
			DData addition = new DData("account", account, "dist", args.QueryInt("dist"), "role", args.QueryString("role"));
			// Dist and role for the unbind come from the request rather than the current role, so
			// the client chooses which binding is released first.
			DData result = await InnerCommand.Send(AppType.LoginServer, InnerOperation.LOGIN_AUTH_UNBIND_ROLE, addition);
			// If unbinding fails, the bind step is skipped and the login server's result is
			// returned as is.
			if (!ErrType.IsSuccess(result))//失败
            {
				return result;
            }
			//第二步：绑定
			addition = new DData("account", role.Player.Account, "target", account, "role", role.Guid, "dist", role.Figure.DistId);
			result = await InnerCommand.Send(AppType.LoginServer, InnerOperation.LOGIN_AUTH_BIND_TRANSFER, addition);
			if (!ErrType.IsSuccess(result))
			{
				return result;
			}
			// The local account changes only after both remote steps succeed.
			role.SerProfile.Account = account;
			return ResponseUtil.Success;
		}
		
		public static async ETTask<DData> CMD_ACCOUNT_TRANSFER(this LoginComponent self, Role role, DData args)
		{
			string account = args.QueryString("account");
			string sender = role.Player.Account;
			//兼容老角色
			if (string.IsNullOrEmpty(sender))
			{
				// Falls back to the profile account when the player record has none.
				sender = role.SerProfile.Account;
			}
			if (string.IsNullOrEmpty(account) || string.IsNullOrEmpty(sender))
			{
				return ResponseUtil.CommonError("User_Wrong_UserId");
			}
			if (account == sender)
			{
				return ResponseUtil.CommonError("User_Bind_Binded");
			}
			account = ChannelHelper.FormatAccount(account, App.Options.Channel);
			DData addition = new DData("account", sender, "target", account, "role", role.Guid, "dist", role.Figure.DistId);
			DData result = await InnerCommand.Send(AppType.LoginServer, InnerOperation.LOGIN_AUTH_BIND_TRANSFER, addition);
			if (!ErrType.IsSuccess(result))
			{
				return result;
			}
			role.SerProfile.Account = account;
			return ResponseUtil.Success;
		}
		#endregion

		public static async ETTask<DData> CMD_L2G_QUERY_ROLE_INFO(this LoginComponent self, DData args)
		{
			string guid = args.QueryString("role");
			var player = await SingleComponent<PlayerComponent>.Instance.GetOrLoad(RadixHelper.UID(guid));
			if (player == null)
			{
				return ResponseUtil.CommonError("角色不存在");
			}
			var role = player.Role;
			// Capacity 5 matches the five fields set below.
			DData result = new DData(5);
			result.Set("role", guid);
			result.Set("name", role.Name);
			result.Set("channel", role.SerProfile.Channel);
			result.Set("appId", role.SerProfile.AppId);
			result.Set("ban", role.SerProfile.IsBlockLogin);
			return result;
		}
		public static async ETTask<DData> CMD_L2G_QUERY_LOGIN_ROLE(this LoginComponent self, DData args)
		{
			string guid = args.QueryString("role");
			DData info = await Api.Figure.GetAsync(guid);
			if (info == null)
			{
				return ResponseUtil.CommonError("User_Player_Not_Found");
			}
			DData result = new DData(8);
			result.Set("id", guid);
			// Short keys of the figure record are mapped to the field names the response uses.
			result.Set("name", info.Query("n"));
			result.Set("icon", info.Query("ic"));
			result.Set("level", info.Query("lv"));
			result.Set("head", info.Query("hf"));
			result.Set("title", info.Query("tl"));
			result.Set("power", info.Query("mpw"));
			result.Set("dist", info.Query("dist"));
			return result;
		}

		public static async ETTask MSG_A2G_REPLACE_LOGIN(this LoginComponent self, DData args)
		{
			long playerId = args.QueryLong("uid");
			// Both kick messages go through Kickout, which runs on the player's dispatcher.
			await self.Kickout(playerId, "User_Login_Replace");
		}
		
		public static async ETTask MSG_A2G_ADDICTION_KICKOUT(this LoginComponent self, DData args)
		{
			long playerId = args.QueryLong("uid");
			string msg = args.QueryString("msg");
			await self.Kickout(playerId, msg);
		}

		public static async ETTask MSG_L2G_BLOCK_USER(this LoginComponent self, DData args)
		{
			long actorId = RadixHelper.UID(args.QueryString("guid"));
			// Runs through the same per-actor Dispatch call that login and kicks use.
			await SingleComponent<PlayerComponent>.Instance.Dispatch(actorId, () => { return DoBlockUser(self, actorId, args); }, "MSG_L2G_BLOCK_USER");
		}

		private static async ETTask DoBlockUser(this LoginComponent self, long actorId, DData args)
		{
			Player player = SingleComponent<PlayerComponent>.Instance.Get(actorId);
			// An actor not returned by Get is left untouched; otherwise the block fields are set
			// and the session is kicked.
			if (player != null)
			{
				User user = player.User;
				if (user != null)
				{
					BlackUser black = args.Query<BlackUser>("user");
					user.BlockTime = black.Time;
					user.BlockTips = black.Reason;
				}
				await DoKickout(self, actorId, "User_Login_Blocked");
			}
		}
		
		public static async ETTask Kickout(this LoginComponent self, long actorId, string prompt = null)
		{
			await SingleComponent<PlayerComponent>.Instance.Dispatch(actorId, () => { return DoKickout(self, actorId, prompt); }, "Kickout");
		}
		
		public static async ETTask Kickout(this LoginComponent self, string guid, string prompt = null)
		{
			// An empty guid is ignored instead of being converted to an id.
			if (string.IsNullOrEmpty(guid))
			{
				return;
			}
			await self.Kickout(RadixHelper.UID(guid), prompt);
		}

		private static async ETTask DoKickout(this LoginComponent self, long actorId, string prompt)
		{
			PlayerSession playerSession = SingleComponent<PlayerSessionComponent>.Instance.Get(actorId);
			// Nothing happens when the actor has no session.
			if (playerSession != null)
			{
				await PlayerSessionSystem.Kickout(playerSession, prompt);
			}
		}
		#region 角色登录

		public static async ETTask TryLoginAsync(this LoginComponent self, Session session, C2G_Login request, G2C_Login response, Action reply, long cookie)
		{
			Tracer.Login.Sample(request.Account, "Login" + self.Executor.Snapshot());
			// Per-account lock: a second login for the same account waits here until the first
			// one's Login call returns.
			using (await self.Executor.Wait("Login" + request.Account))
			{
				// The cookie is the session's InstanceId at request time; a different value means
				// the connection changed while waiting, so no reply is sent.
				if (session.InstanceId != cookie)
				{
					response.Message = "Server_Connect_Lost";
					Tracer.Login.Trace(request.Account, "客户端连接已断开0");
					return;
				}
				Tracer.Login.Sample(request.Account, self.Executor.Snapshot());
				await self.Login(session, request, response, reply, cookie);
			}
		}

		private static async ETTask Login(this LoginComponent self, Session session, C2G_Login request, G2C_Login response, Action reply, long cookie)
        {
			if (!SingleComponent<ServerStateComponent>.Instance.IsNormal)
			{
				response.Message = "Server_Maintain";
				reply();
				return;
			}
			if (!SingleComponent<VersionComponent>.Instance.CheckLogin(request.Version, request.Client))
			{
				Tracer.Login.Trace(request.Account, "验证版本失败，客户端版本为" + request.Version);
				response.Message = "Server_Version_Update";
				reply();
				return;
			}
			// Needs the parameter registered by CMD_L2G_LOGIN_DIST, and its account must match the
			// request.
			LoginParameter parameter = self.Get(request.Key);
			if (parameter == null || parameter.Account != request.Account)
			{
				Tracer.Login.Trace(request.Account, "验证登录参数失败");
				response.Message = "Server_Dist_CheckFailed";
				reply();
				return;
			}
			// The client type is set before dispatch, so DoLogin's session and user, both built
			// from the parameter, carry it.
			parameter.ClientType = request.Client;
			await SingleComponent<PlayerComponent>.Instance.Dispatch(parameter.ActorId, () => 
			{ 
				return self.DoLogin(cookie, session, request, response, parameter, reply); 
			}, "Login");
        }

		private static async ETTask DoLogin(this LoginComponent self, long sessionId, Session session, C2G_Login request, G2C_Login response, LoginParameter parameter, Action reply)
		{
			try
			{
				Tracer.Login.Sample(request.Account, "Dispatch");
				Player player = await SingleComponent<PlayerComponent>.Instance.GetOrLoad(parameter.ActorId);
				if (player == null)
				{
					Tracer.Login.Trace(request.Account, "角色" + parameter.Guid + "不存在");
					response.Message = "User_Login_Role_Not_Exist";
					reply();
					return;
				}
				Tracer.Login.Sample(request.Account, "Load");
				if (player.Role.SerProfile.IsBlockLogin)
				{
					response.Message = "User_Role_Blocked";
					reply();
					return;
				}
				bool replaced = false;
				//先挤掉在线的玩家
				PlayerSession other = SingleComponent<PlayerSessionComponent>.Instance.Get(player.ActorId);
				if (other != null)
				{
					// The flag is later passed to PlayerSessionSystem.Login.
					replaced = true;
					await PlayerSessionSystem.Replace(other);
					Tracer.Login.Sample(request.Account, "Replace");
				}
				// Replacing awaits, so the connection is checked again; a closed session gets no
				// reply.
				if (sessionId != session.InstanceId)//此时连接已断开
				{
					Tracer.Login.Trace(request.Account, "客户端连接已断开");
					response.Message = "Server_Connect_Lost";
					return;
				}
				// Maintenance can begin during the awaits above, so server state is checked a
				// second time.
				if (!SingleComponent<ServerStateComponent>.Instance.IsNormal)
				{
					Tracer.Login.Trace(request.Account, "服务器进入维护状态");
					response.Message = "Server_Maintain";
					reply();
					return;
				}
				// The session is created here, but PlayerSessionSystem.Login activates it only
				// after the reply is sent.
				PlayerSession playerSession = ComponentFactory.Create<PlayerSession, Player, Session, LoginParameter>(player, session, parameter, true);
				player.Login(parameter.BuildUser());
				Tracer.Login.Trace(request.Account, "准备登录");
				//生成返回消息
				Role role = player.Role;
				DData response_ = new DData();
				response_.Set("uid", player.ActorId);
				response_.Set("role", role.ExportToDbase());
				response_.Set("user", parameter.User);
				// These clock fields give the client the server's game time, zone, scale and
				// shift.
				response_.Set("_t_now", DateMgr.Game.GetRealMillisecond());
				response_.Set("_t_zone", DateMgr.Game.ZoneOffset);
				response_.Set("_t_scale", DateMgr.Game.TimeScale);
				response_.Set("_t_scale_start", DateMgr.Game.StartTimeOfScale);
				response_.Set("_t_shift", DateMgr.Game.ShiftTimeValue);
				//发送登录成功消息
				response.Data = response_.ToProtoBytes();
				reply();
				Tracer.Login.Sample(request.Account, "Reply");
				Tracer.Login.Trace(request.Account, "成功登录，即将进入游戏");
				//mesage等消息回复完成之后，激活session，并加入服务组
				bool success = true;
				try
				{
					// BeginProcess and EndProcess bracket the enter-world steps; EndProcess in the
					// finally block returns any extras, which go out as _extra.
					player.BeginProcess();
					//设置连接会话
					PlayerSessionSystem.Login(playerSession, replaced);
					//加入Mapper
					await SingleComponent<PlayerComponent>.Instance.ProcessPush(role);
					Tracer.Login.Sample(request.Account, "ProcessPush");
					await AsyncEvent.EnterWorld.Publish(role);
					Tracer.Login.Sample(request.Account, "EnterWorld");
					Tracer.Login.Trace(request.Account, "({0}-{1})成功进入游戏", player.Guid, role.Name);
				}catch(Exception e)
				{
					// Failure is logged, and the client still gets the push followed by a LOGIN
					// message with succ false.
					success = false;
					Log.Error($"Enter world fail of player({player.Guid}-{role.Name}) with exception:{e}");
				} finally
				{
					DData extra = new DData();
					role.FlushDirtyAction();
					DData[] extras = player.EndProcess();
					if (extras != null && extras.Length > 0)
					{
						extra.Set("_extra", extras);
					}
					extra.Set("_update", role.ExportToUpdate());
					role.ExportBonus();
					//变更登陆推送数据
					role.ExportPower(extra, role.Team.TotalPower.Power);
					//发送推送
					player.SendMessage(MSG_G2C.PUSH, extra);
					//预加载军团信息
					role.LoadLegion();
					//预加载地图信息
					role.LoadWorld();
					//发送成功进入游戏通知
					player.SendMessage(MSG_G2C.LOGIN, new DData("succ", success));
					Tracer.Login.Sample(request.Account, "EndProcess");
					Tracer.Login.Trace(request.Account, "({0}-{1})成功进入游戏2", role.Guid, role.Name);
					//保存角色最新信息
					try
					{
						// Save errors are logged only; the reply and the pushes have already been
						// sent.
						await role.FlushAsync();
						Tracer.Login.Trace(request.Account, "({0}-{1})成功保存数据", role.Guid, role.Name);
						Tracer.Login.Sample(request.Account, "FlushAsync");
					}catch (Exception e)
                    {
						Log.Error($"Save fail when login of player({role.Guid}-{role.Name}) with exception:{e}");
					}
				}
			}
			catch (Exception e)
			{
				// Any exception escaping the outer steps answers Server_Error and is logged.
				response.Message = "Server_Error";
				reply();
				Log.Error($"Login fail with exception: {e}");
			}
		}
		#endregion
	}
}
