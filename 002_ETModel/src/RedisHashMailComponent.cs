/*
 * Registers two awake systems that forward a database type and mail type to
 * RedisHashMailComponent.Awake. The two-argument form passes false for mustBackup, while the
 * three-argument form lets the caller choose.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
        [ObjectSystem]
        public class RedisHashMailAwakeSystem : AwakeSystem<RedisHashMailComponent, string, string>
        {
            public override void Awake(RedisHashMailComponent self, string dbType, string mailType)
            {
                self.Awake(dbType, mailType, false);
            }
        }

        [ObjectSystem]
        public class RedisHashMailAwake2System : AwakeSystem<RedisHashMailComponent, string, string, bool>
        {
            public override void Awake(RedisHashMailComponent self, string dbType, string mailType, bool mustBackup)
            {
                self.Awake(dbType, mailType, mustBackup);
            }
        }


}
