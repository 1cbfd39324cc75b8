/*
 * Maps legion war inner ids 7301–7308 and 7321–7326 to two systems. CS2G handlers go to
 * LegionWarComponentSystem on the single LegionWarComponent; G2CS handlers go to
 * ZoneLegionWarComponentSystem on the single ZoneLegionWarComponent. Commands return DData.
 * Messages 7306, 7307, 7308, 7325 and 7326 return nothing. Every handler forwards args untouched,
 * except 7326, which ignores them and calls Reset directly.
 */
using System;
using System.Security.Cryptography;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 联盟战对阵信息
	/// </summary>
	public class CMD_CS2G_ZONE_LEGIONWAR_MATCH : AInnerCommand
	{
		/// <summary>
		/// 7301 and 7302 share a summary but call different methods, MATCH and MATCH_TEAM.
		/// </summary>
		public override ushort MsgID => 7301;

		public override ETTask<DData> Handle(DData args)
		{
			return LegionWarComponentSystem.CMD_CS2G_ZONE_LEGIONWAR_MATCH(SingleComponent<LegionWarComponent>.Instance, args);
		}
	}

	/// <summary>
	/// 联盟战对阵信息
	/// </summary>
	public class CMD_CS2G_ZONE_LEGIONWAR_MATCH_TEAM : AInnerCommand
	{
		public override ushort MsgID => 7302;

		public override ETTask<DData> Handle(DData args)
		{
			return LegionWarComponentSystem.CMD_CS2G_ZONE_LEGIONWAR_MATCH_TEAM(SingleComponent<LegionWarComponent>.Instance, args);
		}
	}

	/// <summary>
	/// 军团战赛季结算
	/// </summary>
	public class CMD_CS2G_ZONE_LEGIONWAR_BALANCE : AInnerCommand
	{
		/// <summary>
		/// Season balance (7303), week balance (7304) and battle balance (7305) are separate
		/// commands, each returning its own DData.
		/// </summary>
		public override ushort MsgID => 7303;

		public override ETTask<DData> Handle(DData args)
		{
			return LegionWarComponentSystem.CMD_CS2G_ZONE_LEGIONWAR_BALANCE(SingleComponent<LegionWarComponent>.Instance, args);
		}
    }

	/// <summary>
	/// 军团战周结算
	/// </summary>
	public class CMD_CS2G_ZONE_LEGIONWAR_WEEK_BALANCE : AInnerCommand
	{
		public override ushort MsgID => 7304;

		public override ETTask<DData> Handle(DData args)
		{
			return LegionWarComponentSystem.CMD_CS2G_ZONE_LEGIONWAR_WEEK_BALANCE(SingleComponent<LegionWarComponent>.Instance, args);
		}
	}

	/// <summary>
	/// 军团战战斗结算
	/// </summary>
	public class CMD_CS2G_ZONE_LEGIONWAR_BATTLE_BALANCE : AInnerCommand
	{
		public override ushort MsgID => 7305;

		public override ETTask<DData> Handle(DData args)
		{
			return LegionWarComponentSystem.CMD_CS2G_ZONE_LEGIONWAR_BATTLE_BALANCE(SingleComponent<LegionWarComponent>.Instance, args);
		}
	}

	/// <summary>
	/// 小组战留言数据，跨服中转作用
	/// </summary>
	public class MSG_CS2G_ZONE_LEGIONWAR_BATTLE_DEFEND : AInnerMessage
	{
		/// <summary>
		/// One-way relay: the defend data is passed on through the LegionWar system and nothing is
		/// returned to the sender.
		/// </summary>
		public override ushort MsgID => 7306;

		protected override ETTask Process(DData args)
		{
			return LegionWarComponentSystem.MSG_CS2G_ZONE_LEGIONWAR_BATTLE_DEFEND(SingleComponent<LegionWarComponent>.Instance, args);
		}
	}

	/// <summary>
	/// 小组战军团积分转发
	/// </summary>
	public class MSG_CS2G_ZONE_LEGIONWAR_TEAM_SCORE : AInnerMessage
	{
		/// <summary>
		/// The team score relay is also one-way, unlike the balance commands above.
		/// </summary>
		public override ushort MsgID => 7307;

		protected override ETTask Process(DData args)
		{
			return LegionWarComponentSystem.MSG_CS2G_ZONE_LEGIONWAR_TEAM_SCORE(SingleComponent<LegionWarComponent>.Instance, args);
		}
	}

	/// <summary>
	/// 联盟战重置
	/// </summary>
	public class MSG_CS2G_ZONE_LEGIONWAR_RESET : AInnerMessage
	{
		/// <summary>
		/// This reset goes to LegionWarComponent with args; 7326 below resets
		/// ZoneLegionWarComponent without them.
		/// </summary>
		public override ushort MsgID => 7308;

		protected override ETTask Process(DData args)
		{
			return LegionWarComponentSystem.MSG_CS2G_ZONE_LEGIONWAR_RESET(SingleComponent<LegionWarComponent>.Instance, args);
		}
	}

	/// <summary>
	/// 获取所有敌方成员的积分逻辑
	/// </summary>
	public class CMD_G2CS_ZONE_LEGIONWAR_GET_ENEMY_POINTS : AInnerCommand
	{
		public override ushort MsgID => 7323;

		public override ETTask<DData> Handle(DData args)
		{
			// From here on, handlers use the zone component and its system rather than
			// LegionWarComponent.
			return ZoneLegionWarComponentSystem.CMD_G2CS_ZONE_LEGIONWAR_GET_ENEMY_POINTS(SingleComponent<ZoneLegionWarComponent>.Instance, args);
		}
	}

    /// <summary>
    /// 战场拉起检测逻辑
    /// </summary>
    public class CMD_G2CS_ZONE_LEGIONWAR_BATTLE_CHECK : AInnerCommand
    {
	    public override ushort MsgID => 7324;

	    public override ETTask<DData> Handle(DData args)
	    {
		    // The battle check at 7324 returns DData, so the caller receives the outcome of the
		    // check.
		    return ZoneLegionWarComponentSystem.CMD_G2CS_ZONE_LEGIONWAR_BATTLE_CHECK(SingleComponent<ZoneLegionWarComponent>.Instance,args);
	    }
    }

    /// <summary>
	/// 间隔30秒 执行战场检测逻辑
	/// </summary>
	public class CMD_G2CS_ZONE_LEGIONWAR_BATTLE_BALANCE : AInnerCommand
    {
	    /// <summary>
	    /// Id 7322 is declared after 7324 and before 7325; each class sets its own MsgID.
	    /// </summary>
	    public override ushort MsgID => 7322;

	    public override ETTask<DData> Handle(DData args)
	    {
		    // No timer exists here: the 30-second interval in the summary is up to whoever sends
		    // 7322, and each receipt runs the balance once.
		    return ZoneLegionWarComponentSystem.CMD_G2CS_ZONE_LEGIONWAR_BATTLE_BALANCE(SingleComponent<ZoneLegionWarComponent>.Instance,args);
	    }
    }

    /// <summary>
	/// 战场错误检测逻辑 (结算过程出问题)
	/// </summary>
	public class MSG_G2CS_ZONE_LEGIONWAR_BATTLE_ERROR : AInnerMessage
    {
	    public override ushort MsgID => 7325;

	    protected override ETTask Process(DData args)
	    {
		    // Error reports are one-way, so the sender gets no confirmation that the zone
		    // component handled them.
		    return ZoneLegionWarComponentSystem.MSG_G2CS_ZONE_LEGIONWAR_BATTLE_ERROR(SingleComponent<ZoneLegionWarComponent>.Instance,args);
	    }
    }

    /// <summary>
	/// 拿到所有的战场信息 用于判断比赛是否已经完全结束
	/// </summary>
	public class CMD_G2CS_ZONE_LEGIONWAR_GET_BATTLE_LIST_ZONE : AInnerCommand
    {
	    public override ushort MsgID => 7321;

	    public override ETTask<DData> Handle(DData args)
	    {
		    // Returns the battle list so the caller can tell whether every battle has ended.
		    return ZoneLegionWarComponentSystem.CMD_G2CS_ZONE_LEGIONWAR_GET_BATTLE_LIST_ZONE(SingleComponent<ZoneLegionWarComponent>.Instance, args);
	    }
    }

	public class MSG_G2CS_ZONE_LEGIONWAR_RESET : AInnerMessage
	{
		public override ushort MsgID => 7326;

		/// <summary>
		/// Reset runs synchronously on entry, so the task is already complete when Process returns.
		/// The await of ETTask.CompletedTask only gives the async method an await. args is not
		/// read.
		/// </summary>
		protected override async ETTask Process(DData args)
		{
			ZoneLegionWarComponentSystem.Reset(SingleComponent<ZoneLegionWarComponent>.Instance);
			await ETTask.CompletedTask;
		}
	}
}
