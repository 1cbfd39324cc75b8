/*
 * Runs a batch of ruins draws for a role. ProcessCommand clamps the requested count, pays for it
 * with a free daily draw, item 1015 or diamonds, and then calls DrawRemnant. DrawRemnant rolls
 * each draw against fixed draw-count boxes, three pity counters or a weighted pool roll. After
 * each roll it turns the exported bonus entries into client reward records, converting duplicate
 * collections into pieces. Once the draws are done, ProcessCommand grants a flat Remnant amount,
 * advances the task, score and event counters by the draw count, and returns the reward list under
 * "bonus".
 */
using System;
using System.Collections.Generic;
using ETModel;
using MongoDB.Bson;

namespace ETHotfix
{
	// ///<summary>
	// ///遗迹抽奖
	// ///</summary>
	public class CMD_DRAW_RUINS : RoleCommand
	{
	    public override ushort GetMsgID() { return 6180; }
	    public override async ETTask<DData> ProcessCommand(ETModel.Role role, DData args)
	    {
		    // A missing, zero or negative count is rejected before any cost, counter or reward is
		    // touched.
		    var drawCount = args.QueryInt("count", 0);
	        if(drawCount <= 0)
	        {
	            return ResponseUtil.CommonError("Data_Error");
	        }
		    
		    // Batches are capped at 10: a request for 25 becomes 10 draws and 10 units of cost.
		    var costCount = Math.Min(drawCount, 10);
		    drawCount = costCount;
		    // Only a single draw can use a free daily draw, and only while the used free draws are
		    // below the role's daily total; a 10-draw batch always pays.
		    if (drawCount == 1 && role.Daily.RemnantFreeDrawTimes < role.GetTotalDailyRemnantFreeDraw())
		    {
			    costCount = 0;
			    role.Daily.RemnantFreeDrawTimes += 1;
		    } 
		    if (costCount > 0)
		    {
			    //N-遗迹钥匙数量足够优先消耗掉
			    var remnantKeyCost = role.GetItemNum(1015);
			    // Keys are spent only when they cover the whole batch; with 7 keys and a 10-draw
			    // batch, no keys are used and the batch is charged in diamonds.
			    if (remnantKeyCost >= costCount)
			    {
				    role.CostItem(1015, costCount, "遗迹抽奖");
			    }
			    else
			    {
				    //N-今日已抽取次数
				    var todayCount =role.GetDailyRecord((int) DailyCountType.RemnantDraw);
				    //N-最大抽取次数
				    var maxCount = role.GetRemnantMaxDiamondTimes();
				    //N-今日已抽取数+抽取数>最大次数 已经达到今天最大抽取
				    if (todayCount + costCount > maxCount)
				    {
					    // Example: after 8 diamond draws today, with a cap of 10, a 5-draw batch
					    // gives 8 + 5 > 10 and fails before any diamonds are charged.
					    return ResponseUtil.CommonError("Remnant_RemnantPass_NoEnough");
				    }

				    //N-计算钥匙钻石消耗
				    var cost = role.GetRemnantDiamondCost(costCount);
				    //N-检查钻石消耗
				    if (!role.CheckDiamond(cost))
				    {
					    return ResponseUtil.CommonError("NotEnough_Diamond");
				    }

				    //N-使用钥匙并记录
				    role.UseDiamond(cost, "遗迹抽奖");
				    // Only diamond-paid draws count toward the daily diamond cap; key-paid and
				    // free draws leave it unchanged.
				    role.AddDailyRecord((int) DailyCountType.RemnantDraw, drawCount);
			    }
		    }

		    // Rewards are granted inside DrawRemnant draw by draw; after that the role also gets a
		    // flat 10 Remnant per draw.
		    var isGetRemnant = DrawRemnant(role, drawCount, out var bonus);
		    
		    //N-给包裹
		    role.GiveBonus(ItemConfig.Remnant,drawCount*10,"遗迹抽奖");
		    
		    //N-每日任务
		    role.Player.AddGlobalAttrRecord(GlobalAttrRequire.RemnantExplore,drawCount);
		    // Every progress counter below advances by the draw count, however the draws were paid
		    // for.
		    role.AddDailyTaskProg((int) DailyTaskType.Remnant,drawCount);
		    role.AddTaskRecord((int) TaskType.RemnantDraw,drawCount);
		    //N-每周任务
		    role.AddWeeklyTaskProg(2008, drawCount);
		    //N-灯神主题
		    role.AddThemeProg(12, drawCount);
		    //N-积分
		    role.DrawInfo.RemnantScore += drawCount;
		    //N-抛事件
		    ETModel.Game.EventSystem.Publish(10006, role, drawCount);

		    // The logged RemnantDrawRecord already includes this batch, because DrawRemnant
		    // increments it once per draw.
		    TA.LogDrawRuins(role.Player,drawCount,role.GetRecord((int)RecordType.RemnantDrawRecord),isGetRemnant);
		    return new DData("bonus",bonus);
	    }
	    
