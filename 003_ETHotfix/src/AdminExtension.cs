/*
 * Runs admin operations on players, player accounts and legions for an AdminComponent, and returns
 * every outcome as a DData built by AdminResult. Awake and Load both set a new AdminApi as
 * self.Proxy and reload self.Extensions, so a hot reload resets the proxy. Handle sends an
 * operation code and its arguments on to that proxy. Request passes account-level commands to the
 * manager server. The remaining methods change player, account or legion state, either directly or
 * inside PlayerSystem.Run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// Forwards to AdminSystem.Awake, which only calls Load, so the first start and a reload run
	/// the same setup.
	/// </summary>
	[ObjectSystem]
	public class AdminAwakeSystem : AwakeSystem<AdminComponent>
	{
		public override void Awake(AdminComponent self)
		{
			AdminSystem.Awake(self);
		}
	}

	[ObjectSystem]
	public class AdminLoadSystem : LoadSystem<AdminComponent>
	{
		public override void Load(AdminComponent self)
		{
			AdminSystem.Load(self);
		}
	}

	public static partial class AdminSystem
	{
		public static void Awake(this AdminComponent self)
		{
			self.Load();
		}

		/// <summary>
		/// Handle relies on the Proxy set here, so Load must run before any operation is
		/// dispatched.
		/// </summary>
		public static void Load(this AdminComponent self)
		{
			self.Proxy = new AdminApi();
			self.LoadExtensions();
		}
		
		/// <summary>
		/// A version of zero or less always passes and is not recorded. Otherwise the check passes
		/// only if the version is newer than the one stored for that type, and then it stores it.
		/// For example, with 5 stored, version 5 returns false and version 6 returns true and
		/// stores 6.
		/// </summary>
		private static bool Check(this AdminComponent self, int type, long version)
		{
			if (version <= 0) {
				return true;
			}
			if (!self.History.TryGetValue(type, out var ver) || ver < version) {
				self.History[type] = version;
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Takes the operation code from "oper" and its arguments from "args". This method does not
		/// validate either one before passing them to the proxy.
		/// </summary>
		public static ETTask<DData> Handle(this AdminComponent self, DData args)
		{
			int oper = args.QueryInt("oper");
            return self.Proxy.Execute(oper, args.QueryData("args"));
		}

		public static async ETTask<DData> Request(this AdminComponent self, string cmd, DData args)
		{
			// Sends manager-server message 1006 with the command name and its arguments. A failed
			// reply becomes a ServerError whose description comes from the reply.
			DData result = await InnerCommand.Send(AppType.ManagerServer, 1006, new DData { { "cmd", cmd }, { "args", args } });
			return ErrType.IsSuccess(result) ? result : AdminResult.Error(AdminResult.Code.ServerError, ErrType.GetErrorDesc(result));
		}

		/// <summary>
		/// Looks up extension methods registered for this type and method name. It builds an
		/// argument list with the target object first, which is the shape of an extension-method
		/// call. It returns null when no method with that name is registered.
		/// </summary>
		private static MethodInfo GetExtensionMethod(this AdminComponent self, Type type, object obj, string method, object[] args, Reflection.MatchMode mode)
		{
			// When type is null it is taken from obj, so in that case obj must not be null.
			if (type == null) type = obj.GetType();
			List<MethodInfo> extensions = self.Extensions.Get(type, method);
			if (extensions == null)
				return null;
			Type[] argTypes = new Type[args.Length + 1];
			object[] argValues = new object[args.Length + 1];
			argTypes[0] = type; argValues[0] = obj;
			for (int i = 0; i < args.Length; ++i) {
				argValues[i + 1] = args[i];
				// A null argument has no runtime type, so it is matched as object.
				if (args[i] == null)
					argTypes[i + 1] = typeof(object);
				else
					argTypes[i + 1] = args[i].GetType();
			}
            // First tries a match on the argument types with MatchMode.None. If that fails, it
            // tries again with the argument values and the mode the caller passed in.
            return Reflection.MatchMethod(extensions, argTypes, Reflection.MatchMode.None) ?? Reflection.MatchMethod(extensions, argValues, argTypes, mode);
		}

		public static async ETTask<DData> BlockRole(this AdminComponent self, string guid, int time, string reason = null)
		{
			Player player = await PlayerComponent.Instance.GetOrLoad(guid.UID());
			if (player == null)
				return AdminResult.Error(AdminResult.Code.RoleNotExist);
			// The block is set first, and IsBlockLogin is read afterwards. So a time that lifts
			// the block sets the new value and does not kick the player.
			await PlayerSystem.Run(player, async (role) =>
				{
					role.SerProfile.SetBlockLogin(time, reason);
					
					// 如果开启了封号，将玩家踢下线
					if (role.SerProfile.IsBlockLogin)
					{
						// An empty reason uses the plain localization key. Otherwise the reason is
						// placed into the detailed message.
						if (string.IsNullOrEmpty(reason))
							reason = "User_Role_Blocked";
						else
							reason = App.ToLocalize("User_Role_Blocked_Detail", reason);
						// An offline player has no session. The block is still saved, and the kick
						// is skipped.
						var session = role.Player?.Session;
						if (session != null)
						{
							await PlayerSessionSystem.Kickout(session, reason);
						}
					}
				},
				"BlockRole"
			);
			return AdminResult.Success();
		}

		public static async ETTask<DData> BanRoleChat(this AdminComponent self, string guid, int time, string reason = null)
		{
			Player player = await PlayerComponent.Instance.GetOrLoad(guid.UID());
			if (player == null)
				return AdminResult.Error(AdminResult.Code.RoleNotExist);
			await PlayerSystem.Run(player, role =>
				{
					role.SerProfile.SetBanChat(time, reason);
				},
				"BanRoleChat"
			);
			
			return AdminResult.Success();
		}

		public static async ETTask<DData> BlockUserByRole(this AdminComponent self, string guid, int time, string reason = null)
		{
			// Reads the role's stored profile straight from Redis under the key made from guid and
			// "sp", without loading the player. The block is applied to the account through the
			// manager server, and a time of 0 removes it.
			DData role = await Redis.USER.LoadDDataAsync(RedisConst.GenerateKey(guid, "sp"));
			if (role == null)
				return AdminResult.Error(AdminResult.Code.RoleNotExist);

			var account = role.QueryString("account");
			if (time == 0)
			{
				return await self.Request("DelBlackUser", new DData { { "account", account } });
			}

			return await self.Request("AddBlackUser", new DData { { "account", account }, { "time", time }, { "reason", reason } });
		}

		public static async ETTask<DData> BanChatByRole(this AdminComponent self, string guid, int time, string reason = null)
		{
			DData role = await Redis.USER.LoadDDataAsync(RedisConst.GenerateKey(guid, "sp"));
			// An empty record counts as a missing role here, as well as a null one.
			if (role == null || role.Count == 0)
				return AdminResult.Error(AdminResult.Code.RoleNotExist);

			var account = role.QueryString("account");
			if (time == 0)
			{
				return await self.Request("DelBlackChat", new DData { { "account", account } });
			}

			return await self.Request("AddBlackChat", new DData { { "account", account }, { "time", time }, { "reason", reason } });
		}

		public static async ETTask<DData> SetRoleName(this AdminComponent self, string guid, string name)
		{
			// A non-null result from VerifyName means the name is rejected. This check runs before
			// the player is loaded.
			var check = PlayerHelper.Instance.VerifyName(name);
			if (check != null)
				return AdminResult.Error(AdminResult.Code.BadNameVerify);

			Player player = await PlayerComponent.Instance.GetOrLoad(guid.UID());
			if (player == null)
				return AdminResult.Error(AdminResult.Code.RoleNotExist);

			return await PlayerSystem.Run(player, async (role, result) =>
			{
				// The name is reserved through NameComponent first. If that fails, the result is
				// set to BadNameRepeat and Figure.Name stays the same.
				if (!await NameComponentSystem.TrySetName(NameComponent.Instance, role.Guid, name))
				{
					AdminResult.SetError(result, AdminResult.Code.BadNameRepeat);
					return;
				}

				role.Figure.Name = name;
				AdminResult.SetSuccess(result);
			}, "SetRoleName");
		}

		public static async ETTask<DData> SetPartyProfile(this AdminComponent self, string guid, int time, string name, string notice, string slogan)
		{
			Legion legion = LegionSystem.GetLegion(LegionComponent.Instance, guid);
			if (legion == null)
				return AdminResult.Error(AdminResult.Code.PartyNoExist);

			// A positive time is made into an end time counted from the game clock. For example,
			// 3600 with Now at 1000 stores 4600. Zero or a negative time is stored unchanged.
			if (time > 0)
				time += DateMgr.Game.Now;

			// BanTime, and then the name, are written before the notice and slogan are checked. So
			// a later validation error returns an error, but the changes made before it stay in
			// place.
			legion.Profile.BanTime = time;

			if (!string.IsNullOrEmpty(name))
			{
				var check = PlayerHelper.Instance.VerifyLegionName(name);
				if (check != null)
					return AdminResult.Error(AdminResult.Code.BadNameVerify);

				if (!await NameComponentSystem.TrySetLegion(NameComponent.Instance, legion.Guid, name))
					return AdminResult.Error(AdminResult.Code.BadNameRepeat);

				legion.SetName(name);
			}

			if (!string.IsNullOrEmpty(notice))
			{
				var check = PlayerHelper.Instance.VerifyLegionNotice(notice);
				if (check != null)
					return AdminResult.Error(AdminResult.Code.BadNoticeVerify);

				legion.Profile.Notice = notice;
			}

			if (!string.IsNullOrEmpty(slogan))
			{
				var check = PlayerHelper.Instance.VerifyLegionSlogan(slogan);
				if (check != null)
					return AdminResult.Error(AdminResult.Code.BadSloganVerify);

				legion.Profile.Slogan = slogan;
			}

			return AdminResult.Success();
		}

		public static async ETTask<DData> PartyQuit(this AdminComponent self, string guid, string target)
		{
			Legion legion = await LegionSystem.GetZoneLegionAsync(LegionComponent.Instance, guid);
			if (legion == null)
				return AdminResult.Error(AdminResult.Code.PartyNoExist);

			if (legion.GetMember(target) == null)
				return AdminResult.Error(AdminResult.Code.PartyMemberNoExist);

			var player = await PlayerComponent.Instance.GetOrLoad(target.UID());
			if (player == null)
				return AdminResult.Error(AdminResult.Code.RoleNotExist);

			// A non-null result from CheckQuit is returned as a common error. Otherwise the
			// target's own quit command runs with empty arguments, and any non-empty reply from it
			// is returned as-is.
			var check = LegionSystem.CheckQuit(LegionComponent.Instance, legion, target);
			if (check != null)
				return ResponseUtil.CommonError(check);

			var result = await LegionSystem.CMD_LEGION_QUIT(LegionComponent.Instance, player.Role, new DData());
			if (result.Count != 0)
				return result;

			return AdminResult.Success();
		}

		public static async ETTask<DData> PartySetPost(this AdminComponent self, string legionGuid, string target, int post)
		{
			Legion legion = LegionSystem.GetLegion(LegionComponent.Instance, legionGuid);
			if (legion == null)
				return AdminResult.Error(AdminResult.Code.PartyNoExist);

			LegionMember member = legion.GetMember(target);
			if (member == null)
				return AdminResult.Error(AdminResult.Code.PartyMemberNoExist);
	
			// Post 50 is handed over: the member that GetLeader returns is set to 0, then the
			// target is set to 50.
			if (post == 50)
			{
				var leader = legion.GetLeader();
				legion.SetMemberPost(leader, 0);
				legion.SetMemberPost(member, 50);
			}
			else if (post == 40)
			{
				// Post 40 cannot be given to the current holder of 50. The count already at 40
				// must also be below ViceLeader in the config for the legion's level.
				if (member.Post == 50)
					return AdminResult.Error(AdminResult.Code.PartyPostLeader);

				LegionLevelConfig config = LegionLevelConfigCategory.Instance.Get(legion.Level);
				if (legion.GetMemberCount(post) >= config.ViceLeader)
					return AdminResult.Error(AdminResult.Code.PartyPostUpper);
	
				legion.SetMemberPost(member, 40);
			}
			else
			{
				// Any other post value sets the member to 0. The holder of 50 can leave that post
				// only when someone else is given 50.
				if (member.Post == 50)
					return AdminResult.Error(AdminResult.Code.PartyPostLeader);

				legion.SetMemberPost(member, 0);
			}
	
			return AdminResult.Success();
		}
	}
}
