/*
 * Game-server handler that reads three integers, "type", "stype" and "num", and returns the
 * top-list result from the rank component singleton.
 */
using ETModel;

namespace ETHotfix
{
	[MessageHandler(AppType.GameServer)]
	public class CMD_CS2G_RANK_QUERY_TOP : AInnerCommand
	{
		public override ushort MsgID => 9022;


		public override ETTask<DData> Handle(DData args)
		{
			var type = args.QueryInt("type");
			var stype = args.QueryInt("stype");
			var num = args.QueryInt("num");
			return RankComponentSystem.QueryTopAsync(SingleComponent<RankComponent>.Instance, type, stype, num);
		}
	}
}
