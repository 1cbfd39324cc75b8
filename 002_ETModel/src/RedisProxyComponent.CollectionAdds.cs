/*
 * Forwards list, set and sorted-set additions to Redis, taking a fresh client from Manager for
 * each call. Every method awaits a client with the caller's token, issues one ServiceStack
 * command, and disposes the client on return. Range methods send a whole collection in one
 * command.
 */
using System.Collections.Generic;
using System.Threading;
using ServiceStack.Redis;
using ServiceStack.Text;

namespace ETModel;

public partial class RedisProxyComponent: Component
{
    public async ETTask ListAddAsync(string listId, string value, CancellationToken token)
    {
        // await using disposes the client even when the add throws or the token cancels.
        await using var client = await Manager.GetClientAsync(token);
        await client.AddItemToListAsync(listId, value, token);
    }

    public async ETTask SetAddAsync(string setId, string item, CancellationToken token)
    {
        await using var client = await Manager.GetClientAsync(token);
        await client.AddItemToSetAsync(setId, item, token);
    }

    /// <summary>
    /// Score orders the member in the set; adding an existing member again updates its score
    /// instead of duplicating it.
    /// </summary>
    public async ETTask<bool> SortedSetAddAsync(string setId, string item, double score, CancellationToken token)
    {
        await using var client = await Manager.GetClientAsync(token);
        return await client.AddItemToSortedSetAsync(setId, item, score, token);
    }

    public async ETTask ListAddRangeAsync(string listId, List<string> values, CancellationToken token)
    {
        await using var client = await Manager.GetClientAsync(token);
        await client.AddRangeToListAsync(listId, values, token);
    }

    public async ETTask SetAddRange(string setId, List<string> items, CancellationToken token)
    {
        await using var client = await Manager.GetClientAsync(token);
        await client.AddRangeToSetAsync(setId, items, token);
    }

    public async ETTask<long> SortedSetAddRange(string setId, IEnumerable<KeyValuePair<string, double>> items,
            CancellationToken token)
    {
        await using var client = await Manager.GetClientAsync(token);
        // Casts to the concrete RedisClient to reach its member-score range overload.
        return await (client as RedisClient).AddRangeToSortedSetAsync(setId, items, token);
    }

    public async ETTask<long> SortedSetAddRange(string setId, IEnumerable<KeyValuePair<string, long>> items,
        CancellationToken token)
    {
        await using var client = await Manager.GetClientAsync(token);
        // Same as the double overload, but scores arrive as long values.
        return await (client as RedisClient).AddRangeToSortedSetAsync(setId, items, token);
    }
}
