/*
 * Caches role figure records (DData values keyed by role guid) in AreaFigureComponent.Datas and
 * fills them on demand through a shared task. Callers await AssureLoaded or one of the Get or
 * Resolve methods. When a guid is missing from Datas, Task loads it with LoadFigureAsync one at a
 * time or with LoadFigures in batches, and uses IsLoaded to tell which ids are already present.
 * The master region server fetches figures from the game server derived from each guid, while
 * other servers ask the master. The CMD_ and MSG_ handlers answer peer lookups and apply pushed
 * updates to the same Datas, so Awake must run before any of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ETModel;

namespace ETHotfix
{
	public static class AreaFigureComponentSystem
	{
		/// <summary>
		/// Binds the single-id loader, the batch loader and the loaded check to a new shared task.
		/// Every other method here goes through Task, so this has to run first.
		/// </summary>
		public static void Awake(this AreaFigureComponent self)
		{
			self.Task = ShareTask.Create(self.LoadFigureAsync).SetBatch(self.LoadFigures, self.IsLoaded);
		}

		/// <summary>
		/// Rebinds the same three delegates onto the existing Task instead of creating a new one,
		/// so both Datas and the Task object itself are kept.
		/// </summary>
		public static void Load(this AreaFigureComponent self)
		{
			self.Task.Set(self.LoadFigureAsync).SetBatch(self.LoadFigures, self.IsLoaded);
		}

		/// <summary>
		/// 确保角色资料加载完成
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static ETTask AssureLoaded(this AreaFigureComponent self, IEnumerable<string> guids)
		{
			// The wait is left entirely to Task, which was given IsLoaded to decide which of these
			// ids still need loading.
			return self.Task.Wait(guids);
		}

		/// <summary>
		/// 确保角色资料加载完成
		/// </summary>
		private static async ETTask AssureLoaded(this AreaFigureComponent self, string guid)
		{
			// A guid that is already cached returns without touching Task. A guid that never
			// loads, because the reply was empty or failed, is never added to Datas, so every
			// later call waits on Task again.
			if (!self.Datas.ContainsKey(guid))
			{
				await self.Task.Wait(guid);
			}
		}

		/// <summary>
		/// 异步解析指定的角色资料，在以下情况需要调用该方法：
		/// 1）创建角色类型以发送到客户端，这样确保客户端能收到角色的最新资料
		/// 2）服务器逻辑中需要频繁查询角色资料
		/// </summary>
		public static async ETTask ResolveAsync(this AreaFigureComponent self, IList<RoleModelInfo> members)
		{
			if (members == null || members.Count == 0)
				return;

			// Hands off to the generic overload, which does one batched wait. The "ic" value is
			// copied into Model and "n" into Name.
			await self.ResolveAsync(members, v => v.Guid, (v, figure) =>
			{
				v.Model = figure.QueryInt("ic", 0);
				v.Name = figure.QueryString("n");
			});
		}

		/// <summary>
		/// 异步解析指定的角色资料，在以下情况需要调用该方法：
		/// 1）创建角色类型以发送到客户端，这样确保客户端能收到角色的最新资料
		/// 2）服务器逻辑中需要频繁查询角色资料
		/// </summary>
		public static async ETTask ResolveAsync(this AreaFigureComponent self, IList<RoleFigureInfo> members)
		{
			if (members == null || members.Count == 0)
				return;

			await self.ResolveAsync(members, v => v.Guid, (v, figure) =>
			{
				v.Icon = figure.QueryInt("ic", 0);
				v.Dist = figure.QueryInt("dist", 0);
				v.Frame = figure.QueryInt("hf", 0);
				v.Title = figure.QueryInt("tl", 0);
				v.Power = figure.QueryLong("mpw");
				v.Name = figure.QueryString("n");
			});
		}

		/// <summary>
		/// 异步解析指定的角色资料，在以下情况需要调用该方法：
		/// 1）创建角色类型以发送到客户端，这样确保客户端能收到角色的最新资料
		/// 2）服务器逻辑中需要频繁查询角色资料
		/// </summary>
		public static async ETTask ResolveAsync(this AreaFigureComponent self, RoleModelInfo member)
		{
			// Requires a non-null member. An empty Guid leaves the member unchanged.
			if (string.IsNullOrEmpty(member.Guid))
				return;

			var figure = await self.GetAsync(member.Guid);
			// GetAsync returns null when loading produced nothing, and in that case the member
			// keeps its previous values.
			if (figure != null)
			{
				member.Model = figure.QueryInt("ic", 0);
				member.Name = figure.QueryString("n");
			}
		}

		/// <summary>
		/// 异步解析指定的角色资料，在以下情况需要调用该方法：
		/// 1）创建角色类型以发送到客户端，这样确保客户端能收到角色的最新资料
		/// 2）服务器逻辑中需要频繁查询角色资料
		/// </summary>
		public static async ETTask ResolveAsync(this AreaFigureComponent self, RoleFigureInfo member)
		{
			if (string.IsNullOrEmpty(member.Guid))
				return;

			var figure = await self.GetAsync(member.Guid);
			if (figure != null)
			{
				member.Icon = figure.QueryInt("ic", 0);
				member.Dist = figure.QueryInt("dist", 0);
				member.Frame = figure.QueryInt("hf", 0);
				member.Title = figure.QueryInt("tl", 0);
				member.Power = figure.QueryLong("mpw");
				member.Name = figure.QueryString("n");
			}
		}

		/// <summary>
		/// 异步解析指定的角色资料，在以下情况需要调用该方法：
		/// 1）创建角色类型以发送到客户端，这样确保客户端能收到角色的最新资料
		/// 2）服务器逻辑中需要频繁查询角色资料
		/// </summary>
		public static async ETTask ResolveAsync<TSource>(this AreaFigureComponent self, IEnumerable<TSource> source, Func<TSource, string> selector, Action<TSource, DData> resolver)
		{
			// All ids are awaited together before any resolver runs, so the batch loader can group
			// them. source is enumerated here and again below, so it must yield the same items
			// both times.
			await self.AssureLoaded(source.Select(selector));
			foreach (var member in source)
			{
				var guid = selector(member);
				// Members whose guid is empty or failed to load are skipped silently, so the
				// resolver only ever sees a cached figure.
				if (!string.IsNullOrEmpty(guid) && self.Datas.TryGetValue(guid, out var figure))
				{
					resolver(member, figure);
				}
			}
		}

		/// <summary>
		/// 异步解析指定的角色资料，在以下情况需要调用该方法：
		/// 1）创建角色类型以发送到客户端，这样确保客户端能收到角色的最新资料
		/// 2）服务器逻辑中需要频繁查询角色资料
		/// </summary>
		public static async ETTask ResolveAsync<TSource, TArg>(this AreaFigureComponent self, IEnumerable<TSource> source, Func<TSource, string> selector, Action<TArg, TSource, DData> resolver, TArg arg)
		{
			// Works like the overload above, except that arg is handed to the resolver ahead of
			// the member and its figure.
			await self.AssureLoaded(source.Select(selector));
			foreach (var member in source)
			{
				var guid = selector(member);
				if (!string.IsNullOrEmpty(guid) && self.Datas.TryGetValue(guid, out var figure))
				{
					resolver(arg, member, figure);
				}
			}
		}

		/// <summary>
		/// 异步解析指定的角色资料，在以下情况需要调用该方法：
		/// 1）创建角色类型以发送到客户端，这样确保客户端能收到角色的最新资料
		/// 2）服务器逻辑中需要频繁查询角色资料
		/// </summary>
		public static async ETTask ResolveAsync<TSource, TArg, TArg2>(this AreaFigureComponent self, IEnumerable<TSource> source, Func<TSource, string> selector, Action<TArg, TArg2, TSource, DData> resolver, TArg arg, TArg2 arg2)
		{
			await self.AssureLoaded(source.Select(selector));
			foreach (var member in source)
			{
				var guid = selector(member);
				if (!string.IsNullOrEmpty(guid) && self.Datas.TryGetValue(guid, out var figure))
				{
					resolver(arg, arg2, member, figure);
				}
			}
		}

		public static async ETTask ResolveAsync<TArg>(this AreaFigureComponent self, IEnumerable<string> guids, Action<TArg, string, DData> resolver, TArg arg)
		{
			// Unlike the selector overloads, these guids are not checked for empty before the
			// lookup.
			await self.AssureLoaded(guids);
			foreach (var guid in guids)
			{
				if (self.Datas.TryGetValue(guid, out var figure))
				{
					resolver(arg, guid, figure);
				}
			}
		}

		public static async ETTask ResolveAsync<TArg, TArg2>(this AreaFigureComponent self, IEnumerable<string> guids, Action<TArg, TArg2, string, DData> resolver, TArg arg, TArg2 arg2)
		{
			await self.AssureLoaded(guids);
			foreach (var guid in guids)
			{
				if (self.Datas.TryGetValue(guid, out var figure))
				{
					resolver(arg, arg2, guid, figure);
				}
			}
		}

		public static async ETTask ResolveAsync<T>(this AreaFigureComponent self, string guid, T receiver, Action<T, string, int, int> resolver)
		{
			await self.AssureLoaded(guid);
			// The resolver receives the "n", "ic" and "hf" values only when the figure is cached
			// and non-null. Otherwise the resolver is never called.
			if (self.Datas.TryGetValue(guid, out var figure) && figure != null)
			{
				resolver(receiver, figure.QueryString("n"), figure.QueryInt("ic", 0), figure.QueryInt("hf", 0));
			}
		}

		/// <summary>
		/// 异步获取角色资料-->仅用于服务器与服务器之间获取角色资料
		/// </summary>
		public static async ETTask<DData> GetAsync(this AreaFigureComponent self, string guid)
		{
			await self.AssureLoaded(guid);
			if (self.Datas.TryGetValue(guid, out var figure))
				return figure;

			// A null result means the guid could not be loaded.
			return null;
		}

		/// <summary>
		/// 异步获取角色名字-->仅用于服务器与服务器之间获取角色资料
		/// </summary>
		public static async ETTask<string> GetNameAsync(this AreaFigureComponent self, string guid)
		{
			await self.AssureLoaded(guid);
			if (self.Datas.TryGetValue(guid, out var figure))
				return figure.QueryString("n");

			return null;
		}

		/// <summary>
		/// 异步获取角色头像-->仅用于服务器与服务器之间获取角色资料
		/// </summary>
		public static async ETTask<int> GetIconAsync(this AreaFigureComponent self, string guid)
		{
			await self.AssureLoaded(guid);
			if (self.Datas.TryGetValue(guid, out var figure))
				return figure.QueryInt("ic", 0);

			// A missing figure yields this fixed fallback. QueryInt's own default of 0 applies
			// only when the figure exists but has no "ic" entry.
			return 30001;
		}

		/// <summary>
		/// 异步获取角色头像框-->仅用于服务器与服务器之间获取角色资料
		/// </summary>
		public static async ETTask<int> GetFrameAsync(this AreaFigureComponent self, string guid)
		{
			await self.AssureLoaded(guid);
			if (self.Datas.TryGetValue(guid, out var figure))
				return figure.QueryInt("hf", 0);

			// Follows the same rule as the icon: this fallback applies when no figure exists, and
			// 0 applies when the figure lacks "hf".
			return 36001;
		}

		/// <summary>
		/// 资料是否已加载
		/// </summary>
		private static bool IsLoaded(this AreaFigureComponent self, string guid)
		{
			// Null or empty ids count as loaded, so Task never tries to fetch them.
			return string.IsNullOrEmpty(guid) || self.Datas.ContainsKey(guid);
		}

		/// <summary>
		/// Copies each loaded figure into result under its guid. Ids that failed to load are simply
		/// absent from result.
		/// </summary>
		private static async ETTask GetAsync(this AreaFigureComponent self, DData result, IEnumerable<string> guids)
		{
			await self.AssureLoaded(guids);
			foreach (var guid in guids)
			{
				if (self.Datas.TryGetValue(guid, out var figure))
				{
					result.Set(guid, figure);
				}
			}
		}

		/// <summary>
		/// 加载角色资料
		/// 1）主服务器直接向角色所在的服务器读取最新数据
		/// 2）其它服务器向主服务器请求角色资料
		/// </summary>
		private static async ETTask LoadFigureAsync(this AreaFigureComponent self, string guid)
		{
			// On the master, RadixHelper.AppId(guid) picks the owning game server's config. If
			// that config is missing, nothing is cached.
			if (App.Config.RegionServer.IsMaster)
			{
				var config = GameServerConfigCategory.Instance.Get(RadixHelper.AppId(guid));
				if (config != null)
				{
					var data = await InnerCommand.Send(config.InnerIPPort, 10003, new DData("guid", guid));
					if (ErrType.IsSuccess(data))
					{
						var figure = data.QueryData(guid);
						// Empty or error replies are not cached, so the guid stays unloaded and is
						// requested again on the next call.
						if (figure != null && figure.Count > 0)
						{
							self.Datas[guid] = figure;
						}
					}
				}
			}
			else
			{
				// A server that is not the master asks the master with 10001 instead of going to
				// the game server.
				var root = App.Config.RegionServer.GetMaster();
				if (root != null)
				{
					var data = await InnerCommand.Send(root.InnerIPPort, 10001, new DData("guid", guid));
					if (ErrType.IsSuccess(data))
					{
						var figure = data.QueryData(guid);
						if (figure != null && figure.Count > 0)
						{
							self.Datas[guid] = figure;
						}
					}
				}
			}
		}

		/// <summary>
		/// 异步加载角色资料
		/// 1）主服务器按角色所在的服务器分组，并行读取最新数据
		/// 2）其它服务器向主服务器请求角色资料
		/// </summary>
		private static void LoadFigures(this AreaFigureComponent self, List<string> guids)
		{
			// LoadFigures returns at once without waiting. Completion reaches Task through the
			// SetResult calls inside the async part.
			LoadFiguresAsync(self, guids).Coroutine();
		}

		internal static async ETVoid LoadFiguresAsync(AreaFigureComponent self, List<string> guids)
		{
			if (App.Config.RegionServer.IsMaster)
			{
				// For example, ids belonging to app 1 and app 2 form two groups, which are sent as
				// two parallel requests to those two servers.
				var groups = guids.GroupBy(v => RadixHelper.AppId(v));
				using (var tasks = MultiTask.Create())
				{
					foreach (var v in groups)
					{
						tasks.Add(self.LoadFromDistAsync(v.Key, v));
					}

					await tasks.Run();
				}

				// The master returns here and skips the SetResult below, because each
				// LoadFromDistAsync call runs SetResult for its own group.
				return;
			}
			else
			{
				var root = App.Config.RegionServer.GetMaster();
				if (root != null)
				{
					// The whole batch goes out in one request under "list", and the reply maps
					// each guid to its figure.
					var data = await InnerCommand.Send(root.InnerIPPort, 10001, new DData("list", guids));
					if (ErrType.IsSuccess(data))
					{
						foreach (var v in data)
						{
							if (v.Value is DData figure && figure.Count > 0)
							{
								self.Datas[v.Key] = figure;
							}
						}
					}
				}
			}

			// This line is reached on the non-master path even when the master is unknown or
			// replies with an error. Waiters are then released with whatever Datas holds.
			self.Task.SetResult(guids);
		}

		private static async ETTask LoadFromDistAsync(this AreaFigureComponent self, int appId, IEnumerable<string> guids)
		{
			var config = GameServerConfigCategory.Instance.Get(appId);
			if (config != null)
			{
				var data = await InnerCommand.Send(config.InnerIPPort, 10003, new DData("list", guids));
				if (ErrType.IsSuccess(data))
				{
					foreach (var v in data)
					{
						if (v.Value is DData figure && figure.Count > 0)
						{
							self.Datas[v.Key] = figure;
						}
					}
				}
			}

			// Signals completion for this group whether or not the request succeeded, so waiters
			// on these ids are released either way.
			self.Task.SetResult(guids);
		}

		/// <summary>
		/// 请求加载角色资料
		/// </summary>
		public static async ETTask<DData> CMD_AS2AS_LOAD_FIGURES(this AreaFigureComponent self, DData args)
		{
			var guid = args.QueryString("guid");
			if (!string.IsNullOrEmpty(guid))
			{
				// For a single-id query, the result holds the figure only if it was found. An
				// unknown guid returns an empty DData created with capacity 1.
				var result = new DData(1);
				var figure = await self.GetAsync(guid);
				if (figure != null)
				{
					result.Set(guid, figure);
				}

				return result;
			}

			// Falls back to a batch query when no guid is given. If neither key is present, the
			// reply is ResponseUtil.Success.
			var guids = args.QueryStringList("list");
			if (guids != null)
			{
				var result = new DData(guids.Count);
				await self.GetAsync(result, guids);
				return result;
			}

			return ResponseUtil.Success;
		}

		/// <summary>
		/// 同步更新过的角色资料
		/// 多个区域服同时拥有该角色的资料，当一个区域服更新了角色的资料
		/// 则通过该消息广播给其它的区域服同步更新角色资料
		/// </summary>
		public static async ETTask MSG_AS2AS_FIGURES_DIRTY(this AreaFigureComponent self, DData args)
		{
			foreach (var v in args)
			{
				// Only replaces figures this server already caches. Unknown guids are ignored, so
				// broadcasts do not add new entries.
				if (v.Value is DData figure && self.Datas.ContainsKey(v.Key))
				{
					self.Datas[v.Key] = figure;
				}
			}
		}

		/// <summary>
		/// 请求获取角色资料组件，格式是：{guid:{...所有资料...}}，即角色GUID映射到角色的资料上。
		/// </summary>
		public static async ETTask<DData> CMD_G2AS_QUERY_FIGURES(this AreaFigureComponent self, DData args)
		{
			var guid = args.QueryString("guid");
			if (!string.IsNullOrEmpty(guid))
			{
				var result = new DData(1);
				var figure = await self.GetAsync(guid);
				// Unlike CMD_AS2AS_LOAD_FIGURES, this sets the guid key even when figure is null.
				result.Set(guid, figure);
				return result;
			}

			var guids = args.QueryStringList("list");
			if (guids != null)
			{
				var result = new DData(guids.Count);
				await self.GetAsync(result, guids);
				return result;
			}

			return ResponseUtil.Success;
		}

		/// <summary>
		/// 同步更新过的角色资料
		/// 多个区域服同时拥有该角色的资料，当一个区域服更新了角色的资料
		/// 则通过该消息广播给其它的区域服同步更新角色资料
		/// </summary>
		public static async ETTask MSG_G2AS_SYNC_FIGURES(this AreaFigureComponent self, DData args)
		{
			foreach (var v in args)
			{
				if (v.Value is DData figure)
				{
					// Every DData value is stored, which adds new guids as well as overwriting
					// cached ones.
					self.Datas[v.Key] = figure;
				}
			}

			var members = App.Config.RegionServer.GetMembers();
			// Forwards the same args with 10002 to every member except the first one returned by
			// GetMembers. With one member or none, nothing is sent.
			if (members.Count > 1)
			{
				InnerCommand.Post(members.Skip(1), 10002, args);
			}
		}
	}
}
