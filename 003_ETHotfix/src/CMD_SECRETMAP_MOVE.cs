using ETModel;
using UnityEngine;

namespace ETHotfix
{
	// ///<summary>
	// ///秘境移动
	// ///客户端发送：角色ID / 编号（0 / 1）
	// ///服务器返回：0 / ERROR
	// ///</summary>
	public class CMD_SECRETMAP_MOVE : RoleCommand
	{
	    public override ushort GetMsgID() { return 6122; }
	    public async override ETTask<DData> ProcessCommand(ETModel.Player player, DData args)
	    {
		    SecretMapInfo info = player.Role.SecretMapInfo;
		    var finish = info.ChapterData.QueryInt("Finish", 0);
		    if (finish > 0)
		    {
			    return ResponseUtil.CommonError("Data_Error");
		    }
		    var targetNodeIndex = args.QueryInt("Node", 0);
		    var nodeVec2 = SecretMapLvInfo.Int2Vec(targetNodeIndex);
		    var chapter = info.Chapter;
		    var map = info.Map;
            if (!EdittorConstConfig.IgnoreCheck
                || (player.Name != "Test001"
                && player.Name != "Test0010"
                && player.Name != "Test002"
#if ENABLE_TDANALYTICS
                && player.UUID != "fa3372f830d81964"
                && player.UUID != "095fccd67f0c63d0"
                && player.UUID != "e1f771f7641c4734"
                && player.UUID != "6ef08b23a04664ad"
#endif
                ))
		    {
			    if (player.Role.SecretMapNodeContainer.GetNode(chapter, map, targetNodeIndex)?.IsDone == true)
			    {
				    return ResponseUtil.CommonError("Data_Error");
			    }

			    var aStart=SecretMapHelper.Instance.GetPathComponent(chapter,map);
			    //N-不存在寻路对象
			    if (aStart == null || aStart.IsDisposed)
			    {
				    return ResponseUtil.CommonError("Data_Error");
			    }

			    //N-判断附近
			    if (!aStart.CheckIsNear(info.Coordinate, nodeVec2))
			    {
				    return ResponseUtil.CommonError("Data_Error");
			    }
		    }
		    info.Pos = args.QueryInt("Node",info.Pos);
		    if(info.Pos==0)
		    {
			    return ResponseUtil.CommonError("Data_Error");
		    }
		    //N-存储数据
		    if (chapter > 0)
		    {
			    SecretMapInfoSystem.AddNodeData(player.Role.SecretMapInfo,chapter,map,targetNodeIndex,true);
		    }
		    
		    return new DData("Bonus",player.Role.ExportBonus());
	    }
	}
}
