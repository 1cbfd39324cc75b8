/*
 * Builds cross-server bullet-chat messages and posts them to all dists through the zone API
 * without awaiting a reply. SendBulletChat wraps the fields in a BulletChat with a fresh id.
 * BroadcastBullet forwards an already-built payload, tagged with a room and a message id.
 */
using System;
using MongoDB.Bson;
using ETModel;

namespace ETHotfix
{
	public static class CrossServerComponentSystem
	{
		/// <summary>
		/// 发送弹幕消息
		/// </summary>
		/// <param name="guid">发送消息玩家</param>
		/// <param name="name">玩家昵称</param>
		/// <param name="dist">发起消息的大区，跨服将消息广播到该大区的房间</param>
		/// <param name="room">发起消息的房间</param>
		/// <param name="screen">发起消息的弹幕对象</param>
		public static void SendBulletChat(this CrossServerComponent self, string guid, string name,
			int dist, int room, int screen, int type, string message, int payload = 0)
		{
			var bullet = new BulletChat() {Id = IdGenerater.GenerateId(), Room = room, Screen = screen, Type = type, 
				Message = message, Payload = payload, Dist = dist, ActorId = guid.UID(), Name = name};
			// The dist is carried twice, inside the BulletChat and as a top-level field beside it.
			Api.Zone.PostDists(IMSGID.MSG_G2G_CROSS_BULLET_CHAT, new DData("c", bullet, "dist", bullet.Dist));
		}

		public static void BroadcastBullet(this CrossServerComponent self, int room, ushort msgId, DData data)
		{
			var d = new DData("room", room, "id", msgId, "data", data);
			Api.Zone.PostDists(IMSGID.MSG_G2G_CROSS_BULLET_BROADCAST, d);
		}

	}
}
