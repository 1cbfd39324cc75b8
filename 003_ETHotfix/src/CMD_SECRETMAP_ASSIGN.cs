/*
 * Handles an assignment request for a secret map node. ProcessCommand rejects the request if the
 * node is already done, is not next to the role's current coordinate, has no Assign config, or
 * fails that config's precondition check. It then dispatches on the config subtype. The artifact,
 * unit and resource handlers either finish the node at once when the config time is zero or below,
 * or store a timed assignment record keyed by the node's UID and mark the node Running. The
 * material handler always consumes the listed materials, grants the rewards at once and marks the
 * node Done.
 */
using System.Collections.Generic;
using ETModel;
using MongoDB.Bson;
using UnityEngine;

namespace ETHotfix
{
	// ///<summary>
	// ///委派
	// ///客户端发送：角色ID / 编号（0 / 1）
	// ///服务器返回：0 / ERROR
	// ///</summary>
	public class CMD_SECRETMAP_ASSIGN : RoleCommand
	{
	    public override ushort GetMsgID() { return 6124; }
	    public async override ETTask<DData> ProcessCommand(ETModel.Player player, DData args)
	    {
		    // TriggerPos arrives packed as an int; Int2Vec turns it into the grid point used for
		    // the adjacency check and the map node lookup.
		    var triggerPos = args.QueryInt("TriggerPos", 0);
		    var triggerPoint = SecretMapLvInfo.Int2Vec(triggerPos);
		    
		    var info = player.Role.SecretMapInfo;
		    var map = info.ChapterData.QueryInt("Map", 0);

		    //N-1-目标节点存在并且未完成
		    var nodeContainer = player.Role.SecretMapNodeContainer.GetNode(info.Chapter, map, triggerPos);

		    // A node with no stored container has not been touched yet, so it passes this check.
		    if (nodeContainer != null && nodeContainer.IsDone)
		    {
			    return ResponseUtil.CommonError("Data_Error");
		    }
		    
		    //N-2-当前坐标附近
		    var aStart = SecretMapHelper.Instance.GetPathComponent(info.Chapter, map);
		    if (aStart == null || aStart.IsDisposed)
		    {
			    return ResponseUtil.CommonError("Data_Error");
		    }

		    if (!aStart.CheckIsNear(info.Coordinate, triggerPoint))
		    {
			    return ResponseUtil.CommonError("Data_Error");
		    }
		    
		    //N-获取配置
		    var mapInfo = SecretMapHelper.Instance.GetMapInfo(info.Chapter, map);
		    var nodeInfo = mapInfo.GetNode(triggerPoint);
		    // A stored node config overrides the map layout's config unless it is missing or 0.
		    var nodeConfig = nodeContainer == null || nodeContainer.Config == 0 ? nodeInfo.Config : nodeContainer.Config;
		    var nodeCfgInfo=ConfigComponentHelper.Get<SecretMapConfig>(ETModel.Game.Scene.GetComponent<ConfigComponent>(), nodeConfig);
		    if (nodeCfgInfo == null || nodeCfgInfo.Type != (int) SecretMapEventType.Assign)
		    {
			    return ResponseUtil.CommonError("Data_Error");;
		    }
            
		    //N-外部条件
		    if (!nodeCfgInfo.CheckPrePoint(player,info.Chapter, map))
		    {
			    return ResponseUtil.CommonError("Data_Error");
		    }

		    switch ((SecretMapAssignType)nodeCfgInfo.SubType)
		    {
			    case SecretMapAssignType.Artifact:
				    return OnCollection(player,args,nodeCfgInfo);
			    case SecretMapAssignType.Unit:
				    return OnUnit(player,args,nodeCfgInfo);
			    case SecretMapAssignType.Mat:
				    return OnMat(player,args,nodeCfgInfo);
			    case SecretMapAssignType.Res:
				    return OnRes(player,args,nodeCfgInfo);
			    default:
				    // Subtypes with no handler return an empty response and change nothing.
				    return new DData();
		    }
	    }

	    private void StartNode(ETModel.Player player,DData args,SecretMapConfig config, int state)
	    {
		    var triggerPos = args.QueryInt("TriggerPos", 0);
		    // The trigger position is read from the request again, so the state change lands on
		    // the node that was validated above.
		    SecretMapInfoSystem.StartNode(player.Role.SecretMapInfo, triggerPos, config, state,false);
	    }


