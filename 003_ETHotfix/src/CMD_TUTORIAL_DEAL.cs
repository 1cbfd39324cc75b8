/*
 * Handles request 1027, which carries out the server side of a named tutorial step. The key is
 * first checked against TutorialMgr, then a switch runs the step. Explore, ArkLab, Study and
 * HeroSpirit are one-time reward grants, each guarded by a player record so that repeats do
 * nothing. Narcissus and NarcissusLeave place the tutorial unit in the team or remove it. Keys
 * that pass the check but match no case return an empty result and change nothing.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using ETModel;
using Model;

namespace ETHotfix
{
    public class CMD_TUTORIAL_DEAL : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1027;
        }
        
        //请求处理消息抽象方法
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            DData res = new DData();
            string key = args.QueryString("key");
            // Both an empty key and a key for which GetTypeKey returns 0 are rejected before any
            // state changes.
            if (string.IsNullOrEmpty(key) || TutorialMgr.Instance.GetTypeKey(key) == 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            switch (key)
            {
                case "Explore":
                    // The record is set after the grants, and even when the player has no Explore
                    // object, so this step runs at most once.
                    if (!player.HasRecord(RecordType.Record_Tutorial_Explore, 1))
                    {
                        var explore = player.Role.Explore;
                        if (explore != null)
                        {
                            explore.AddReward(1001, 20000);
                            explore.AddReward(ExploreItemType.Diamond, 0);
                            explore.AddReward(1012, 15000);
                            explore.AddReward(1002, 10);
                            var tutorialItems = CommonConfig.ExploreTutorialItems;
                            if (tutorialItems != null)
                            {
                                foreach (var unitId in tutorialItems)
                                {
                                    explore.AddReward(unitId, 1);
                                }
                            }
                            // SyncItems runs once, after all the AddReward calls.
                            explore.SyncItems();
                        }
                        player.SetRecord(RecordType.Record_Tutorial_Explore, 1);
                    }
                    break;
                case "Narcissus": //水仙娘上阵 
                    // Looks through the player's units of config 13009 and puts only the first one
                    // with Type 1 into the leader slot; any other matches are left alone.
                    List<long> uids = player.GetUnitList(13009);
                    if (uids != null)
                    {
                        for (int i = 0; i < uids.Count; i++)
                        {
                            var unit = player.GetUnit(uids[i]);
                            if (unit != null && unit.Type == 1)
                            {
                                player.Role.GetTeam().UnitUp(UnitSlotConfig.Leader, unit);
                                break;
                            }
                        }
                    }
                    break;
                case "NarcissusLeave": //水仙娘下阵重置信息
                    List<long> uids2 = player.GetUnitList(13009);
                    if (uids2 != null)
                    {
                        for (int i = 0; i < uids2.Count; i++)
                        {
                            var unit = player.GetUnit(uids2[i]);
                            if (unit != null && unit.Type == 1)
                            {
                                // Removes only the first matching unit, using the same Type 1 test
                                // as the placement step.
                                player.RemoveUnit(uids2[i], "指引");
                                break;
                            }
                        }
                    }
                    break;
                case "ArkLab":
                    if (!player.HasRecord(RecordType.Record_Tutorial_ArkLab, 2))
                    {
                        var shapeConfig = ShapesConfigCategory.Instance.Get(101);
                        // The shape item is converted only when config 101 exists, the player
                        // holds at least one of its item and ArkLab is unlocked; the record is set
                        // either way.
                        if (shapeConfig != null && player.GetItemNum(shapeConfig.Item) > 0 && player.IsUnlock(UnlockKind.ArkLab))
                        {
                            player.ShapeContainer.AddItemShape(shapeConfig.Item);
                            player.CostItem(shapeConfig.Item, 1, "指引", true);
                        }
                        player.SetRecord(RecordType.Record_Tutorial_ArkLab, 2);    
                    }
                    break;
                case "Study":
                    if (!player.HasRecord(RecordType.Record_Tutorial_Study, 3))
                    {
                        var bonuses = CommonConfig.TutorialStudyItems;
                        // The config array is read as id/amount pairs: for [a, b, c, d] it gives
                        // amount b of a, then amount d of c.
                        for (int i = 0; i < bonuses.Length;i+=2)
                        {
                            player.GiveBonus(bonuses[i], bonuses[i + 1], "指引", 1);
                        }
                        player.SetRecord(RecordType.Record_Tutorial_Study, 3);
                    }
                    break;
                case "HeroSpirit":
                    if (!player.HasRecord(RecordType.Record_Tutorial_HeroSpiritItem, 4))
                    {
                        var spiritBonuses = CommonConfig.HeroSpiritTutorial;
                        for (int i = 0; i < spiritBonuses.Length; i += 2)
                        {
                            // Uses the same pairwise reading as the Study step, guarded by its own
                            // record.
                            player.GiveBonus(spiritBonuses[i], spiritBonuses[i + 1], "指引", 1);
                        }
                        player.SetRecord(RecordType.Record_Tutorial_HeroSpiritItem, 4);
                    }
                    break;
            }
            
            return res;
        }
    }
}
