/*
 * Keeps bullet chats in boxes grouped by room and then by screen, tracks which actor ids listen in
 * each room, and pushes new chats to those listeners. SendToBox files a chat into its box and
 * marks the box dirty. Update, run every tick, then drains each dirty box into the shared Buffer
 * and sends the result to the room as message 513. Box histories are written to one Redis hash on
 * Unload, and Init awaits Restore. Client commands enter, leave and send, and cross-server
 * messages relay a chat to a room's handler or broadcast given data to a room.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	public static partial class BulletChatComponentSystem
	{
		/// <summary>
		/// Name of the single Redis hash that holds one field per box, keyed by box.Key, with the
		/// serialized history as the value.
		/// </summary>
		public static string HASH_KEY = "BulletChat";

		public static void Awake(this BulletChatComponent self)
		{
			self.Load();
		}

		public static async ETTask Init(this BulletChatComponent self)
		{
			await self.Restore();
		}

		public static async ETTask Unload(this BulletChatComponent self)
		{
			await self.SaveAsync();
		}

		private static async ETTask SaveAsync(this BulletChatComponent self)
		{
			// With no rooms in Box there is nothing to write, so Redis is not called.
			if (self.Box.Count <= 0)
			{
				return;
			}
			var pairs = new Dictionary<string, string>();
			foreach (Dictionary<int, BulletChatBox> map in self.Box.Values)
			{
				foreach (BulletChatBox box in map.Values)
				{
					// Buffer is shared with Update and Sync; it is read right after GetHistory,
					// before the next box reuses it.
					box.GetHistory(self.Buffer);
					// Dictionary.Add throws if two boxes share a Key, which ends the save before
					// anything reaches Redis.
					pairs.Add(box.Key, BulletChat.ToString(self.Buffer));
				}
			}
			await Redis.COMMON.SafeSetMultiHashAsync(HASH_KEY, pairs);
		}

		/// <summary>
		/// A fire-and-forget wrapper around SaveAsync that logs any exception instead of letting it
		/// escape the coroutine.
		/// </summary>
		private static async ETVoid Save(this BulletChatComponent self)
		{
			try
			{
				await self.SaveAsync();
			}
			catch (Exception e)
			{
				Log.Error(e);
			}
		}

		private static void Scan(this BulletChatComponent self)
		{
			self.Save().Coroutine();
		}

		public static void Update(this BulletChatComponent self)
		{
			if (self.Dirties.Count <= 0)
			{
				return;
			}
			// Each dirty box moves its pending chats into Buffer, and boxes with nothing pending
			// are skipped so no empty 513 packet is sent.
			foreach (BulletChatBox box in self.Dirties)
			{
				box.Take(self.Buffer);
				if (self.Buffer.Count <= 0)
				{
					continue;
				}
				self.Broadcast(box.Room, self.Buffer);
			}
			// Cleared after the loop rather than inside it, because changing a collection while
			// enumerating it throws.
			self.Dirties.Clear();
		}

		private static void Broadcast(this BulletChatComponent self, int room, List<BulletChat> datas)
		{
			// Drops the packet if the room was never entered or its set is empty; LeaveRoom leaves
			// empty sets in Rooms.
			if (!self.Rooms.TryGetValue(room, out HashSet<long> actors) || actors.Count <= 0)
			{
				return;
			}
			SingleComponent<PlayerComponent>.Instance.Send(actors, 513, Pack(datas));
		}

		public static void Broadcast(this BulletChatComponent self, int room, ushort msgId, DData args)
		{
			if (!self.Rooms.TryGetValue(room, out HashSet<long> actors) || actors.Count <= 0)
			{
				return;
			}
			SingleComponent<PlayerComponent>.Instance.Send(actors, msgId, args);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static IBulletChatHandler GetHandler(this BulletChatComponent self, int room)
		{
			return self.Handlers.GetValue(room);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void EnterRoom(this BulletChatComponent self, Role role, int room)
		{
			self.EnterRoom(role.ActorId, room);
		}

		public static void EnterRoom(this BulletChatComponent self, long actorId, int room)
		{
			// A room's actor set is created on first entry, and because it is a HashSet a repeat
			// entry changes nothing.
			if (!self.Rooms.TryGetValue(room, out HashSet<long> actors))
			{
				actors = new HashSet<long>();
				self.Rooms.Add(room, actors);
			}
			actors.Add(actorId);
		}

		public static void LeaveRoom(this BulletChatComponent self, Role role, int room)
		{
			LeaveRoom(self, role.ActorId, room);
		}

		public static void LeaveRoom(this BulletChatComponent self, Role role)
		{
			LeaveRoom(self, role.ActorId);
		}

		public static void LeaveRoom(this BulletChatComponent self, long actorId, int room)
		{
			if (!self.Rooms.TryGetValue(room, out HashSet<long> actors))
			{
				return;
			}
			actors.Remove(actorId);
		}

		public static void LeaveRoom(this BulletChatComponent self, long actorId)
		{
			// Removes the actor from every room, while any room this leaves empty stays in Rooms.
			foreach (HashSet<long> actors in self.Rooms.Values)
			{
				actors.Remove(actorId);
			}
		}

		public static void SendToBox(this BulletChatComponent self, BulletChat chat, bool enterRoom = true)
		{
			int room = chat.Room;
			// Both the room map and the screen map are created on demand, so any room and screen
			// pair can receive chats.
			if (!self.Box.TryGetValue(room, out Dictionary<int, BulletChatBox> map))
			{
				map = new Dictionary<int, BulletChatBox>();
				self.Box.Add(room, map);
			}
			if (!map.TryGetValue(chat.Screen, out BulletChatBox box))
			{
				box = new BulletChatBox(room, chat.Screen, 100);
				map.Add(chat.Screen, box);
			}
			box.Add(chat);
			// Marks the box so the next Update broadcasts the new chat.
			self.Dirties.Add(box);
			// A chat with ActorId 0 or below, or sent with enterRoom false, is stored without
			// subscribing anyone.
			if (enterRoom && chat.ActorId > 0)
			{
				self.EnterRoom(chat.ActorId, room);
			}
		}

		/// <summary>
		/// Sends the full history of one screen to a single role, not to the room; a missing room,
		/// a missing screen or an empty history sends nothing.
		/// </summary>
		public static void Sync(this BulletChatComponent self, Role role, int room, int screen)
		{
			if (!self.Box.TryGetValue(room, out Dictionary<int, BulletChatBox> map) || !map.TryGetValue(screen, out BulletChatBox box))
			{
				return;
			}
			box.GetHistory(self.Buffer);
			if (self.Buffer.Count <= 0)
			{
				return;
			}
			role.SendMessage(513, Pack(self.Buffer));
		}

		/// <summary>
		/// Empties the cache and history of every box but keeps the boxes and room membership;
		/// clearing Dirties cancels any broadcast still pending.
		/// </summary>
		public static void Cleanup(this BulletChatComponent self)
		{
			foreach (Dictionary<int, BulletChatBox> map in self.Box.Values)
			{
				foreach (BulletChatBox box in map.Values)
				{
					box.Cache.Clear();
					box.History.Clear();
				}
			}
			self.Dirties.Clear();
		}

		public static void Cleanup(this BulletChatComponent self, int room)
		{
			if (!self.Box.TryGetValue(room, out Dictionary<int, BulletChatBox> map))
			{
				return;
			}
			foreach (BulletChatBox box in map.Values)
			{
				box.Cache.Clear();
				box.History.Clear();
				self.Dirties.Remove(box);
			}
		}

		public static void Cleanup(this BulletChatComponent self, int room, int screen)
		{
			if (!self.Box.TryGetValue(room, out Dictionary<int, BulletChatBox> map) || !map.TryGetValue(screen, out BulletChatBox box))
			{
				return;
			}
			box.Cache.Clear();
			box.History.Clear();
			self.Dirties.Remove(box);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private static DData Pack(List<BulletChat> chats)
		{
			return new DData("cs", chats);
		}

		/// <returns>room(请求进入房间ID),index(历史弹幕消息集合起始索引)</returns>
		public static async ETTask<DData> CMD_BULLET_CHAT_ENTER_ROOM(this BulletChatComponent self, Role role, DData args)
		{
			int room = args.QueryInt("room");
			if (self.GetHandler(room) == null)
			{
				return ResponseUtil.CommonError("");
			}
			self.EnterRoom(role, room);
			int index = args.QueryInt("index");
			// index is passed to Sync as the screen, and a value of 0 or less skips the history
			// push.
			if (index > 0)
			{
				self.Sync(role, room, index);
			}
			return ResponseUtil.Success;
		}

		public static async ETTask<DData> CMD_BULLET_CHAT_LEAVE_ROOM(this BulletChatComponent self, Role role, DData args)
		{
			self.LeaveRoom(role, args.QueryInt("room"));
			return ResponseUtil.Success;
		}

		/// <returns>c(BulletChat实例)</returns>
		public static async ETTask<DData> CMD_BULLET_CHAT_SEND(this BulletChatComponent self, Role role, DData args)
		{
			BulletChat chat = args.Query<BulletChat>("c");
			if (chat == null)
			{
				return ResponseUtil.CommonError("");
			}
			IBulletChatHandler handler = self.GetHandler(chat.Room);
			if (handler == null)
			{
				return ResponseUtil.CommonError("");
			}
			// Check runs before Send, and a non-null string is returned to the client as the
			// error.
			string error = handler.Check(role, chat);
			if (error != null)
			{
				return ResponseUtil.CommonError(error);
			}
			handler.Send(role, chat);
			return ResponseUtil.Success;
		}

		/// <returns>c(BulletChat实例),dist(请求来源服编号)</returns>
		public static async ETTask MSG_G2G_CROSS_BULLET_CHAT(this BulletChatComponent self, DData args)
		{
			BulletChat chat = args.Query<BulletChat>("c");
			// A room with no local handler ignores the chat through the null-conditional call.
			self.GetHandler(chat.Room)?.Receive(args.QueryInt("dist"), chat);
			await ETTask.CompletedTask;
		}

		/// <returns>room(房间ID),id(与Room对应的消息ID),data(DData实例)</returns>
		public static async ETTask MSG_G2G_CROSS_BULLET_BROADCAST(this BulletChatComponent self, DData args)
		{
			int room = args.QueryInt("room");
			ushort msgId = args.QueryUShort("id");
			DData data = args.QueryData("data");
			self.Broadcast(room, msgId, data);
			await ETTask.CompletedTask;
		}
	}
}