	    #region Assign
        //N-助力收藏
	    private DData OnCollection(ETModel.Player player, DData args, SecretMapConfig config)
	    {
			var str = "Artifact";
			//N-获取单位列表
			var collections = args.QueryLongArray("List");
			if (collections == null || collections.Length == 0)
			{
				return ResponseUtil.CommonError("CantAssign_Empty_" + str);
			}

			var score = config.NeedStar;
			//N-需要品质条件
			var dic = new Dictionary<int, int>();
			var used = new HashSet<long>();
			for (var index = 0; index < collections.Length; index++)
			{
				var collection = player.Role.Collections.Get((int)collections[index]);
				// Each listed collection must be owned, not already on another assignment, and
				// listed once; used.Add returns false on a repeat, which fails the whole request.
				if (collection == null || player.Role.IsArtifactAssign((int)collections[index]) || !used.Add(collections[index]))
				{
					return ResponseUtil.CommonError("Data_Error");
				}
				var collectionConfig = CollectionConfigCategory.Instance.Get((int)collections[index]);
				if (collectionConfig == null || collectionConfig.Type == CollectType.Special)
				{
					// Special-type collections pass the ownership checks but count toward neither
					// the star nor the quality requirement.
					continue;
				}
				if (collection.Star >= score)
				{
					// One collection at or above NeedStar is enough to meet the star requirement
					// for the whole group.
					score = 0;
				}
				if (!dic.ContainsKey(collectionConfig.Quality))
				{
					dic[collectionConfig.Quality] = 0;
				}

				dic[collectionConfig.Quality]++;
			}

			if (score > 0)
			{
				return ResponseUtil.CommonError("CantAssign_" + str);
			}

			foreach (var quality in config.NeedQualitys)
			{
				// Each required quality takes one collection of the first quality present from its
				// start index onward in Qualities. Each match decrements that count, so two equal
				// requirements need two matching collections.
				var start = SingleComponent<CollectionUtil>.Instance.GetQualityNo(quality,false);
				var has = false;
				for (var index = start; index < SingleComponent<CollectionUtil>.Instance.Qualities.Count; index++)
				{
					var q = SingleComponent<CollectionUtil>.Instance.Qualities[index];
					if (dic.ContainsKey(q))
					{
						dic[q]--;
						if (dic[q] <= 0)
						{
							dic.Remove(q);
						}

						has = true;
						break;
					}
				}

				if (!has)
				{
					return ResponseUtil.CommonError("CantAssign_" + str);
				}
			}

			//N-一键完成
            if (config.Time <= 0)
			{
				// A config time of zero or below skips the timed assignment and grants the rewards
				// at once.
				return OnRecRewards(player, args, config);
			}
			//N-设置委派
			player.Role.AssignArtifacts(collections, true);
			//N-当前时间
			var currDate = DateMgr.Game.Now;
			// The finish time is config.Time multiplied by ConstTime.MinuteSecond, added to the
			// current game time.
			var overDate = currDate + config.Time * ConstTime.MinuteSecond;
			var data = new DData();
			var iid = SecretMapNodeEns.GetIID(player.Role.SecretMapInfo.Chapter, player.Role.SecretMapInfo.Map, 
				args.QueryInt("TriggerPos"));
			data.SetInt("cfg",config.Id); //N-当前地块对应的配置Id
			data.Set("ls",collections);//N-单位列表
			data.SetInt("st",currDate);//N-战斗开始时间
			data.SetInt("et",overDate); //N-预计完成时间
			data.SetBoolean("isc",false); //N-是否被购买完成
			// The record keyed by the node UID stores the config id, the unit list, the start and
			// end times and a false isc flag.
			player.Role.SecretMapAssignContainer.New(iid.UID(),data);

			StartNode(player, args, config, (int)SecretMapNodeState.Running);
			return ResponseUtil.Success;
	    }

	    //N- 战斗规则
	    private DData OnUnit(ETModel.Player player,DData args, SecretMapConfig config)
	    {
		    var str = "Unit";
            //N-获取单位列表
		    var heros = args.QueryLongArray("List");
		    if (heros == null || heros.Length == 0)
		    {
			    return ResponseUtil.CommonError("CantAssign_Empty_" + str);
		    }
		    
		    // Unit checks against qualities, races, jobs and attributes are all delegated to
		    // CheckUnitRequire; any failure rejects the request.
		    if (!player.CheckUnitRequire(heros,config.NeedQualitys,config.NeedRaces,
			    config.NeedJobs, config.NeedAttrs))
		    {
			    return ResponseUtil.CommonError("CantAssign_"+str);
		    }

		    //N-一键完成
		    if (config.Time <= 0)
		    {
			    return OnRecRewards((player), (args), config);
		    }
		    
		    //N-设置委派
		    player.Role.AssignUnits(heros, true);
		    //N-当前时间
		    var currDate = DateMgr.Game.Now;
		    var overDate = currDate + config.Time * ConstTime.MinuteSecond;
		    var data = new DData();
		    var iid = SecretMapNodeEns.GetIID(player.Role.SecretMapInfo.Chapter, player.Role.SecretMapInfo.Map, 
			    args.QueryInt("TriggerPos"));
		    data.SetInt("cfg",config.Id); //N-当前地块对应的配置Id
		    data.Set("ls",heros);//N-单位列表
		    data.SetInt("st",currDate);//N-战斗开始时间
		    data.SetInt("et",overDate); //N-预计完成时间
		    data.SetBoolean("isc",false); //N-是否被购买完成
		    player.Role.SecretMapAssignContainer.New(iid.UID(),data);
		    
		    StartNode((player), (args), config, (int)SecretMapNodeState.Running);
		    return ResponseUtil.Success;
	    }

