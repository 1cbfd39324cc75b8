/*
 * Handles a GM command that shifts or scales game time and adjusts related dates. Handle is the
 * entry point. Types 1 and 2 act directly on the server open time or on the caller's role creation
 * time. Some codes are forwarded through DebugComponent to the zone, area or manager side, where
 * ProcessZone, ProcessArea or Process runs. Every other code goes to ProcessDist on this server.
 * The Process methods share one pattern: a save code that passes the "close" flag, an optional
 * report code that returns text under "content", and otherwise a "value" chain that resets,
 * scales, sets or adds a time shift.
 */
using System.Text;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 调整时间
    /// </summary>
    public class shift_time : IGMCommand
    {
	    public override int Level => 4;

		public override async ETTask<DData> Handle(Player player, DData args)
        {
            // A missing "type" reads as 0. That matches no case here, so it reaches the default
            // branch of ProcessDist.
            int type = args.QueryInt("type", 0);
            switch (type)
            {
                case 1:
                {
                    // The open time is rebased on the game clock's day start, so the command is
                    // refused while the local and game clocks disagree on the current day.
                    if (DateMgr.Local.GetDayStartTime() != DateMgr.Game.GetDayStartTime())
                    {
                        return ResponseUtil.CommonError("当前处于时间加速中，请先重置时间");
                    }
                    // "value" is the wanted open-day number, with today counted as day 1. A value
                    // of 1 gives days 0 and puts the open time at today's start. A value of 3
                    // gives days 2 and moves it 2×86400 earlier, so today becomes day 3. A missing
                    // value gives days -1, which puts the open time at tomorrow's start.
                    int days = args.QueryInt("value", 0) - 1;
                    await SingleComponent<ServerStateComponent>.Instance.SetOpenTime(DateMgr.Game.GetDayStartTime() - days * 86400);
                    Log.Info("当前服务器开服时间为：" + DateMgr.Game.GetTimeDesc(App.OpenDayTime));
                    return ResponseUtil.Success;
                }
                case 2:
                {
                    // The raw "value" is stored as the creation time, so a missing value stores 0.
                    player.Role.CreateTime = args.QueryLong("value", 0);
                    player.Role.LogInfo("创号时间调整为：" + player.Role.CreateTimeDesc);
                    return ResponseUtil.Success;
                }

                #region 转发至本地服

                // These codes go to the zone server, 69x codes and 633 to the area service named by
                // "service", and 333/399 to the manager. Any other code is handled on this server.
                case 933 or 999 or 998:
                    // ProcessZone handles 933 and 998 by code, while 999 falls to its default
                    // value chain.
                    return await SingleComponent<DebugComponent>.Instance.SendZone(nameof(shift_time), args);
                case 699 or 698 or 693 or 633:
                    // "service" picks the area service that receives the args. There, 633 saves,
                    // 698 reports, and 699 and 693 run the value chain.
                    return await SingleComponent<DebugComponent>.Instance.SendArea(args.QueryInt("service", 0), nameof(shift_time), args);
                case 333 or 399:
                    // In Process, 333 saves and 399 runs the value chain for every game server.
                    return await SingleComponent<DebugComponent>.Instance.SendManager(nameof(shift_time), args);
                #endregion

                default:
                    return await ProcessDist(args);
            }
        }

        /// <summary>
        /// 处理本地服务器请求
        /// </summary>
        public override async ETTask<DData> ProcessDist(DData args)
        {
            // Only 33 and 697 are special here. Any other type, including 0, runs the value chain.
            int type = args.QueryInt("type", 0);
            switch (type)
            {
                case 33:
                    SingleComponent<DebugComponent>.Instance.SaveTime(args.QueryBoolean("close", false));
                    return ResponseUtil.Success;
                case 697:
                    return BuildServiceData();
                default:
                {
                    // The order matters here. A value of 0 or less resets before "scale" or "set"
                    // is read, and "scale" wins when both flags are true. For example, value 0
                    // with scale true still resets.
                    int value = args.QueryInt("value", 0);
                    if (value <= 0)
                    {
                        return await SingleComponent<DebugComponent>.Instance.ResetTime();
                    }

                    if (args.QueryBoolean("scale", false))
                    {
                        return await SingleComponent<DebugComponent>.Instance.SetTimeScale(value);
                    }

                    if (args.QueryBoolean("set", false))
                    {
                        return await SingleComponent<DebugComponent>.Instance.SetShiftTime(value);
                    }
                    else
                    {
                        return await SingleComponent<DebugComponent>.Instance.AddShiftTime(value);
                    }
                }
            }
        }

        /// <summary>
        /// 处理战区请求
        /// </summary>
        public override async ETTask<DData> ProcessZone(DData args)
        {
            #region 处理战区
            // In the value chain below, the zone setters return no result, so the method answers
            // Success in each branch.
            int type = args.QueryInt("type", 0);
            switch (type)
            {
                case 933:
                    SingleComponent<DebugComponent>.Instance.SaveZoneTime(args.QueryBoolean("close", false));
                    return ResponseUtil.Success;
                case 998:
                    return BuildZoneData();
                default:
                {
                    int value = args.QueryInt("value", 0);
                    if (value <= 0)
                    {
                        // Reset, scale, set and add are mutually exclusive and are checked in the
                        // same order as in ProcessDist.
                        SingleComponent<DebugComponent>.Instance.ResetZoneTime();
                    }
                    else if (args.QueryBoolean("scale", false))
                    {
                        SingleComponent<DebugComponent>.Instance.SetZoneTimeScale(value);
                    }
                    else if (args.QueryBoolean("set", false))
                    {
                        SingleComponent<DebugComponent>.Instance.SetZoneShiftTime(value);
                    }
                    else
                    {
                        SingleComponent<DebugComponent>.Instance.AddZoneShiftTime(value);
                    }
                    return ResponseUtil.Success;
                }
            }
            #endregion
        }

        /// <summary>
        /// 处理大区请求
        /// </summary>
        public override async ETTask<DData> ProcessArea(PlayServiceConfig service, DData args)
        {
            // Every DebugComponent call here takes the service config, so the save, reset, scale
            // and shift apply to that area service.
            int type = args.QueryInt("type", 0);
            switch (type)
            {
                case 633:
                {
                    SingleComponent<DebugComponent>.Instance.SaveAreaTime(service, args.QueryBoolean("close", false));
                    return ResponseUtil.Success;
                }
                case 698:
                    return BuildAreaData(service);
                default:
                {
                    int value = args.QueryInt("value", 0);
                    // The same order applies as elsewhere: a value of 0 or less resets, then
                    // "scale" is checked, then "set", else the value is added.
                    if (value <= 0)
                    {
                        SingleComponent<DebugComponent>.Instance.ResetAreaTime(service);
                    }
                    else if (args.QueryBoolean("scale", false))
                    {
                        SingleComponent<DebugComponent>.Instance.SetAreaTimeScale(service, value);
                    }
                    else if (args.QueryBoolean("set", false))
                    {
                        SingleComponent<DebugComponent>.Instance.SetAreaShiftTime(service, value);
                    }
                    else
                    {
                        SingleComponent<DebugComponent>.Instance.AddAreaShiftTime(service, value);
                    }
                    return ResponseUtil.Success;
                }
            }
        }

        /// <summary>
        /// 控制本服全部游戏服
        /// </summary>
        public override async ETTask<DData> Process(DData args)
        {
            int type = args.QueryInt("type", 0);
            // Only 333 is special. Any other type that reaches this method runs the all-server
            // chain.
            if (type == 333)
            {
	            SingleComponent<DebugComponent>.Instance.SaveTime(args.QueryBoolean("close", false));
                return ResponseUtil.Success;
            }

            int value = args.QueryInt("value", 0);
            // A value of 0 or less resets time on all servers, regardless of the "scale" and "set"
            // flags.
            if (value <= 0)
            {
                return await SingleComponent<DebugComponent>.Instance.ResetAllTime();
            }
            else if (args.QueryBoolean("scale", false))
            {
                return await SingleComponent<DebugComponent>.Instance.SetAllTimeScale(value);
            }
            else if (args.QueryBoolean("set", false))
            {
                return await SingleComponent<DebugComponent>.Instance.SetAllShiftTime(value);
            }
            else
            {
                return await SingleComponent<DebugComponent>.Instance.AddAllShiftTime(value);
            }
        }

        /// <summary>
        /// 获取战区数据
        /// </summary>
        DData BuildZoneData()
        {
            // Builds a text report for the cross server: its id, the current game time, then one
            // "id：name" line per member server.
            var server = App.Config.CrossServer;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"当前战区id：{server.Id}");
            sb.AppendLine($"当前战区时间：{DateMgr.Game.NowFormat}");
            sb.AppendLine("包含区组：");
            foreach (var item in server.Servers.Values)
            {
                sb.AppendLine($"{item.Id}：{item.Name}");
            }

            // Callers read the report from the single "content" key.
            return new DData("content", sb.ToString());
        }

        /// <summary>
        /// 获取大区数据
        /// </summary>
        DData BuildAreaData(PlayServiceConfig service)
        {
            StringBuilder sb = new StringBuilder();
            // The area report names the play service type first, then gives the area id, the
            // current game time and each dist config's id and name.
            sb.AppendLine($"玩法类型：{PlayServiceType.GetName(service.Service)}");
            sb.AppendLine($"当前大区id：{service.Area.Id}");
            sb.AppendLine($"当前大区时间：{DateMgr.Game.NowFormat}");
            sb.AppendLine("包含区组：");
            foreach (var item in service.DistConfigs)
            {
                sb.AppendLine($"{item.Id}：{item.Name}");
            }

            return new DData("content", sb.ToString());
        }

        /// <summary>
        /// 获取玩法数据
        /// </summary>
        DData BuildServiceData()
        {
            StringBuilder sb = new StringBuilder();
            // AppendFormat adds no newline, so the header line is closed by the separate
            // AppendLine that follows.
            sb.AppendFormat("{0,-5}{1,-6}{2}",
                "服务器",
                "玩法类型",
                "玩法名称");
            sb.AppendLine();
            // Lists one row per proxy registered in PlayServiceComponent. With no proxies, only
            // the header is returned.
            foreach (var proxy in SingleComponent<PlayServiceComponent>.Instance.Proxys.Values)
            {
                var area = proxy.Config.Area;
                // Each row shows the proxy's area id and service type code, left-aligned to fixed
                // widths, followed by the type's name.
                sb.AppendLine($"{area.Id,-10}{proxy.Service,-12}{PlayServiceType.GetName(proxy.Service)}");
            }
            return new DData("content", sb.ToString());
        }
    }
}
