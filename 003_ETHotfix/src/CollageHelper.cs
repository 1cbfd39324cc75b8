/*
 * Serves the server-side commands for a player's collection items: compounding from pieces,
 * activating, raising stars and levels, assigning collection skills to slots, unlocking
 * collect-value attributes, switching the pool group, decomposing pieces, and activating or
 * resetting stele map nodes. Each CMD_ method reads its ids from the DData arguments. It then runs
 * a Check method that returns an error key or null, and answers with ResponseUtil.CommonError when
 * a key comes back. Only after that does it spend costs, change the collection or player state,
 * refresh attributes through CultivateData and queue extra messages for the client.
 */
using System;
using System.Collections.Generic;
using ETModel;
using UnityEngine;

namespace ETHotfix
{
	/// <summary>
	/// Has no fields of its own, so all state lives on the Player passed to each method.
	/// </summary>
	[HideInHierarchy]
	public class CollageHelper : SingleComponent<CollageHelper>
	{
		/// <summary>
		/// 解禁条件
		/// </summary>
		public int GetUnbanCondition(CollectionGrowConfig config,int level)
		{
			// Reads the column for the next step. For example, a collection at star 2 reads
			// "Condition_3", the piece count needed to go from star 2 to star 3.
			return config.QueryInt($"Condition_{level+1}");
		}

		public bool HideInReview(Player player,int id)
		{
			// Uses the player's own review-hide flag as the switch.
			return HideInReview(id,player.IsInReviewHide);
		}

		public bool HideInReview(int id, bool isReview)
		{
			// Returns true only when review hiding is on and the id is an artifact whose
			// collection config has ReviewReplace above 0. An artifact chip also counts, through
			// the artifact it belongs to.
			if (!isReview) return false;
			var item = ItemConfigCategory.Instance.Get(id);
			if (item == null) return false;
			if (item.ItemType == ItemType.Chip && item.ChildType == (int) ChipType.ArtifactChip)
			{
				// Maps the chip id to the whole item id. If that item is missing, the check below
				// falls through to false.
				id = ItemHelper.GetPieceItemId(id);
				item = ItemConfigCategory.Instance.Get(id);
				
			}
			if (item != null && item.ItemType == ItemType.Artifact)
			{
				var col = CollectionConfigCategory.Instance.Get(id);
				if (col!=null && col.ReviewReplace > 0) return true;
			}
			return false;
		}

		/// <summary>
		/// Gives 0 when the quality has no grow config.
		/// </summary>
		public int GetComposeChipNum(int quality)  => CollectionGrowConfigCategory.Instance.Get(quality)?.ComposeChip ?? 0;
		
		public int GetComposeStarUpNum(int quality, int star)
		{
			var growConfig = CollectionGrowConfigCategory.Instance.Get(quality);
			// The star passed in is the current star, so this is the piece count for the next
			// star.
			return GetUnbanCondition(growConfig,star);
		}
		
		public string CheckCollectAttr(Player player,int id)
		{
			// The already-active check comes first, so an unlocked bonus reports that key even
			// when the collect value has since dropped.
			if (player.Profile.IsCollectAttrBonus(id))
				return "Collection_Attr_Actived";
			var config = CollectValueAttrConfigCategory.Instance.Get(id) as CollectValueAttrConfig;
			if (player.Profile.CollectValue < config.Cond)
				return "Collection_CollectValue_NoEnough";
			return null;
		}
		
		public string CheckCollectionActive(Player player,int collectionId)
		{
			//数据校验
			var error = ValidCollection(player, collectionId);if (error != null) return error;
			//有收藏了就不能再激活
			var collection = player.Role.Collections.Get(collectionId);
			if (collection.IsActive) return "Collection_Actived";
			return null;
		}

