/*
 * Base class for legion log handlers. Each subclass supplies a Type key, and the constructor binds
 * a Redis mailbox in the "Common" store. The mailbox is list-shaped with a capacity or
 * hash-shaped, as LegionLogRecordType decides for that key. Write stamps a missing time and starts
 * an asynchronous write. The write runs only for the legion's master copy, raises the legion's
 * cached version if the mailbox returned a higher one, and broadcasts the type and version to the
 * legion. ClearAsync removes the version hash field and the record key together, rereads the
 * version and broadcasts it. Restore turns raw Redis strings back into DData.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public abstract class ALegionLogHandler : ILegionLogHandler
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
		
		public ALegionLogHandler()
		{
			// Type is read through the subclass override while the base constructor runs; the
			// shown subclasses return constants, so the key is ready here.
			if (LegionLogRecordType.IsListRecord(Type))
			{
				int capacity = LegionLogRecordType.GetListCapacity(Type);
				MB = ComponentFactory.Create<RedisListMailComponent, string, string, int>("Common", Type, capacity);
			} else
			{
				MB = ComponentFactory.Create<RedisHashMailComponent, string, string>("Common", Type);
			}
		}

		public void Write(Legion legion, DData data)
		{
			if (!data.ContainsKey("time"))
			{
				data.Set("time", DateMgr.Game.Now);
			}
			WriteAsync(legion, data).Coroutine();
		}
		
		protected async ETVoid WriteAsync(Legion legion, DData data)
		{
			if (!legion.IsMaster)
			{
				Log.Error($"{"WriteAsync"}跨服军团{legion.Name}/{legion.Guid}必须在创建区组进行操作：{data}");
				return;
			}
			long version = await WriteAsync(legion.Guid, data);
			// The cached version only moves forward, so a write that completes after a newer one
			// cannot lower it.
			if (version > legion.GetLogRecordVersion(Type))
			{
				legion.SetLogRecordVersion(Type, version);
			}
			legion.Broadcast(MSG_G2C.LEGION_LOG_RECORD, new DData("type", Type, "version", version));
		}
		
		public virtual async ETTask<long> WriteAsync(string mailbox, DData data)
		{
			return await MB.WriteAsync(mailbox, data.ToRedis());
		}

		public virtual async ETTask<string> ReadAsync(string mailbox, long index)
		{
			return await MB.ReadAsync(mailbox, index);
		}

		public void Clear(Legion legion, string mailbox)
		{
			ClearAsync(legion, mailbox).Coroutine();
		}
		
		public virtual async ETTask ClearAsync(Legion legion, string mailbox)
		{
			if (!legion.IsMaster)
			{
				Log.Error($"{"ClearAsync"}跨服军团{legion.Name}/{legion.Guid}必须在创建区组进行操作：{mailbox}");
				return;
			}
			using (MultiTask task = MultiTask.Create())
			{
				task.Add(MB.Redis.RemoveHashAsync(RedisMailBox.GetVersionHash(mailbox), Type));
				task.Add(MB.Redis.RemoveKeyAsync(RedisMailBox.GetHashId(mailbox, Type)));
				await task.Run();
			}
			// After a clear, the version is read back from the mailbox rather than set to a fixed
			// value.
			long version = await MB.GetVersionAsync(legion.Guid);
			legion.SetLogRecordVersion(Type, version);
			legion.Broadcast(MSG_G2C.LEGION_LOG_RECORD, new DData("type", Type, "version", version));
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