	    /// <summary>
	    /// 是否抽取到了遗迹
	    /// </summary>
	    /// <param name="role"></param>
	    /// <param name="count"></param>
	    /// <param name="rewards"></param>
	    /// <returns></returns>
	    private static bool DrawRemnant(ETModel.Role role, int count,
		    out List<DData> rewards)
	    {
		    var isGetRemnant = false;
		    // The counters are read once before the loop, so the checks below add the loop index i
		    // to stand for draws made earlier in this batch.
		    var record = role.GetRecord((int) RecordType.RemnantDrawRecord);
		    var taskRecord= role.GetTaskRecord((int) TaskType.RemnantDraw);
		    var collectionRecord = role.GetRecord((int) RecordType.DrawCollectionRecord);
		    var collectionGoldRecord = role.GetRecord((int) RecordType.DrawCollectionGoldRecord);
		    var collectionPurpleRecord = role.GetRecord((int) RecordType.DrawCollectionPurpleRecord);
		    
		    //N-存储抽卡之前的英雄
		    var beforeKeys=new List<string>(role.Collections.Keys);
		    rewards = new List<DData>();
		    for (var i = 0; i < count; i++)
		    {
			    BonusInfo bonus = null;
			    // All three stored pity counters go up on every draw; the branches below and the
			    // quality switch reset the one that was hit.
			    role.AddRecord((int)RecordType.DrawCollectionRecord);
			    role.AddRecord((int)RecordType.DrawCollectionGoldRecord);
			    role.AddRecord((int)RecordType.DrawCollectionPurpleRecord);
			    
			    //N-免费次数计数
			    var deeplyCount = taskRecord + 1;
			    // deeplyCount is the lifetime draw number of this draw. If taskRecord was 8 at the
			    // start, i = 1 gives 10, so that draw opens box 6760 and makes no pool roll.
			    switch (deeplyCount)
			    {
				    case 10:
				    {
					    role.UseBox(6760,1,"遗迹抽奖",out var dic);
					    break;
				    }
				    case 20:
				    {
					    role.UseBox(6761,1,"遗迹抽奖",out var dic);
					    break;
				    }
				    default:
				    {
					    
					    //N-武器保底
					    if ((collectionRecord + 1 + i) % 140 == 0)
					    {
						    // Only one pity branch fires per draw, checked in the order 140, 50,
						    // 30. Example: collectionRecord 135 with i = 4 gives 140, so this draw
						    // gives a pool collection other than the last one stored here.
						    var drawDefaultMinQuality =  role.GetRecord((int)RecordType.DrawWeaponDefault);
						    role.GiveBonus(GetAllowancesCollection(role.Player,drawDefaultMinQuality), 1, "遗迹抽奖", 0);
						    role.SetRecord((int) RecordType.DrawCollectionRecord, 0);
						    collectionRecord = 0;
					    }
					    else  if ((collectionGoldRecord + 1 + i) % 50 == 0)
					    {
						    var goldWeapon =
							    CollectionConfigCategory.Instance.GetQualityCollections(3, CollectType.Common);
						    // A uniform pick among the common collections of quality 3.
						    bonus = BonusInfo.Build(goldWeapon[RandomX.I.Next(goldWeapon.Count)], 1);
						    role.GiveBonus(bonus, "遗迹抽奖");
						    role.SetRecord((int) RecordType.DrawCollectionGoldRecord, 0);
					    }
					    else if ((collectionPurpleRecord + 1 + i) % 30 == 0)
					    {
						    var purpleWeapon =
							    CollectionConfigCategory.Instance.GetQualityCollections(2, CollectType.Common);
						    bonus = BonusInfo.Build(purpleWeapon[RandomX.I.Next(purpleWeapon.Count)], 1);
						    role.GiveBonus(bonus, "遗迹抽奖");
						    role.SetRecord((int) RecordType.DrawCollectionPurpleRecord, 0);
					    }
					    else
					    {
						    // DrawCollection only returns the current pool's box id; its items are
						    // weighted again here instead of opening the box directly.
						    bonus = DrawCollection(role.Player);
						    var boxConfig = BoxConfigCategory.Instance.GetConfig(bonus.ClassId);
						    var dic = new Dictionary<BoxConfig, int>();
						    foreach (var pair in boxConfig.GetItems())
						    {
							    var itemConfig = ItemConfigCategory.Instance.Get(pair.ClassId);
							    if (itemConfig == null)
							    {
								    continue;
							    }

							    if ((int) itemConfig.ItemType == (int) ItemType.Collection
							        && itemConfig.Quality.IsQualityGreaterOrEqual(Quality.Red))
							    {
								    //N-武器权重 随着概率增加 增加概率
								    var weight = 0;
								    var curDraw = (collectionRecord + 1 + i);
								    if (curDraw < 70)
								    {
									    // Below 70 the red-or-higher collection weights scale up
									    // with the draw number. A weight of 350 at draw 35 gives
									    // 350 / 175 × 35 = 70; above 120 the weight becomes 8
									    // times the configured value.
									    weight = (int) (pair.Weight / 175f * curDraw);
								    }
								    else if (curDraw > 120)
								    {
									    weight = pair.Weight * 8;
								    }
								    else
								    {
									    weight = pair.Weight;
								    }
								    dic.Add(pair, weight);
							    }
							    else
							    {
								    dic.Add(pair, pair.Weight);
							    }
						    }

						    // Non-collection and lower-quality items keep their configured weight,
						    // so only the red-or-higher chance moves with the pity count.
						    var reward = RandomX.I.Select(dic);
						    bonus = BonusInfo.Build(reward.ClassId,reward.Amount);;
						    role.GiveBonus(bonus, "遗迹抽奖");

						    var itemConfigR = ItemConfigCategory.Instance.Get(reward.ClassId);
						    if ((int) itemConfigR.ItemType == (int) ItemType.Collection &&
						        itemConfigR.Quality.IsQualityGreaterOrEqual(Quality.Red))
						    {
							    // Resets only the local counter so later draws in this batch
							    // restart the weighting; the stored counter is reset in the
							    // quality switch below.
							    collectionRecord = 0;
						    }
					    }

					    break;
				    }
			    }

			    taskRecord++;
			    role.AddRecord((int)RecordType.RemnantDrawRecord);
			    
			    // Each exported bonus entry is turned into a client reward record, and every entry
			    // adds one element to rewards.
			    var bonusChangeInfo = role.ExportBonus();
			    foreach (var pair in bonusChangeInfo)
			    {
				    var classId = (pair.Value as DData).QueryInt("ID");
				    var num = (pair.Value as DData).QueryInt("Num");

				    // newKey checks against the collections owned before the batch, so a
				    // collection first won earlier in this batch still counts as new if it drops
				    // again.
				    var bonusValid = ItemConfig.Validate(ItemType.Collection, classId, num);
				    //N-没有发现该数据
				    var newKey = (bonusValid && !beforeKeys.Contains(classId.ToString()));
				    if (bonusValid)
				    {
					    role.Player.HornRemnantDraw(classId);
					    switch (ItemConfigCategory.Instance.GetItemQuality(classId))
					    {
						    case Quality.Red :
						    {
							    // Storing the red collection's id makes the next 140-draw pity
							    // exclude that id from its pick.
							    role.SetRecord((int)RecordType.DrawWeaponDefault, classId);
							    role.SetRecord((int) RecordType.DrawCollectionRecord,0);
							    break;
						    }
						    case Quality.Orange :
						    {
							    role.SetRecord((int) RecordType.DrawCollectionGoldRecord,0);
							    break;
						    }
						    case Quality.Purple:
						    {
							    role.SetRecord((int) RecordType.DrawCollectionPurpleRecord,0);
							    break;
						    }
					    }
				    }
				    
				    DData reward = null;
				    //N-发现了重复的英雄
				    if (bonusValid && !newKey)
				    {
					    //N-替换
					    reward = ConvertToChip(role, classId, num);
					    // An already owned collection is replaced by its piece item, and the
					    // original id and amount are kept under BId and BNum.
					    reward.Add("BId",classId);
					    reward.Add("BNum",num);
				    }
				    //N-通用英雄或普通碎片不需要转换
				    else if (ItemConfigCategory.Instance.GetChipType(classId) == ChipType.Common)
				    {
					    reward = ConvertToCommonChip(role, classId, num);
				    }
				    //N-新获得
				    else
				    {
					    reward = new DData("Id", classId, "Num", num);
				    }
				    
				    if (bonusValid && ItemConfigCategory.Instance.GetItemQuality(classId).IsGreaterOrEqual(
					    Quality.Orange))
				    {
					    // Valid collections of orange quality or higher are also reported through
					    // LogRecord.
					    Api.LogRecord.SendServer("p6", new object[] { role.Name, classId, num });
				    }
				    reward.Add("IsNew",newKey);
				    rewards.Add(reward);
			    }
		    }
		    return isGetRemnant;
	    }
	    
