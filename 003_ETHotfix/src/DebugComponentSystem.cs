/*
 * Dispatches GM commands and manipulates the game clock. Commands are found by name through
 * self.TryGetValue. Each receiving handler checks that the command's Level does not exceed this
 * server's DebugLevel. On an all-in-one server the command runs in-process; elsewhere it is
 * forwarded to zone, dist, manager or area servers. Every clock change is bracketed by
 * BeforeChangeTime and AfterChangeTime: the first records the old Now, the second resets timers,
 * notifies components and raises Daily when the day changed. At DebugLevel 4 or more, Init and
 * Unload persist the shifted clock in a per-server-type Redis hash so a forward shift survives a
 * restart.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	/* 命令操作所需权限遵照以下规则
	 * 
	 * Level = 1 (GM账号)
	 * 
	 * Level = 2 (管理员账号)
	 * 
	 * Level = 3 (运维账号)
	 * 
	 * Level = 4 (研发账号)
	 * 
	 */
	public static class DebugComponentSystem
	{
		/// <summary>
		/// Redis hash shared by Init, Unload and SaveTimeAsync; its only field read or written here
		/// is "time".
		/// </summary>
		const string HASH_KEY = "DEBUG";

        /// <summary>
        /// 发送Zone进程GM
        /// </summary>
        /// <param name="self"></param>
        /// <param name="cmd"></param>
        /// <param name="args"></param>
        public static async ETTask<DData> SendZone(this DebugComponent self, string cmd, DData args)
        {
            // On an all-in-one server the handler's ProcessZone runs directly and its result is
            // returned. Otherwise the command and args go to the default zone, and the caller
            // awaits that zone's reply.
            if (App.AppType == AppType.AllServer)//测试服可直接调用GM
            {
                if (!self.TryGetValue(cmd, out var target))
                    return ResponseUtil.CommonError("Data_Error");
                return await target.ProcessZone(args);
            }
            else
            {
                return await Api.Zone.SendDefaultZone(InnerOpcode.G2CS_GM_COMMAND, new DData("cmd", cmd, "args", args));
            }
        }

        /// <summary>
        /// The dist number travels in the payload as well as in the routing. CMD_G2G_GM_COMMAND
        /// uses it to ignore commands meant for another dist.
        /// </summary>
        public static async ETTask<DData> SendZoneDist(this DebugComponent self, int dist, string cmd, DData args)
        {
            if (App.AppType == AppType.AllServer)//测试服可直接调用GM
            {
                if (!self.TryGetValue(cmd, out var target))
                    return ResponseUtil.CommonError("Data_Error");
                return await target.ProcessDist(args);
            }

            return await Api.Zone.SendDist(dist, InnerOpcode.G2G_GM_COMMAND,
                new DData("dist", dist, "cmd", cmd, "args", args));
        }

        /// <summary>
        /// Posts to all dists with no dist field, so every receiving dist runs the command. In the
        /// local path an unknown command is silently ignored, and ProcessDist is started without
        /// being awaited.
        /// </summary>
        public static void PostZoneDists(this DebugComponent self, string cmd, DData args)
        {
            if (App.AppType == AppType.AllServer)//测试服可直接调用GM
            {
                if (self.TryGetValue(cmd, out var target))
                {
                    target.ProcessDist(args).Coroutine();
                }
                return;
            }
            Api.Zone.PostDists(InnerOpcode.G2G_GM_COMMAND, new DData("cmd", cmd, "args", args));
        }

        /// <summary>
        /// 从管理服发送过来的GM指令处理（管理服作为中转站）
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static async ETTask<DData> CMD_G2CS_GM_COMMAND(this DebugComponent self, DData args)
        {
            // Checks run in order: a non-empty cmd, then a registered handler, then the handler's
            // Level against DebugLevel. For example, a Level 3 command on a server with DebugLevel
            // 2 is denied. Only the nested "args" object reaches ProcessZone.
            var cmd = args.QueryString("cmd");
            if (string.IsNullOrEmpty(cmd))
                return ResponseUtil.CommonError("Data_Error");

            if (!self.TryGetValue(cmd, out var target))
                return ResponseUtil.CommonError("Data_Error");
            if (target.Level > self.DebugLevel)
                return ResponseUtil.CommonError("App_Permission_Denied");

            return await target.ProcessZone(args.QueryData("args"));
        }
        public static async ETTask<DData> CMD_G2G_GM_COMMAND(this DebugComponent self, DData args)
        {
            // A missing or zero dist means every dist runs the command. A positive dist naming
            // another server returns Success without running anything. For example, dist 5
            // arriving at DistId 3 is a silent no-op, which lets a post to all dists act on a
            // single one.
            var dist = args.QueryInt("dist", 0);
            if (dist > 0 && App.DistId != dist)
            {
                return ResponseUtil.Success;
            }
            var cmd = args.QueryString("cmd");
            if (string.IsNullOrEmpty(cmd))
                return ResponseUtil.CommonError("Data_Error");

            if (!self.TryGetValue(cmd, out var target))
                return ResponseUtil.CommonError("Data_Error");
            if (target.Level > self.DebugLevel)
                return ResponseUtil.CommonError("App_Permission_Denied");

            return await target.ProcessDist(args.QueryData("args"));
        }
        public static async ETTask<DData> MSG_CS2G_GM_COMMAND(this DebugComponent self, DData args)
        {
            // Applies the same three checks as the other GM receivers and then runs ProcessDist.
            // The private SendZoneDist below posts the CS2G_GM_COMMAND opcode.
            var cmd = args.QueryString("cmd");
            if (string.IsNullOrEmpty(cmd))
                return ResponseUtil.CommonError("Data_Error");

            if (!self.TryGetValue(cmd, out var target))
                return ResponseUtil.CommonError("Data_Error");
            if (target.Level > self.DebugLevel)
                return ResponseUtil.CommonError("App_Permission_Denied");

            return await target.ProcessDist(args.QueryData("args"));
        }
        /// <summary>
        /// This private overload takes no dist, unlike the public one, and posts to all dists
        /// without awaiting. The zone time commands use it to mirror a local clock change.
        /// </summary>
        static void SendZoneDist(this DebugComponent self, string cmd, DData args)
        {
            Api.Zone.PostDists(InnerOpcode.CS2G_GM_COMMAND, new DData("cmd", cmd, "args", args));
        }

		public static void AddZoneShiftTime(this DebugComponent self, long second)
		{
			// Zero is a no-op, so timers are not reset and no Daily check runs. DateMgr takes
			// milliseconds while dists receive the raw seconds; for example, 3600 becomes a
			// 3,600,000 ms shift locally and "value" 3600 on the wire.
			if (second != 0)
			{
				self.BeforeChangeTime();
				DateMgr.Game.AddShiftTimeValue(second * 1000);
				self.SendZoneDist("shift_time", new DData("value", second));
				self.AfterChangeTime();
			}
		}

		public static void SetZoneShiftTime(this DebugComponent self, long second)
		{
			// There is no zero guard here. A value of 0 clears the shift, and the "set" flag
			// separates this message from an add on the wire.
			self.BeforeChangeTime();
			DateMgr.Game.SetShiftTimeValue(second * 1000);
			self.SendZoneDist("shift_time", new DData("value", second, "set", true));
			self.AfterChangeTime();
		}

		public static void SetZoneTimeScale(this DebugComponent self, int scale)
		{
			self.BeforeChangeTime();
			DateMgr.Game.SetTimeScale(scale);
			// The scale reuses the shift_time command name; it is marked by scale=true and carried
			// in "value".
			self.SendZoneDist("shift_time", new DData("scale", true, "value", scale));
			self.AfterChangeTime();
		}

		public static void ResetZoneTime(this DebugComponent self)
		{
			// Both hooks get backward=true. Shift and scale go back to 0 and 1, dists get a zero
			// shift, and then SaveZoneTime persists and notifies.
			self.BeforeChangeTime(true);
			DateMgr.Game.SetShiftTimeValue(0);
			DateMgr.Game.SetTimeScale(1);
			self.SendZoneDist("shift_time", new DData("value", 0));
			self.AfterChangeTime(true);
			self.SaveZoneTime();
		}

		public static void SaveZoneTime(this DebugComponent self)
		{
			self.SaveZoneTime(false);
		}

		/// <summary>
		/// Without shutdown, this server's clock is written to Redis in the background and dists
		/// are sent type 33. With shutdown, only the close flag is sent and this server shuts down
		/// after 1500 ms, with no local save on this path.
		/// </summary>
		public static void SaveZoneTime(this DebugComponent self, bool shutdown)
		{
			if (!shutdown)
			{
				self.SaveTime();
				self.SendZoneDist("shift_time", new DData("type", 33));
			}
			else
			{
				self.SendZoneDist("shift_time", new DData("type", 33, "close", true));
				self.Shutdown(1500);
			}
		}

		public static async ETTask Init(this DebugComponent self)
		{
			// Only game, cross and region servers restore a clock, and only at DebugLevel 4 or
			// more. Each server type reads its own Redis store.
			if (!AppTypeHelper.Is(App.AppType, AppType.GameServer | AppType.CrossServer | AppType.RegionServer))
				return;
			if (self.DebugLevel >= 4)
			{
				string time;
				if (AppTypeHelper.Is(App.AppType, AppType.GameServer))
					time = await Redis.COMMON.GetHashAsync(HASH_KEY, "time");
				else if (AppTypeHelper.Is(App.AppType, AppType.CrossServer))
					time = await Redis.CROSS.GetHashAsync(HASH_KEY, "time");
				else
					time = await Redis.REGION.GetHashAsync(HASH_KEY, "time");
				// The stored value is the shifted game millisecond written by Unload. If it is
				// ahead of the real clock, the gap becomes the new shift: a saved 10,000 with a
				// real 4,000 gives 6,000 ms. A saved time that is not ahead is ignored, so a
				// backward shift is not restored. long.Parse throws on a non-numeric value.
				if (!string.IsNullOrEmpty(time))
				{
					long t = long.Parse(time);
					long now = DateMgr.Game.GetRealMillisecond();
					if (now < t)
					{
						DateMgr.Game.SetShiftTimeValue(t - now);
						Log.EventRed("****** 检测到上次停服有修改时间，正在恢复时间 ******");
					}
				}
			}
		}

		/// <summary>
		/// Writes GetMillisecond, the shifted game time rather than the real clock, so that Init
		/// can recover the shift on the next start. It uses the same server-type and level gating
		/// as Init.
		/// </summary>
		public static async ETTask Unload(this DebugComponent self)
		{
			if (!AppTypeHelper.Is(App.AppType, AppType.GameServer | AppType.CrossServer | AppType.RegionServer))
				return;
			if (self.DebugLevel >= 4)
			{
				if (AppTypeHelper.Is(App.AppType, AppType.GameServer))
					await Redis.COMMON.SafeSetHashAsync(HASH_KEY, "time", DateMgr.Game.GetMillisecond().ToString());
				else if (AppTypeHelper.Is(App.AppType, AppType.CrossServer))
					await Redis.CROSS.SafeSetHashAsync(HASH_KEY, "time", DateMgr.Game.GetMillisecond().ToString());
				else
					await Redis.REGION.SafeSetHashAsync(HASH_KEY, "time", DateMgr.Game.GetMillisecond().ToString());
			}
		}


		/// <summary>
		/// Performs the same write as Unload but without the DebugLevel check, so it runs at any
		/// level on these server types.
		/// </summary>
		public static async ETTask SaveTimeAsync(this DebugComponent self)
		{
			if (AppTypeHelper.Is(App.AppType, AppType.GameServer | AppType.CrossServer | AppType.RegionServer))
			{
				if (AppTypeHelper.Is(App.AppType, AppType.GameServer))
					await Redis.COMMON.SafeSetHashAsync(HASH_KEY, "time", DateMgr.Game.GetMillisecond().ToString());
				else if (AppTypeHelper.Is(App.AppType, AppType.CrossServer))
					await Redis.CROSS.SafeSetHashAsync(HASH_KEY, "time", DateMgr.Game.GetMillisecond().ToString());
				else
					await Redis.REGION.SafeSetHashAsync(HASH_KEY, "time", DateMgr.Game.GetMillisecond().ToString());
			}
		}

		/// <summary>
		/// Starts SaveTimeAsync without awaiting it; the caller carries on before the Redis write
		/// completes.
		/// </summary>
		public static void SaveTime(this DebugComponent self)
		{
			SaveTimeAsync(self).Coroutine();
		}
		public static void Shutdown(this DebugComponent self, int millisecond)
		{
			ShutdownAsync(self, millisecond).Coroutine();
		}

		/// <summary>
		/// Waits the given delay on the timer component, then asks the server state component to
		/// shut down.
		/// </summary>
		private static async ETVoid ShutdownAsync(this DebugComponent self, int millisecond)
		{
			await TimerComponent.Instance.WaitAsync(millisecond);
			await SingleComponent<ServerStateComponent>.Instance.Shutdown();
		}

		/// <summary>
		/// 从客户端发送过来的GM指令处理
		/// </summary>
		/// <param name="player"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public static async ETTask<DData> CMD_GM_COMMAND(this DebugComponent self, Player player, DData args)
		{
			// Uses the same cmd, handler and level checks as the server-side receivers. IsLimit
			// then gets a chance to refuse this particular player. Only after all checks does
			// Handle receive the player and the nested args.
			var cmd = args.QueryString("cmd");
			if (string.IsNullOrEmpty(cmd))
				return ResponseUtil.CommonError("Data_Error");

			if (!self.TryGetValue(cmd, out var target))
				return ResponseUtil.CommonError("Data_Error");
			if (target.Level > self.DebugLevel)
				return ResponseUtil.CommonError("App_Permission_Denied");
			if (target.IsLimit(player))
				return ResponseUtil.CommonError("App_Permission_Denied");
			return await target.Handle(player, args.QueryData("args"));
		}


		/// <summary>
		/// 播报GM关服维护等信息
		/// </summary>
		/// <param name="self"></param>
		/// <param name="msg"></param>
		/// <param name="args"></param>
		public static void Broadcast(this DebugComponent self, string msg, DData args)
		{
			// Sent to every player in PlayerComponent under the client GM opcode. Notify below
			// sends the same shape to a single player.
			var content = new DData("msg",msg, "args", args);
			SingleComponent<PlayerComponent>.Instance.Broadcast(OpcodeHelper.MSG_G2C_GM_COMMAND, content);
		}
		public static void Notify(this DebugComponent self, Player player, string msg, DData args)
        {
            DData content = new DData("msg", msg, "args", args);
            player.SendMessage(OpcodeHelper.MSG_G2C_GM_COMMAND, content);
        }


		public static ETTask<DData> AddShiftTime(this DebugComponent self, long second)
		{
			// Zero skips the change and the broadcast but still returns success. The reply is an
			// already-completed task, and nothing in this method awaits.
			if (second != 0)
			{
				self.BeforeChangeTime();
				DateMgr.Game.AddShiftTimeValue(second * 1000);
				// The snapshot is taken after the change, so players receive the new shift
				// together with the real now, zone offset, scale and scale start time.
				DData time = new DData(5);
				time.Set("_t_now", DateMgr.Game.GetRealMillisecond());
				time.Set("_t_zone", DateMgr.Game.ZoneOffset);
				time.Set("_t_scale", DateMgr.Game.TimeScale);
				time.Set("_t_scale_start", DateMgr.Game.StartTimeOfScale);
				time.Set("_t_shift", DateMgr.Game.ShiftTimeValue);
				self.Broadcast("shift_time", time);
				self.AfterChangeTime();
			}
			return ResponseUtil.SuccessTask();
		}

		/// <summary>
		/// Replaces the shift rather than adding to it, with no zero guard, then broadcasts the
		/// same five-field snapshot as AddShiftTime.
		/// </summary>
		public static ETTask<DData> SetShiftTime(this DebugComponent self, long second)
		{
			self.BeforeChangeTime();
			DateMgr.Game.SetShiftTimeValue(second * 1000);
			DData time = new DData(5);
			time.Set("_t_now", DateMgr.Game.GetRealMillisecond());
			time.Set("_t_zone", DateMgr.Game.ZoneOffset);
			time.Set("_t_scale", DateMgr.Game.TimeScale);
			time.Set("_t_scale_start", DateMgr.Game.StartTimeOfScale);
			time.Set("_t_shift", DateMgr.Game.ShiftTimeValue);
			self.Broadcast("shift_time", time);
			self.AfterChangeTime();
			return ResponseUtil.SuccessTask();
		}

		/// <summary>
		/// Sets only the scale; the snapshot still reports the shift alongside it and the scale
		/// start time.
		/// </summary>
		public static ETTask<DData> SetTimeScale(this DebugComponent self, int scale)
		{
			self.BeforeChangeTime();
			DateMgr.Game.SetTimeScale(scale);
			DData time = new DData(5);
			time.Set("_t_now", DateMgr.Game.GetRealMillisecond());
			time.Set("_t_zone", DateMgr.Game.ZoneOffset);
			time.Set("_t_scale", DateMgr.Game.TimeScale);
			time.Set("_t_scale_start", DateMgr.Game.StartTimeOfScale);
			time.Set("_t_shift", DateMgr.Game.ShiftTimeValue);
			self.Broadcast("shift_time", time);
			self.AfterChangeTime();
			return ResponseUtil.SuccessTask();
		}

		public static ETTask<DData> ResetTime(this DebugComponent self)
		{
			// Resets both values with backward=true and broadcasts the result to players. SaveTime
			// writes Redis in the background; no dist message is sent here, unlike ResetZoneTime.
			self.BeforeChangeTime(true);
			DateMgr.Game.SetShiftTimeValue(0);
			DateMgr.Game.SetTimeScale(1);
			DData time = new DData(5);
			time.Set("_t_now", DateMgr.Game.GetRealMillisecond());
			time.Set("_t_zone", DateMgr.Game.ZoneOffset);
			time.Set("_t_scale", DateMgr.Game.TimeScale);
			time.Set("_t_scale_start", DateMgr.Game.StartTimeOfScale);
			time.Set("_t_shift", DateMgr.Game.ShiftTimeValue);
			self.Broadcast("shift_time", time);
			self.AfterChangeTime(true);
			self.SaveTime();
			return ResponseUtil.SuccessTask();
		}

		/// <summary>
		/// With shutdown the save is skipped and the delay is 1000 ms, whereas SaveZoneTime and
		/// SaveAreaTime wait 1500 ms.
		/// </summary>
		public static void SaveTime(this DebugComponent self, bool shutdown)
		{
			if (!shutdown)
				self.SaveTime();
			else
				self.Shutdown(1000);
		}

		/// <summary>
		/// Must run before the clock changes, because AfterChangeTime compares the Now captured
		/// here against the new Now.
		/// </summary>
		private static void BeforeChangeTime(this DebugComponent self, bool backward = false)
		{
			self.PreShiftTime = DateMgr.Game.Now;
		}
		/// <summary>
		/// Resets the timer component and calls OnShiftTime on each listed component that exists,
		/// passing backward. Missing singletons are skipped through ?. A day change in either
		/// direction raises Daily once; for example, a 2-hour forward shift from 23:00 triggers it.
		/// </summary>
		private static void AfterChangeTime(this DebugComponent self, bool backward = false)
		{
			TimerComponent.Instance?.Reset();
			SingleComponent<ActivityComponent>.Instance?.OnShiftTime(backward);
			SingleComponent<ThemeComponent>.Instance?.OnShiftTime(backward);
			SingleComponent<ZoneThemeComponent>.Instance?.OnShiftTime(backward);
			SingleComponent<DailyBossComponent>.Instance?.OnShiftTime(backward);
			SingleComponent<ZoneDailyBossComponent>.Instance?.OnShiftTime(backward);
			SingleComponent<GameplayComponent>.Instance?.OnShiftTime(backward);
			if (!DateMgr.Game.IsSameDay(self.PreShiftTime, (long)DateMgr.Game.Now))
				Game.EventSystem.Run("Daily");
		}

		/// <summary>
		/// Returns true below level 4, the level that Init and Unload require to keep the clock
		/// across restarts.
		/// </summary>
		public static bool UnAvalibleGM(this DebugComponent self)
		{
			return self.DebugLevel < 4;
		}


		public static async ETTask<DData> SendManager(this DebugComponent self, string cmd, DData args)
		{
			// Runs locally on an all-in-one server. Elsewhere the request goes to the manager
			// server and its reply is awaited; CMD_G2M_GM_COMMAND handles it there.
			if (App.AppType == AppType.AllServer)
			{
				if (!self.TryGetValue(cmd, out var target))
					return ResponseUtil.CommonError("Data_Error");
				return await target.Process(args);
			}
			else
				return await InnerCommand.Send(AppType.ManagerServer, InnerOpcode.G2M_GM_COMMAND, new DData("cmd", cmd, "args", args));
		}

		public static async ETTask<DData> CMD_G2M_GM_COMMAND(this DebugComponent self, DData args)
		{
			var cmd = args.QueryString("cmd");
			if (string.IsNullOrEmpty(cmd))
				return ResponseUtil.CommonError("Data_Error");

			if (!self.TryGetValue(cmd, out var target))
				return ResponseUtil.CommonError("Data_Error");
			if (target.Level > self.DebugLevel)
				return ResponseUtil.CommonError("App_Permission_Denied");

			// The full args, cmd included, are posted to the servers from
			// ManagerServer.GetAll(true). Success returns without waiting for their results, and
			// each receiver repeats the checks in MSG_M2A_GM_COMMAND.
			InnerCommand.Post(App.Config.ManagerServer.GetAll(true), InnerOpcode.M2A_GM_COMMAND, args);
			return ResponseUtil.Success;
		}
		
		public static async ETTask<DData> MSG_M2A_GM_COMMAND(this DebugComponent self, DData args)
		{
			var cmd = args.QueryString("cmd");
			if (string.IsNullOrEmpty(cmd))
				return ResponseUtil.CommonError("Data_Error");

			if (!self.TryGetValue(cmd, out var target))
				return ResponseUtil.CommonError("Data_Error");
			if (target.Level > self.DebugLevel)
				return ResponseUtil.CommonError("App_Permission_Denied");
			return await target.Process(args.QueryData("args"));
		}

		public static ETTask<DData> AddAllShiftTime(this DebugComponent self, long second)
		{
			if (second != 0)
			{
				// A game server uses the player-broadcasting variant and discards its completed
				// task. Other servers shift their own clock and fire the hooks without notifying
				// anyone.
				if (AppTypeHelper.Is(App.AppType, AppType.GameServer))
				{
					self.AddShiftTime(second);
				}
				else
				{
					self.BeforeChangeTime();
					DateMgr.Game.AddShiftTimeValue(second * 1000);
					self.AfterChangeTime();
				}
			}
			return ResponseUtil.SuccessTask();
		}

		public static ETTask<DData> SetAllShiftTime(this DebugComponent self, long second)
		{
			// Follows the same split as AddAllShiftTime, but with no zero guard.
			if (AppTypeHelper.Is(App.AppType, AppType.GameServer))
			{
				self.SetShiftTime(second);
			}
			else
			{
				self.BeforeChangeTime();
				DateMgr.Game.SetShiftTimeValue(second * 1000);
				self.AfterChangeTime();
			}
			return ResponseUtil.SuccessTask();
		}

		public static ETTask<DData> SetAllTimeScale(this DebugComponent self, int scale)
		{
			// A game server broadcasts the new scale to players; other servers change it locally
			// only.
			if (AppTypeHelper.Is(App.AppType, AppType.GameServer))
			{
				self.SetTimeScale(scale);
			}
			else
			{
				self.BeforeChangeTime();
				DateMgr.Game.SetTimeScale(scale);
				self.AfterChangeTime();
			}
			return ResponseUtil.SuccessTask();
		}

		public static ETTask<DData> ResetAllTime(this DebugComponent self)
		{
			// Both branches end with a background save: ResetTime saves on its own, while the else
			// branch calls SaveTime directly.
			if (AppTypeHelper.Is(App.AppType, AppType.GameServer))
			{
				self.ResetTime();
			}
			else
			{
				self.BeforeChangeTime(true);
				DateMgr.Game.SetShiftTimeValue(0);
				DateMgr.Game.SetTimeScale(1);
				self.AfterChangeTime(true);
				self.SaveTime();
			}
			return ResponseUtil.SuccessTask();
		}

        /// <summary>
        /// 自身为逻辑服调用，发送玩法服进程GM
        /// </summary>
        /// <param name="self"></param>
        /// <param name="cmd"></param>
        /// <param name="args"></param>
        public static async ETTask<DData> SendArea(this DebugComponent self, int service, string cmd, DData args)
		{
			// The play service for this dist is resolved before either branch, so a dist with no
			// configured service fails even on an all-in-one server.
			var type = SingleComponent<ServerConfigComponent>.Instance.Services.GetGameService(service, App.DistId);
			if (type == null)
				return ResponseUtil.CommonError("未指定有效的玩法类型。");

			if (App.AppType == AppType.AllServer)
			{
				if (!self.TryGetValue(cmd, out var target))
					return ResponseUtil.CommonError("Data_Error");
				return await target.ProcessArea(type, args);
			}
			else
			{
				// The service id travels with the command so that CMD_G2AS_GM_COMMAND on the area
				// server can look the config up again.
				var argsData = new DData(3);
				argsData.Set("cmd", cmd);
				argsData.Set("args", args);
				argsData.Set("service", type.Id);
				return await InnerCommand.Send(type.Area, InnerOpcode.G2AS_GM_COMMAND, argsData);
			}
		}

		public static async ETTask<DData> CMD_G2AS_GM_COMMAND(this DebugComponent self, DData args)
		{
			var cmd = args.QueryString("cmd");
			if (string.IsNullOrEmpty(cmd))
				return ResponseUtil.CommonError("Data_Error");

			if (!self.TryGetValue(cmd, out var target))
				return ResponseUtil.CommonError("Data_Error");
			if (target.Level > self.DebugLevel)
				return ResponseUtil.CommonError("App_Permission_Denied");
			// On the receiving side the service is found by id through Get, not GetGameService. A
			// missing "service" field defaults to 0.
			var type = SingleComponent<ServerConfigComponent>.Instance.Services.Get(args.QueryInt("service", 0));
			if (type == null)
				return ResponseUtil.CommonError("未指定有效的玩法类型。");
			return await target.ProcessArea(type, args.QueryData("args"));
		}

		public static async ETTask<DData> MSG_AS2G_GM_COMMAND(this DebugComponent self, DData args)
		{
			// Uses the same checks as the other GM receivers and then runs ProcessDist on the
			// nested args.
			var cmd = args.QueryString("cmd");
			if (string.IsNullOrEmpty(cmd))
				return ResponseUtil.CommonError("Data_Error");

			if (!self.TryGetValue(cmd, out var target))
				return ResponseUtil.CommonError("Data_Error");
			if (target.Level > self.DebugLevel)
				return ResponseUtil.CommonError("App_Permission_Denied");
			return await target.ProcessDist(args.QueryData("args"));
		}

		public static void AddAreaShiftTime(this DebugComponent self, PlayServiceConfig service, long second)
		{
			// Area counterpart of AddZoneShiftTime. It makes the same clock change but mirrors it
			// only to the dists of the given service's area.
			if (second != 0)
			{
				self.BeforeChangeTime();
				DateMgr.Game.AddShiftTimeValue(second * 1000);
				self.SendAreaDist(service, "shift_time", new DData("value", second));
				self.AfterChangeTime();
			}
		}

		public static void SetAreaShiftTime(this DebugComponent self, PlayServiceConfig service, long second)
		{
			self.BeforeChangeTime();
			DateMgr.Game.SetShiftTimeValue(second * 1000);
			self.SendAreaDist(service, "shift_time", new DData("value", second, "set", true));
			self.AfterChangeTime();
		}

		public static void SetAreaTimeScale(this DebugComponent self, PlayServiceConfig service, int scale)
		{
			self.BeforeChangeTime();
			DateMgr.Game.SetTimeScale(scale);
			self.SendAreaDist(service, "shift_time", new DData("scale", true, "value", scale));
			self.AfterChangeTime();
		}

		public static void ResetAreaTime(this DebugComponent self, PlayServiceConfig service)
		{
			self.BeforeChangeTime(true);
			DateMgr.Game.SetShiftTimeValue(0);
			DateMgr.Game.SetTimeScale(1);
			self.SendAreaDist(service, "shift_time", new DData("value", 0));
			self.AfterChangeTime(true);
			self.SaveAreaTime(service);
		}

		static void SendAreaDist(this DebugComponent self, PlayServiceConfig service, string cmd, DData args)
		{
			// Gathers the dist configs of every service in the area into a HashSet, so a config
			// reached through several services is posted once. Nothing is sent when the area has
			// no services or they list no dists.
			var servers = SingleComponent<ServerConfigComponent>.Instance.Services.GetAreaServices(service.Area.Id);
			if (servers != null)
			{
				var configs = new HashSet<GameServerConfig>();
				foreach (var item in servers)
				{
					foreach (var conf in item.DistConfigs)
					{
						configs.Add(conf);
					}
				}
				if (configs.Count > 0)
					InnerCommand.Post(configs, InnerOpcode.GS2G_GM_COMMAND, new DData("cmd", cmd, "args", args));
			}
		}

		public static void SaveAreaTime(this DebugComponent self, PlayServiceConfig service)
		{
			self.SaveAreaTime(service, false);
		}

		/// <summary>
		/// Mirrors SaveZoneTime(bool), but the type 33 and close messages go only to the area's
		/// dists.
		/// </summary>
		public static void SaveAreaTime(this DebugComponent self, PlayServiceConfig service, bool shutdown)
		{
			if (!shutdown)
			{
				self.SaveTime();
				self.SendAreaDist(service, "shift_time", new DData("type", 33));
			}
			else
			{
				self.SendAreaDist(service, "shift_time", new DData("type", 33, "close", true));
				self.Shutdown(1500);
			}
		}
	}
}
