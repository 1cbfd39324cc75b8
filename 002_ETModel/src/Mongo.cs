/*
 * Gathers static access points for database work: proxy instances for log, common, charge and
 * admin data, the DB proxy component, and the direct DBComponent that DBComponent.Awake stores in
 * Client. Shortcut methods return the driver's Builders<T> factories for filters, updates, sorts,
 * projections and index keys. ToJson extensions render those definitions to JSON text through the
 * global BSON serializer registry. MongoList<T> and MongoValue<T> wrap a list or a single value in
 * a Value field so it can round-trip through BSON as a document.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Driver;
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// 数据库工具类 ps:数据库可以用Db,但part部分名字包含Db,所以简化为Mongo
    /// </summary>
    public static class Mongo
    {
        /// <summary>
        /// 日志服务
        /// </summary>
        public static IMongoDBProxy Log;

        /// <summary>
        /// 普通数据库接口
        /// </summary>
        public static IMongoDBProxy Common;
        
        /// <summary>
        /// 充值服务数据库接口
        /// </summary>
        public static IMongoDBProxy Charge;
        
        /// <summary>
        /// 运营服务数据库接口
        /// </summary>
        public static IMongoDBProxy Admin;

        /// <summary>
        /// DBProxy
        /// </summary>
        public static DBProxyComponent DBProxy;
        
        
        /// <summary>
        /// 单机DB(用于直连，默认当前私服，如需测试登陆)
        /// </summary>
        public static DBComponent Client;

        #region 构造器
        /// <summary>
        /// 条件过滤器构造器
        /// </summary>
        public static FilterDefinitionBuilder<T> Filter<T>() => Builders<T>.Filter;

        /// <summary>
        /// 值更新器构造器
        /// </summary>
        public static UpdateDefinitionBuilder<T> Updater<T>() => Builders<T>.Update;

        /// <summary>
        /// 值排序构造器
        /// </summary>
        public static SortDefinitionBuilder<T> Sort<T>() => Builders<T>.Sort;

        /// <summary>
        /// 影射构造器
        /// </summary>
        public static ProjectionDefinitionBuilder<T> Projection<T>() => Builders<T>.Projection;

        /// <summary>
        /// 索引构造器
        /// </summary>
        public static IndexKeysDefinitionBuilder<T> IndexKeys<T>() => Builders<T>.IndexKeys;
        #endregion

        #region 扩展方法
        /// <summary>
        /// Renders with the serializer registered for T, so member names map to stored element
        /// names. Null input returns null instead of throwing.
        /// </summary>
        public static string ToJson<T>(this FilterDefinition<T> self)
        {
            if(self == null) return null;

            // BsonSerializer.SerializerRegistry is process-wide, so any serializer or class map
            // registered before this call affects the output.
            IBsonSerializerRegistry serializerRegistry = BsonSerializer.SerializerRegistry;
            IBsonSerializer<T> documentSerializer = serializerRegistry.GetSerializer<T>();
            return self.Render(documentSerializer, serializerRegistry).ToString();
        }
        public static string ToJson<T>(this UpdateDefinition<T> self)
        {
            if (self == null) return null;

            IBsonSerializerRegistry serializerRegistry = BsonSerializer.SerializerRegistry;
            IBsonSerializer<T> documentSerializer = serializerRegistry.GetSerializer<T>();
            
            return self.Render(documentSerializer, serializerRegistry).ToString();
        }
        public static string ToJson<T>(this SortDefinition<T> self)
        {
            if (self == null) return null;

            IBsonSerializerRegistry serializerRegistry = BsonSerializer.SerializerRegistry;
            IBsonSerializer<T> documentSerializer = serializerRegistry.GetSerializer<T>();
            return self.Render(documentSerializer, serializerRegistry).ToString();
        }
        public static string ToJson<T>(this ProjectionDefinition<T> self)
        {
            if (self == null) return null;

            IBsonSerializerRegistry serializerRegistry = BsonSerializer.SerializerRegistry;
            IBsonSerializer<T> documentSerializer = serializerRegistry.GetSerializer<T>();
            return self.Render(documentSerializer, serializerRegistry).ToString();
        }
        /// <summary>
        /// Index key definitions render the same way, for example {"Id": 1} for an ascending key on
        /// Id.
        /// </summary>
        public static string ToJson<T>(this IndexKeysDefinition<T> self)
        {
            if (self == null) return null;

            IBsonSerializerRegistry serializerRegistry = BsonSerializer.SerializerRegistry;
            IBsonSerializer<T> documentSerializer = serializerRegistry.GetSerializer<T>();
            
            return self.Render(documentSerializer, serializerRegistry).ToString();

        }
        #endregion
    }

    /// <summary>
    /// A top-level BSON value must be a document, so the list is carried inside the Value field;
    /// ToBson and FromBson must both go through this wrapper.
    /// </summary>
    public class MongoList<T>
    {
        public List<T> Value;

        public static List<T> FromBson(byte[] bytes)
        {
            // Deserializes into the wrapper type and returns only its Value, so the bytes are
            // expected to hold a document with a Value element.
            var nbt = (MongoList<T>)MongoHelper.FromBson(typeof(MongoList<T>), bytes);
            return nbt.Value;
        }

        public static byte[] ToBson(List<T> value)
        {
            MongoList<T> nbt = new MongoList<T> { Value = value };
            // ToBson here is the driver's extension method on objects, serializing the wrapper as
            // a document shaped like { Value: [...] }.
            return nbt.ToBson();
        }
    }

    /// <summary>
    /// The same wrapper idea for a single value, so scalars and strings can be stored as BSON; 5
    /// becomes the document { Value: 5 }.
    /// </summary>
    public class MongoValue<T>
    {
        public T Value;

        public static byte[] ToBson(T value)
        {
            MongoValue<T> nbt = new MongoValue<T> { Value = value };
            return nbt.ToBson();
        }

        public static T FromBson(byte[] bytes)
        {
            var nbt = (MongoValue<T>)MongoHelper.FromBson(typeof(MongoValue<T>), bytes);
            return nbt.Value;
        }
    }
}
