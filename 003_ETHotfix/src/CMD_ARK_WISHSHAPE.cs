/*
 * Sets the player's wished shape after checking, in order, that a shape is given, that it differs
 * from the current wish, that it is at least red quality, and that it is neither disabled nor
 * limited.
 */
using ETModel;
namespace ETHotfix
{
    public class CMD_ARK_WISHSHAPE : RoleCommand
    {
        public override ushort GetMsgID() { return 7561; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int shapeId = args.QueryInt("s");
            // A shape ID of 0 is treated as no selection.
            if(shapeId == 0)
            {
                return ResponseUtil.CommonError("ArkLab_Shape_NoWish");
            }
            if(player.Profile.WishShape == shapeId)
            {
                return ResponseUtil.CommonError("ArkLab_Shape_Wished");
            }

            ShapesConfig shapeConfig = ShapesConfigCategory.Instance.Get(shapeId);
            if(shapeConfig.Quality.IsQualitySmaller(Quality.Red))
            {
                return ResponseUtil.CommonError("ArkLab_Shape_QualityLimit");
            }
            if(shapeConfig.IsDisable() || shapeConfig.IsLimit)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            // No item or currency is spent here, so changing the wish costs nothing in this
            // handler.
            player.Profile.WishShape = shapeId;
            return await ResponseUtil.SuccessTask();
        }
    }
}