		public string CheckCollectionStarUp(Player player,int collectionId,bool isTip = false)
		{
			//数据校验
			var error = ValidCollection(player, collectionId);if (error != null) return error;
			//没有收藏的不能升星
			var collection = player.Role.Collections.Get(collectionId);
			if (!collection.IsActive) return "Collection_InActive";
			
			//满星不能升
			var config = CollectionConfigCategory.Instance.Get(collectionId);
			var growConfig = CollectionGrowConfigCategory.Instance.Get(config.Quality);
			if (growConfig == null) return "Data_Error";
			// Stops here once the star reaches the quality's MaxStar, before any Condition column
			// past the end is read.
			if (collection.Star >= growConfig.MaxStar)  return "Collection_Max_Star";
			//材料校验
			var needNum = GetUnbanCondition(growConfig, collection.Star);//升星要求碎片数量
			var itemId = ItemHelper.GetPieceId(collection.ID);
			bool isEnough = true;//碎片够升星
            // Piece cost uses the collection's own piece item, derived from its ID.
            if (!player.Role.CheckCost(itemId, needNum))
            {
				isEnough = false;
            }
			if (!isEnough)
			{
				return "Collection_Star_NoMat";	
			}
			return null;
		}
		
		public string CheckCollectionUpgrade(Player player,int collectionId,bool isTip = false)
		{
			//数据校验
			var error = ValidCollection(player, collectionId);if (error != null) return error;
			//没有收藏的不能升级
			var collection = player.Role.Collections.Get(collectionId);
			// Order of checks: data, active, level cap, cost config, gold, then material. The
			// first failure wins.
			if (!collection.IsActive) return "Collection_InActive";
			//已经满级无法再升
			var group = CollectionLevelConfigCategory.Instance.GetGroupConfig(collection.GetQuality());
			if (group == null) return "Data_Error";
			var config = group.GetConfigByStar(collection.Star);
			// The cap comes from the config for the current star. It falls back to the group's
			// MaxLevel when that star has no config.
			if (collection.Level >= (config?.MaxLevel ?? group.MaxLevel))
			{
				//判定类型
				var colConfig = CollectionConfigCategory.Instance.Get(collection.ID);
				// Both cases are at the cap. The key tells the client whether a star-up could
				// raise it (Limit) or the item is fully grown (Max).
				if (collection.Star >= colConfig.GetMaxStar())
					return "Collection_Max_Level";
				return "Collection_Limit_Level";
			}
			
			// The config found by the current level holds the cost of moving to the next level.
			var nextConfig = group.GetConfigByLevel(collection.Level);
			if(nextConfig == null) return "Data_Error";
			//金币不够
			if (!player.CheckGold(nextConfig.GetCostGold(collection.Level)))
				return "NotEnough_Gold";
			//材料不够
			var item = nextConfig.GetCostItem(collection.Level);
			// Item1 is the cost item id and Item2 is its count.
			if (!player.CheckCost(item.Item1, item.Item2))
				return "Collection_Level_NoMat";
			return null;
		}
		
		/// <summary>
		/// 收藏数据校验
		/// </summary>
		public string ValidCollection(Player player,int collectionId)
		{
			// A record and a config must both exist. Compounding below requires the opposite, a
			// config with no record.
			var collection = player.Role.Collections.Get(collectionId);//收藏数据
			var config = CollectionConfigCategory.Instance.Get( collectionId);//收藏配置
			if(config == null || collection == null)
				return "Data_Error";
			return null;
		}
		
		/// <summary>
		/// Packs a map and coordinate into one node key. For example, map 3 with coordinate (5,7)
		/// gives 30000 + 500 + 7 = 30507. Keys stay distinct only while x and y lie in 0..99.
		/// </summary>
		public static int GetNodeKey(int map, Vector2Int coordinate) => map * 10000 + coordinate.x * 100 + coordinate.y;

		public async ETTask TryUnlockCollectionSyetem(Player player, int unlockKind)
		{
			// Any other unlock kind does nothing.
			switch (unlockKind)
			{
				case 158://收藏加成
				case 161://收藏技能
					var config = UnlockHelper.Instance.GetConfig(unlockKind);
					// Unlocks once the StarCountArtifact record at the config's UnlockValue
					// reaches at least 1.
					if (player.Role.GetRecord(RoleRecord.StarCountArtifact ,config.UnlockValue) >= 1)
					{
						await player.UnlockSystem(unlockKind,false);
					}
					break;
			}
		}
		
