/*
 * Handles request 2022, which grants a unit by config id. The id must exist in UnitConfigCategory,
 * and only the Tutorial type is served. DoTutorial grants one of two fixed tutorial units once per
 * player; in the Narcissus case it also applies the quality and level sent by the client to the
 * new unit.
 */
using System.Collections.Generic;
using ETModel;
using Model;

namespace ETHotfix
{
    //单位获得
    public class CMD_UNIT_GET : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 2022;
        }
        
        //请求处理消息抽象方法
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var type = args.QueryString("type");
            var unitId = args.QueryInt("id");//奖励战姬的配置ID
            if(UnitConfigCategory.Instance.Get(unitId) == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            if (type == "Tutorial")
            {
                return await DoTutorial(player, args, unitId);
            }
            return ResponseUtil.CommonError("Data_Error");
        }

        /// <summary>
        /// 指引获得战姬
        /// </summary>
        private async ETTask<DData> DoTutorial(Player player, DData args, int unitId)
        {
            var tutorialType = args.QueryString("tutorialType");
            var ensType = args.QueryInt("ensType");
            //检查是否已获取
            if (player.HasRecord(RecordType.TutorialGetUnit, unitId))
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            // Only these two tutorial/unit pairs are accepted; any other combination is an error.
            if ((tutorialType == "DollyAfter" && unitId == 14005)
                || (tutorialType == "Narcissus" && unitId == 13009)
                )
            {
                player.AddUnit(unitId,"指引", 1, 0, ensType);
                // The record is set right after AddUnit, so a repeat request is rejected by the
                // check above.
                player.SetRecord(RecordType.TutorialGetUnit, unitId, true);
                if (tutorialType == "Narcissus")
                {
                    List<long> uids = player.GetUnitList(unitId);
                    if (uids!=null)
                    {   
                        int quality = args.QueryInt("quality");
                        for (int i = 0; i < uids.Count; i++)
                        {
                            var unit = player.GetUnit(uids[i]);
                            // Adjusts only the first owned unit of this config that has Type 1.
                            if (unit != null && unit.Type == 1)
                            {
                                // A quality of 0 or less keeps the unit's current quality. Heroes
                                // convert the sent value through UnitHelper.GetQuality, others
                                // take it as is, and either result is lowered to the config's max
                                // when GetExceedMaxQuality reports it is above.
                                if (quality > 0)
                                {
                                    if (unit.IsHero())
                                    {
                                        unit.Quality = SingleComponent<UnitHelper>.Instance.GetQuality(quality);
                                    }
                                    else
                                    {
                                        unit.Quality = quality;
                                    }
                                    if (UnitQualityConfigCategory.Instance.GetExceedMaxQuality(unitId, unit.Quality))
                                    {
                                        unit.Quality = UnitQualityConfigCategory.Instance.GetMaxQuality(unitId);
                                    }
                                }

                                // The sent level is clamped between 1 and the max level of the
                                // final quality, even when no quality is sent: with a max of 40,
                                // lv 0 gives 1 and lv 99 gives 40.
                                unit.Level = UnityEngine.Mathf.Clamp(args.QueryInt("lv"), 1, UnitQualityConfigCategory.Instance.GetMaxLevelByQuality(unitId, unit.Quality));
                                unit.RefreshGrow();
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            return new DData();
        }
    }
}
