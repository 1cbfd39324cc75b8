/*
 * Activates or raises the picture level of one unit. It needs a positive MonsterDrawings record
 * and an entry in UnitPictureSortConfigCategory. At level 0 activation is unconditional; later
 * levels need GetIsNeedUpOrAct to agree, given the unit's quality and its rent or buy picture
 * count. A level-up stores the next level, grants its PictureScore and adds it to the origin altar
 * maximum. It then advances task and record progress, refreshes picture attributes and runs the
 * PictureScore unlock check.
 */
using System;
using ETModel;
using UnityEngine;

namespace ETHotfix
{
	//激活绘卷升级
	public class CMD_MONSTERATLAS_ACTUP: RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 6154;
		}
		
		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
			var unitId = args.QueryInt("unitId");
			var config = UnitConfigCategory.Instance.Get(unitId);
			var num = role.GetRecord(RecordType.MonsterDrawings, unitId);
			if (num <= 0)
			{
				return ResponseUtil.Success;
			}

			if (!UnitPictureSortConfigCategory.Instance.Contains(unitId))
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			// Charger units count rented pictures; all other units count bought ones.
			var picRecordType = config.UnitType == UnitType.Charger ? RecordType.UnitPictureRent : RecordType.UnitPictureBuy;
			var currentDrawingLv = role.GetRecord(RecordType.MonsterDrawingLv, unitId);

			var totalNum = role.GetRecord(picRecordType, unitId);
			if (currentDrawingLv != 0)
			{
				if (!UnitPictureConfigCategory.Instance.GetIsNeedUpOrAct(config.Quality, currentDrawingLv, totalNum))
				{
					return ResponseUtil.Success;
				}
			}


			var nextLv = UnitPictureConfigCategory.Instance.GetNextLv(config.Quality, currentDrawingLv);
			var unitConfig = UnitPictureConfigCategory.Instance.GetNewConfig(config.Quality, nextLv);
			
			role.SetRecord(RecordType.MonsterDrawingLv, unitId, nextLv);
			
			role.GiveBonus( CurrencyType.PictureScore, unitConfig.Score, "绘卷激活升级");
			
			role.OriginAltarInfo.MaxScore += unitConfig.Score;
			// Progress uses the higher of Quality and ToQuality, so a config with 3 and 5 records
			// 5.
			AddPictureTaskProg(role, config, Mathf.Max(unitConfig.Quality, unitConfig.ToQuality));

			role.RefreshTaskProg(TaskProgKey.MonsterAtlasTask);
				
			role.AddRecord(RecordType.CompleteUpgradePicture, Mathf.Max(unitConfig.Quality, unitConfig.ToQuality));
			
			role.CultivateData.RefreshPictureAttr();
			
			role.AddExtraMessage(ExtraMessageType.ScoreType, 22L);
			await SingleComponent<UnlockHelper>.Instance.DoUnlock(role.Player, (int)UnlockType.PictureScore);
			return ResponseUtil.Success;
		}
		
		
		private void AddPictureTaskProg(Role role, UnitConfig config, int quality)
		{
			// Only the five listed jobs map to a progress key; any other job returns without
			// adding a record.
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
