/*
 * Sets the player's secret-map position to the requested node without any adjacency check, records
 * the node data with the flag false, and returns the exported bonus. It is refused once the
 * chapter is marked Finish.
 */
using ETModel;
using UnityEngine;

namespace ETHotfix
{
	// ///<summary>
	// ///秘境移动
	// ///客户端发送：角色ID / 编号（0 / 1）
	// ///服务器返回：0 / ERROR
	// ///</summary>
	public class CMD_SECRETMAP_TRANSMIT : RoleCommand
	{
	    public override ushort GetMsgID() { return 6123; }
	    public async override ETTask<DData> ProcessCommand(ETModel.Player player, DData args)
	    {
		    SecretMapInfo info = player.Role.SecretMapInfo;
		    var finish = info.ChapterData.QueryInt("Finish", 0);
		    if (finish > 0)
		    {
			    return ResponseUtil.CommonError("Data_Error");
		    }
		    
		    // Pos is assigned before the zero check, so a rejected 0 still leaves info.Pos at 0.
		    info.Pos = args.QueryInt("Node",info.Pos);
		    if(info.Pos==0)
		    {
			    return ResponseUtil.CommonError("Data_Error");
		    }
		    
		    //N-存储数据
		    var chapter = info.Chapter;
		    if (chapter > 0)
		    {
			    SecretMapInfoSystem.AddNodeData(player.Role.SecretMapInfo, chapter, info.Map, 
				    info.Pos,false,0);
		    }
		    
		    return new DData("bonus",player.Role.ExportBonus());
	    }
	}
}