	    /// <summary>
	    /// 达到武器保底计算随机里面最低保证要出的武器
	    /// </summary>
	    /// <param name="player"></param>
	    /// <returns></returns>
	    private static int GetAllowancesCollection(ETModel.Player player,int lastCollection)
	    {
		    // Gathers the collection items in the player's current pool box and drops the stored
		    // last red-or-higher pity id, so the same collection cannot come out of two pity draws
		    // in a row; the pick is uniform.
		    var lottery = new List<int>();
		    var poolId=player.GetCollectionPool();
		    var poolConfig = RemnantPoolConfigCategory.Instance.Get(poolId);
		    var boxConfig = BoxConfigCategory.Instance.GetConfig(poolConfig.Item);
		    foreach (var box in boxConfig.GetItems())
		    {
			    if (!CompareUtil.Is(ItemConfigCategory.Instance.GetItemType(box.ClassId), ItemType.Collection))
			    {
				    continue;
			    }

			    //N-如果有上次抽取的记录 并且品质大于等于红色 则不能再随出
			    if (lastCollection > 0 && box.ClassId == lastCollection && 
			        CollectionConfigCategory.Instance.Get(box.ClassId).Quality.IsQualityGreaterOrEqual(Quality.Red))
			    {
				    continue;
			    }
			    lottery.Add(box.ClassId);
		    }

		    return lottery[RandomX.I.Next(lottery.Count)];
	    }
	    /// <summary>
	    /// 随机抽取遗迹武器
	    /// </summary>
	    /// <param name="player"></param>
	    /// <returns></returns>
	    private static BonusInfo DrawCollection(ETModel.Player player)
	    {
		    // Returns the pool's box item id with amount 1; the caller reads the box's contents
		    // and rolls them itself.
		    var poolId=player.GetCollectionPool();
		    var poolConfig = RemnantPoolConfigCategory.Instance.Get(poolId);
		    return BonusInfo.Build(poolConfig.Item,1);
	    }

	    private static DData ConvertToChip(ETModel.Role role,int classId,int amount)
		{
			var quality = (int)ItemConfigCategory.Instance.GetItemQuality(classId);
			// The piece amount is the collection amount times the ArtifactPiece entry for its
			// quality index; the returned id is the piece id.
			amount*=CommonConfig.ArtifactPiece[quality];
			var collection=role.Collections.Get(classId);
			var config = CollectionConfigCategory.Instance.Get(classId);
			var collectorConfig= CollectionGrowConfigCategory.Instance.Get(quality);
			classId= ItemHelper.GetPieceId(classId);
			return new DData("Id", classId, "Num", amount);
		}
		private static DData ConvertToCommonChip(ETModel.Role role,int classId,int amount)
		{
			var rewards = new DData();
			// The returned record carries the original id and amount unchanged.
			var bonusClassId= ItemHelper.GetPieceItemId(classId);
			rewards.Add("Id", classId);
			rewards.Add("Num", amount);
			return rewards;
		}

	}
}