		public DData CMD_COLLECTION_COMPOUND(Player player,DData args)
		{
			//校验
			var id = args.QueryInt("id", 0);
			var collection = player.Role.Collections.Get(id);//收藏数据
			var config = CollectionConfigCategory.Instance.Get(id);//收藏配置
			// Compounding is only for collections the player does not hold yet. An existing record
			// is reported as a data error.
			if(config == null || collection != null)
				return ResponseUtil.CommonError("Data_Error");
			
			var pieceId =  ItemHelper.GetPieceId(config.Id);//碎片Id
			var needNum = CollageHelper.Instance.GetComposeChipNum(config.Quality);//碎片够碎片数量
			//材料不足
			if (!player.Role.CheckCost(pieceId, needNum))  return ResponseUtil.CommonError("Collection_CantCompound");
			
			//消耗碎片
			player.CostItem(pieceId, needNum,"收藏品合成",true);
			// Grants one of the collection item itself once the pieces are spent.
			player.GiveBonus(id,1,"收藏品合成",1);
			player.AddExtraMessage(NetMessageType.ArtifactDownloadActived,config.Id);
			return ResponseUtil.Success;
		}

		public async ETTask<DData> CMD_COLLECTION_ACTIVE(Player player, DData args)
		{
			var result = new DData();
			//校验
			var id = args.QueryInt("id", 0);
			// Passing this check guarantees the record exists and is not yet active.
			var info = CollageHelper.Instance.CheckCollectionActive(player, id);
			if (info != null)
				return ResponseUtil.CommonError(info);
			//校验数据
			
			var  collection = player.Role.Collections.Get(id);
			var config = CollectionConfigCategory.Instance.Get(id);
			// The grow config supplies AddCollect, the collect value granted on activation.
			var growConfig = CollectionGrowConfigCategory.Instance.Get(config.Quality);

			if (growConfig == null)
				return ResponseUtil.CommonError("Data_Error");
			//激活收藏
			collection.SetActive();
			//发奖1
			player.UpgradeCollection(collection,CollectionUpgrade.Active);
			//发奖2 奖励钻石
			int reward = 0;
			// The diamond reward is indexed by quality and is 0 when the table is too short. For
			// example, a table of length 5 gives nothing for quality 5.
			if (CommonConfig.ArtifactActiveReward.Length > config.Quality)
			{
				reward = CommonConfig.ArtifactActiveReward[config.Quality];
			}
			player.AddDiamond(reward, "收藏品激活");
			//发奖3 收藏值
			await player.Role.AddCollectValue(growConfig.AddCollect);
			//永久加成
			player.AddGlobalAttrRecord(GlobalAttrRequire.Artifact2Qualicatopm + config.Quality-2);
			//重新计算属性
			player.Role.CultivateData.RefreshCollectAttr(collection);
			
			// The client is told to refresh cultivate attributes for the Artifact category.
			player.AddExtraMessage(NetMessageType.CultivateUpdateAttr,(int)DrawCategoryType.Artifact);
			LogUtil.ArtifactActive(player,collection);
            player.AddExtraMessage(NetMessageType.ArtifactDownloadActived, collection.ID);
			return result;
		}

