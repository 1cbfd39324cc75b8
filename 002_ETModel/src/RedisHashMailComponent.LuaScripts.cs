/*
 * Redis Lua scripts for a versioned mailbox. Each mailbox keeps a counter field in a version hash
 * and stores entries in a data hash, keyed by the version at which they were written. Writes bump
 * the counter, reads compare a caller version to it, and deletes can move entries into a backup
 * hash.
 */
namespace ETModel
{
    [RedisLua]
    public class RedisLua_SetHashMail : ARedisLua
	{
		protected override string LuaBody { get => @"
local version = redis.call('hincrby', ARGV[2], KEYS[1], 1)
redis.call('hset', ARGV[1], version, ARGV[3])
return version
";}
    }


    [RedisLua]
    public class RedisLua_SetHashMailMulti : ARedisLua
	{
		/// <summary>
		/// Reserves count versions in one increment and numbers the contents consecutively, e.g.
		/// counter 5 with three contents returns 8 and stores fields 6, 7 and 8.
		/// </summary>
		protected override string LuaBody { get => @"
local count = table.getn(ARGV)
local version = redis.call('hincrby', KEYS[2], KEYS[3], count)
local args = {}
for i = 1, count do
    args[2 * i - 1] = version - count + i
    args[2 * i] = ARGV[i]
end
redis.call('hset', KEYS[1], unpack(args))
return version
";}
    }



    [RedisLua]
    public class RedisLua_LoadHashMail : ARedisLua
	{
		protected override string LuaBody { get => @"
local table = {}
local version = redis.call('hget', ARGV[2], KEYS[1])
if not version then
    return nil
end
local currVersion = tonumber(version)
local reqVersion  = tonumber(ARGV[3])
if reqVersion >= currVersion then
    table['version'] = currVersion
    return cjson.encode(table)
end
if redis.call('exists', ARGV[1]) == 1 then
    local list = redis.call('hgetall', ARGV[1])
    table['list'] = list
end
table['version'] = currVersion
return cjson.encode(table)
";}
    }


    [RedisLua]
    public class RedisLua_RemoveHashMailWithBackup : ARedisLua
	{
		/// <summary>
		/// Values are read with hmget before hdel so that only fields that actually existed are
		/// copied to the backup hash. The returned count is the number moved.
		/// </summary>
		protected override string LuaBody { get => @"
local args = {}
local count = 0
local datas = redis.call('hmget', KEYS[1], unpack(ARGV))
for i,v in ipairs(datas) do
    if v then
        count = count + 1
        args[count * 2 - 1] = ARGV[i]
        args[count * 2] = v
    end
end
redis.call('hdel', KEYS[1], unpack(ARGV))
if count > 0 then
    redis.call('hset', KEYS[2], unpack(args))
end
return count
";}
    }



}
