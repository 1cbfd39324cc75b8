/*
 * Routes commands between server processes. The Send overloads reduce a target (dist id, endpoint,
 * config or app type) to a Session, wrap the payload in an InnerRequest and await an
 * InnerResponse. The Post overloads push a one-way InnerMessage that gets no reply. Failures on
 * the request path inside the session-level try blocks come back as a DData error built by
 * ResponseUtil.CommonError instead of an exception. On the receiving side, HandleAsync looks the
 * message id up in the InnerCommandComponent singleton and runs the matching handler; that
 * component's Awake and Load are driven by the two object systems here.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// Forwards the framework's awake event to the component's own Awake.
	/// </summary>
	[ObjectSystem]
	public class InnerCommandAwakeSystem : AwakeSystem<InnerCommandComponent>
	{
		public override void Awake(InnerCommandComponent self)
		{
			self.Awake();
		}
	}

	/// <summary>
	/// Forwards the framework's load event to the component's Load.
	/// </summary>
	[ObjectSystem]
	public class InnerCommandLoadSystem : LoadSystem<InnerCommandComponent>
	{
		public override void Load(InnerCommandComponent self)
		{
			self.Load();
		}
	}

	public static class InnerCommand
	{
		/// <summary>
		/// These error replies are serialized once, at type initialization, so the same bytes can
		/// be reused without building a new DData each time.
		/// </summary>
		public static readonly byte[] Server_Error = ResponseUtil.CommonError("Server_Error").ToBytes();
		public static readonly byte[] Server_Maintain = ResponseUtil.CommonError("Server_Maintain").ToBytes();
		public static readonly byte[] Server_Dist_Null = ResponseUtil.CommonError("Server_Dist_Null").ToBytes();
		public static readonly byte[] Server_Connect_Fail = ResponseUtil.CommonError("Server_Connect_Fail").ToBytes();
		public static readonly byte[] Server_Zone_Error = ResponseUtil.CommonError("Server_Zone_Error").ToBytes();
		public static readonly byte[] Server_Command_Missing = ResponseUtil.CommonError("Server_Command_Missing").ToBytes();
		public static readonly byte[] Server_Area_Service_Error = ResponseUtil.CommonError("Server_Area_Service_Error").ToBytes();
		public static readonly byte[] Server_Game_Service_Error = ResponseUtil.CommonError("Server_Game_Service_Error").ToBytes();
		public static readonly byte[] Server_Join_Area_Error = ResponseUtil.CommonError("Server_Join_Area_Error").ToBytes();
		
		/// <summary>
		/// 发送内部命令
		/// </summary>
		/// <param name="distId">gameSvr</param>
		/// <param name="msgId">消息id</param>
		/// <param name="args">消息体</param>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static ETTask<DData> Send(int distId, ushort msgId, DData args)
		{
			// Resolves the dist's config; a missing dist yields a Server_Dist_Null reply.
			AServerConfig server = GameServerConfigCategory.Instance.GetDist(distId);
			if (server == null)
			{
				return DistNullReply();
			}
			return Send(server.InnerIPPort, msgId, args);
		}

		/// <summary>
		/// It has no await, so it completes at once, giving the non-async Send overload an ETTask
		/// to return.
		/// </summary>
		private static async ETTask<DData> DistNullReply()
		{
			return ResponseUtil.CommonError("Server_Dist_Null");
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static ETTask<DData> Send(IPEndPoint innerIPPort, ushort msgId, DData args)
		{
			Session session = App.GetSession(innerIPPort);
			return Send(session, msgId, args);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static ETTask<DData> Send(AServerConfig config, ushort msgId, DData args)
		{
			return Send(config.InnerIPPort, msgId, args);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static ETTask<DData> Send(AppType appType, ushort msgId, DData args)
		{
			Session session = App.GetSession(appType);
			return Send(session, msgId, args);
		}
		
		/// <summary>
		/// Every outcome inside the try comes back as a DData. Success deserializes the
		/// InnerResponse body, a non-zero Error becomes Server_Error, and exceptions are logged and
		/// mapped to an error reply instead of being rethrown.
		/// </summary>
		public static async ETTask<DData> Send(Session session, ushort msgId, DData args)
		{
			try
			{
				Tracer.Inner.Trace("Send inner command({0}), with args: {1}", msgId, args);
				IResponse iResponse = await session.Call(new InnerRequest { MsgId = msgId, Data = args.ToBytes() });
				if (iResponse.Error != 0)
				{
					return ResponseUtil.CommonError("Server_Error");
				}

				// The cast assumes the peer answered with an InnerResponse. Any other response
				// type throws InvalidCastException, which the generic catch turns into
				// Server_Error.
				DData respArgs = DData.FromBytes(((InnerResponse)iResponse).Data);
				Tracer.Inner.Trace("Response inner command({0}), with result: {1}", msgId, respArgs);
				return respArgs;
			}
			catch (RpcException e)
			{
				Log.Warning($"Send {Tracer.Inner.GetName(msgId)} with args {args} error:\n {e}");
				// RPC error codes up to and including 100000 become Server_Connect_Fail and
				// anything above becomes Server_Error. For example, 100000 gives
				// Server_Connect_Fail and 100001 gives Server_Error.
				return ResponseUtil.CommonError(e.Error <= 100000 ? "Server_Connect_Fail" : "Server_Error");
			}
			catch (Exception e)
			{
				Log.Error(e);
				return ResponseUtil.CommonError("Server_Error");
			}
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static ETTask<DData> Send(IPEndPoint innerIPPort, ushort msgId, byte[] args)
		{
			Session session = App.GetSession(innerIPPort);
			return Send(session, msgId, args);
		}
		
		/// <summary>
		/// Works like the DData overload, but the payload is already serialized. The bytes go on
		/// the wire unchanged and are left out of the trace and the warning.
		/// </summary>
		public static async ETTask<DData> Send(Session session, ushort msgId, byte[] args)
		{
			try
			{
				Tracer.Inner.Trace("Send inner command({0})", msgId);
				IResponse iResponse = await session.Call(new InnerRequest { MsgId = msgId, Data = args });
				if (iResponse.Error != 0)
				{
					return ResponseUtil.CommonError("Server_Error");
				}

				DData respArgs = DData.FromBytes(((InnerResponse)iResponse).Data);
				Tracer.Inner.Trace("Response inner command({0}), with result: {1}", msgId, respArgs);
				return respArgs;
			}
			catch (RpcException e)
			{
				Log.Warning($"Send {Tracer.Inner.GetName(msgId)} error:\n {e}");
				return ResponseUtil.CommonError(e.Error <= 100000 ? "Server_Connect_Fail" : "Server_Error");
			}
			catch (Exception e)
			{
				Log.Error(e);
				return ResponseUtil.CommonError("Server_Error");
			}
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static ETTask<DData> SendWithRetry(IPEndPoint innerIPPort, ushort msgId, byte[] args, int retryTimes = 5)
		{
			Session session = App.GetSession(innerIPPort);
			return SendWithRetry(session, msgId, args, retryTimes);
		}
		
		/// <summary>
		/// Makes retryTimes + 1 attempts. With the default of 5, attempts 1 to 5 fail and wait 1,
		/// 2, 3, 4 and 5 seconds while the counter drops from 5 to 0. Attempt 6 runs with the
		/// counter at 0 and waits 6 seconds, then the loop ends, after about 21 seconds of waiting
		/// in all. Only a response with Error 0 returns early.
		/// </summary>
		public static async ETTask<DData> SendWithRetry(Session session, ushort msgId, byte[] args, int retryTimes = 5)
		{
			Tracer.Inner.Trace("Send inner command({0})", msgId);
			int times = 0;
			string error;
			do
			{
				try
				{
					IResponse iResponse = await session.Call(new InnerRequest { MsgId = msgId, Data = args });
					if (iResponse.Error == 0)
					{
						DData respArgs = DData.FromBytes(((InnerResponse)iResponse).Data);
						Tracer.Inner.Trace("Response inner command({0}), with result: {1}", msgId, respArgs);
						return respArgs;
					}

					error = "Server_Error";
				}
				catch (RpcException e)
				{
					// Exceptions are logged only on the last attempt, once the counter has reached
					// zero; failures before that are silent.
					if (retryTimes <= 0)
					{
						Log.Warning($"Send {Tracer.Inner.GetName(msgId)} error:\n {e}");
					}
					error = e.Error <= 100000 ? "Server_Connect_Fail" : "Server_Error";
				}
				catch (Exception e)
				{
					if (retryTimes <= 0)
					{
						Log.Error(e);
					}
					error = "Server_Error";
				}
				// The backoff grows by one second per attempt. It also runs after the final failed
				// attempt, before the error reply is built.
				await TimerComponent.Instance.WaitAsync(++times * 1000);
			} while (retryTimes-- > 0);

			// Each pass of the loop either returns or assigns error, so it holds the failure from
			// the last attempt.
			DData failedReturn = ResponseUtil.CommonError(error);
			Tracer.Inner.Trace("Response inner command({0}), with failure: {1}", msgId, failedReturn);
			return failedReturn;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void Post(int distId, ushort msgId, DData args)
		{
			// Unlike Send, an unknown dist id is dropped with no reply and no log.
			GameServerConfig server = GameServerConfigCategory.Instance.GetDist(distId);
			if (server != null)
			{
				Post(server.InnerIPPort, msgId, args);
			}
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void Post(IPEndPoint innerIPPort, ushort msgId, DData args)
		{
			Session session = App.GetSession(innerIPPort);
			Post(session, msgId, args);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void Post(AppType appType, ushort msgId, DData args)
		{
			Session session = App.GetSession(appType);
			Post(session, msgId, args);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void Post(IEnumerable<AServerConfig> list, ushort msgId, DData args)
		{
			Tracer.Inner.Trace("Post batch inner message({0}), with args: {1}", msgId, args);
			// The message and its serialized args are built once, and that same InnerMessage
			// instance is sent to every session in the list.
			InnerMessage serverMessage = new InnerMessage { MsgId = msgId, Data = args.ToBytes() };
			foreach (AServerConfig config in list)
			{
				Session session = App.GetSession(config.InnerIPPort);
				Post(session, serverMessage);
			}
		}

		public static void Post(IEnumerable<AServerConfig> list, ushort msgId, DData args, Func<AServerConfig, bool> selector)
		{
			Tracer.Inner.Trace("Post batch2 inner message({0}), with args: {1}", msgId, args);
			InnerMessage serverMessage = new InnerMessage { MsgId = msgId, Data = args.ToBytes() };
			foreach (AServerConfig config in list)
			{
				// Only configs for which selector returns true get the message. An empty list or
				// an all-false selection sends nothing but still writes the trace.
				if (selector(config))
				{
					Session session = App.GetSession(config.InnerIPPort);
					Post(session, serverMessage);
				}
			}
		}

		public static void Post(Session session, ushort msgId, DData args)
		{
			Tracer.Inner.Trace("Post inner message({0}), with args: {1}", msgId, args);
			Post(session, new InnerMessage { MsgId = msgId, Data = args.ToBytes() });
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void Post(IPEndPoint innerIPPort, InnerMessage message)
		{
			Session session = App.GetSession(innerIPPort);
			Post(session, message);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private static void Post(Session session, InnerMessage message)
		{
			// This is fire-and-forget: no response is awaited, and the result of the send is not
			// checked here.
			session.Send(message);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void Handle(ushort msgId, DData args)
		{
			// Starts HandleAsync without awaiting it. The handler's DData result is discarded, and
			// its failures show up only in the log.
			HandleAsync(msgId, args).Coroutine();
		}
		
		public static async ETTask<DData> HandleAsync(ushort msgId, DData args)
		{
			// An unregistered id returns Server_Command_Missing without writing to the log.
			if (!SingleComponent<InnerCommandComponent>.Instance.TryGetValue(msgId, out var handler))
			{
				return ResponseUtil.CommonError("Server_Command_Missing");
			}
			try
			{
				Tracer.Inner.Trace("Handle inner command({0}), with args: {1}", msgId, args);
				// Because the await sits inside the try, exceptions the handler throws
				// asynchronously are also caught, logged and turned into Server_Error.
				return await handler.Handle(args);
			}
			catch (Exception e)
			{
				Log.Error(e);
				return ResponseUtil.CommonError("Server_Error");
			}
		}
	}
}