		public async ETTask<DData> CMD_COLLECTION_STAR(Player player, DData args)
		{
			var result = new DData();
			//校验
			var id = args.QueryInt("id", 0);
			// The same check decides the piece cost, so it must run before anything is spent.
			var info = CheckCollectionStarUp(player, id);
			if (info != null)
				return ResponseUtil.CommonError(info);
			//校验数据
			var  collection = player.Role.Collections.Get(id);
			var config = CollectionConfigCategory.Instance.Get(id);
			var growConfig = CollectionGrowConfigCategory.Instance.Get(config.Quality);
			// Read before AddStar so the cost matches the star value the check used.
			var needNum = GetUnbanCondition(growConfig, collection.Star);//升星要求碎片数量
			var pieceId =  ItemHelper.GetPieceId(collection.ID);//碎片Id
			//消耗碎片
			player.CostItem(pieceId, needNum,"收藏品升星",true);
			//升星
			collection.AddStar();
			//发奖1
			player.UpgradeCollection(collection,CollectionUpgrade.StarUp);
			//发奖2 获得收藏值
			await player.Role.AddCollectValue(growConfig.StarCollect);
			// Each unlock is tried only while it is still locked, since the star count record may
			// have just crossed its threshold.
			if (!player.IsUnlock(UnlockKind.Artifact))
			{
				await TryUnlockCollectionSyetem(player, UnlockKind.Artifact);
			}
			if(!player.IsUnlock(UnlockKind.ArtifactCrown))
			{
				await TryUnlockCollectionSyetem(player, UnlockKind.ArtifactCrown);
			}
			if (!player.IsUnlock(UnlockKind.ArtifactAttr))
			{
				await TryUnlockCollectionSyetem(player, UnlockKind.ArtifactAttr);
			}
			// Attributes are recomputed after the star and collect value change.
			player.Role.CultivateData.RefreshCollectAttr(collection);
			player.AddExtraMessage(NetMessageType.CultivateUpdateAttr,(int)DrawCategoryType.Artifact);
			player.AddExtraMessage(NetMessageType.ArtifactDownloadActived, collection.ID);
			LogUtil.ArtifactStarUp(player,collection,growConfig.StarCollect);
			return result;
		}

		public async ETTask<DData> CMD_COLLECTION_UPGRADE(Player player, DData args)
		{
			var id = args.QueryInt("id", 0);
			// On success the record exists, is active, is below its level cap, and the player can
			// afford gold and material.
			var info = CollageHelper.Instance.CheckCollectionUpgrade(player, id);
			if (info != null)
				return ResponseUtil.CommonError(info);
			var collection = player.Role.Collections.Get(id);
			// 花费碎片和金币
			var config = CollectionLevelConfigCategory.Instance.GetGroupConfig(collection.GetQuality()).
					GetConfigByLevel(collection.Level);
			var item = config.GetCostItem(collection.Level);
			player.UseGold(config.GetCostGold(collection.Level),"收藏品升级");
			player.CostItem(item.Item1, item.Item2, "收藏品升级", true);
			// The level rises only after both costs are taken.
			collection.Level += 1;
			player.Role.CultivateData.RefreshCollectAttr(collection);
			player.AddExtraMessage(NetMessageType.CultivateUpdateAttr,(int)DrawCategoryType.Artifact);
            player.AddExtraMessage(NetMessageType.ArtifactDownloadActived, collection.ID);
			// Keeps the task record at the highest level reached.
			player.Role.SetTaskMaxRecord(TaskRecord.ArtifactLevel,collection.Level);
			return await ResponseUtil.SuccessTask();
		}

		public async ETTask<DData> CMD_COLLECTION_SWAPSKILL(Player player, DData args)
		{
			var skillId = args.QueryInt("skill", 0);
			var slot = args.QueryInt("slot", 0);
			var team = args.QueryInt("teamType", 0);
			// Rejects slots above the number of unlocked slots.
			if (player.GetCollectUnlockSlot() < slot) return ResponseUtil.CommonError("Data_Error");
			var info = player.CheckSetCollectionSkill(slot, skillId, team);
			if (info != null) return ResponseUtil.CommonError(info);
			// Both the skill in the target slot and the slot holding the incoming skill are read
			// before any write. The two writes then exchange them.
			var oldSkillId = player.GetCollectionSkill(slot, team);
			var oldSkillSlot = player.GetCollectionSkillSlot(skillId, team);//要交换的技能所在的槽
			player.SetCollectionSkill( slot, skillId ,team);
			player.SetCollectionSkill(oldSkillSlot, oldSkillId,team);
			return await ResponseUtil.SuccessTask();
		}
		public async ETTask<DData> CMD_COLLECTION_CONFIGSKILL(Player player, DData args)
		{
			var skillId = args.QueryInt("skill", 0);
			// Slot -1 means any free slot for that team. If none is free, the request fails.
			var slot = args.QueryInt("slot", -1);
			var team = args.QueryInt("teamType", 0);
			if (slot < 0)
			{
                slot = player.GetCollectionFreeSlot(team);
            }
			if (slot < 0) return ResponseUtil.CommonError("Data_Error");
			var info = player.CheckSetCollectionSkill(slot, skillId, team);
			if (info != null) return ResponseUtil.CommonError(info);
			var oldSkillSlot = player.GetCollectionSkillSlot(skillId, team);//要交换的技能所在的槽
			// Clears the skill's previous slot so the same skill is not equipped twice.
			if (oldSkillSlot >= 0)
			{
				player.SetCollectionSkill(oldSkillSlot, 0, team);//原本的技能
			}
			player.SetCollectionSkill(slot, skillId,team);//要配置的新技能
			return await ResponseUtil.SuccessTask();
		}
		public async ETTask<DData> CMD_COLLECTION_TAKEOFFSKILL(Player player, DData args)
		{
			var slot = args.QueryInt("slot", 0);
			var team = args.QueryInt("teamType", 0);
			if (player.GetCollectUnlockSlot() < slot) return ResponseUtil.CommonError("Data_Error");
			// Writes 0 to the slot, the same empty value used when a skill moves out of a slot.
			player.SetCollectionSkill(slot, 0,team);
			return await ResponseUtil.SuccessTask();
		}
		
