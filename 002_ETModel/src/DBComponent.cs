/*
 * Opens one MongoDB client from the configured connection string and hands out databases and typed
 * collections by name, caching each database handle after its first lookup. The object system
 * forwards the framework's awake call to DBComponent.Awake, which also stores the instance in
 * Mongo.Client, so Awake must run before any GetCollection call.
 */
using MongoDB.Driver;
using System.Collections.Generic;

namespace ETModel
{
    [ObjectSystem]
    public class DbComponentSystem: AwakeSystem<DBComponent>
    {
        public override void Awake(DBComponent self)
        {
            self.Awake();
        }
    }

    public class DBComponent : Component
    {
        public MongoClient Client;
        
        public Dictionary<string, IMongoDatabase> Databases;
        
        public CorExecutor Executor;

        public void Awake()
        {
            // A later Awake on another instance replaces this static reference.
            Mongo.Client = this;
            Executor = new CorExecutor(256);
            this.Databases = new Dictionary<string, IMongoDatabase>();
            this.Client = new MongoClient(App.Config.MongoServer.ConnectString);
        }

        private IMongoDatabase GetDatabase(string type)
        {
            IMongoDatabase database;
            if (!this.Databases.TryGetValue(type, out database))
            {
                // A name not yet cached is fetched from the client once and stored, so later calls
                // with the same name reuse that handle.
                database = Client.GetDatabase(type);
                this.Databases.Add(type, database);
            }
            return database;
        }

        public IMongoCollection<ComponentWithId> GetCollection(string database, string collection)
        {
            return this.GetDatabase(database)?.GetCollection<ComponentWithId>(collection);
        }

        public IMongoCollection<T> GetCollection<T>(string database, string collection)
        {
            if (string.IsNullOrEmpty(collection))
            {
                // A null or empty collection name falls back to the type name, so
                // GetCollection<T>(db, "") reads the collection named after T.
                collection = typeof (T).Name;
            }
            return this.GetDatabase(database)?.GetCollection<T>(collection);
        }
    }
}
