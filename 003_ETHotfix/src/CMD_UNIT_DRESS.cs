/*
 * Sets which outfit a unit config wears. Index 0 needs no owned outfit; any other index needs a
 * dress config whose SaveKey the player owns. The choice is saved in the profile, and if the
 * current team holds a unit of that config, its dress is refreshed.
 */
using ETModel;
using Model;

namespace ETHotfix
{
    //战姬服装
    public class CMD_UNIT_DRESS : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 2032;
        }
        
        //请求处理消息抽象方法
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var unitId = args.QueryInt("unitId");
            var unitConfig = UnitConfigCategory.Instance.Get(unitId);
            if (unitConfig == null || !UnitDressConfigCategory.Instance.IsHaveDress(unitId))
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            var index = args.QueryInt("index");
            var dressConfig = UnitDressConfigCategory.Instance.GetUnitDress(unitId, index);

            // Index 0 passes both checks here, even when no dress config exists for it.
            if(dressConfig== null && index != 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            if(index != 0 && !player.Profile.GetHaveDress(dressConfig.SaveKey))
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            player.Profile.SetDress(unitId, index);
            var teamEns = player.GetTeam();
            // A missing team, or a unit that is not in the team, still returns success; the saved
            // choice stands.
            if (teamEns == null)
            {
                return ResponseUtil.Success;
            }
            var unitEns = teamEns.GetUnitByUnitId(unitId);
            if (unitEns == null)
            {
                return ResponseUtil.Success;
            }
            unitEns.RefreshDress();
            return ResponseUtil.Success;
        }
    }
}
