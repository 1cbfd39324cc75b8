/*
 * Wraps MongoDB driver collection calls as DBComponent extension methods. Each one resolves the
 * collection name, takes a worker from the component's Executor for the length of one driver call,
 * and turns the driver result into a count, a document, a list or an index name. Overloads that
 * take a lambda or a JSON string wrap it in an ExpressionFilterDefinition or JsonFilterDefinition
 * and forward to the FilterDefinition form, so the naming and worker rules live in one place.
 * Unload polls until the executor reports empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ETModel;
using MongoDB.Bson;
using MongoDB.Driver;

namespace ETHotfix
{
    public static class DBComponentSystem
    {
        /// <summary>
        /// Polls Executor.Empty every 100 ms rather than awaiting a signal, and returns only once
        /// it is true, so new work that keeps arriving keeps it waiting. The log lines read
        /// "waiting for data to be written to MongoDB" and "all data has been written to MongoDB".
        /// </summary>
        public static async ETTask Unload(this DBComponent self)
        {
            Log.Info("等待数据写入MongoDB。");
            
            while (!self.Executor.Empty)
            {
                await TimerComponent.Instance.WaitAsync(100);
            }
            
            Log.Info("数据已全部写入MongoDB。");
        }

        /// <summary>
        /// Obtains a CorWorker from Executor.Wait keyed by the operation name. Each caller holds it
        /// in a using block for exactly one driver call, so it is disposed when that block exits,
        /// including when the call throws.
        /// </summary>
        private static ETTask<CorWorker> Wait(this DBComponent self, string name, long index = -1) => self.Executor.Wait(name);

        /// <summary>
        /// A null or empty collection name falls back to the type name of T.
        /// InsertAsync&lt;BsonDocument&gt;(db, doc) with no collection writes to a collection named
        /// "BsonDocument", while a call that passes "players" keeps "players".
        /// </summary>
        private static string NotEmpty<T>(string collection) => string.IsNullOrEmpty(collection) ? typeof(T).Name : collection;

        /// <summary>
        /// Turns the resolved collection name into a long by taking the absolute value of its
        /// string hash code. String hash codes are not guaranteed to be stable between processes,
        /// so the value is only comparable within one process.
        /// </summary>
        private static long INDEX(string collection) => Math.Abs(collection.GetHashCode());

        public static async ETTask InsertAsync<T>(this DBComponent self, string database, T document, string collection = null)
        {
            collection = NotEmpty<T>(collection);
            // Every operation here follows the same order: resolve the name first so that INDEX
            // and GetCollection see the same string, then acquire the worker, then touch the
            // collection.
            using (await self.Wait("MongoInsertAsync", INDEX(collection)))
            {
                var mongoCollection = self.GetCollection<T>(database, collection);
                await mongoCollection.InsertOneAsync(document);
            }
        }

        public static async ETTask InsertManyAsync<T>(this DBComponent self, string database, IEnumerable<T> documents, string collection = null)
        {
            collection = NotEmpty<T>(collection);

            using (await self.Wait("MongoInsertManyAsync", INDEX(collection)))
            {
                var mongoCollection = self.GetCollection<T>(database, collection);
                // A lazily built documents sequence is enumerated by the driver while the worker
                // is still held.
                await mongoCollection.InsertManyAsync(documents);
            }
        }

        public static async ETTask<long> DeleteAsync<T>(this DBComponent self, string database, FilterDefinition<T> filter, string collection = null)
        {
            collection = NotEmpty<T>(collection);

            using (await self.Wait("MongoDeleteAsync", INDEX(collection)))
            {
                // DeleteOneAsync removes at most one matching document, so an acknowledged result
                // here is 0 or 1.
                var result = await self.GetCollection<T>(database, collection).DeleteOneAsync(filter);
                // An unacknowledged write concern gives the driver no DeletedCount, so -1 is
                // returned; it cannot collide with a real count.
                return result.IsAcknowledged ? result.DeletedCount : -1;
            }
        }

        /// <summary>
        /// The lambda is wrapped in an ExpressionFilterDefinition, which the driver translates to a
        /// MongoDB query when the call runs.
        /// </summary>
        public static ETTask<long> DeleteAsync<T>(this DBComponent self, string database, Expression<Func<T, bool>> filter, string collection = null)
            => self.DeleteAsync(database, new ExpressionFilterDefinition<T>(filter), collection);

        /// <summary>
        /// The explicit &lt;T&gt; is needed because a JSON string such as "{ level: { $lt: 5 } }"
        /// gives the compiler nothing to infer T from.
        /// </summary>
        public static ETTask<long> DeleteAsync<T>(this DBComponent self, string database, string filterJson, string collection = null)
            => self.DeleteAsync<T>(database, new JsonFilterDefinition<T>(filterJson), collection);

        public static async ETTask<long> DeleteManyAsync<T>(this DBComponent self, string database, FilterDefinition<T> filter, string collection = null)
        {
            collection = NotEmpty<T>(collection);

            using (await self.Wait("MongoDeleteManyAsync", INDEX(collection)))
            {
                var result = await self.GetCollection<T>(database, collection).DeleteManyAsync(filter);
                // Unlike DeleteAsync, every matching document is removed; an empty filter "{}"
                // matches the whole collection.
                return result.IsAcknowledged ? result.DeletedCount : -1;
            }
        }

        public static ETTask<long> DeleteManyAsync<T>(this DBComponent self, string database, Expression<Func<T, bool>> filter, string collection = null)
            => self.DeleteManyAsync(database, new ExpressionFilterDefinition<T>(filter), collection);

        public static ETTask<long> DeleteManyAsync<T>(this DBComponent self, string database, string filterJson, string collection = null)
            => self.DeleteManyAsync<T>(database, new JsonFilterDefinition<T>(filterJson), collection);

        public static async ETTask<long> UpdateAsync<T>(this DBComponent self, string database, FilterDefinition<T> filter, UpdateDefinition<T> update, bool isUpsert = false, string collection = null)
        {
            collection = NotEmpty<T>(collection);

            using (await self.Wait("MongoUpdateAsync", INDEX(collection)))
            {
                var result = await self.GetCollection<T>(database, collection).UpdateOneAsync(filter, update, new UpdateOptions() { IsUpsert = isUpsert });
                // ModifiedCount counts only documents actually changed. An update that sets a
                // field to its current value yields 0, and an upsert that inserts a new document
                // also yields 0 rather than 1.
                return result.IsAcknowledged ? result.ModifiedCount : -1;
            }
        }

        public static ETTask<long> UpdateAsync<T>(this DBComponent self, string database, Expression<Func<T, bool>> filter, UpdateDefinition<T> update, bool isUpsert = false, string collection = null)
            => self.UpdateAsync(database, new ExpressionFilterDefinition<T>(filter), update, isUpsert, collection);

        /// <summary>
        /// updateJson is passed where an UpdateDefinition&lt;T&gt; is expected, through the
        /// driver's implicit string conversion, so both the filter and the update can be given as
        /// JSON.
        /// </summary>
        public static ETTask<long> UpdateAsync<T>(this DBComponent self, string database, string filterJson, string updateJson, bool isUpsert = false, string collection = null)
            => self.UpdateAsync(database, new JsonFilterDefinition<T>(filterJson), updateJson, isUpsert, collection);

        public static async ETTask<long> UpdateManyAsync<T>(this DBComponent self, string database, FilterDefinition<T> filter, UpdateDefinition<T> update, bool isUpsert = false, string collection = null)
        {
            collection = NotEmpty<T>(collection);

            using (await self.Wait("MongoUpdateManyAsync", INDEX(collection)))
            {
                var result = await self.GetCollection<T>(database, collection).UpdateManyAsync(filter, update, new UpdateOptions() { IsUpsert = isUpsert });
                // Uses the same counting rule as UpdateAsync, summed over all matches: 10 matched
                // documents, 3 of which already hold the new values, return 7.
                return result.IsAcknowledged ? result.ModifiedCount : -1;
            }
        }

        public static ETTask<long> UpdateManyAsync<T>(this DBComponent self, string database, Expression<Func<T, bool>> filter, UpdateDefinition<T> update, bool isUpsert = false, string collection = null)
            => self.UpdateManyAsync(database, new ExpressionFilterDefinition<T>(filter), update, isUpsert, collection);

        public static ETTask<long> UpdateManyAsync<T>(this DBComponent self, string database, string filterJson, string updateJson, bool isUpsert = false, string collection = null)
            => self.UpdateManyAsync(database, new JsonFilterDefinition<T>(filterJson), updateJson, isUpsert, collection);

        /// <summary>
        /// isUpsert defaults to true here, unlike the update methods. A filter that matches nothing
        /// therefore inserts replace as a new document, and that insert reports ModifiedCount 0.
        /// </summary>
        public static async ETTask<long> ReplaceAsync<T>(this DBComponent self, string database, FilterDefinition<T> filter, T replace, bool isUpsert = true, string collection = null)
        {
            collection = NotEmpty<T>(collection);

            using (await self.Wait("MongoReplaceAsync", INDEX(collection)))
            {
                var result = await self.GetCollection<T>(database, collection).ReplaceOneAsync(filter, replace, new ReplaceOptions() { IsUpsert = isUpsert });
                return result.IsAcknowledged ? result.ModifiedCount : -1;
            }
        }

        public static ETTask<long> ReplaceAsync<T>(this DBComponent self, string database, Expression<Func<T, bool>> filter, T replace, bool isUpsert = true, string collection = null)
            => self.ReplaceAsync(database, new ExpressionFilterDefinition<T>(filter), replace, isUpsert, collection);

        public static ETTask<long> ReplaceAsync<T>(this DBComponent self, string database, string filterJson, T replace, bool isUpsert = true, string collection = null)
            => self.ReplaceAsync(database, new JsonFilterDefinition<T>(filterJson), replace, isUpsert, collection);

        public static async ETTask<T> FindAsync<T>(this DBComponent self, string database, FilterDefinition<T> filter, SortDefinition<T> sort = null, ProjectionDefinition<T, T> project = null, string collection = null)
        {
            collection = NotEmpty<T>(collection);

            using (await self.Wait("MongoFindAsync", INDEX(collection)))
            {
                // Limit = 1 asks the server for at most one document. With a sort it is the first
                // in that order; with none, it is whichever the server returns first.
                var findOptions = new FindOptions<T>() { Limit = 1, Sort = sort, Projection = project };
                // The cursor is disposed once the first document is read. FirstOrDefaultAsync
                // yields default(T) when nothing matches, which is null for reference types such
                // as BsonDocument.
                using (var cursor = await self.GetCollection<T>(database, collection).FindAsync(filter, findOptions))
                    return await cursor.FirstOrDefaultAsync();
            }
        }

        public static ETTask<T> FindAsync<T>(this DBComponent self, string database, Expression<Func<T, bool>> filter, SortDefinition<T> sort = null, ProjectionDefinition<T> project = null, string collection = null)
            => self.FindAsync(database, new ExpressionFilterDefinition<T>(filter), sort, (ProjectionDefinition<T, T>)project, collection);

        /// <summary>
        /// sortJson and projectJson go through the driver's implicit string conversions to
        /// SortDefinition and ProjectionDefinition.
        /// </summary>
        public static ETTask<T> FindAsync<T>(this DBComponent self, string database, string filterJson, string sortJson = null, string projectJson = null, string collection = null)
            => self.FindAsync<T>(database, new JsonFilterDefinition<T>(filterJson), sortJson, projectJson, collection);

        /// <summary>
        /// The defaults (limit 500, skip 0) return at most the first 500 matches. For paging, skip
        /// is the page index times the limit: the third page of 500 is skip 1000, limit 500.
        /// </summary>
        public static async ETTask<List<T>> FindManyAsync<T>(this DBComponent self, string database, FilterDefinition<T> filter, SortDefinition<T> sort = null, ProjectionDefinition<T, T> project = null, int limit = 500, int skip = 0, string collection = null)
        {
            collection = NotEmpty<T>(collection);

            using (await self.Wait("MongoFindManyAsync", INDEX(collection)))
            {
                var findOptions = new FindOptions<T>() { Limit = limit, Skip = skip, Sort = sort, Projection = project };
                // ToListAsync drains the whole cursor into memory while the worker is held.
                using (var cursor = await self.GetCollection<T>(database, collection).FindAsync(filter, findOptions))
                    return await cursor.ToListAsync();
            }
        }

        public static ETTask<List<T>> FindManyAsync<T>(this DBComponent self, string database, Expression<Func<T, bool>> filter, SortDefinition<T> sort = null, ProjectionDefinition<T> project = null, int limit = 500, int skip = 0, string collection = null)
            => self.FindManyAsync(database, new ExpressionFilterDefinition<T>(filter), sort, (ProjectionDefinition<T, T>)project, limit, skip, collection);

        public static ETTask<List<T>> FindManyAsync<T>(this DBComponent self, string database, string filterJson, string sortJson = null, string projectJson = null, int limit = 500, int skip = 0, string collection = null)
            => self.FindManyAsync<T>(database, new JsonFilterDefinition<T>(filterJson), sortJson, projectJson, limit, skip, collection);

        public static async ETTask<long> CountAsync<T>(this DBComponent self, string database, FilterDefinition<T> filter, string collection = null)
        {
            collection = NotEmpty<T>(collection);

            using (await self.Wait("MongoCountAsync", INDEX(collection)))
            {
                // CountDocumentsAsync counts the documents that match the filter, so it is exact;
                // TotalAsync is the unfiltered, metadata-based alternative.
                return await self.GetCollection<T>(database, collection).CountDocumentsAsync(filter);
            }
        }

        public static ETTask<long> CountAsync<T>(this DBComponent self, string database, Expression<Func<T, bool>> filter, string collection = null)
            => self.CountAsync(database, new ExpressionFilterDefinition<T>(filter), collection);

        public static ETTask<long> CountAsync<T>(this DBComponent self, string database, string filterJson, string collection = null)
            => self.CountAsync<T>(database, new JsonFilterDefinition<T>(filterJson), collection);

        public static async ETTask<long> TotalAsync<T>(this DBComponent self, string database, string collection = null)
        {
            collection = NotEmpty<T>(collection);

            // EstimatedDocumentCountAsync reads collection metadata and takes no filter. It is
            // cheap, but it can differ from CountAsync with an empty filter.
            using (await self.Wait("MongoTotalAsync", INDEX(collection)))
                return await self.GetCollection<T>(database, collection).EstimatedDocumentCountAsync();
        }

        /// <summary>
        /// An indexJson such as "{ name: 1 }" becomes the index keys through the driver's implicit
        /// conversion from string to IndexKeysDefinition.
        /// </summary>
        public static ETTask<string> CreateIndexAsync<T>(this DBComponent self, string database, string indexJson, string collection = null)
            => self.CreateIndexAsync<T>(database, new CreateIndexModel<T>(indexJson), collection);

        public static ETTask<string> CreateIndexAsync<T>(this DBComponent self, string database, IndexKeysDefinition<T> definition, string collection = null)
            => self.CreateIndexAsync<T>(database, new CreateIndexModel<T>(definition), collection);

        public static async ETTask<string> CreateIndexAsync<T>(this DBComponent self, string database, CreateIndexModel<T> model, string collection = null)
        {
            collection = NotEmpty<T>(collection);

            using (await self.Wait("MongoCreateIndexAsync", INDEX(collection)))
            {
                // Returns the index name, e.g. "name_1" for an ascending key on name.
                return await self.GetCollection<T>(database, collection).Indexes.CreateOneAsync(model);
            }
        }

        /// <summary>
        /// Select is lazy, so each CreateIndexModel is built only when CreateManyAsync enumerates
        /// the sequence inside the worker's scope.
        /// </summary>
        public static ETTask<IEnumerable<string>> CreateIndexesAsync<T>(this DBComponent self, string database, IEnumerable<string> indexJsons, string collection = null)
            => self.CreateIndexesAsync<T>(database, indexJsons.Select(x => new CreateIndexModel<T>(x)), collection);

        public static async ETTask<IEnumerable<string>> CreateIndexesAsync<T>(this DBComponent self, string database, IEnumerable<CreateIndexModel<T>> models, string collection = null)
        {
            collection = NotEmpty<T>(collection);

            using (await self.Wait("MongoCreateIndexesAsync", INDEX(collection)))
            {
                return await self.GetCollection<T>(database, collection).Indexes.CreateManyAsync(models);
            }
        }

        public static async ETTask<IEnumerable<BsonDocument>> GetIndexesAsync<T>(this DBComponent self, string database, string collection = null)
        {
            collection = NotEmpty<T>(collection);

            using (await self.Wait("MongoGetIndexesAsync", INDEX(collection)))
            {
                // ListAsync yields a cursor of index description documents; ToListAsync drains it
                // before the worker is released.
                return await (await self.GetCollection<T>(database, collection).Indexes.ListAsync()).ToListAsync();
            }
        }

        public static async ETTask DropIndexAsync<T>(this DBComponent self, string database, string name, string collection = null)
        {
            collection = NotEmpty<T>(collection);

            using (await self.Wait("MongoDropIndexAsync", INDEX(collection)))
            {
                // name is an index name, as returned by CreateIndexAsync or listed by
                // GetIndexesAsync, not the key JSON.
                await self.GetCollection<T>(database, collection).Indexes.DropOneAsync(name);
            }
        }

        public static async ETTask DropAllIndexAsync<T>(this DBComponent self, string database, string collection = null)
        {
            collection = NotEmpty<T>(collection);

            using (await self.Wait("MongoDropAllIndexAsync", INDEX(collection)))
            {
                // The server keeps the _id index, so after this call only that index remains.
                await self.GetCollection<T>(database, collection).Indexes.DropAllAsync();
            }
        }
    }
}