		public async ETTask<DData> CMD_COLLECTION_ATTR(Player player, DData args)
		{
			var id = args.QueryInt("id", 0);
			// The check returns null only for an unlocked-but-inactive bonus whose threshold is
			// met.
			var info = CheckCollectAttr(player, id);
			if (info != null)
				return ResponseUtil.CommonError(info);
			// Marks the bonus active, then recomputes collect-value attributes from the full bonus
			// set.
			player.Profile.SetCollectAttrBonus(id,true);
			player.Role.CultivateData.RefreshCollectValueAttr();
			player.AddExtraMessage(NetMessageType.CultivateUpdateAttr,(int)DrawCategoryType.Artifact);	
			return await ResponseUtil.SuccessTask();
		}
		
		/// <summary>
		/// 切换收藏池子组
		/// </summary>
		public async ETTask<DData> CMD_COLLECTION_CHANGEPOOL(Player player, DData args)
		{
			// Switching is free the first time, and free while the Artifact feature card is active
			// and open.
			var canFree = !player.HasRecord(PlayerRecord.SwitchCollection);
			var act = player.Role.GetActivity(ActivityType.FeatureCard);
			if(act != null && act.IsOpening()) {
				var config = FeatureCardConfigCategory.Instance.Get(FeatureCardKind.Artifact);
				if (player.Role.IsInFeatureCard(config.DeadLine, DateMgr.Game.Now)) canFree = true;
			}
			// Otherwise it needs 200 of item 1002 in the check and is charged 200 through
			// UseDiamond.
			if (!canFree && !player.Role.CheckCost(1002, 200)) return ResponseUtil.CommonError("NotEnough_Item");
            var changeTo = args.QueryInt("id", 0);
			var group = CollectionGroupConfigCategory.Instance.Get(changeTo);
			if (group == null)
                return ResponseUtil.CommonError("Data_Error");
			// A free switch consumes the first-switch record. A paid one leaves it as it is.
			if (canFree)
				player.SetRecord(PlayerRecord.SwitchCollection, true);
			else
				player.UseDiamond(200, "收藏品切换");
			// The chosen group id is kept in the profile under "cp".
			player.Profile.SetInt("cp", changeTo);
			return await ResponseUtil.SuccessTask();
		}
		
		public async ETTask<DData> CMD_COLLECTION_DECOMPOSE(Player player, DData args)
		{
			// Each argument key is a collection id and its value is the number of pieces to break
			// down.
			if ((args?.Count ?? 0) <= 0) 
				return ResponseUtil.CommonError("Decompose_NotSelected");
			foreach (var _kv in args)
			{
				var id = Convert.ToInt32(_kv.Key);//收藏品Id
				var num = args.QueryInt(_kv.Key, 0);
				// Entries with a non-positive count, an unknown config or too few pieces are
				// skipped silently. The rest still go ahead.
				if (num <= 0) continue;
				var config = CollectionConfigCategory.Instance.Get(id);//收藏配置
				if (config == null) continue;
				//计算碎片数量
				var pieceId = ItemHelper.GetPieceId(config.Id);
				if (player.Role.CheckCost(pieceId, num))
				{
					player.CostItem(pieceId, num, "收藏品分解", true);
					// The reward scales with the count. For example, 3 pieces with DItemNum 5 give
					// 15 of DItem.
					player.GiveBonus(config.DItem, config.DItemNum * num, "收藏品分解");
				}
			}
			return await ResponseUtil.SuccessTask();
		}
		
