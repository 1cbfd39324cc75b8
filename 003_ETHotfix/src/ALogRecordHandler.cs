/*
 * Base class for per-player log record handlers. Like the legion variant, it binds a list or hash
 * Redis mailbox per Type key, here in the "User" store and sized by LogRecordType. Writes and
 * reads go straight to the mailbox. ClearAsync deletes the record key and, unless keepVersion is
 * set, the version hash field too. It then tells clients the version is now 0: every online player
 * for the shared "sysrole" mailbox, otherwise only that mailbox's owner.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public abstract class ALogRecordHandler : ILogRecordHandler
	{
		public abstract string Type
		{
			get;
		}

		public RedisMailBox MB
		{
			get;
			protected set;
		}

		public virtual void Dispose()
		{
			MB?.Dispose();
		}
		
		public ALogRecordHandler()
		{
			if (LogRecordType.IsListRecord(Type))
			{
				int capacity = LogRecordType.GetListCapacity(Type);
				MB = ComponentFactory.Create<RedisListMailComponent, string, string, int>("User", Type, capacity);
			}
			else
			{
				MB = ComponentFactory.Create<RedisHashMailComponent, string, string>("User", Type);
			}
		}
		
		public virtual async ETTask<long> WriteAsync(string mailbox, DData data)
		{
			return await MB.WriteAsync(mailbox, data.ToRedis());
		}

		public virtual async ETTask<string> ReadAsync(string mailbox, long index)
		{
			return await MB.ReadAsync(mailbox, index);
		}
		public void Clear(string mailbox, bool keepVersion = false)
		{
			ClearAsync(mailbox, keepVersion).Coroutine();
		}
		
		public virtual async ETTask ClearAsync(string mailbox, bool keepVersion = false)
		{
			using (MultiTask task = MultiTask.Create())
			{
				if (!keepVersion)
				{
					task.Add(MB.Redis.RemoveHashAsync(RedisMailBox.GetVersionHash(mailbox), Type));
				}
				task.Add(MB.Redis.RemoveKeyAsync(RedisMailBox.GetHashId(mailbox, Type)));
				await task.Run();
			}
			// With keepVersion, the version stored for the client stays valid, so no push is sent.
			if (!keepVersion)
			{
				//推送消息
				if (mailbox == "sysrole")
				{
					SingleComponent<PlayerComponent>.Instance.Broadcast(MSG_G2C.LOG, new DData("type", Type, "version", 0));
				}
				else
				{
					SingleComponent<PlayerComponent>.Instance.Send(mailbox, MSG_G2C.LOG, new DData("type", Type, "version", 0));
				}
			}
		}
		
		public virtual async ETTask<DData> Restore(Dictionary<string, string> datas)
		{
			DData result = new DData(datas.Count);
			foreach (var kv in datas)
			{
				result.Set(kv.Key, DData.FromRedis(kv.Value));
			}
			await ETTask.CompletedTask;
			return result;
		}
	}
}
