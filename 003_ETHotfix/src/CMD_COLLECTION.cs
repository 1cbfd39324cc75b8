/*
 * Routes nine collection-feature requests, message ids 4005 to 4013, to the shared CollageHelper
 * singleton. Each command class forwards the player and the request arguments unchanged and
 * returns the helper's reply as it is. No command reads or changes state itself, so all validation
 * and game logic sit in CollageHelper. Every class carries the same
 * RoleCommandDeduct(DeductType.CD, 1000) attribute, so the framework applies one identical deduct
 * rule to all of them.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[RoleCommandDeduct(DeductType.CD, 1000)]
	public class CMD_COLLECTION_SWAPSKILL : RoleCommand
	{
		/// <summary>
		/// The id returned here is what ties this class to an incoming message, so it must stay
		/// unique among all RoleCommand subclasses.
		/// </summary>
		public override ushort GetMsgID() => 4005;

		/// <summary>
		/// The call is awaited and the helper's DData is passed straight back, so any error reply
		/// comes from CollageHelper and not from this wrapper.
		/// </summary>
		public override async ETTask<DData> ProcessCommand(Player player, DData args) => await SingleComponent<CollageHelper>.Instance.CMD_COLLECTION_SWAPSKILL(player, args);
	}

	[RoleCommandDeduct(DeductType.CD, 1000)]
	public class CMD_COLLECTION_CONFIGSKILL : RoleCommand
	{
		public override ushort GetMsgID() => 4006;

		public override async ETTask<DData> ProcessCommand(Player player, DData args) => await SingleComponent<CollageHelper>.Instance.CMD_COLLECTION_CONFIGSKILL(player, args);
	}

	[RoleCommandDeduct(DeductType.CD, 1000)]
	public class CMD_COLLECTION_TAKEOFFSKILL : RoleCommand
	{
		public override ushort GetMsgID() => 4007;

		public override async ETTask<DData> ProcessCommand(Player player, DData args) => await SingleComponent<CollageHelper>.Instance.CMD_COLLECTION_TAKEOFFSKILL(player, args);
	}

	[RoleCommandDeduct(DeductType.CD, 1000)]
	public class CMD_COLLECTION_ATTR : RoleCommand
	{
		public override ushort GetMsgID() => 4008;

		public override async ETTask<DData> ProcessCommand(Player player, DData args) => await SingleComponent<CollageHelper>.Instance.CMD_COLLECTION_ATTR(player, args);
	}

	[RoleCommandDeduct(DeductType.CD, 1000)]
	public class CMD_COLLECTION_CHANGEPOOL : RoleCommand
	{
		public override ushort GetMsgID() => 4009;

		public override async ETTask<DData> ProcessCommand(Player player, DData args) => await SingleComponent<CollageHelper>.Instance.CMD_COLLECTION_CHANGEPOOL(player, args);
	}

	[RoleCommandDeduct(DeductType.CD, 1000)]
	public class CMD_COLLECTION_DECOMPOSE : RoleCommand
	{
		/// <summary>
		/// Ids are not in declaration order here: decompose is 4012, while the stele commands
		/// declared after it use 4010 and 4011.
		/// </summary>
		public override ushort GetMsgID() => 4012;

		public override async ETTask<DData> ProcessCommand(Player player, DData args) => await SingleComponent<CollageHelper>.Instance.CMD_COLLECTION_DECOMPOSE(player, args);
	}

	[RoleCommandDeduct(DeductType.CD, 1000)]
	public class CMD_COLLECTION_STELE_ACTIVE : RoleCommand
	{
		public override ushort GetMsgID() => 4010;

		public override async ETTask<DData> ProcessCommand(Player player, DData args) => await SingleComponent<CollageHelper>.Instance.CMD_COLLECTION_STELE_ACTIVE(player, args);
	}

	[RoleCommandDeduct(DeductType.CD, 1000)]
	public class CMD_COLLECTION_STELE_RESET : RoleCommand
	{
		public override ushort GetMsgID() => 4011;

		public override async ETTask<DData> ProcessCommand(Player player, DData args) => await SingleComponent<CollageHelper>.Instance.CMD_COLLECTION_STELE_RESET(player, args);
	}

	[RoleCommandDeduct(DeductType.CD, 1000)]
	public class CMD_COLLECTION_AUTO : RoleCommand
	{
		public override ushort GetMsgID() => 4013;

		/// <summary>
		/// The auto command takes the highest id, 4013, and like the others passes the unmodified
		/// args to the helper.
		/// </summary>
		public override async ETTask<DData> ProcessCommand(Player player, DData args) => await SingleComponent<CollageHelper>.Instance.CMD_COLLECTION_AUTO(player, args);
	}

}
