/*
 * Switches the player's current secret-map chapter. First it saves the chapter being left: its
 * position, plus either the team's link id or a deep copy of the team. Next it creates chapter
 * data on a first visit, starting at map 1 and position 0, and restores any cached team or link.
 * It then checks that the map and path component exist and sets the chapter flag. When the chapter
 * has no position yet, it places the player on the map's Birth node and initialises the map. The
 * reply is always an empty DData on success.
 */
using System.Collections.Generic;
using ETModel;
using MongoDB.Bson;
using UnityEngine;

namespace ETHotfix
{
	// ///<summary>
	// ///进入秘境
	// ///客户端发送：主角ID
	// ///服务器返回：0 / ERROR
	// ///</summary>
	public class CMD_SECRETMAP_ENTER : RoleCommand
	{
	    public override ushort GetMsgID() { return 6121; }
	    public override async ETTask<DData> ProcessCommand(ETModel.Player player, DData args)
	    {
		    var bonus = new DData();
		    var chapter = args.QueryInt("Chapter", 0);

		    var info = player.Role.SecretMapInfo;
		    if (!info.IsUnlock(chapter))
		    {
			    return ResponseUtil.CommonError("SecretMap_Lock");
		    }

		    if (info.Datas == null)
		    {
			    info.Datas = new DData();
		    }
            
		    //N-保存老数据
		    if (info.Chapter > 0 && info.ExistChapterData(info.Chapter))
		    {
			    var oldChapter = info.GetChapter(info.Chapter);
			    oldChapter.SetInt("Pos", info.Pos);
			    if (player.TeamContainer.Contains((int) TeamTypeId.SecretMap))
			    {
				    var team = player.GetTeam((int) TeamTypeId.SecretMap);
				    if (team != null)
				    {
					    // A linked team saves only its link id. Any other team is deep-copied so
					    // later edits do not reach the saved copy.
					    if (team.LinkTeam > 0)
					    {
						    oldChapter.SetInt("LinkTeam",team.LinkTeam);
					    }
					    else
					    {
						    var teamData = team.GetDData();
						    var cache = new DData();
						    cache.CopyDeeply(teamData, true);
						    oldChapter.SetData("CacheTeam",cache);
					    }
				    }
			    }
			    info.Datas.SetData(info.Chapter.ToString(),oldChapter);
		    }
		    
		    //N-重置队伍
		    if (!player.TeamContainer.Contains((int) TeamTypeId.SecretMap))
		    {
			    // Ensures a secret-map team exists before the new chapter's data is read, creating
			    // it from link 1.
			    player.TeamContainer.ResetByLink((int) TeamTypeId.SecretMap, 1);
		    }
		    //N-修改为当前数据
		    var chapterS = chapter.ToString();
		    // A chapter with no stored data is a first visit and gets fresh data at map 1,
		    // position 0.
		    var first = !info.ExistChapterData(chapter);
		    if (first)
		    {
			    var chapterData = new DData();
			    chapterData.SetInt("Chapter",chapter); 
			    chapterData.SetInt("Map",1); //N-重置到第一关
			    chapterData.SetInt("MaxMap",1); //N-重置到第一关
			    chapterData.SetInt("Pos",0); 
			    chapterData.SetInt("FinishValue",0);
			    info.Datas.SetData(chapterS,chapterData);
		    }
		    // From here ChapterData refers to the new chapter.
		    info.Chapter = chapter;
		    
		    var data = info.ChapterData;
		    var map = data.QueryInt("Map", 0);

		    if (first)
		    {
			    player.TeamContainer.ResetByLink((int) TeamTypeId.SecretMap, 1);
		    }
		    else
		    {
			    var isUpdate = false;
			    var team = data.QueryData("CacheTeam");
			    if (team != null && team.Count > 0)
			    {
				    // The cached team is restored and its key removed, so it is applied only once.
				    // A stored LinkTeam is used only when there is no cached team.
				    player.TeamContainer.CopyTeamDb((int) TeamTypeId.SecretMap,team);
				    data.Remove("CacheTeam");
				    isUpdate = true;
			    }
			    else
			    {
				    var linkTeam = data.QueryInt("LinkTeam", 0);
				    if (linkTeam > 0)
				    {
					    player.TeamContainer.ResetByLink((int) TeamTypeId.SecretMap, linkTeam);
					    data.Remove("LinkTeam");
					    isUpdate = true;
				    }
			    }

			    if (isUpdate)
			    {
				    info.Datas.SetData(chapterS, data);
				    info.Datas = info.Datas;
			    }
		    }

		    var mapInfo = SecretMapHelper.Instance.GetMapInfo(chapter, map);
		    if (mapInfo == null)
		    {
			    return ResponseUtil.CommonError("Data_Error");
		    }
			//N-设置寻路组件
		    var pathComponet = SecretMapHelper.Instance.GetPathComponent(chapter, map);
		    if (pathComponet == null || pathComponet.IsDisposed)
		    {
			    return ResponseUtil.CommonError("Data_Error");
		    }

		    var pos = data.QueryInt("Pos", 0);

		    if (!player.SecretMapInfo.CheckChapterFlag(chapter))
		    {
			    player.SecretMapInfo.SetChapterFlag(chapter);
		    }
			
		    // Position 0 means the player has not been placed yet, so the first Birth node found
		    // in the map becomes the start.
		    if (pos == 0)
		    {
			    foreach (var p in mapInfo.Nodes)
			    {
				    var node = p.Value;
				    if (node.Type == (int) SecretMapNodeType.Birth)
				    {
					    pos = node.Node();
					    break;
				    }
			    }

			    // No Birth node is an error. info.Chapter has already been switched to the new
			    // chapter at this point.
			    if (pos == 0)
			    {
				    ETModel.Log.Error($"[{chapter}-{map}] 不存在出生点！");
				    return ResponseUtil.CommonError("Data_Error");
			    }

			    data.SetInt("Pos", pos);
			    info.Datas.SetData(chapterS, data);
			    info.Datas = info.Datas;
			    info.Pos = pos;
			    SecretMapInfoSystem.InitMap(info, info.Chapter, info.Map, pos);
			    SecretMapInfoSystem.AddNodeData(info, chapter, map, pos, true);
		    }
		    else
		    {
			    // A returning visit restores the saved position without reinitialising the map.
			    info.Pos = pos;
		    }
		    return bonus;
	    }
	}
}
