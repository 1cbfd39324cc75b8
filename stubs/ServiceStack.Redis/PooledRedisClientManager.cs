// Stands in for ServiceStack.Redis's PooledRedisClientManager: one StackExchange.Redis connection shared by the clients it hands out.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using StackExchange.Redis;

namespace ServiceStack.Redis
{
	public class PooledRedisClientManager : IDisposable
	{
		private readonly Lazy<ConnectionMultiplexer> connection;
		private readonly int db;
		private readonly int poolSize;

		/// <param name="readWriteHosts">"host:port" or "password@host:port"; the first one is used.</param>
		/// <param name="readOnlyHosts">Not used: reads go to the same server.</param>
		/// <param name="config">Not used.</param>
		public PooledRedisClientManager(string[] readWriteHosts, string[] readOnlyHosts, object config, long? initialDb, int? poolSizeMultiplier, int? poolTimeOutSeconds)
		{
			string host = readWriteHosts[0];
			// Not connecting yet is no failure: the connection keeps trying, as a pool would.
			var options = new ConfigurationOptions { AllowAdmin = true, AbortOnConnectFail = false };
			int at = host.LastIndexOf('@');
			if (at >= 0)
			{
				options.Password = host.Substring(0, at);
				host = host.Substring(at + 1);
			}
			options.EndPoints.Add(host);
			if (poolTimeOutSeconds.HasValue)
				options.ConnectTimeout = options.SyncTimeout = options.AsyncTimeout = poolTimeOutSeconds.Value * 1000;
			this.db = (int)(initialDb ?? 0);
			this.poolSize = poolSizeMultiplier ?? 0;
			this.connection = new Lazy<ConnectionMultiplexer>(() => ConnectionMultiplexer.Connect(options));
		}

		internal IServer Server => this.connection.Value.GetServer(this.connection.Value.GetEndPoints()[0]);

		public IRedisClient GetClient()
		{
			Interlocked.Increment(ref RedisStats.TotalClientsCreated);
			return new RedisClient(this, this.connection.Value.GetDatabase(this.db), this.db);
		}

		public Task<IRedisClientAsync> GetClientAsync(CancellationToken token = default)
		{
			return Task.FromResult<IRedisClientAsync>(this.GetClient());
		}

		public Dictionary<string, string> GetStats()
		{
			ConnectionMultiplexer c = this.connection.IsValueCreated ? this.connection.Value : null;
			return new Dictionary<string, string>
			{
				["db"] = this.db.ToString(),
				["poolSize"] = this.poolSize.ToString(),
				["connected"] = (c?.IsConnected ?? false).ToString(),
				["operationCount"] = (c?.OperationCount ?? 0).ToString(),
			};
		}

		public void Dispose()
		{
			if (this.connection.IsValueCreated)
				this.connection.Value.Dispose();
		}
	}
}
