/*
 * Handles item GM commands for one player by dispatching on the "type" argument to private helpers
 * or to direct role calls. Each branch runs synchronously except "artifact_full", whose coroutine
 * is started and not awaited. Handle returns success for every type, including unknown ones. The
 * collection helpers share a pattern: look up the collection config, then the grow config by its
 * quality, then apply changes.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class item_oper : IGMCommand
    {
        public override ETTask<DData> Handle(Player player, DData args)
        {
            string type = args.QueryString("type");
            switch (type)
            {
                case "clear":
                    {
                        // With a non-empty "items" list only the listed ids are cleared; a missing
                        // or empty list wipes the whole bag and every unlocked equip.
                        List<DData> items = args.QueryDataList("items", false);
                        if (items != null && items.Count > 0)
                        {
                            this.ClearItems(player, items);
                        }
                        else
                        {
                            this.ClearItems(player);
                        }
                        break;
                    }
                case "get":
                    {
                        List<DData> items = args.QueryDataList("items", false);
                        this.BonusItem(player, items);
                        break;
                    }
                case "artifact_active":
                    {
                        this.ActiveCollection(player);
                        break;
                    }
                case "artifact_full":
                    {
                        // Started as a coroutine, so the response is sent before all star-ups and
                        // collect-value updates have finished.
                        this.FullCollection(player).Coroutine();
                        break;
                    }
                case "artifact_all":
                    {
                        this.BonusAllCollection(player);
                        break;
                    }
                case "voucher":
                    {
                        player.Role.AddVoucher(args.QueryInt("num"), "GM");
                        break;
                    }
				case "fakemoney":
					{
						player.Role.AddFakeMoney(args.QueryInt("num"), "GM");
						break;
					}
                case "trialRemains":
                    {
                        player.Role.Trial.GetRemains(args.QueryInt("id"));
                        break;
                    }
                case "refreshallshop":
                    {
                        foreach (PlayShop value in player.Role.Shops.Values)
                        {
                            value.RefreshShopGood();
                        }
                        break;
                    }
                case "get_emblem":
                    {
                        foreach (var data in EmblemSkillConfigCategory.Instance.Values)
                        {
                            // Creates four emblems per emblem skill config, each with class 1450,
                            // passing i from 1 to 4 as the third AddSkill argument. With 10
                            // configs this makes 40 emblems.
                            for (int i = 1; i <= 4; i++)
                            {
                                var emblem = player.Role.Emblems.New(RadixHelper.UID(IdGenerater.GenerateId()), new DData("ClassId", 1450, "num", 1)) as EmblemEns;
                                emblem.AddSkill(0, data.Id, i);
                            }
                        }
                        break;
                    }
            }
            return ETModel.ResponseUtil.SuccessTask();
        }

        private void ClearItems(Player player)
        {
            player.Role.Items.Clear();

            // The keys are copied into a new list first because equips are removed while walking
            // them.
            List<string> equipIndexs = new List<string>(player.Role.Equips.Keys);
            for (int i = 0; i < equipIndexs.Count; ++i)
            {
                EquipEns equip = player.Role.Equips.Query<EquipEns>(equipIndexs[i]);
                // Locked equips survive the wipe.
                if (equip.Lock) continue;
                player.Role.Equips.Remove(equip.Index);
            }
        }

        private void ClearItems(Player player, List<DData> items)
        {
            foreach (var item in items)
            {
                int id = item.QueryInt("id");
                int count = item.QueryInt("count");
                // Equips are matched by class id, and every unlocked equip of that class is
                // removed whatever "count" says. Other item types go through CostItem with the
                // given count.
                if (ItemConfigCategory.Instance.GetItemTypeEx(id).Is(ItemType.Equip))
                {
                    var list = ETModel.Pools.GetList<string>();
                    foreach (EquipEns value in player.Equips.Values)
                    {
                        if (!value.Lock && value.ClassId == id)
                        {
                            list.Add(value.Index);
                        }
                    }
                    foreach (var value in list)
                    {
                        player.Equips.Remove(value);
                    }
                    continue;
                }
                player.CostItem(id, count, "GM");
            }
        }

        private void BonusItem(Player player, IList<DData> items)
        {
            // The hero bag limit is read once, but the hero count is read again for each entry.
            // Heroes granted earlier in the same list therefore count toward the limit.
            var limit = player.GetHeroBagLimit();
            foreach (var item in items)
            {
                var id = item.QueryInt("id");
                var count = item.QueryInt("count");
                // Ids found in the unit config are heroes. They are skipped once the bag is full
                // instead of being granted.
                if (UnitConfigCategory.Instance.Contains(id) && player.UnitContainer.GetHerosCount() >= limit)
                {
                    continue;
                }
                // Ids 1001 and 1002 are capped at int.MaxValue, so any int count passes unchanged.
                // Every other id is capped at 99999: a request for 150000 grants 99999.
                if (id == 1001 || id == 1002)
                {
                    count = System.Math.Min(int.MaxValue, count);
                }
                else
                {
                    count = System.Math.Min(99999, count);
                }
                player.GiveBonus(id, count, "GM", 0);
            }
        }

        private void ActiveCollection(Player player)
        {
            foreach (CollectionEns collection in player.Role.Collections.Values)
            {
                var config = CollectionConfigCategory.Instance.Get(collection.ID);
                // Collections with no config, already active, or with no grow config for their
                // quality are left as they are.
                if (config == null) continue;
                if (collection.IsActive) continue;
                var quality = config.Quality;
                var growConfig = CollectionGrowConfigCategory.Instance.Get(quality);
                if (growConfig == null) continue;
                collection.SetActive();
                player.UpgradeCollection(collection, CollectionUpgrade.Active);
                int diamond = 0;
                // The diamond reward is indexed by quality and falls back to 0 when the table is
                // too short. Quality 3 needs at least four entries.
                if (CommonConfig.ArtifactActiveReward.Length > config.Quality)
                {
                    diamond = CommonConfig.ArtifactActiveReward[config.Quality];
                }
                player.AddDiamond(diamond, "收藏品激活");
                player.Role.AddCollectValue(growConfig.AddCollect).Coroutine();
                // Maps quality to a consecutive enum value: quality 1 gives Color1Collect, and
                // quality 3 gives the value two past it.
                player.AddGlobalAttrRecord((GlobalAttrRequire)(GlobalAttrRequire.Color1Collect + quality - 1), 1);
                LogUtil.ArtifactActive(player, collection);
            }
        }

        private async ETTask FullCollection(Player player)
        {
            foreach (CollectionEns artifact in player.Role.Collections.Values)
            {
                var config = CollectionConfigCategory.Instance.Get(artifact.ID);
                var growConfig = CollectionGrowConfigCategory.Instance.Get(config.Quality);
                // Raises each collection straight to its grow config's MaxStar. With MaxStar 5 and
                // Star 2, AddStar(3) is called once, then the upgrade event and the StarCollect
                // gain are applied three times, one per star.
                int star = growConfig.MaxStar - artifact.Star;
                if (star > 0)
                {
                    artifact.AddStar(star);
                    for (int i = 0; i < star; i++)
                    {
                        player.UpgradeCollection(artifact, CollectionUpgrade.StarUp);
                        await player.Role.AddCollectValue(growConfig.StarCollect);
                    }
                }
            }
        }

        private void BonusAllCollection(Player player)
        {
            var configs = CollectionConfigCategory.Instance.Values;
            // Stays true only if this pass found nothing left to add.
            bool flag = true;
            foreach (var config in configs)
            {
                // Collections that HideInReview reports as hidden for this player are not granted.
                if (!player.Role.Collections.Contains(config.Id) && !SingleComponent<CollageHelper>.Instance.HideInReview(player, config.Id))
                {
                    player.AddCollection(config.Id, "GM", 0);
                    flag = false;
                }
            }
            // The extra bonus is given only when the player already owned every grantable
            // collection. A first call fills the gaps, and a second call gives 5 of each owned
            // collection id plus 200 each of ids 1406 to 1410.
            if (flag)
            {
                foreach (var config in configs)
                {
                    if (player.Role.Collections.Contains(config.Id))
                    {
                        player.GiveBonus(config.Id, 5, "GM");
                    }
                }
                player.GiveBonus(1406, 200, "GM");
                player.GiveBonus(1407, 200, "GM");
                player.GiveBonus(1408, 200, "GM");
                player.GiveBonus(1409, 200, "GM");
                player.GiveBonus(1410, 200, "GM");
            }
        }
    }
}
