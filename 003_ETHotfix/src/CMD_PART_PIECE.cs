/*
 * Draws random parts by spending pieces of item 1143 (message 6850): one draw when num is 1,
 * otherwise as many as the pieces allow, up to 100. Each draw picks a PieceBuildConfig by weight,
 * and the draws are tallied per config. The pieces are then spent, and each tallied config becomes
 * a part grant, an essence bonus and a log entry. The response maps each config id to how many
 * times it was drawn.
 */
using ETModel;
using static ETModel.Serializer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ETHotfix
{
    public class CMD_PART_PIECE : RoleCommand
    {
        public override ushort GetMsgID() { return 6850; }
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int num = args.QueryInt("num");
            int pieceCount = (int)player.GetItemNum(1143);

            int pieceConst = 1;
            int pieceCost = 0;

            // With one piece per draw, 250 pieces give count 250, which is cut to 100 unless num
            // is 1. Zero pieces stop here with Data_Error.
            int count = pieceCount / pieceConst;
            if(count == 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            if(num == 1)
            {
                count = 1;
            }
            else
            {
                if(count > 100)
                {
                    count = 100;
                }
            }

            pieceCost = count * pieceConst;

            if (player.GetItemNum(1143) < pieceCost)
            {
                return ResponseUtil.CommonError("NotEnough_Material");
            }

            var configList = PieceBuildConfigCategory.Instance.GetConfigs();
            if (configList == null || configList.Count == 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            DData data = new DData();
            Dictionary<PieceBuildConfig, int> dict = new Dictionary<PieceBuildConfig, int>();
            for (int i = 0; i < count; ++i)
            {
                // Select returns an index into the weight table, and only indices that fall inside
                // configList are tallied.
                int index = RandomX.I.Select(PieceBuildConfigCategory.Instance.GetWeight());
                if (index < configList.Count)
                {
                    PieceBuildConfig item = configList[index];
                    if (!dict.ContainsKey(item))
                    {
                        dict.Add(item, 0);
                    }
                    dict[item]++;
                }
            }

            // Pieces are spent after all the rolls and before any grant, always for the full
            // count.
            player.CostItem(1143, pieceCost, "组件", true);

            foreach (var kv in dict)
            {
                var id = player.AddPart(kv.Key.UnitId, "组件", kv.Key.Quality, kv.Value);
                data.SetInt(kv.Key.Id.ToString(), kv.Value);
                player.GiveBonus(1056, kv.Key.Essence * kv.Value, "组件", 1);

                var unit = player.GetUnit(id);
                int type = 1;
                // The log category follows the unit type: army is 1, turret 2 and armor 3, and any
                // other type keeps 1.
                switch (unit.Config().UnitType)
                {
                    case UnitType.Army:
                        type = 1;
                        break;
                    case UnitType.Turret:
                        type = 2;
                        break;
                    case UnitType.Armor:
                        type = 3;
                        break;
                }
                TA.LogPart(player.Role, 1, type, kv.Key.UnitId, id.UID(), kv.Value);
            }

            // Once all grants are done, the record counter, gift push, theme progress and part
            // attributes are updated with the draw count, and extra message (11, 26) is added.
            player.Role.AddRecord(1071, count);
            GiftPackComponentSystem.TryPushPart(SingleComponent<GiftPackComponent>.Instance, player.Role, count);
            player.Role.AddThemeProg(27, count);
            player.Role.CultivateData.RefreshPartAddtionAttr();
            player.AddExtraMessage(11, 26L);

            TA.LogDrawPart(player.Role, 1143, num);
            return data;
        }
    }
}
