/*
 * Declares the asynchronous MongoDB operations a concrete proxy must supply: insert, delete,
 * update, replace, find and count. Each comes in an expression-filter overload and a
 * FilterDefinition overload. The virtual Save, Query and QueryList helpers build Id-based filters
 * and route them through ReplaceAsync, FindAsync and FindManyAsync, so they work with any subclass
 * and may be overridden. Database is left for subclasses to set, and nothing here reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MongoDB.Driver;

namespace ETModel
{
    public abstract class IMongoDBProxy
    {
        protected string Database;
        
        #region 插入
        public abstract ETTask InsertAsync<T>(T value);
        public abstract ETTask InsertManyAsync<T>(List<T> values);
        #endregion

        #region 删除
        public abstract ETTask<long> DeleteAsync<T>(Expression<Func<T, bool>> filter);
        public abstract ETTask<long> DeleteAsync<T>(FilterDefinition<T> filter);
        public abstract ETTask<long> DeleteManyAsync<T>(Expression<Func<T, bool>> filter);
        public abstract ETTask<long> DeleteManyAsync<T>(FilterDefinition<T> filter);
        #endregion

        #region 更新
        /// <summary>
        /// isUpsert defaults to false for the update methods, while the Replace overloads below
        /// default to true.
        /// </summary>
        public abstract ETTask<long> UpdateAsync<T>(Expression<Func<T, bool>> filter, UpdateDefinition<T> update, bool isUpsert = false);
        public abstract ETTask<long> UpdateAsync<T>(FilterDefinition<T> filter, UpdateDefinition<T> update, bool isUpsert = false);
        public abstract ETTask<long> UpdateManyAsync<T>(Expression<Func<T, bool>> filter, UpdateDefinition<T> update, bool isUpsert = false);
        public abstract ETTask<long> UpdateManyAsync<T>(FilterDefinition<T> filter, UpdateDefinition<T> update, bool isUpsert = false);
        public abstract ETTask<long> ReplaceAsync<T>(Expression<Func<T, bool>> filter, T replace, bool isUpsert = true);
        public abstract ETTask<long> ReplaceAsync<T>(FilterDefinition<T> filter, T replace, bool isUpsert = true);
        #endregion

        #region 查询
        public abstract ETTask<T> FindAsync<T>(Expression<Func<T, bool>> filter, SortDefinition<T> sort = null, ProjectionDefinition<T> project = null);
        public abstract ETTask<T> FindAsync<T>(FilterDefinition<T> filter, SortDefinition<T> sort = null, ProjectionDefinition<T> project = null);
        /// <summary>
        /// The defaults pass a limit of 500 and a skip of 0; QueryList supplies neither, so it uses
        /// them.
        /// </summary>
        public abstract ETTask<List<T>> FindManyAsync<T>(Expression<Func<T, bool>> filter, SortDefinition<T> sort = null, ProjectionDefinition<T> project = null, int limit = 500, int skip = 0);
        public abstract ETTask<List<T>> FindManyAsync<T>(FilterDefinition<T> filter, SortDefinition<T> sort = null, ProjectionDefinition<T> project = null, int limit = 500, int skip = 0);
        #endregion

        #region 计数统计
        public abstract ETTask<long> CountAsync<T>(Expression<Func<T, bool>> filter);
        public abstract ETTask<long> CountAsync<T>(FilterDefinition<T> filter);
        public abstract ETTask<long> TotalAsync<T>();
        #endregion

        #region 基本操作
        /// <summary>
        /// 保存数据库对象
        /// <para>没有则添加，有则覆盖</para>
        /// </summary>
        public virtual ETTask Save<T>(T component) where T : ComponentWithId
        {
            // Upserts by Id: the filter matches the stored document with the same Id, and isUpsert
            // true makes the replace insert the component when none matches.
            return this.ReplaceAsync<T>(x => x.Id == component.Id, component, true);
        }

        /// <summary>
        /// 根据Id获取数据
        /// </summary>
        public virtual ETTask<T> Query<T>(long id) where T : ComponentWithId
        {
            // No sort or projection is passed, so FindAsync receives its null defaults.
            return this.FindAsync<T>(x => x.Id == id);
        }

        /// <summary>
        /// 根据Id批量获取数据
        /// </summary>
        public virtual ETTask<List<T>> QueryList<T>(IList<long> ids) where T : ComponentWithId
        {
            // Builds an $in filter on Id, which selects the FilterDefinition overload of
            // FindManyAsync; the default limit of 500 is passed whatever the number of ids.
            return this.FindManyAsync(Builders<T>.Filter.In(x => x.Id, ids));
        }
        #endregion
    }
}
