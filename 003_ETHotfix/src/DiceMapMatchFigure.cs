/*
 * Two commands resolve dice-map player figures through Api.Figure.ResolveAsync, storing each one
 * as a friend figure under its resolved key. One serves the arrested or enemy list, chosen by
 * "p1", and empties the enemy list after serving it. The other serves the guids stored in the
 * current occupation entries.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class CMD_DICEMAP_ARRESTED_FIGURE : RoleCommand
	{
		public override ushort GetMsgID() => 8418;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			var isArrested = args.QueryBoolean("p1");
			// A missing or empty list returns plain Success instead of a figure set.
			if (isArrested)
			{
				if (player.DiceMapInfo.ArrestedList == null || player.DiceMapInfo.ArrestedList.Count == 0)
				{
					return ResponseUtil.Success;
				}
			}
			else
			{
				if (player.DiceMapInfo.EnemyList == null || player.DiceMapInfo.EnemyList.Count == 0)
				{
					return ResponseUtil.Success;
				}
			}
			
			var figures = new DData();
			await Api.Figure.ResolveAsync(isArrested ? player.DiceMapInfo.ArrestedList : player.DiceMapInfo.EnemyList, (a, key, figure) =>
			{
				a.Set(key, FriendExtension.BuildFriendFigure(figure));
			}, figures);
			if (!isArrested)
			{
				// Only the enemy list is consumed; clearing it and assigning it back runs the
				// property's setter, so those figures are returned once.
				player.DiceMapInfo.EnemyList.Clear();
				player.DiceMapInfo.EnemyList = player.DiceMapInfo.EnemyList;
			}

			return figures;
		}
	}
	
	public class CMD_DICEMAP_OCCUPATION_FIGURE : RoleCommand
	{
		public override ushort GetMsgID() => 8420;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			// Inside a match map the occupation comes from the "p4" entry of MatchMapData;
			// otherwise it comes from EventOccupationData.
			var occupation = player.DiceMapInfo.InMatchMap ? player.DiceMapInfo.MatchMapData?.QueryData("p4") : player.DiceMapInfo.EventOccupationData;
			if (occupation == null || occupation.Count == 0)
			{
				return ResponseUtil.Success;
			}

			var list = new List<string>();
			foreach (var pair in occupation)
			{
				list.Add(((DData)pair.Value)?.QueryString("guid"));
			}
			
			var figures = new DData();
			await Api.Figure.ResolveAsync(list, (a, key, figure) =>
			{
				a.Set(key, FriendExtension.BuildFriendFigure(figure));
			}, figures);

			return figures;
		}
	}
}
