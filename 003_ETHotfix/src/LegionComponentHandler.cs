/*
 * Routes legion traffic on the game server to static routines on the legion component singleton.
 * Plain commands and one-way messages forward the raw request. The AZoneLegionCommand subclasses
 * first look up the legion named by "_id" and hand it, with the nested "data" payload, to their
 * Process. On success they may attach the legion's exported replica under "_update". Two virtual
 * switches decide whether a missing legion is an error and whether that export happens, and some
 * subclasses turn them off. Messages derive from AInnerMessage and return a bare task, so they
 * send no reply data.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Base for commands that act on one legion. Subclasses supply Process and may override the two
    /// switches below, while Handle fixes the order of lookup, error check, processing and export.
    /// </summary>
    public abstract class AZoneLegionCommand : AInnerCommand
    {
        /// <summary>
        /// Receives the legion found by "_id", which is null only when ReturnErrorIfNoExist is
        /// false and nothing matched, plus the "data" sub-object rather than the whole request.
        /// </summary>
        protected abstract ETTask<DData> Process(Legion legion, DData args);

        /// <summary>
        /// When true, a successful result carries the legion's exported replica under "_update"; on
        /// by default.
        /// </summary>
        protected virtual bool ReturnWithDirty => true;

        /// <summary>
        /// When true, an unknown "_id" ends the request with the "Legion_NoExist" error before
        /// Process runs; on by default.
        /// </summary>
        protected virtual bool ReturnErrorIfNoExist => true;

        public override async ETTask<DData> Handle(DData args)
		{
            var id = args.QueryString("_id");
            var legion = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, id);

            // Both conditions are required: with the switch off, a null legion falls through to
            // Process, so the subclass decides what a missing legion means.
            if(legion == null && ReturnErrorIfNoExist)
            {
                return ResponseUtil.CommonError("Legion_NoExist");
            }

            // Only the "data" sub-object is passed on; "_id" and any other top-level fields stay
            // here.
            var result = await Process(legion, args.QueryData("data"));

            // The export runs only after success, so an error reply from Process is returned as
            // is, without "_update".
            if (ReturnWithDirty && ErrType.IsSuccess(result))
            {
                // This dereferences legion, so a subclass that disables ReturnErrorIfNoExist also
                // disables ReturnWithDirty, as the chat-sync and quit commands do.
                var resultUpdate = legion.ExportToReplica(true);

                // A null export adds no "_update" key and leaves the result unchanged.
                if(resultUpdate != null)
                {
                    result.Set("_update", resultUpdate);
                }
            }

            return result;
        }
    }

	/// <summary>
	/// Search, view and replica loading derive from AInnerCommand directly, so no "_id" lookup
	/// happens here and no "_update" is added to their replies.
	/// </summary>
	[MessageHandler(AppType.GameServer)]
	public class CMD_G2G_LEGION_SEARCH : AInnerCommand
	{
		public override ushort MsgID => 7201;


		public override ETTask<DData> Handle(DData args)
		{
			return LegionSystem.CMD_G2G_LEGION_SEARCH(SingleComponent<LegionComponent>.Instance, args);
		}
	}

	[MessageHandler(AppType.GameServer)]
	public class CMD_G2G_LEGION_VIEW : AInnerCommand
	{
		public override ushort MsgID => 7202;


		public override ETTask<DData> Handle(DData args)
		{
			return LegionSystem.CMD_G2G_LEGION_VIEW(SingleComponent<LegionComponent>.Instance, args);
		}
	}

	[MessageHandler(AppType.GameServer)]
	public class CMD_G2G_LEGION_LOAD_REPLICA : AInnerCommand
	{
		public override ushort MsgID => 7203;


		public override ETTask<DData> Handle(DData args)
		{
			return LegionSystem.CMD_G2G_LEGION_LOAD_REPLICA(SingleComponent<LegionComponent>.Instance, args);
		}
	}

    /// <summary>
    /// The MSG_ classes are one-way: Process returns a task with no DData, and each forwards the
    /// raw request to its legion routine.
    /// </summary>
    [MessageHandler(AppType.GameServer)]
    public class MSG_G2G_LEGION_SYNC_REPLICA : AInnerMessage
    {
        public override ushort MsgID => 7204;


        protected override ETTask Process(DData args)
        {
            return LegionSystem.MSG_G2G_LEGION_SYNC_REPLICA(SingleComponent<LegionComponent>.Instance, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class MSG_G2G_LEGION_REMOVE_REPLICA : AInnerMessage
    {
        public override ushort MsgID => 7205;


        protected override ETTask Process(DData args)
        {
            return LegionSystem.MSG_G2G_LEGION_REMOVE_REPLICA(SingleComponent<LegionComponent>.Instance, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class MSG_G2G_LEGION_SYNC_MASTER : AInnerMessage
    {
        public override ushort MsgID => 7206;


        protected override ETTask Process(DData args)
        {
            return LegionSystem.MSG_G2G_LEGION_SYNC_MASTER(SingleComponent<LegionComponent>.Instance, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class MSG_G2G_LEGION_REMOVE_APPLICANT : AInnerMessage
    {
        public override ushort MsgID => 7207;


        protected override ETTask Process(DData args)
        {
            return LegionSystem.MSG_G2G_LEGION_REMOVE_APPLICANT(SingleComponent<LegionComponent>.Instance, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class MSG_G2G_LEGION_BROADCAST : AInnerMessage
    {
        public override ushort MsgID => 7231;


        protected override ETTask Process(DData args)
        {
            return LegionSystem.MSG_G2G_LEGION_BROADCAST(SingleComponent<LegionComponent>.Instance, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class MSG_G2G_LEGION_CHAT : AInnerMessage
    {
        public override ushort MsgID => 7232;


        protected override ETTask Process(DData args)
        {
            return LegionSystem.MSG_G2G_LEGION_CHAT(SingleComponent<LegionComponent>.Instance, args);
        }
    }

    /// <summary>
    /// Runs even when "_id" names no legion, passing null to the sync routine, and returns that
    /// routine's result without an "_update" export.
    /// </summary>
    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_SYNC_CHAT : AZoneLegionCommand
	{
		public override ushort MsgID => 7233;

        protected override bool ReturnWithDirty => false;

        protected override bool ReturnErrorIfNoExist => false;

        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_SYNC_CHAT(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    /// <summary>
    /// Applying takes the whole request and skips the legion lookup, unlike agree and reject below,
    /// which need the legion to exist.
    /// </summary>
    [MessageHandler(AppType.GameServer)]
	public class CMD_G2G_LEGION_APPLY_JOIN : AInnerCommand
	{
		public override ushort MsgID => 7208;


		public override ETTask<DData> Handle(DData args)
		{
			return LegionSystem.CMD_G2G_LEGION_APPLY_JOIN(SingleComponent<LegionComponent>.Instance, args);
		}
	}

	/// <summary>
	/// Gets the existing legion and the "data" payload; on success the reply also carries the
	/// legion's replica export under "_update".
	/// </summary>
	[MessageHandler(AppType.GameServer)]
	public class CMD_G2G_LEGION_AGREE_JOIN : AZoneLegionCommand
	{
		public override ushort MsgID => 7209;


		protected override ETTask<DData> Process(Legion legion, DData args)
		{
			return LegionSystem.CMD_G2G_LEGION_AGREE_JOIN(SingleComponent<LegionComponent>.Instance, legion, args);
		}
	}

	[MessageHandler(AppType.GameServer)]
	public class CMD_G2G_LEGION_REJECT_JOIN : AZoneLegionCommand
	{
		public override ushort MsgID => 7210;


		protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_REJECT_JOIN(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    /// <summary>
    /// Joining is handled like applying: the raw request goes to the routine with no "_id" lookup
    /// and no "_update" attached.
    /// </summary>
    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_JOIN : AInnerCommand
    {
        public override ushort MsgID => 7211;


        public override ETTask<DData> Handle(DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_JOIN(SingleComponent<LegionComponent>.Instance, args);
        }
    }

    /// <summary>
    /// Like chat sync, quit tolerates an unknown legion and adds no replica export, so the routine
    /// alone decides the reply when the legion is gone.
    /// </summary>
    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_QUIT : AZoneLegionCommand
    {
        public override ushort MsgID => 7212;

        protected override bool ReturnWithDirty => false;

        protected override bool ReturnErrorIfNoExist => false;

        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_QUIT(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_KICKOUT : AZoneLegionCommand
    {
        public override ushort MsgID => 7213;


        /// <summary>
        /// Unlike quit, kickout keeps both switches at their defaults, so an unknown legion is
        /// rejected before the routine runs.
        /// </summary>
        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_KICKOUT(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    /// <summary>
    /// Rename, icon, post, transfer, impeach, notice, slogan and settings all keep the defaults: an
    /// unknown "_id" is rejected and a success reply carries "_update".
    /// </summary>
    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_RENAME : AZoneLegionCommand
    {
        public override ushort MsgID => 7214;


        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_RENAME(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_SET_ICON : AZoneLegionCommand
    {
        public override ushort MsgID => 7215;


        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_SET_ICON(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_SET_POST : AZoneLegionCommand
    {
        public override ushort MsgID => 7216;


        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_SET_POST(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_TRANSFER : AZoneLegionCommand
    {
        public override ushort MsgID => 7217;


        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_TRANSFER(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_IMPEACH : AZoneLegionCommand
    {
        public override ushort MsgID => 7218;


        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_IMPEACH(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_SET_NOTICE : AZoneLegionCommand
    {
        public override ushort MsgID => 7219;


        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_SET_NOTICE(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_SEND_SLOGAN : AZoneLegionCommand
    {
        public override ushort MsgID => 7220;


        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_SEND_SLOGAN(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_SET_SETTINGS : AZoneLegionCommand
    {
        public override ushort MsgID => 7221;


        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_SET_SETTINGS(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    /// <summary>
    /// Keeps the existence check but returns the record query's result without an "_update" export.
    /// </summary>
    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_QUERY_RECORD : AZoneLegionCommand
    {
        public override ushort MsgID => 7222;

        protected override bool ReturnWithDirty => false;

        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_QUERY_RECORD(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_DONATE : AZoneLegionCommand
    {
        public override ushort MsgID => 7223;


        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_DONATE(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    /// <summary>
    /// Activity takes the plain path with the raw request, so no "_id" lookup or "_update" happens
    /// here.
    /// </summary>
    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_ACTIVE : AInnerCommand
    {
        public override ushort MsgID => 7224;


        public override ETTask<DData> Handle(DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_ACTIVE(SingleComponent<LegionComponent>.Instance, args);
        }
    }

    /// <summary>
    /// Boss balance uses the legion base, while the boss rank query below takes the raw request on
    /// the plain path.
    /// </summary>
    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_BOSS_BALANCE : AZoneLegionCommand
    {
        public override ushort MsgID => 7225;


        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_BOSS_BALANCE(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_BOSS_RANKS : AInnerCommand
    {
        public override ushort MsgID => 7226;

        public override ETTask<DData> Handle(DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_BOSS_RANKS(SingleComponent<LegionComponent>.Instance, args);
        }
    }

    /// <summary>
    /// Adding aid, aid progress and aid rewards all need an existing legion, and on success each
    /// attaches the replica export under "_update".
    /// </summary>
    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_ADD_AID : AZoneLegionCommand
    {
        public override ushort MsgID => 7227;


        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_ADD_AID(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_AID_PROGRESS : AZoneLegionCommand
    {
        public override ushort MsgID => 7228;


        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_AID_PROGRESS(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_AID_REWARD : AZoneLegionCommand
    {
        public override ushort MsgID => 7229;


        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_AID_REWARD(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_WAR_GET_BOX : AZoneLegionCommand
    {
        public override ushort MsgID => 7230;


        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_WAR_GET_BOX(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    /// <summary>
    /// Also a legion-base command: the team-list routine receives the found legion and the "data"
    /// payload, not the full request.
    /// </summary>
    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_ZONELEGIONCUP_SET_TEAM_LIST : AZoneLegionCommand
    {
        public override ushort MsgID => 7234;


        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_ZONELEGIONCUP_SET_TEAM_LIST(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    /// <summary>
    /// Red-packet send and get both require the legion to exist and use the default export on
    /// success.
    /// </summary>
    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_REDPACKET_SEND : AZoneLegionCommand
    {
        public override ushort MsgID => 7235;


        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_REDPACKET_SEND(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_REDPACKET_GET : AZoneLegionCommand
    {
        public override ushort MsgID => 7236;


        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_REDPACKET_GET(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }

    /// <summary>
    /// Uses the same lookup, error and export steps as the other legion-base commands, with the
    /// default switches.
    /// </summary>
    [MessageHandler(AppType.GameServer)]
    public class CMD_G2G_LEGION_DAILYSHOP_BARGAIN : AZoneLegionCommand
    {
        public override ushort MsgID => 7237;


        protected override ETTask<DData> Process(Legion legion, DData args)
        {
            return LegionSystem.CMD_G2G_LEGION_DAILYSHOP_BARGAIN(SingleComponent<LegionComponent>.Instance, legion, args);
        }
    }
}