		//激活节点
		public async ETTask<DData> CMD_COLLECTION_STELE_ACTIVE(Player player, DData args)
		{
			var nodeId = args.QueryInt("id", 0);
			// The node key packs map and coordinate as in GetNodeKey. The stele itself checks
			// whether the node can be activated.
			var info = player.CollectionStele.CheckNodeActive(nodeId);
			if (info != null) return ResponseUtil.CommonError(info);
			var type = CollectionSteleMapConfigCategory.Instance.GetMapNodeType(nodeId);
			var nodeConfig = CollectionSteleNodeConfigCategory.Instance.Get(type);
			// The cost comes from the node's type, found through the map config.
			player.CostItem(nodeConfig.CostItem, nodeConfig.CostNum,"收藏品节点激活",true);
			player.CollectionStele.SetNode(nodeId, true);
			var mapId = nodeId.GetMap();
			player.Role.CultivateData.RefreshCollectSteleMapAttr(mapId);
			// Activating a node on the highest opened map tries to open the next one.
			if (mapId >= player.CollectionStele.MaxMap)
			{
				player.CollectionStele.TryUnclokMap();
			}
			player.AddExtraMessage(NetMessageType.CultivateUpdateAttr, (int) DrawCategoryType.ArtifactMap);
			TA.LogCollectionSteleActive(player.Role, mapId,type);
			return ResponseUtil.Success;
		}
		
		//重置
		public async ETTask<DData> CMD_COLLECTION_STELE_RESET(Player player, DData args)
		{
			var mapId = args.QueryInt("id", 0);
			// The stele checks whether this map can be reset.
			var info = player.CollectionStele.CheckMapReset(mapId);
			if (info != null) return ResponseUtil.CommonError(info);
			var dict = new Dictionary<int, int>();
			// Resets every map from mapId up to and including MaxMap. It clears each active node
			// and adds its cost to a refund total per item.
			for (int i = mapId; i <= player.CollectionStele.MaxMap; i++)
			{
				var map = CollectionSteleMapConfigCategory.Instance.GetMapInfo(i);
				foreach (var node in map.Nodes.Values)
				{
					var key = GetNodeKey(i, node.Coordinate());
					if (player.CollectionStele.IsNodeActive(key))
					{
						var config = CollectionSteleNodeConfigCategory.Instance.Get(node.Type);
						dict.AddValue(config.CostItem, config.CostNum);
						player.CollectionStele.SetNode(key,false);
					}
				}
				player.Role.CultivateData.RefreshCollectSteleMapAttr(i);
			}
			// Lowers MaxMap to the reset map, so later maps must be reopened.
			if(mapId < player.CollectionStele.MaxMap)
			{
				for (int i = mapId; i <= player.CollectionStele.MaxMap; i++)
					player.Role.CultivateData.RefreshCollectSteleMapAttr(i);
				player.CollectionStele.MaxMap = mapId;
			}
			// Sets RestTimes to the current game time plus 3600.
			player.CollectionStele.RestTimes = DateMgr.Game.Now + 3600;
			// Refunds are granted after all nodes are cleared, with one grant per cost item id.
			foreach (var (itemId,itemNum) in dict)
			{
				player.GiveBonus(itemId,itemNum,"收藏品节点重置");
			}
			player.AddExtraMessage(NetMessageType.CultivateUpdateAttr, (int) DrawCategoryType.ArtifactMap);
			TA.LogCollectionSteleReset(player.Role, mapId);
			return ResponseUtil.Success;
		}
		
		//自动分解
		public async ETTask<DData> CMD_COLLECTION_AUTO(Player player, DData args)
		{
			// Sets the automatic decompose flag on the stele data from argument "v".
			var b = args.QueryBoolean("v");
			player.CollectionStele.AutoDecompose = b;
			return ResponseUtil.Success;
		}
	}
}
