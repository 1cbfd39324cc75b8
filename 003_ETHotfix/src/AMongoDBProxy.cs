/*
 * Gives a database-bound proxy the full set of MongoDB insert, delete, update, replace, find and
 * count operations without any driver code of its own. Every member forwards its arguments to the
 * matching generic method on the shared Mongo.DBProxy, adding this instance's Database as the
 * first argument, and returns that call's task. The filter-based operations come in two overloads
 * each: one takes a LINQ expression and one takes a driver FilterDefinition, so callers can use
 * either style. The class adds no validation, retries or result shaping.
 */
namespace ETHotfix;

using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using ETModel;
using MongoDB.Driver;

/// <summary>
/// Abstract, so it is used only through a derived proxy type.
/// </summary>
public abstract class AMongoDBProxy : IMongoDBProxy
{
    public override ETTask InsertAsync<T>(T value) 
        => Mongo.DBProxy?.InsertAsync(this.Database, value);

    public override ETTask InsertManyAsync<T>(List<T> values) 
        => Mongo.DBProxy?.InsertManyAsync(this.Database, values);

    public override ETTask<long> DeleteAsync<T>(Expression<Func<T, bool>> filter) 
        => Mongo.DBProxy?.DeleteAsync(this.Database, filter);

    public override ETTask<long> DeleteAsync<T>(FilterDefinition<T> filter) 
        => Mongo.DBProxy?.DeleteAsync(this.Database, filter);

    public override ETTask<long> DeleteManyAsync<T>(Expression<Func<T, bool>> filter) 
        => Mongo.DBProxy?.DeleteManyAsync(this.Database, filter);

    public override ETTask<long> DeleteManyAsync<T>(FilterDefinition<T> filter) 
        => Mongo.DBProxy.DeleteManyAsync(this.Database, filter);

    /// <summary>
    /// The Update members default isUpsert to false, while the Replace members below default it to
    /// true. Callers that rely on the default therefore get different upsert behavior between the
    /// two families.
    /// </summary>
    public override ETTask<long> UpdateAsync<T>(Expression<Func<T, bool>> filter, UpdateDefinition<T> update, bool isUpsert = false) 
        => Mongo.DBProxy?.UpdateAsync(this.Database, filter, update, isUpsert);

    public override ETTask<long> UpdateAsync<T>(FilterDefinition<T> filter, UpdateDefinition<T> update, bool isUpsert = false) 
        => Mongo.DBProxy?.UpdateAsync(this.Database, filter, update, isUpsert);

    public override ETTask<long> UpdateManyAsync<T>(Expression<Func<T, bool>> filter, UpdateDefinition<T> update, bool isUpsert = false) 
        => Mongo.DBProxy?.UpdateManyAsync(this.Database, filter, update, isUpsert);

    public override ETTask<long> UpdateManyAsync<T>(FilterDefinition<T> filter, UpdateDefinition<T> update, bool isUpsert = false) 
        => Mongo.DBProxy?.UpdateManyAsync(this.Database, filter, update, isUpsert);

    public override ETTask<long> ReplaceAsync<T>(Expression<Func<T, bool>> filter, T replace, bool isUpsert = true) 
        => Mongo.DBProxy?.ReplaceAsync(this.Database, filter, replace, isUpsert);

    public override ETTask<long> ReplaceAsync<T>(FilterDefinition<T> filter, T replace, bool isUpsert = true) 
        => Mongo.DBProxy?.ReplaceAsync(this.Database, filter, replace, isUpsert);

    /// <summary>
    /// FindAsync yields a single T and FindManyAsync a list. When sort and project are omitted,
    /// they are forwarded as null.
    /// </summary>
    public override ETTask<T> FindAsync<T>(Expression<Func<T, bool>> filter, SortDefinition<T> sort = null, ProjectionDefinition<T> project = null) 
        => Mongo.DBProxy?.FindAsync(this.Database, filter, sort, project);

    public override ETTask<T> FindAsync<T>(FilterDefinition<T> filter, SortDefinition<T> sort = null, ProjectionDefinition<T> project = null) 
        => Mongo.DBProxy?.FindAsync(this.Database, filter, sort, project);

    /// <summary>
    /// limit defaults to 500 and skip to 0, and both are passed through unchanged. A caller reading
    /// the second page of 500 would pass skip 500.
    /// </summary>
    public override ETTask<List<T>> FindManyAsync<T>(Expression<Func<T, bool>> filter, SortDefinition<T> sort = null, ProjectionDefinition<T> project = null, int limit = 500,
        int skip = 0) 
        => Mongo.DBProxy?.FindManyAsync(this.Database, filter, sort, project, limit, skip);

    public override ETTask<List<T>> FindManyAsync<T>(FilterDefinition<T> filter, SortDefinition<T> sort = null, ProjectionDefinition<T> project = null, int limit = 500,
        int skip = 0) 
        => Mongo.DBProxy?.FindManyAsync(this.Database, filter, sort, project, limit, skip);

    public override ETTask<long> CountAsync<T>(Expression<Func<T, bool>> filter) 
        => Mongo.DBProxy?.CountAsync(this.Database, filter);

    public override ETTask<long> CountAsync<T>(FilterDefinition<T> filter) 
        => Mongo.DBProxy?.CountAsync(this.Database, filter);

    /// <summary>
    /// Takes no filter, so only the type parameter selects what is counted.
    /// </summary>
    public override ETTask<long> TotalAsync<T>()
        => Mongo.DBProxy?.TotalAsync<T>(this.Database);
}
