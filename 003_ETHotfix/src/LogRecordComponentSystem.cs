/*
 * Extension methods that run a LogRecordComponent. Load disposes existing handlers and rebuilds
 * the type-to-handler table from the ALogRecordHandler subclasses, so it serves both awake and
 * reload. Record packs positional arguments into DData and writes them without awaiting, then
 * pushes the new version to all players for "sysrole" or to one player otherwise. LoadRecords and
 * LoadRecordsByGuid read and restore a mailbox range. SendRecordVersion pushes a player's stored
 * versions plus the server-wide ones. The MSG_G2G handlers let other servers record or clear logs
 * by role id.
 */
using System; 
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	public static class LogRecordComponentSystem
	{
		public static void Awake(this LogRecordComponent self)
		{
			self.Load();
		}
		
		public static void Load(this LogRecordComponent self)
		{
			foreach (var kv in self.Handlers)
			{
				// Handlers own Redis mailboxes, so the old ones are disposed before the table is
				// cleared.
				kv.Value.Dispose();
			}
			self.Handlers.Clear();
			var list = Game.EventSystem.GetSubclass(typeof(ALogRecordHandler));
			foreach (var type in list)
			{
				ILogRecordHandler handler = Activator.CreateInstance(type) as ILogRecordHandler;
				// Dictionary.Add throws on a repeated key, so each subclass needs a distinct Type.
				self.Handlers.Add(handler.Type, handler);
			}
		}
		
		public static ILogRecordHandler Get(this LogRecordComponent self, string type)
		{
			self.Handlers.TryGetValue(type, out ILogRecordHandler handler);
			return handler;
		}
		
		public static void Record(this LogRecordComponent self, string type, string guid, params object[] args)
		{
			ILogRecordHandler handler = self.Get(type);
			if (handler != null)
			{
				DData data = new DData();
				for (int i = 0; i < args.Length; ++i)
				{
					// Null arguments are skipped but keep their index, so (1, null, 3) fills only
					// the keys for positions 0 and 2.
					if (args[i] != null)
					{
						data.Set(ParamKey.GetParam(i), args[i]);
					}
				}
				WriteLog(handler, type, guid, data);
			}
		}
		
		public static void Clear(this LogRecordComponent self, string type, string guid, bool keekVersion = false)
		{
			self.Get(type)?.Clear(guid, keekVersion);
		}
		
		public static ETTask ClearAsync(this LogRecordComponent self, string type, string guid, bool keepVersion = false)
		{
			return self.Get(type).ClearAsync(guid, keepVersion);
		}
		
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void RecordServer(this LogRecordComponent self, string type, params object[] args)
		{
			self.Record(type, "sysrole", args);
		}
		
		public static async ETTask<DData> LoadRecords(this LogRecordComponent self, Role role, string type, long clientVersion)
		{
			ILogRecordHandler handler = self.Get(type);
			if (handler == null)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			string receiver = role.Guid;
			if (LogRecordType.IsServerRecord(type))
			{
				receiver = "sysrole";
			}
			RedisMailData mailbox = await handler.MB.ReadRangeAsync(receiver, clientVersion);
			// An empty mailbox, or a client already at the stored version, gets the version only;
			// a client at 7 with 7 stored receives {version:7} and no data.
			if (mailbox.Datas == null || clientVersion >= mailbox.Version)
			{
				return new DData("version", mailbox.Version);
			}
			DData datas = await handler.Restore(mailbox.Datas);
			return new DData("version", mailbox.Version, "data", datas);
		}
		
		public static async ETTask<DData> LoadRecordsByGuid(this LogRecordComponent self, string guid, string type)
		{
			ILogRecordHandler handler = self.Get(type);
			if (handler == null)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			string receiver = guid;
			if (LogRecordType.IsServerRecord(type))
			{
				receiver = "sysrole";
			}
			// Passes 0 where LoadRecords passes the client version, and returns data whenever any
			// exists.
			RedisMailData mailbox = await handler.MB.ReadRangeAsync(receiver, 0);
			if (mailbox.Datas == null)
			{
				return new DData("version", mailbox.Version);
			}
			DData datas = await handler.Restore(mailbox.Datas);
			return new DData("version", mailbox.Version, "data", datas);
		}
		
		private static void WriteLog(ILogRecordHandler handler, string type, string receiver, DData data)
		{
			WriteLogAsync(handler, type, receiver, data).Coroutine();
		}
		
		private static async ETTask WriteLogAsync(ILogRecordHandler handler, string type, string receiver, DData data)
		{
			if (!data.ContainsKey("time"))
			{
				data.Set("time", DateMgr.Game.Now);
			}
			long version = await handler.WriteAsync(receiver, data);
			if (receiver == "sysrole")
			{
				SingleComponent<PlayerComponent>.Instance.Broadcast(MSG_G2C.LOG, new DData("type", type, "version", version));
			}
			else
			{
				SingleComponent<PlayerComponent>.Instance.Send(receiver, MSG_G2C.LOG, new DData("type", type, "version", version));
			}
		}
		
		public static void SendRecordVersion(this LogRecordComponent self, Role role)
		{
			self.SendRecordVersionAsync(role.Guid).Coroutine();
		}
		
		private static async ETTask SendRecordVersionAsync(this LogRecordComponent self, string guid)
		{
			// Values are version strings parsed as long; the player's own versions and the
			// server-wide ones go out as two separate LOG messages.
			Dictionary<string, string> result = await Redis.USER.GetHashAllAsync(RedisMailBox.GetVersionHash(guid));
			if (result != null)
			{
				DData versions = new DData();
				foreach (var kv in result)
				{
					versions.Set(kv.Key, long.Parse(kv.Value));
				}
				SingleComponent<PlayerComponent>.Instance.Send(guid, MSG_G2C.LOG, new DData("version", versions));
			}
			result = await Redis.USER.GetHashAllAsync(RedisMailBox.GetVersionHash("sysrole"));
			if (result != null)
			{
				DData versions = new DData();
				foreach (var kv in result)
				{
					versions.Set(kv.Key, long.Parse(kv.Value));
				}
				SingleComponent<PlayerComponent>.Instance.Send(guid, MSG_G2C.LOG, new DData("version", versions));
			}
		}

		public static async ETTask MSG_G2G_LOG_RECORD(this LogRecordComponent self, DData args)
        {
			string type = args.QueryString("type");
			object[] records = args.QueryArray<object>("list");
			long roleId = args.QueryLong("role");
			// A role id of 0 targets the shared server mailbox; any other id is converted to guid
			// form.
			string guid = roleId != 0 ? RadixHelper.UID(roleId) : "sysrole";
			self.Record(type, guid, records);
			await ETTask.CompletedTask;
		}

		public static async ETTask MSG_G2G_CLEAR_LOG_RECORD(this LogRecordComponent self, DData args)
		{
			string type = args.QueryString("type");
			bool keekVersion = args.QueryBoolean("version");
			long roleId = args.QueryLong("role");
			string guid = roleId != 0 ? RadixHelper.UID(roleId) : "sysrole";
			await self.ClearAsync(type, guid, keekVersion);
		}
	}
}
