using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	public static class MailComponentSystem
	{
		public static void Awake(this MailComponent self)
		{
			self.MB = self.AddComponent<RedisHashMailComponent, string, string>(
				"User", "m");
		}
		
		#region 单人邮件
		/// <summary>
		/// 发送个人邮件
		/// </summary>
		public static void Post(this Mail.Personal self, string guid)
		{
			Api.Player.SendMail(guid, self.Export());
		}

		/// <summary>
		/// 发送个人邮件(批量)
		/// </summary>
		public static void Post(this Mail.Personal self, IList<string> guids)
		{
			WriteMail(SingleEntity<MailComponent>.Instance, guids, self.Export());
		}
		#endregion
		
				
		#region 群发邮件
		/// <summary>
		/// 群邮件
		/// </summary>
		public static void Post(this Mail.Everyone self)
		{
			WriteEveryone(SingleEntity<MailComponent>.Instance, self.Export());
		}
		#endregion

		#region API
		/// <summary>
		/// 发送私人邮件
		/// </summary>
		public static void WriteMail(this MailComponent self, string receiver, DData data, bool notify = true)
		{
			var mail = VerifyMail(data, receiver);
			if (mail == null) return;
			
			WriteMailAsync(self, receiver, mail.Export().ToRedis(), notify).Coroutine();
			#if ENABLE_TDANALYTICS
			TA.LogSendMail(receiver, mail);
			#endif
		}
		
		/// <summary>
		/// 发送私人邮件(批量)
		/// </summary>
		public static void WriteMail(this MailComponent self, IList<string> receivers, DData data, bool notify = true)
		{
			var mail = VerifyMail(data, "batch");
			if (mail == null) return;
			
			var serialize = mail.Export().ToRedis();
			foreach (var receiver in receivers)
			{
				if (string.IsNullOrEmpty(receiver)) continue;
				
				WriteMailAsync(self, receiver, serialize, notify).Coroutine();
				#if ENABLE_TDANALYTICS
				TA.LogSendMail(receiver, mail);
				#endif
			}
		}
		
		/// <summary>
		/// 私人邮件发送(批量)
		/// </summary>
		public static void WriteMails(this MailComponent self, string receiver, IList<DData> datas, bool notify = true)
		{
			var batch = new string[datas.Count];
			for (int i = 0; i < batch.Length; i++)
			{
				var mail = VerifyMail(datas[i], receiver);
				if (mail == null) return;
				batch[i] = mail.Export().ToRedis();
			}
			
			WriteMailAsync(self, receiver, batch, notify).Coroutine();
		}

		/// <inheritdoc cref="WriteMail(MailComponent,string,DData,bool)"/>
		public static void WriteEveryone(this MailComponent self, DData data)
		{
			WriteEveryoneAsync(self, data).Coroutine();
		}

		/// <inheritdoc cref="WriteMails(MailComponent, string, IList{DData}, bool)"/>
		public static void WriteEveryone(this MailComponent self, IList<DData> datas)
		{
			WriteEveryoneAsync(self, datas).Coroutine();
		}
		
		/// <summary>
		/// 系统群邮件,发给所有角色,使用sysrole邮箱保存邮件
		/// </summary>
		public static async ETTask WriteEveryoneAsync(this MailComponent self, DData data)
		{
			var mail = VerifyMail(data);
			if (mail == null) return;
			
			await self.MB.WriteAsync("sysrole", mail.Export().ToRedis());
		}
		
		/// <inheritdoc cref="WriteEveryoneAsync(MailComponent, DData)"/>
		public static async ETTask WriteEveryoneAsync(this MailComponent self, IList<DData> datas)
		{
			var serialize = new string[datas.Count];
			for (int i = 0; i < serialize.Length; i++)
			{
				var mail = VerifyMail(datas[i]);
				if (mail == null) return;
				
				serialize[i] = mail.Export().ToRedis();
			}
			
			await self.MB.WriteMultiAsync("sysrole", serialize);
		}

		/// <summary>
		/// 校验邮件有效性
		/// </summary>
		private static MailData VerifyMail(DData data, string receiver = "sysrole")
		{
			var mail = MailData.Restore(data);
			if (string.IsNullOrEmpty(mail.Title))
			{
				Log.Error("Mail title can't be empty.");
				return null;
			}
					
			if (string.IsNullOrEmpty(mail.Content))
			{
				Log.Error("Mail content can't be empty.");
				return null;
			}

			if (mail.IsTimeout)
			{
				Log.Error($"Mail {mail.Title}({mail.CreateTime}) to {receiver} is expired, please check the send time.");
				return null;
			}

			return mail;
		}

		/// <summary>
		/// 保存邮箱数据
		/// </summary>
		private static async ETTask WriteMailAsync(this MailComponent self, string receiver, string mail, bool notify = true)
		{
			var version = await self.MB.WriteAsync(receiver, mail);
			if (notify)
			{
				NotifyMailVersion(receiver, version);
			}
		}
			
		/// <inheritdoc cref="WriteMailAsync(MailComponent, string, string, bool)"/>
		private static async ETTask WriteMailAsync(this MailComponent self, string receiver, string[] mails, bool notify = true)
		{
			var version = await self.MB.WriteMultiAsync(receiver, mails);
			if (notify)
			{
				NotifyMailVersion(receiver, version);
			}
		}

		private static void NotifyMailVersion(string guid, long version)
		{
			SingleComponent<PlayerComponent>.Instance.Send(guid, 7, new DData("version", version));
		}
		
		/// <summary>
		/// 发送最新版本号
		/// </summary>
		public static void SendMailVersion(this MailComponent self, Role role)
		{
			SendMailVersionAsync(self, role).Coroutine();
		}

		private static async ETTask SendMailVersionAsync(this MailComponent self, Role role)
		{
			var guid = role.Guid;
			var version = await self.GetMailVersionAsync(guid);
			NotifyMailVersion(guid, version);
		}
		
		/// <summary>
		/// 读取某封角色邮件
		/// </summary>
		public static async ETTask<MailData> GetMailAsync(this MailComponent self, string guid, long index)
		{
			var val = await self.MB.ReadAsync(guid, index);
			return val == null ? null : MailData.Restore(index, val);
		}
		
		/// <inheritdoc cref="MailComponent.GetMailAsync(string, long)"/>
		public static ETTask<MailData> GetMailAsync(this MailComponent self, Role role, long index)
		{
			return self.GetMailAsync(role.Guid, index);
		}
		
		/// <summary>
		/// 修改某封邮件数据
		/// </summary>
		public static ETTask UpdateAsync(this MailComponent self, string guid, MailData mail)
		{
			return self.MB.UpdateAsync(guid, mail.Index, mail.Export().ToRedis());
		}
		
		/// <summary>
		/// 删除某一封邮件
		/// </summary>
		public static async ETTask DeleteMailAsync(this MailComponent self, string guid, string index)
		{
			await self.MB.DeleteAsync(guid, index);
		}
		
		/// <inheritdoc cref="MailComponent.DeleteMailAsync(string, string)"/>
		public static ETTask DeleteMailAsync(this MailComponent self, Role role, MailData mail)
		{
			role.SerProfile.AddDeletedMail(mail.IID);
			role.SetActionDirty(ActionDirty.SerProfileMailD);
			return self.DeleteMailAsync(role.Guid, mail.Index);
		}

		/// <summary>
		/// 删除多封邮件
		/// </summary>
		private static void DeleteMulti(this MailComponent self, string guid, List<string> mails)
		{
			//不需要阻塞等待
			self.MB.DeleteMultiAsync(guid, mails).Coroutine();
		}
		
		/// <inheritdoc cref="DeleteMulti(MailComponent, string, List{string})"/>
		public static ETTask DeleteMailAsync(this MailComponent self, string guid, string[] mails)
		{
			return self.MB.DeleteMultiAsync(guid, mails);
		}
		
		/// <summary>
		/// 根据邮件标题批量删除邮件
		/// </summary>
		public static async ETTask<int> DeleteMailByTitleAsync(this MailComponent self, string guid, string title)
		{
			var mailbox = await self.MB.ReadRangeAsync(guid);
			if (mailbox.Datas != null)
			{
				List<string> removeList = null;
				foreach (var pair in mailbox.Datas)
				{
					var mailData = MailData.Restore(pair.Key, pair.Value);
					if (mailData.Title == title)
					{
						if (removeList == null) removeList = new List<string>();
						removeList.Add(mailData.Index);
					}
				}

				if (removeList != null)
				{
					await self.MB.DeleteMultiAsync(guid, removeList);
					return removeList.Count;
				}
			}

			return 0;
		}
		
		/// <summary>
		/// 清除邮箱
		/// </summary>
		public static async ETTask ClearAsync(this MailComponent self, string guid)
		{
			var mailbox = await self.MB.ReadRangeAsync(guid);
			if (mailbox.Datas != null)
			{
				var batch = mailbox.Datas.Keys.ToArray();
				await self.MB.DeleteMultiAsync(guid, batch);
			}
		}
		
		/// <summary>
		/// 角色邮件及邮件版本
		/// </summary>
		public static async ETTask<DData> QueryMailAsync(this MailComponent self, Role role, long clientVersions)
		{
			await self.SyncEveryoneMail(role);
			return await self.LoadAllMailAsync(role, clientVersions);
		}
		
		/// <summary>
		/// 读取邮箱数据
		/// </summary>
		public static ETTask<RedisMailData> ReadRangeAsync(this MailComponent self, string guid, long version)
		{
			return self.MB.ReadRangeAsync(guid, version);
		}
		
		/// <summary>
		/// 读取全部数据,过滤超时邮件
		/// </summary>
		public static async ETTask<DData> LoadAllMailAsync(this MailComponent self, Role role, long clientVersion)
		{
			var guid = role.Guid;
			clientVersion = clientVersion < 0 ? 0 : clientVersion;
			var mailbox = await self.MB.ReadRangeAsync(guid, clientVersion);
			if (mailbox.Datas == null || clientVersion >= mailbox.Version)
			{
				return new DData("version", mailbox.Version);
			}

			var data = new DData();
			List<string> timeoutList = null;
			List<MailData> expiredList = null;
			foreach (var pair in mailbox.Datas)
			{
				var mail = MailData.Restore(pair.Key, pair.Value);
				if (mail.IsTimeout)
				{
					if (timeoutList == null)
					{
						timeoutList = new List<string>();
						expiredList = new List<MailData>();
					}
					timeoutList.Add(mail.Index);
					expiredList.Add(mail);
					continue;
				}
				
				data.Add(mail.Index, mail.Export());
			}

			if (timeoutList != null)
			{
				await self.MB.DeleteMultiAsync(guid, timeoutList);
				
				foreach (var mail in expiredList)
				{
					#if ENABLE_TDANALYTICS
					TA.LogMail(role, mail, false);
					#endif
				}
			}
			
			return new DData("version", mailbox.Version, "data", data);
		}

		/// <summary>
		/// 最后获取的版本
		/// </summary>
		public static ETTask<long> GetMailVersionAsync(this MailComponent self, string guid)
		{
			return self.MB.GetVersionAsync(guid);
		}
		
		/// <summary>
		/// 尝试过期邮件,每个自然日只执行一次
		/// </summary>
		public static async ETTask TryFilter(this MailComponent self, Role role)
		{
			var last = role.SerProfile.MailFilterTime;
			
			if (last <= 0)
			{
				role.SerProfile.MailFilterTime = DateMgr.Game.Now;
				return;
			}
			
			var now = DateMgr.Game.Now;
			if (now - last >= DateMgr.SecondsADay)
			{
				//过滤邮件
				await self.LoadAllMailAsync(role, 0);
				//更新标记
				role.SerProfile.MailFilterTime = now;
			}
		}
		
		/// <summary>
		/// 每次获取都同步全局邮件
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static ETTask SyncEveryoneMail(this MailComponent self, Role role)
		{
			return self.SyncEveryoneMail(role, true);
		}

		/// <summary>
		/// 同步系统全局邮件,按照时效/就绪/前置条件组装
		/// </summary>
		public static async ETTask SyncEveryoneMail(this MailComponent self, Role role, bool notify)
		{
			var guid = role.Guid;
			var syncVersion = role.SerProfile.EveryoneMailVersion;
			var mailbox = await self.MB.ReadRangeAsync("sysrole", syncVersion);
			if (mailbox.Version <= syncVersion)
			{
				role.SerProfile.EveryoneMailVersion = mailbox.Version;
				return;
			}

			//更新(不管patch还是where都需要,只要本次读取成功)
			role.SerProfile.EveryoneMailVersion = mailbox.Version;
			if (mailbox.Datas != null && mailbox.Datas.Count > 0)//true-有数据 false-无数据，都可能发生
			{
				var mails = new List<MailData>(mailbox.Datas.Count);
				foreach (var pair in mailbox.Datas)
				{
					mails.Add(MailData.Restore(pair.Key, pair.Value));
				}
				//保证有序写入
				mails.SortQ((lhs, rhs) => lhs.IID - rhs.IID);
				var now = DateMgr.Game.Now;
				
				List<string> sync = null;
				foreach (var mail in mails)
				{
					if (CheckSyncMail(role, mail, now))
					{
						if (sync == null) sync = new List<string>();
						sync.Add(mail.Export().ToRedis());
					}
				}

				if (sync != null)
				{
					var version = await self.MB.WriteMultiAsync(guid, sync.ToArray());
					if (notify)
					{
						NotifyMailVersion(role.Guid, version);
					}
				}
			}
		}

		private static bool CheckSyncMail(Role role, MailData mail, long now)
		{
			var attrib = mail.Attrib;
			if (attrib == Mail.Attrib.None) return true;
			
			//时效检查
			if (Mail.Attrib.HasAttrib(ref attrib, Mail.Attrib.Duration) && MailType.IsExpired(mail, mail.CreateTime, now))
			{
				return false;
			}
			
			//角色就绪时间
			if (Mail.Attrib.HasAttrib(ref attrib, Mail.Attrib.CreateTime) &&
			    role.CreateTime > mail.CreateTime)
			{
				return false;
			}

			//VIP -> 1-满足
			if (Mail.Attrib.HasAttrib(ref attrib, Mail.Attrib.VipLevel))
			{
				if (role.VipLevel < mail.VipLevel) return false;
				mail.VipLevel = 0;
			}

			//角色 -> 1-满足
			if (Mail.Attrib.HasAttrib(ref attrib, Mail.Attrib.RoleLevel))
			{
				if (role.Level < mail.RoleLevel) return false;
				mail.RoleLevel = 0;
			}

			//渠道 -> 1-满足
			if (Mail.Attrib.HasAttrib(ref attrib, Mail.Attrib.Channel))
			{
				if (role.SerProfile.Channel != mail.Channel) return false;
				mail.Channel = 0;
			}
			
			//当没有时效时,重置创建时间为登录该角色的时间,作为附件过期的起算
			if (!Mail.Attrib.HasAttrib(ref attrib, Mail.Attrib.Duration)) mail.CreateTime = now;
			//附件使用相关属性重置
			mail.Attrib = Mail.Attrib.None;
			
			return true;
		}
		#endregion

		#region 背包溢出
		private static readonly string Mail_OverflowTitle = Mail.Localize("Mail_OverflowTitle");
		private static readonly string Mail_OverflowContent = Mail.Localize("Mail_OverflowContent");
		
		/// <summary>
		/// 背包溢出
		/// </summary>
		public static void FlushBagMail(this MailComponent self, Role role)
		{
			var count = role.OverflowItems.Rewards.Count;
			if (count > 0)
			{
				try
				{
					var list = new List<BonusInfo>(count);
					foreach (var kv in role.OverflowItems.Rewards)
					{
						list.Add(BonusInfo.Build(
							ItemConfigCategory.Instance.GetItemType(kv.Value.Id),
							Convert.ToInt32(kv.Value.Num),
							kv.Value.Id, kv.Value.IID));
					}

					role.OverflowItems.Clear();
					
					Mail.Personal.Create(Mail_OverflowTitle, Mail_OverflowContent)
					    .SetAttach(list, "背包溢出")
					    .Post(role.Guid);
				}
				catch (Exception e)
				{
					Log.Error(e);
				}
				role.Player.Notice("Mail_BagFull");
			}
		}
		#endregion
		
		#region DEBUG
		/// <summary>
		/// 删除某角色的全部邮件
		/// </summary>
		public static async ETVoid DebugDrop(this MailComponent self, string guid)
		{
			var mailbox = await self.MB.ReadRangeAsync(guid);
			if (mailbox.Datas != null)
			{
				var array = mailbox.Datas.Keys.ToArray();
				if (array.Length > 0)
				{
					await self.MB.DeleteMultiAsync(guid, array);
				}
				
				Log.Info($"删除{array.Length}封邮件");
			}
		}
		#endregion
		
		#region 业务接口
		/// <summary>
		/// enter world
		/// </summary>
		public static void EnterWorld(this MailComponent self, Role role)
		{
			self.LoadMailBoxAsync(role).Coroutine();
		}

		/// <summary>
		/// enter world
		/// </summary>
		public static async ETTask LoadMailBoxAsync(this MailComponent self, Role role)
		{
			try
			{
				var notify = await Redis.USER.GetHashAllAsync(RedisMailBox.GetVersionHash("sysrole"));
				if (notify != null && notify.Count > 0)
				{
					long version = -1;
					
					DData sendData = null;
					foreach (var kv in notify)
					{
						if (kv.Key == "m") { version = long.Parse(kv.Value); continue; }// 是全局邮件的版本信息
						if (sendData == null) sendData = new DData();
						sendData.Set(kv.Key, long.Parse(kv.Value));
					}
					if (sendData != null) role.SendMessage(10, sendData);
					
					if (version > role.SerProfile.EveryoneMailVersion)
					{
						//登录时强制拉取
						await self.SyncEveryoneMail(role, false);
					}
				}
				
				var data = await Redis.USER.GetHashAllAsync(RedisMailBox.GetVersionHash(role.Guid));
				if (data != null && data.Count > 0)
				{
					var senddata = new DData();
					foreach (var kv in data)
					{
						senddata.Set(kv.Key, long.Parse(kv.Value));
					}
					role.SendMessage(10, senddata);
				}

				await self.TryFilter(role);
			}
			catch (Exception e)
			{
				Log.Error($"{role.Name}-{role.Guid} {nameof(LoadAllMailAsync)} with exception {e}");
			}
		}
		
		/// <summary>
		/// CMD[30001] 邮件发送
		/// </summary>
		public static async ETTask<DData> CMD_MAIL_SEND(this MailComponent self, Role role, DData args)
		{
			var target = args.QueryInt("targetType");
			var data = args.QueryData("data");
			if (data == null || VER.Disable) return ResponseUtil.CommonError("Mail_Data_Error");

			string error = null;
			switch (target)
			{
				case MailType.Everyone://群邮
				{
					Mail.Everyone.Import(data).Post();
				}
					break;
				case MailType.Personalized://个人
				{
					var guids = args.QueryStringArray("receivers");
					if (guids is null || guids.Length == 0)
					{
						error = "Mail_TargetUser_Error";
						break;
					}
					Mail.Personal.Import(data).Post(guids);
				}
					break;
				default:
				{
					error = "Mail_Target_Error";
				}
					break;
			}

			await ETTask.CompletedTask;
			return error == null ? ResponseUtil.Success : ResponseUtil.CommonError(error);
		}

		/// <summary>
		/// CMD[30002] 刷新邮箱
		/// </summary>
		public static ETTask<DData> CMD_MAIL_REFRESH(this MailComponent self, Role role, DData args)
		{
			return self.QueryMailAsync(role, args.QueryLong("version"));
		}
		
		/// <summary>
		/// CMD[30003] 邮箱版本
		/// </summary>
		public static async ETTask<DData> CMD_MAIL_VERSION(this MailComponent self, Role role, DData args)
		{
			var version = await self.GetMailVersionAsync(role.Guid);
			return new DData("version", version);
		}
		
		/// <summary>
		/// CMD[30004] 已读
		/// </summary>
		public static async ETTask<DData> CMD_MAIL_READ(this MailComponent self, Role role, DData args)
		{
			var mail = await self.GetMailAsync(role, args.QueryLong("iid"));
			if (mail != null && !mail.IsRead)
			{
				mail.SetRead();
				await self.UpdateAsync(role.Guid, mail);
			}
			return ResponseUtil.Success;
		}

		/// <summary>
		/// 邮件附件领取校验
		/// </summary>
		private static string CheckAttach(MailData mail)
		{
			if (mail is null) return "Mail_Not_Existence";
			if (!mail.HasAttach) return "Mail_Attach_Empty";
			if (mail.IsAttachRead) return "Mail_Attach_Readed";
			if (mail.IsTimeout) return "Mail_Attachs_Expired";
			return null;
		}
		
		/// <summary>
		/// CMD[30005] 领取附件
		/// </summary>
		public static async ETTask<DData> CMD_MAIL_ATTACHED(this MailComponent self, Role role, DData args)
		{
			var mail = await self.GetMailAsync(role, args.QueryLong("iid"));
			var error = CheckAttach(mail);
			if (error != null) return new DData("msg", error);
			
			var bonusInfos = BonusInfo.Restore(mail.Attach);
			
			error = role.CheckBonus(bonusInfos);
			if (error != null) return ResponseUtil.CommonError(error);
			
			error = role.CheckSpecialMailBonus(bonusInfos);
			if (error != null) return ResponseUtil.CommonError(error);
				
			mail.SetAttachRead();
			await self.UpdateAsync(role.Guid, mail);
				
			GiveBonus(role, mail, bonusInfos);
			TA.LogMail(role, mail);
			return new DData();
		}

		private static void GiveBonus(Role role, MailData mail, List<BonusInfo> bonusInfos)
		{
			if (mail.IsCharge)
			{
				SingleComponent<ChargeComponent>.Instance.Consume(role, mail.Charge);
			}
			#region 奖励结算 和重置时效
			long rebuildCreateTime = mail.CreateTime;

			for (int i = 0; i < bonusInfos.Count; i++)
			{
				var bonusInfo = bonusInfos[i];
				
				var seed = bonusInfo.Seed;
				//处理两种即将过时的物品,如果还存在,就直接发放;否则提示过期,发放金币
				if (ThemesConfigCategory.Instance.IsExpireItem(bonusInfo.ClassId))
				{
					bool exist = false;
					var themes = ThemesConfigCategory.Instance.GetListByItem(bonusInfo.ClassId);
					for (int j = 0; j < themes.Count; j++)
					{
						var theme = role.GetTheme(themes[j]);
						if (theme == null || rebuildCreateTime <= theme.StartTime) continue;
						exist = true;
						break;
					}

					if (!exist)
					{
						var expireConfig = ExpiredItemConfigCategory.Instance.Get(bonusInfo.ClassId);
						if (expireConfig == null)
						{
							role.AddGold(bonusInfo.Amount, mail.LogFrom);
						}
						else
						{
							role.GiveBonus(expireConfig.ItemId, expireConfig.ItemNum * bonusInfo.Amount, mail.LogFrom);
						}
						continue;
					}
				}//处理计时物品
				else if (FigureItemConfigCategory.Instance.Contains(bonusInfo.ClassId))
				{
					var figureType = FigureItemConfigCategory.Instance.Get(bonusInfo.ClassId);
					if (figureType.ChildType == FigureItemType.Time || figureType.ChildType == FigureItemType.Limit)
					{
						seed = DateMgr.Game.Now - (int)rebuildCreateTime;
					}
				}
				
				role.GiveBonus(bonusInfo, mail.LogFrom, 0, seed);
			}
			#endregion
		}

		/// <summary>
		/// CMD[30006] 一键领取附件
		/// </summary>
		public static async ETTask<DData> CMD_MAIL_ATTACHEDALL(this MailComponent self, Role role, DData args)
		{
			var mails = args.QueryIntList("list");
			if (mails == null || mails.Count == 0) return ResponseUtil.CommonError("Data_Error");
			
			bool lackBag = false;
			var result = new List<int>();
			var batch = await self.MB.ReadMultiAsync(role.Guid, mails);
			for (int i = 0; i < mails.Count; i++)
			{
				var read = batch[i];
				if (string.IsNullOrEmpty(read))
				{
					result.Add(mails[i]);
					continue;
				}
				
				var mail = MailData.Restore(mails[i], read);
				if (CheckAttach(mail) != null)
				{
					result.Add(mail.IID);
					continue;
				}
				
				var bonusInfos = BonusInfo.Restore(mail.Attach);
				if (role.CheckBonus(bonusInfos) != null) { lackBag = true; continue; }
				if (role.CheckSpecialMailBonus(bonusInfos) != null) { lackBag = true; continue; }
				
				mail.SetAttachRead();
				await self.UpdateAsync(role.Guid, mail);
				
				GiveBonus(role, mail, bonusInfos);
				TA.LogMail(role, mail);
				result.Add(mail.IID);
			}

			if (lackBag && result.Count == 0)
			{
				return ResponseUtil.CommonError(lackBag ? "Bag_Full" : "Mail_Attachs_Empty");
			}

			return new DData("result", result);
		}

		/// <summary>
		/// CMD[30007] 邮件删除
		/// </summary>
		/// 没有可领取附件的邮件批量删除,附件未领取的邮件发放奖励后单个删除
		/// 如果附件奖励无法满足,如背包不足之类的,那么该邮件保留不删除
		public static async ETTask<DData> CMD_MAIL_DELETE(this MailComponent self, Role role, DData args)
		{
			var mails = args.QueryIntList("list");
			if (mails == null || mails.Count == 0) return ResponseUtil.CommonError("Data_Error");
			var onekey = args.QueryBoolean("all");
			
			bool lackBag = false;
			List<MailData> expired = null;
			var removed = new List<string>();
			var result = new List<int>();
			var batch = await self.MB.ReadMultiAsync(role.Guid, mails);
			for (var i = 0; i < mails.Count; i++)
			{
				var read = batch[i];
				if (string.IsNullOrEmpty(read))
				{
					result.Add(mails[i]);
					continue;
				}

				var mail = MailData.Restore(mails[i], read);
				if (onekey && mail.IsImportant)//保护重要邮件
				{
					continue;
				}

				//没有可领取的附件则直接批量删除
				if (CheckAttach(mail) != null)
				{
					removed.Add(mail.Index);
					result.Add(mail.IID);
					if (mail.IsTimeout)
					{
						expired ??= new List<MailData>();
						expired.Add(mail);
					}
					continue;
				}
				
				//附件未领取,奖励可以满足则发放后删除
				var bonusInfos = BonusInfo.Restore(mail.Attach);
				if (role.CheckBonus(bonusInfos) != null) { lackBag = true; continue; }
				if (role.CheckSpecialMailBonus(bonusInfos) != null) { lackBag = true; continue; }
				
				await self.DeleteMailAsync(role.Guid, mail.Index);
				GiveBonus(role, mail, bonusInfos);
				TA.LogMail(role, mail);
				result.Add(mail.IID);
			}

			if (removed.Count > 0)
			{
				self.DeleteMulti(role.Guid, removed);
				if (expired != null)
				{
					foreach (var mail in expired)
					{
						#if ENABLE_TDANALYTICS
						TA.LogMail(role, mail, false);
						#endif
					}
				}
			}
			
			if (result.Count == 0)
			{
				return ResponseUtil.CommonError(lackBag ? "Bag_Full" : "Mail_Deletes_Empty");
			}

			return new DData("result", result);
		}
		
		/// <summary>
		/// MSG[30008] 邮件投递,跨服邮件,仅当前服务器更新目标角色的邮箱
		/// </summary>
		public static async ETTask MSG_G2G_SEND_MAIL(this MailComponent self, DData args)
		{
			var guid = args.QueryString("role");
			var data = args.QueryData("mail");
			self.WriteMail(guid, data);
		}	
		#endregion
	}
}
