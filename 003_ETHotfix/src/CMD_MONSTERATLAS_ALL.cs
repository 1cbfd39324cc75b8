/*
 * ProcessCommand returns success without reading its arguments or changing state.
 * AddPictureTaskProg picks a task progress key from the unit's job, one key per listed job, and
 * adds a record of the given quality. Other jobs return early.
 */
using ETModel;

namespace ETHotfix
{
	//获取怪物图鉴信息
	public class CMD_MONSTERATLAS_ALL: RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 6157;
		}
		
		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return ResponseUtil.Success;
		}


		private void AddPictureTaskProg(Role role, UnitConfig config, int quality)
		{
			var progType = 0;
			switch (config.UnitJob)
			{
				case UnitJob.Mage:
					progType = TaskProgKey.AddMarkMonFine;
					break;
				case UnitJob.Archer:
					progType = TaskProgKey.AddMarkShooterFine;
					break;
				case UnitJob.Guardian:
					progType = TaskProgKey.AddMarkHunterFine;
					break;
				case UnitJob.Summoner:
					progType = TaskProgKey.AddMarkAssitFine;
					break;
				case UnitJob.Vanguard:
					progType = TaskProgKey.AddMarkPioneFine;
					break;
				default:
					return;
			}
			role.AddRecord(progType, quality);
		}
	}
}
