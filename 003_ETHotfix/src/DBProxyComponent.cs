/*
 * Forwards MongoDB operations from the hotfix layer to a remote DB server over RPC and gives
 * callers tasks they can await. Each public call turns typed filters, updates, sorts and
 * projections into JSON strings. It then takes a key from Cookie, stores a pending ETTask in Tasks
 * under that key, and starts a private Inner coroutine that sends the request to Address. When the
 * reply arrives, that coroutine finishes the stored task through SetResult or SetException, which
 * also remove it from Tasks, so Tasks holds only calls still in flight. Awake and Load fill in
 * Address and the shared Mongo entry points, and Unload polls Tasks until it is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using ETModel;
using MongoDB.Driver;

namespace ETHotfix
{
    /// <summary>
    /// Runs once when the component is created and hands off to the Awake extension below, so the
    /// setup steps live in one place.
    /// </summary>
    [ObjectSystem]
	public class DBProxyComponentSystem : AwakeSystem<DBProxyComponent>
	{
		public override void Awake(DBProxyComponent self)
		{
			self.Awake();
		}
	}
	
	/// <summary>
	/// Runs on each hotfix reload, so Address and the Mongo database objects are rebuilt from the
	/// freshly loaded code and config.
	/// </summary>
	[ObjectSystem]
	public class DBProxyComponentLoadSystem : LoadSystem<DBProxyComponent>
	{
		public override void Load(DBProxyComponent self)
		{
			self.Load();
		}
	}
	
	public static class DBProxyComponentEx
    {
		/// <summary>
		/// Load must come first so that Address and the database objects exist before any code
		/// reaches the proxy through Mongo.DBProxy.
		/// </summary>
		public static void Awake(this DBProxyComponent self)
		{
			self.Load();
			Mongo.DBProxy = self;
		}
		
		public static void Load(this DBProxyComponent self)
		{
			// Each Inner coroutine reads Address when it sends, so after a reload later calls go
			// to the new address, while calls already sent used the old one.
			self.Address = App.Config.MongoServer.InnerIPPort;

			// Builds new objects on each Load, each holding the database name its constructor
			// sets.
			Mongo.Log = new MongoLogDB();
			Mongo.Admin = new MongoAdminDB();
			Mongo.Common = new MongoCommonDB();
			Mongo.Charge = new MongoChargeDB();
		}

		/// <summary>
		/// Polls every 100 ms instead of awaiting the tasks, because Tasks only shrinks when
		/// replies come back. With nothing pending it returns at once; while any entry remains it
		/// keeps waiting.
		/// </summary>
		public static async ETTask Unload(this DBProxyComponent self)
		{
			Log.Info("等待MongoDB任务写入。");

			while (self.Tasks.Count > 0)
			{
				await TimerComponent.Instance.WaitAsync(100);
			}

			Log.Info("MongoDB任务已全部写入。");
		}

		/// <summary>
		/// Completes a pending task that carries no value. Removing the entry first means any code
		/// resumed by SetResult already sees it gone. A key that is absent, for example because it
		/// was already completed, is ignored.
		/// </summary>
		private static void SetResult(this DBProxyComponent self, long key)
        {
			if (self.Tasks.TryGetValue(key, out var task))
			{
				self.Tasks.Remove(key);
				task.SetResult();
			}
        }
		
		/// <summary>
		/// Entries are held without their result type, so each is cast back to ETTask&lt;T&gt;
		/// using the T the Inner method passes: long for counts and write results, T for Find,
		/// List&lt;T&gt; for FindMany.
		/// </summary>
		private static void SetResult<T>(this DBProxyComponent self, long key, T value)
		{
			if (self.Tasks.TryGetValue(key, out var task))
			{
				self.Tasks.Remove(key);
				(task as ETTask<T>).SetResult(value);
			}
		}

		/// <summary>
		/// Faults the pending task with the exception caught in an Inner coroutine, so the caller's
		/// await throws it. The entry is removed exactly as on success.
		/// </summary>
		private static void SetException(this DBProxyComponent self, long key, Exception exception)
        {
			if (self.Tasks.TryGetValue(key, out var task))
			{
				self.Tasks.Remove(key);
				task.SetException(exception);
			}
        }
        
		/// <summary>
		/// Every string-based entry point follows this pattern: pre-increment Cookie so each call
		/// gets a new key, register the task, start the coroutine without awaiting it, and return
		/// the task. Registration must come first. The coroutine runs synchronously up to its first
		/// await, so an exception thrown before that point would reach SetException while the key
		/// is still absent, and the returned task would never finish.
		/// </summary>
		public static ETTask InsertAsync<T>(this DBProxyComponent self, string database, T document)
		{
			var tcs = ETTask.Create(true);
			long key = ++self.Cookie;
			self.Tasks.Add(key, tcs);
			self.InsertInner(key, database, document).Coroutine();
			return tcs;
		}

		/// <summary>
		/// The collection name is the CLR type name of T, so inserting a Player writes to
		/// collection "Player". The document travels as BSON built by MongoValue&lt;T&gt;.
		/// </summary>
		private static async ETVoid InsertInner<T>(this DBProxyComponent self, long key, string database, T document)
		{
			try
			{
				await App.GetSession(self.Address).Call(new DBInsertRequest
				{
					Database = database,
					Collection = typeof (T).Name,
					Document = MongoValue<T>.ToBson(document),
				});
				// Insert brings no value back, so only completion is signalled.
				self.SetResult(key);
			}
			catch (Exception e)
			{
				self.SetException(key, e);
			}
		}
		
		/// <summary>
		/// Same flow as InsertAsync, but the whole list goes in one request, encoded by
		/// MongoList&lt;T&gt;, to the collection named after T.
		/// </summary>
		public static ETTask InsertManyAsync<T>(this DBProxyComponent self, string database, List<T> insert)
		{
			var tcs = ETTask.Create(true);
			long key = ++self.Cookie;
			self.Tasks.Add(key, tcs);
			self.InsertManyInner(key, database, insert).Coroutine();
			return tcs;
		}

		private static async ETVoid InsertManyInner<T>(this DBProxyComponent self, long key, string database, List<T> documents)
		{
			try
			{
				await App.GetSession(self.Address).Call(new DBInsertManyRequest
				{
					Database = database,
					Collection = typeof (T).Name,
					Documents = MongoList<T>.ToBson(documents),
				});
				self.SetResult(key);
			}
			catch (Exception e)
			{
				self.SetException(key, e);
			}
		}

		/// <summary>
		/// The filter overloads chain together: an expression becomes an
		/// ExpressionFilterDefinition, that becomes JSON through Mongo.ToJson, and only the string
		/// overload sends anything.
		/// </summary>
		public static ETTask<long> DeleteAsync<T>(this DBProxyComponent self, string database, FilterDefinition<T> filter)
		{
			return self.DeleteAsync<T>(database, Mongo.ToJson<T>(filter));
		}
		
		public static ETTask<long> DeleteAsync<T>(this DBProxyComponent self, string database, Expression<Func<T, bool>> filter)
		{
			return self.DeleteAsync(database, new ExpressionFilterDefinition<T>(filter));
		}
		
		public static ETTask<long> DeleteAsync<T>(this DBProxyComponent self, string database, string filterJson)
		{
			var tcs = ETTask.Create<long>(true);
			long key = ++self.Cookie;
			self.Tasks.Add(key, tcs);
			self.DeleteInner<T>(key, database, filterJson).Coroutine();
			return tcs;
		}

		private static async ETVoid DeleteInner<T>(this DBProxyComponent self, long key, string database, string filterJson)
		{
			try
			{
				var result = (DBDeleteResponse)await App.GetSession(self.Address).Call(new DBDeleteRequest
				{
					Database = database,
					Collection = typeof (T).Name,
					FilterJson = filterJson,
				});
				// Passes the server's Result through as the long the caller awaits.
				self.SetResult(key, result.Result);
			}
			catch (Exception e)
			{
				self.SetException(key, e);
			}
		}
		
		/// <summary>
		/// Same three-step overload chain as DeleteAsync, ending in a DBDeleteManyRequest.
		/// </summary>
		public static ETTask<long> DeleteManyAsync<T>(this DBProxyComponent self, string database, FilterDefinition<T> filter)
		{
			return self.DeleteManyAsync<T>(database, Mongo.ToJson<T>(filter));
		}
		
		public static ETTask<long> DeleteManyAsync<T>(this DBProxyComponent self, string database, Expression<Func<T, bool>> filter)
		{
			return self.DeleteManyAsync(database, new ExpressionFilterDefinition<T>(filter));
		}
		
		public static ETTask<long> DeleteManyAsync<T>(this DBProxyComponent self, string database, string filterJson)
		{
			var tcs = ETTask.Create<long>(true);
			long key = ++self.Cookie;
			self.Tasks.Add(key, tcs);
			self.DeleteManyInner<T>(key, database, filterJson).Coroutine();
			return tcs;
		}

		private static async ETVoid DeleteManyInner<T>(this DBProxyComponent self, long key, string database, string filterJson)
		{
			try
			{
				var result = (DBDeleteManyResponse)await App.GetSession(self.Address).Call(new DBDeleteManyRequest
				{
					Database = database,
					Collection = typeof (T).Name,
					FilterJson = filterJson,
				});
				self.SetResult(key, result.Result);
			}
			catch (Exception e)
			{
				self.SetException(key, e);
			}
		}
		
		/// <summary>
		/// The filter and the update are both serialized against T. isUpsert defaults to false and
		/// is forwarded unchanged.
		/// </summary>
		public static ETTask<long> UpdateAsync<T>(this DBProxyComponent self, string database, FilterDefinition<T> filter, UpdateDefinition<T> update, bool isUpsert = false)
		{
			return self.UpdateAsync<T>(database, Mongo.ToJson<T>(filter), Mongo.ToJson<T>(update), isUpsert);
		}
		
		public static ETTask<long> UpdateAsync<T>(this DBProxyComponent self, string database, Expression<Func<T, bool>> filter, UpdateDefinition<T> update, bool isUpsert = false)
		{
			return self.UpdateAsync(database, new ExpressionFilterDefinition<T>(filter), update, isUpsert);
		}
		
		/// <summary>
		/// The string form lets callers pass JSON they built themselves, and it is placed in the
		/// request exactly as given.
		/// </summary>
		public static ETTask<long> UpdateAsync<T>(this DBProxyComponent self, string database, string filterJson, string updateJson, bool isUpsert = false)
		{
			var tcs = ETTask.Create<long>(true);
			long key = ++self.Cookie;
			self.Tasks.Add(key, tcs);
			self.UpdateInner<T>(key, database, filterJson, updateJson, isUpsert).Coroutine();
			return tcs;
		}

		private static async ETVoid UpdateInner<T>(this DBProxyComponent self, long key, string database, string filterJson, string updateJson, bool isUpsert = false)
		{
			try
			{
				var result = (DBUpdateResponse)await App.GetSession(self.Address).Call(new DBUpdateRequest
				{
					Database = database,
					Collection = typeof (T).Name,
					FilterJson = filterJson,
					UpdateJson = updateJson,
					IsUpsert = isUpsert
				});
				self.SetResult(key, result.Result);
			}
			catch (Exception e)
			{
				self.SetException(key, e);
			}
		}
		
		/// <summary>
		/// Same chain and flow as UpdateAsync, but it sends a DBUpdateManyRequest.
		/// </summary>
		public static ETTask<long> UpdateManyAsync<T>(this DBProxyComponent self, string database, FilterDefinition<T> filter, UpdateDefinition<T> update, bool isUpsert = false)
		{
			return self.UpdateManyAsync<T>(database, Mongo.ToJson<T>(filter), Mongo.ToJson<T>(update), isUpsert);
		}
		
		public static ETTask<long> UpdateManyAsync<T>(this DBProxyComponent self, string database, Expression<Func<T, bool>> filter, UpdateDefinition<T> update, bool isUpsert = false)
		{
			return self.UpdateManyAsync(database, new ExpressionFilterDefinition<T>(filter), update, isUpsert);
		}
		
		public static ETTask<long> UpdateManyAsync<T>(this DBProxyComponent self, string database, string filterJson, string updateJson, bool isUpsert = false)
		{
			var tcs = ETTask.Create<long>(true);
			long key = ++self.Cookie;
			self.Tasks.Add(key, tcs);
			self.UpdateManyInner<T>(key, database, filterJson, updateJson, isUpsert).Coroutine();
			return tcs;
		}

		private static async ETVoid UpdateManyInner<T>(this DBProxyComponent self, long key, string database, string filterJson, string updateJson, bool isUpsert = false)
		{
			try
			{
				var result = (DBUpdateManyResponse)await App.GetSession(self.Address).Call(new DBUpdateManyRequest
				{
					Database = database,
					Collection = typeof (T).Name,
					FilterJson = filterJson,
					UpdateJson = updateJson,
					IsUpsert = isUpsert
				});
				self.SetResult(key, result.Result);
			}
			catch (Exception e)
			{
				self.SetException(key, e);
			}
		}
		
		/// <summary>
		/// Only the filter becomes JSON; the replacement object itself travels as BSON, built in
		/// ReplaceInner.
		/// </summary>
		public static ETTask<long> ReplaceAsync<T>(this DBProxyComponent self, string database, FilterDefinition<T> filter, T replace, bool isUpsert = false)
		{
			return self.ReplaceAsync<T>(database, Mongo.ToJson<T>(filter), replace, isUpsert);
		}
		
		public static ETTask<long> ReplaceAsync<T>(this DBProxyComponent self, string database, Expression<Func<T, bool>> filter, T replace, bool isUpsert = false)
		{
			return self.ReplaceAsync(database, new ExpressionFilterDefinition<T>(filter), replace, isUpsert);
		}
		
		public static ETTask<long> ReplaceAsync<T>(this DBProxyComponent self, string database, string filterJson, T replace, bool isUpsert = false)
		{
			var tcs = ETTask.Create<long>(true);
			long key = ++self.Cookie;
			self.Tasks.Add(key, tcs);
			self.ReplaceInner<T>(key, database, filterJson, replace, isUpsert).Coroutine();
			return tcs;
		}

		private static async ETVoid ReplaceInner<T>(this DBProxyComponent self, long key, string database, string filterJson, T document, bool isUpsert = false)
		{
			try
			{
				var result = (DBReplaceResponse)await App.GetSession(self.Address).Call(new DBReplaceRequest
				{
					Database = database,
					Collection = typeof (T).Name,
					FilterJson = filterJson,
					Document = MongoValue<T>.ToBson(document),
					IsUpsert = isUpsert
				});
				self.SetResult(key, result.Result);
			}
			catch (Exception e)
			{
				self.SetException(key, e);
			}
		}
		
		/// <summary>
		/// sort and project default to null and still pass through Mongo.ToJson in the next
		/// overload, so the server receives whatever that call yields for null.
		/// </summary>
		public static ETTask<T> FindAsync<T>(this DBProxyComponent self, string database, Expression<Func<T, bool>> filter, SortDefinition<T> sort = null, ProjectionDefinition<T> project = null)
		{
			return self.FindAsync(database, new ExpressionFilterDefinition<T>(filter), sort, project);
		}
		
		public static ETTask<T> FindAsync<T>(this DBProxyComponent self, string database, FilterDefinition<T> filter, SortDefinition<T> sort = null, ProjectionDefinition<T> project = null)
		{
			return self.FindAsync<T>(database, Mongo.ToJson<T>(filter), Mongo.ToJson<T>(sort), Mongo.ToJson<T>(project));
		}
		
		public static ETTask<T> FindAsync<T>(this DBProxyComponent self, string database, string filterJson, string sortJson = null, string projectJson = null)
		{	
			var tcs = ETTask.Create<T>(true);
			long key = ++self.Cookie;
			self.Tasks.Add(key, tcs);
			self.FindInner<T>(key, database, filterJson, sortJson, projectJson).Coroutine();
			return tcs;
		}

		/// <summary>
		/// Decodes the single returned document from BSON into T with MongoValue&lt;T&gt;, then
		/// completes the task with it.
		/// </summary>
		private static async ETVoid FindInner<T>(this DBProxyComponent self, long key, string database, string filterJson, string sortJson, string projectJson)
		{
			try
			{
				var result = MongoValue<T>.FromBson((await App.GetSession(self.Address).Call(new DBFindRequest
				{
					Database = database, 
					Collection = typeof (T).Name,
					FilterJson = filterJson,
					SortJson = sortJson,
					ProjectJson = projectJson
				}) as DBFindResponse).Document);
				self.SetResult(key, result);
			}
			catch (Exception e)
			{
				self.SetException(key, e);
			}
		}

		/// <summary>
		/// limit defaults to 500 and skip to 0, and both are forwarded unchanged. With pages of
		/// 500, the third page is skip 1000, limit 500.
		/// </summary>
		public static ETTask<List<T>> FindManyAsync<T>(this DBProxyComponent self, string database, Expression<Func<T, bool>> filter, SortDefinition<T> sort = null, 
			ProjectionDefinition<T> project = null, int limit = 500, int skip = 0)
		{
			return self.FindManyAsync(database, new ExpressionFilterDefinition<T>(filter), sort, project, limit, skip);
		}
		
		public static ETTask<List<T>> FindManyAsync<T>(this DBProxyComponent self, string database, FilterDefinition<T> filter, SortDefinition<T> sort = null, 
			ProjectionDefinition<T> project = null, int limit = 500, int skip = 0)
		{
			return self.FindManyAsync<T>(database, Mongo.ToJson<T>(filter), Mongo.ToJson<T>(sort), Mongo.ToJson<T>(project), limit, skip);
		}
		
		public static ETTask<List<T>> FindManyAsync<T>(this DBProxyComponent self, string database, string filterJson, string sortJson = null, string projectJson = null, int limit = 500, int skip = 0)
		{		
			var tcs = ETTask.Create<List<T>>(true);
			long key = ++self.Cookie;
			self.Tasks.Add(key, tcs);
			self.FindManyInner<T>(key, database, filterJson, sortJson, projectJson, limit, skip).Coroutine();
			return tcs;
		}

		private static async ETVoid FindManyInner<T>(this DBProxyComponent self, long key, string database, string filterJson, string sortJson, string projectJson, int limit, int skip)
		{
			try
			{
				// Decodes the returned list with MongoList<T>, the same helper InsertManyInner
				// uses to encode.
				var result = MongoList<T>.FromBson((await App.GetSession(self.Address).Call(new DBFindManyRequest
				{
					Database = database, 
					Collection = typeof (T).Name,
					FilterJson = filterJson,
					SortJson = sortJson,
					ProjectJson = projectJson,
					Limit = limit,
					Skip = skip
				}) as DBFindManyResponse).Documents);
				self.SetResult(key, result);
			}
			catch (Exception e)
			{
				self.SetException(key, e);
			}
		}
		
		/// <summary>
		/// Same overload chain again; the awaited long is the server's Result for this filter.
		/// </summary>
		public static ETTask<long> CountAsync<T>(this DBProxyComponent self, string database, FilterDefinition<T> filter)
		{
			return self.CountAsync<T>(database, Mongo.ToJson<T>(filter));
		}
		
		public static ETTask<long> CountAsync<T>(this DBProxyComponent self, string database, Expression<Func<T, bool>> filter)
		{
			return self.CountAsync(database, new ExpressionFilterDefinition<T>(filter));
		}
		
		public static ETTask<long> CountAsync<T>(this DBProxyComponent self, string database, string filterJson)
		{
			var tcs = ETTask.Create<long>(true);
			long key = ++self.Cookie;
			self.Tasks.Add(key, tcs);
			self.CountInner<T>(key, database, filterJson).Coroutine();
			return tcs;
		}

		private static async ETVoid CountInner<T>(this DBProxyComponent self, long key, string database, string filterJson)
		{
			try
			{
				var result = (DBCountResponse)await App.GetSession(self.Address).Call(new DBCountRequest
				{
					Database = database, 
					Collection = typeof (T).Name,
					FilterJson = filterJson,
				});
				self.SetResult(key, result.Result);
			}
			catch (Exception e)
			{
				self.SetException(key, e);
			}
		}
		
		/// <summary>
		/// Takes no filter at all: only the database and the collection named after T are sent.
		/// </summary>
		public static ETTask<long> TotalAsync<T>(this DBProxyComponent self, string database)
		{
			var tcs = ETTask.Create<long>(true);
			long key = ++self.Cookie;
			self.Tasks.Add(key, tcs);
			self.TotalInner<T>(key, database).Coroutine();
			return tcs;
		}

		private static async ETVoid TotalInner<T>(this DBProxyComponent self, long key, string database)
		{
			try
			{
				var result = (DBTotalResponse)await App.GetSession(self.Address).Call(new DBTotalRequest
				{
					Database = database, 
					Collection = typeof (T).Name,
				});
				self.SetResult(key, result.Result);
			}
			catch (Exception e)
			{
				self.SetException(key, e);
			}
		}
    }
}