	    //N-材料 秘境委派
	    private DData OnMat(ETModel.Player player,DData args, SecretMapConfig config)
	    {
		    var str = "Mat";
		    //N-获取单位列表
		    var heros = args.QueryLongList("List");
		    if (heros == null || heros.Count == 0)
		    {
			    return ResponseUtil.CommonError("CantAssign_Empty_" + str);
		    }
		    
		    //N-材料判断
		    var dic = new Dictionary<int, int>();
		    // Repeated ids in NeedItems add up: [A, A, B] needs two A and one B.
		    foreach (var item in config.NeedItems)
		    {
			    if (!dic.ContainsKey(item))
			    {
				    dic[item] = 0;
			    }

			    dic[item]++;
		    }

		    foreach (var need in dic)
		    {
			    var count = 0;
			    var used = new Dictionary<long, int>();
			    for (var index = 0; index < heros.Count; index++)
			    {
				    // Any listed entry that does not resolve fails the request, but only the
				    // entries visited before the needed count is reached are checked.
				    var hero=player.GetItem(heros[index]);
				    if (hero == null)
				    {
					    return ResponseUtil.CommonError("Data_Error");
				    }
				    // used caps how often one listed entry can count at its Amount; entry X with
				    // Amount 2 listed three times counts only twice.
				    if (hero.ClassId == need.Key && used.GetValue(heros[index]) < hero.Amount)
				    {
					    used[heros[index]] = used.GetValue(heros[index]) + 1;
					    count++;
				    }

				    if (count >= need.Value)
				    {
					    break;
				    }
			    }
			    if (count < need.Value)
			    {
				    return ResponseUtil.CommonError("CantAssign_"+str);
			    }
		    }
		    //N-消耗材料
		    foreach (var need in dic)
		    {
			    // The cost is taken by class id and count, not from the specific listed entries.
			    player.CostItem(need.Key, need.Value,"秘境战斗");
		    }
		    
		    player.Role.SecretMapInfo.RecRewards(player.Role.SecretMapInfo.Chapter, config,2);
		    StartNode((player), (args), config, (int)SecretMapNodeState.Done);
		    // Material assignments always finish immediately and return the exported bonus
		    // directly, not wrapped under "bonus".
		    return player.Role.ExportBonus();
	    }

	    //N-资源 秘境委派
	    private DData OnRes(ETModel.Player player,DData args, SecretMapConfig config)
	    {
		    //N-一键完成
		    if (config.Time <= 0)
		    {
			    return OnRecRewards((player), (args), config);
		    }
		    
		    //N-当前时间
		    var currDate = DateMgr.Game.Now;
		    var overDate = currDate + config.Time * ConstTime.MinuteSecond;
		    var data = new DData();
		    var iid = SecretMapNodeEns.GetIID(player.Role.SecretMapInfo.Chapter, player.Role.SecretMapInfo.Map, 
			    args.QueryInt("TriggerPos"));
		    data.SetInt("cfg",config.Id); //N-当前地块对应的配置Id
		    data.SetInt("st",currDate);//N-战斗开始时间
		    data.SetInt("et",overDate); //N-预计完成时间
		    data.SetBoolean("isc",false); //N-是否被购买完成
		    // Resource assignments carry no unit list, so the record has no "ls" entry and no
		    // units are marked as assigned.
		    player.Role.SecretMapAssignContainer.New(iid.UID(),data);
		    
		    StartNode((player), (args), config, (int)SecretMapNodeState.Running);
		    return ResponseUtil.Success;
	    }

	    //N-2-进行跳过
	    private DData OnRecRewards(ETModel.Player player, DData args, SecretMapConfig config)
	    {
		    // Grants the node rewards with mode 2 and marks the node Done, so the node check at
		    // the top rejects any later assign request on it.
		    player.Role.SecretMapInfo.RecRewards(player.Role.SecretMapInfo.Chapter, config,2);
		    StartNode((player), (args), config, (int)SecretMapNodeState.Done);

		    return new DData("bonus",player.Role.ExportBonus());
	    }
	    #endregion
	}
}
