/*
 * Exposes Redis lists, sets and publish/subscribe as message-queue operations on
 * RedisProxyComponent. Each method gets an async client from Manager with the caller's
 * cancellation token, sends one command and disposes the client through await using before
 * returning. No connection or state is kept between calls. Pairing PrependItemToList or
 * PrependRangeToList with PopItemFromList gives first-in-first-out order, because items enter at
 * the left end and leave from the right.
 */
using System;
using System.Collections.Generic;
using ServiceStack;
using ServiceStack.Redis;
using System.Threading;
using CommandLine;

namespace ETModel
{
    public partial class RedisProxyComponent : Component
    {
        /// <summary>
        /// 根据listId从列表右侧弹出消息
        /// </summary>
        /// <param name="listId"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async ETTask<string> PopItemFromList(string listId, CancellationToken token)
        {
            // The result is declared outside the block so it can still be returned after the
            // client has been disposed.
            string msg;
            // The token can cancel the wait for a client as well as the command, and await using
            // disposes the client even if the command throws.
            await using (IRedisClientAsync client = await Manager.GetClientAsync(token))
            {
                // Redis returns nil for an empty or missing list, so callers should expect null
                // instead of waiting for a message.
                msg = await client.PopItemFromListAsync(listId, token);
            }
            return msg;
        }

        /// <summary>
        /// 根据listId从列表右侧推送消息
        /// </summary>
        /// <param name="listId"></param>
        /// <param name="value"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async ETTask PushItemToList(string listId, string value, CancellationToken token)
        {
            await using (IRedisClientAsync client = await Manager.GetClientAsync(token))
            {
                // This appends at the right end, the same end PopItemFromList takes from, so these
                // two methods together give last-in-first-out order.
                await client.PushItemToListAsync(listId, value, token);
            }
        }

        /// <summary>
        /// 根据listId从列表左侧推送消息
        /// </summary>
        /// <param name="listId"></param>
        /// <param name="value"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async ETTask PrependItemToList(string listId, string value, CancellationToken token)
        {
            await using (IRedisClientAsync client = await Manager.GetClientAsync(token))
            {
                // This inserts at the left end, opposite the pop side, which makes the list behave
                // as a first-in-first-out queue.
                await client.PrependItemToListAsync(listId, value, token);
            }
        }

        /// <summary>
        /// 根据listId从列表左侧推送消息
        /// </summary>
        /// <param name="listId"></param>
        /// <param name="values"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async ETTask PrependRangeToList(string listId, List<string> values, CancellationToken token)
        {
            await using (IRedisClientAsync client = await this.Manager.GetClientAsync(token))
            {
                // The whole batch is sent in one call on a single client instead of one call per
                // value.
                await client.PrependRangeToListAsync(listId, values, token);
            }
        }

        /// <summary>
        /// 根据setId随机弹出一个消息
        /// </summary>
        /// <param name="setId"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async ETTask<string> PopItemFromSet(string setId, CancellationToken token)
        {
            string msg;
            await using (IRedisClientAsync client = await this.Manager.GetClientAsync(token))
            {
                // A random member is removed and returned, so a set gives no ordering and never
                // holds duplicate messages.
                msg = await client.PopItemFromSetAsync(setId, token);
            }
            return msg;
        }

        /// <summary>
        /// 根据setId随机弹出多个消息
        /// </summary>
        /// <param name="setId"></param>
        /// <param name="count"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async ETTask<List<string>> PopItemsFromSet(string setId, int count, CancellationToken token)
        {
            List<string> msgs;
            await using (IRedisClientAsync client = await this.Manager.GetClientAsync(token))
            {
                // Up to count random members are removed at once; fewer come back when the set
                // holds fewer members.
                msgs = await client.PopItemsFromSetAsync(setId, count, token);
            }
            return msgs;
        }

        /// <summary>
        /// 发布消息
        /// </summary>
        /// <param name="pattern"></param>
        /// <param name="obj"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async ETTask Publish(string pattern, object obj, CancellationToken token)
        {
            await using (IRedisClientAsync client = await this.Manager.GetClientAsync(token))
            {
                // The object is serialized to JSON, so subscribers on this channel receive a JSON
                // string and must deserialize it themselves.
                await client.PublishMessageAsync(pattern, obj.ToJson(), token);
            }
        }
    }
}
