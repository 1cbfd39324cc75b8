/*
 * Maps legion cup inner ids 13703–13716 to their systems. G2CS handlers go to
 * ZoneLegionCupComponentSystem on the single ZoneLegionCupComponent. CS2G handlers go to
 * LegionCupMatchSystem on the single LegionCupMatchComponent. All return DData. Most are plain
 * AInnerCommand handlers taking only args; CMD_CS2G_ZONELEGIONCUP_VOTE is an AInnerZoneRoleCommand
 * and also gets a Role and a string. No handler here inspects args; each passes them straight
 * through.
 */
using System.Security.Cryptography;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 投票
	/// </summary>
    public class CMD_G2CS_ZONELEGIONCUP_VOTE : AInnerCommand
	{
		/// <summary>
		/// There are two vote handlers: this one (13703) goes to the zone component with args only,
		/// and 13706 goes to the match system with a role.
		/// </summary>
		public override ushort MsgID => 13703;

        public override ETTask<DData> Handle(DData args)
        {
			return ZoneLegionCupComponentSystem.CMD_G2CS_ZONELEGIONCUP_VOTE(SingleComponent<ZoneLegionCupComponent>.Instance, args);
        }
	}

	public class CMD_G2CS_ZONELEGIONCUP_VOTE_LIST : AInnerCommand
	{
		/// <summary>
		/// Vote list reads from the same zone component as the vote at 13703.
		/// </summary>
		public override ushort MsgID => 13704;

		public override ETTask<DData> Handle(DData args)
		{
			return ZoneLegionCupComponentSystem.CMD_G2CS_ZONELEGIONCUP_VOTE_LIST(SingleComponent<ZoneLegionCupComponent>.Instance, args);
		}
	}

	/// <summary>
	/// 预选赛对战信息
	/// </summary>
	public class CMD_G2CS_ZONELEGIONCUP_VOTE_MATCH : AInnerCommand
	{
		/// <summary>
		/// Pre-round match info is served by the zone component, like the group and match loads at
		/// 13707 and 13708.
		/// </summary>
		public override ushort MsgID => 13705;

		public override ETTask<DData> Handle(DData args)
		{
		    return ZoneLegionCupComponentSystem.CMD_G2CS_ZONELEGIONCUP_VOTE_MATCH(SingleComponent<ZoneLegionCupComponent>.Instance, args);
		}
	}

    /// <summary>
    /// 加载分组信息
    /// </summary>
    public class CMD_G2CS_ZONELEGIONCUP_LOAD_GROUPS : AInnerCommand
	{
		public override ushort MsgID => 13707;

		public override ETTask<DData> Handle(DData args)
		{
			return ZoneLegionCupComponentSystem.CMD_G2CS_ZONELEGIONCUP_LOAD_GROUPS(SingleComponent<ZoneLegionCupComponent>.Instance, args);
		}
	}

    /// <summary>
	/// 加载区服对战信息
	/// </summary>
	public class CMD_G2CS_ZONELEGIONCUP_LOAD_MATCH : AInnerCommand
	{
		public override ushort MsgID => 13708;

        public override ETTask<DData> Handle(DData args)
        {
			return ZoneLegionCupComponentSystem.CMD_G2CS_ZONELEGIONCUP_LOAD_MATCH(SingleComponent<ZoneLegionCupComponent>.Instance, args);
		}
	}


	/// <summary>
	/// 投票
	/// </summary>
	public class CMD_CS2G_ZONELEGIONCUP_VOTE : AInnerZoneRoleCommand
	{
		/// <summary>
		/// Declared after 13708 although its id is 13706; each handler carries its own MsgID.
		/// </summary>
		public override ushort MsgID => 13706;

        /// <summary>
        /// The role and the me string come from the AInnerZoneRoleCommand base and are forwarded
        /// unchanged with args.
        /// </summary>
        protected override ETTask<DData> Process(Role role,string me, DData args)
        {
            return LegionCupMatchSystem.CMD_CS2G_ZONELEGIONCUP_VOTE(SingleComponent<LegionCupMatchComponent>.Instance, role,me,args);
        }
	}

    /// <summary>
    /// 获取冠军军团
    /// </summary>
    public class CMD_G2CS_ZONELEGIONCUP_LAST_CHAMPION : AInnerCommand
    {
	    public override ushort MsgID => 13712;

	    public override ETTask<DData> Handle(DData args)
	    {
		    // The last champion query goes to the zone component, not the match system.
		    return ZoneLegionCupComponentSystem.CMD_G2CS_ZONELEGIONCUP_LAST_CHAMPION(SingleComponent<ZoneLegionCupComponent>.Instance,args);
	    }
	}

    /// <summary>
	/// 同步所有区的军团杯入围名单
	/// </summary>
	public class CMD_CS2G_ZONELEGIONCUP_GET_TEAM_LIST : AInnerCommand
	{
		public override ushort MsgID => 13713;

        public override ETTask<DData> Handle(DData args)
        {
			// The team list sync and the season balance at 13714 are the CS2G handlers served by
			// LegionCupMatchComponent.
			return LegionCupMatchSystem.CMD_CS2G_ZONELEGIONCUP_GET_TEAM_LIST(SingleComponent<LegionCupMatchComponent>.Instance, args);
		}
	}

	/// <summary>
	/// 发送军团杯赛季结算邮件
	/// </summary>
	public class CMD_CS2G_ZONELEGIONCUP_SEASON_BALANCE : AInnerCommand
	{
		public override ushort MsgID => 13714;

		public override ETTask<DData> Handle(DData args)
		{
			// Forwards to LegionCupMatchSystem with the method name as it stands; args are not
			// checked here.
			return LegionCupMatchSystem.CMD_CS2G_ZONE_LEGIONWAR_SEASON_BALANCE(SingleComponent<LegionCupMatchComponent>.Instance, args);
		}
	}

    /// <summary>
	/// 查询军团信息:军旗，军团名字，等级
	/// </summary>
	public class CMD_G2CS_ZONELEGIONCUP_GET_TEAM : AInnerCommand
	{
		public override ushort MsgID => 13716;

		public override ETTask<DData> Handle(DData args)
		{
			// The team lookup at 13716 returns DData from the zone component, like the other G2CS
			// queries.
			return ZoneLegionCupComponentSystem.CMD_G2CS_ZONELEGIONCUP_GET_TEAM(SingleComponent<ZoneLegionCupComponent>.Instance, args);
		}
	}
}
