/*
 * Routes server-to-server calls for a game backend through one static entry point, choosing
 * behaviour by the running process's AppType. Each feature property (LogRecord, Horn, Figure,
 * Legion, Player, Rank) builds one variant on first read, for a game server, a cross (zone) server
 * or a region (area) server, and caches it. Game variants handle a target in-process when the app
 * id inside the target's actor id equals App.AppId; otherwise they relay through the zone server
 * when that app belongs to App.Config.CrossServer, and through the region server in every other
 * case. Non-game variants post or send straight to the game server that owns the actor. The nested
 * Zone and Area classes carry the transport, MsgArgs builds the DData payloads, and Tracker wraps
 * sends so that non-success replies are recorded in MessageTrackerComponent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Static container for the six cached feature objects and the private relay helpers they
    /// share. Nested classes such as GameLogRecordApi call PostZoneRelay or PostDist without a
    /// prefix, which works because a nested type can use the private static members of the type
    /// that encloses it.
    /// </summary>
    public class Api
    {
        /// <summary>
        /// Backing field for LogRecord. It stays null until the first read and then holds the
        /// object CreateLogRecordApi chose for this process type. If the factory throws, nothing is
        /// stored, so the next read runs the factory again.
        /// </summary>
        private static ALogRecordApi s_LogRecord;
        /// <summary>
        /// Backing field for Horn, filled on the first read of the property and reused by every
        /// later read.
        /// </summary>
        private static AHornApi s_Horn;
        /// <summary>
        /// Backing field for Figure. The factory throws for process types other than game, cross
        /// and region, so on those the field stays null and each read throws again.
        /// </summary>
        private static IFigureApi s_Figure;
        /// <summary>
        /// Backing field for Legion. Only game and cross processes ever fill it.
        /// </summary>
        private static ILegionApi s_Legion;
        /// <summary>
        /// Backing field for Player, holding either GamePlayerApi or NonGamePlayerApi once it has
        /// been read.
        /// </summary>
        private static IPlayerApi s_Player;
        /// <summary>
        /// Backing field for Rank, holding the game, zone or area variant once it has been read.
        /// </summary>
        private static IRankApi s_Rank;

        #region 中转工具

        /// <summary>
        /// One-way relay from a game server to a game server in the cross group. The numeric app id
        /// is turned into that server's DistId through GameServerConfigCategory, and
        /// Zone.PostDistFromGame then wraps the message in a ZoneRelayMessage sent to the zone
        /// server, which forwards it to that dist.
        /// </summary>
        private static void PostZoneRelay(int appId, ushort msgId, DData args)
        {
            GameServerConfig server = GameServerConfigCategory.Instance.Get(appId);
            // An app id with no config ends the call here. Nothing is sent and nothing is logged,
            // and the caller gets no return value to show that the message went nowhere.
            if (server == null)
                return;
            Zone.PostDistFromGame(server.DistId, msgId, args);
        }

        /// <summary>
        /// Same shape as PostZoneRelay, but the hop goes through the region server.
        /// Area.PostDistFromGame sends an AreaRelayMessage carrying the dist id that is looked up
        /// here.
        /// </summary>
        private static void PostAreaRelay(int appId, ushort msgId, DData args)
        {
            GameServerConfig server = GameServerConfigCategory.Instance.Get(appId);
            if (server == null)
                return;
            Area.PostDistFromGame(server.DistId, msgId, args);
        }

        /// <summary>
        /// Request/reply form of the zone relay. The awaited DData is whatever the target dist
        /// answers, after Zone.SendDistFromGame has unwrapped it from the ZoneRelayResponse.
        /// </summary>
        private static async ETTask<DData> SendZoneRelay(int appId, ushort msgId, DData args)
        {
            GameServerConfig server = GameServerConfigCategory.Instance.Get(appId);
            // An unknown app id comes back as an error DData built by ResponseUtil.CommonError
            // rather than as null, so callers can read the result with the usual query methods
            // without a null check.
            if (server == null)
                return ResponseUtil.CommonError(nameof(ErrorCode.Server_Dist_Null));
            return await Zone.SendDistFromGame(server.DistId, msgId, args);
        }

        /// <summary>
        /// Request/reply relay through the region server. An unknown app id gives the same
        /// Server_Dist_Null error that SendZoneRelay returns.
        /// </summary>
        private static async ETTask<DData> SendAreaRelay(int appId, ushort msgId, DData args)
        {
            GameServerConfig server = GameServerConfigCategory.Instance.Get(appId);
            if (server == null)
                return ResponseUtil.CommonError(nameof(ErrorCode.Server_Dist_Null));
            return await Area.SendDistFromGame(server.DistId, msgId, args);
        }

        /// <summary>
        /// Direct post used by non-game variants, such as a zone or region server reaching a
        /// player's home game server. RadixHelper.AppId extracts the app id from the actor id, and
        /// the message goes to that server's InnerIPPort with no relay hop in between.
        /// </summary>
        private static void PostDist(long actorId, ushort msgId, DData args)
        {
            // The local is named room but holds the game server's config. It is null when the app
            // id decoded from the actor id is not in GameServerConfigCategory, and in that case
            // the post is dropped without a log.
            GameServerConfig room = GameServerConfigCategory.Instance.Get(RadixHelper.AppId(actorId));
            if (room == null)
                return;
            InnerCommand.Post(room.InnerIPPort, msgId, args);
        }
        
        /// <summary>
        /// Direct request/reply counterpart of PostDist. It awaits InnerCommand.Send on the owning
        /// game server's address and returns that reply, or Server_Dist_Null when the app id is
        /// unknown.
        /// </summary>
        private static async ETTask<DData> SendDist(long actorId, ushort msgId, DData args)
        {
            GameServerConfig room = GameServerConfigCategory.Instance.Get(RadixHelper.AppId(actorId));
            if (room == null)
                return ResponseUtil.CommonError(nameof(ErrorCode.Server_Dist_Null));
            return await InnerCommand.Send(room.InnerIPPort, msgId, args);
        }
        
        #endregion

        #region LogRecord

        /// <summary>
        /// Lazy accessor. The null-coalescing assignment runs CreateLogRecordApi only while
        /// s_LogRecord is null, so later reads return the same instance without checking AppType
        /// again.
        /// </summary>
        public static ALogRecordApi LogRecord => s_LogRecord ?? (s_LogRecord = CreateLogRecordApi());

        private static ALogRecordApi CreateLogRecordApi()
        {
            // The GameServer test comes first. A process type that would also pass the second test
            // still gets the game variant, so reordering these branches would change which class
            // such a process uses.
            if (App.AppType.Is(AppType.GameServer))
            {
                return new GameLogRecordApi();
            }

            // The mask is AllServer with the GameServer bit cleared. Any process type that
            // AppType.Is accepts against this mask gets the non-game variant, which posts directly
            // to the owning game server.
            if (App.AppType.Is((AppType.AllServer & ~AppType.GameServer)))
            {
                return new NonGameLogRecordApi();
            }

            // A type that passes neither test fails on the first read of LogRecord. The exception
            // text names the running AppType.
            throw new NotSupportedException($"AppType {App.AppType} not support {nameof(ALogRecordApi)}");
        }

        #endregion

        #region Horn
        
        /// <summary>
        /// Lazy accessor with the same caching rule as LogRecord. Each process type maps to one
        /// horn variant, and that variant decides which of the four send forms it supports.
        /// </summary>
        public static AHornApi Horn => s_Horn ?? (s_Horn = CreateHornApi());

        private static AHornApi CreateHornApi()
        {
            // Game is tested before cross and region, so a type that matches more than one of
            // these gets the game variant.
            if (App.AppType.Is(AppType.GameServer))
            {
                return new GameHornApi();
            }

            if (App.AppType.Is(AppType.CrossServer))
            {
                return new ZoneHornApi();
            }
            
            if (App.AppType.Is(AppType.RegionServer))
            {
                return new AreaHornApi();
            }

            // Process types other than game, cross and region cannot use Horn. The read throws and
            // nothing is cached.
            throw new NotSupportedException($"AppType {App.AppType} not support {nameof(AHornApi)}");
        }
        
        #endregion

        #region Figure

        /// <summary>
        /// Lazy accessor. The chosen variant forwards every call to the figure component that is
        /// present on this kind of server.
        /// </summary>
        public static IFigureApi Figure => s_Figure ?? (s_Figure = CreateFigureApi());

        private static IFigureApi CreateFigureApi()
        {
            if (App.AppType.Is(AppType.GameServer))
            {
                return new GameFigureApi();
            }

            if (App.AppType.Is(AppType.CrossServer))
            {
                return new ZoneFigureApi();
            }
            
            if (App.AppType.Is(AppType.RegionServer))
            {
                return new AreaFigureApi();
            }

            // Any other process type throws here on each read of Figure, because a throw leaves
            // s_Figure null and the factory runs again next time.
            throw new NotImplementedException();
        }

        #endregion
        
        #region Legion

        /// <summary>
        /// Lazy accessor for legion data. Only game and cross processes are handled, so a region
        /// server throws NotSupportedException on the first read.
        /// </summary>
        public static ILegionApi Legion => s_Legion ?? (s_Legion = CreateLegionApi());

        private static ILegionApi CreateLegionApi()
        {
            if (App.AppType.Is(AppType.GameServer))
            {
                return new GameLegionApi();
            }

            if (App.AppType.Is(AppType.CrossServer))
            {
                return new ZoneLegionApi();
            }

            throw new NotSupportedException();
        }

        #endregion

        #region Player

        /// <summary>
        /// Lazy accessor for player operations. The split is the same as for LogRecord: game
        /// servers route by app id, and every other server type in the mask posts straight to the
        /// player's game server.
        /// </summary>
        public static IPlayerApi Player => s_Player ?? (s_Player = CreatePlayApi());

        private static IPlayerApi CreatePlayApi()
        {
            if (App.AppType.Is(AppType.GameServer))
            {
                return new GamePlayerApi();
            }

            // Reached only when the process is not a game server. The mask here is the same one
            // CreateLogRecordApi uses.
            if (App.AppType.Is((AppType.AllServer & ~AppType.GameServer)))
            {
                return new NonGamePlayerApi();
            }

            throw new NotSupportedException($"AppType {App.AppType} not support {nameof(IPlayerApi)}");
        }

        #endregion

        #region Rank

        /// <summary>
        /// Lazy accessor for ranking boards. The three variants read and write the game, zone or
        /// area rank component, and each one throws for the operations it does not support.
        /// </summary>
        public static IRankApi Rank => s_Rank ?? (s_Rank = CreateRankApi());

        private static IRankApi CreateRankApi()
        {
            if (App.AppType.Is(AppType.GameServer))
            {
                return new GameRankApi();
            }
            
            if (App.AppType.Is(AppType.CrossServer))
            {
                return new ZoneRankApi();
            }
            
            if (App.AppType.Is(AppType.RegionServer))
            {
                return new AreaRankApi();
            }

            throw new NotSupportedException();
        }

        #endregion

        #region 跨服区

        /// <summary>
        /// Transport to and through the region server. Send methods await a DData reply and Post
        /// methods are one-way. Methods ending in FromGame run on a game server and go through
        /// App.Config.RegionServer, which forwards to the target dist. Methods ending in FromArea
        /// run on the region server itself and reach game servers directly by dist id or by group.
        /// </summary>
        public class Area
        {
            /// <summary>
            /// Sends a request to the region server itself, not to a dist, and awaits its reply.
            /// </summary>
            public static async ETTask<DData> SendArea(ushort msgId, DData args)
            {
                RegionServerConfig region = App.Config.RegionServer;
                // A null RegionServer means this process has no region server configured. The
                // method logs the readable message name from Tracer and returns Server_Area_Error
                // instead of sending.
                if (region == null)
                {
                    Log.Error($"Bad {nameof(SendArea)} of {Tracer.Inner.GetName(msgId)} from {App.AppType}/{App.AppId}");
                    return ResponseUtil.CommonError(nameof(ErrorCode.Server_Area_Error));
                }
                return await InnerCommand.Send(region.InnerIPPort, msgId, args);
            }

            /// <summary>
            /// Chooses the route by process type. A game server handles its own dist in-process
            /// with InnerCommand.HandleAsync and relays to any other dist through the region
            /// server. A non-game process looks up the dist and sends to it directly.
            /// </summary>
            public static ETTask<DData> SendDist(int distId, ushort msgId, DData args)
            {
                if (App.AppType.Is(AppType.GameServer))
                {
                    // Example: on a game server with App.DistId 7, a distId of 7 is handled
                    // locally without a network hop, while a distId of 8 goes through
                    // SendDistFromGame and the region server.
                    if (distId == App.DistId)
                        return InnerCommand.HandleAsync(msgId, args);
                    return SendDistFromGame(distId, msgId, args);
                }

                return SendDistFromArea(distId, msgId, args);
            }
            
            /// <summary>
            /// Region-side direct send. GetDist looks the target up by dist id, not by app id, and
            /// a dist with no config returns Server_Dist_Null without sending anything.
            /// </summary>
            public static async ETTask<DData> SendDistFromArea(int distId, ushort msgId, DData args)
            {
                GameServerConfig serverConfig = GameServerConfigCategory.Instance.GetDist(distId);
                if (serverConfig == null)
                {
                    return ResponseUtil.CommonError(nameof(ErrorCode.Server_Dist_Null));
                }
                return await InnerCommand.Send(serverConfig.InnerIPPort, msgId, args);
            }

            /// <summary>
            /// Game-side relayed send. The args are serialized into an AreaRelayRequest, the region
            /// server forwards it to the target dist, and the dist's reply comes back as bytes that
            /// are turned into DData again.
            /// </summary>
            public static async ETTask<DData> SendDistFromGame(int distId, ushort msgId, DData args)
            {
                RegionServerConfig region = App.Config.RegionServer;
                if (region == null)
                {
                    Log.Error($"Bad {nameof(SendDistFromGame)} of {Tracer.Inner.GetName(msgId)} from {App.AppType}/{App.AppId} to {distId}");
                    return ResponseUtil.CommonError(nameof(ErrorCode.Server_Area_Error));
                }
                
                // The session is taken from App.GetSession by address. This happens outside the
                // try, so any failure inside GetSession is not converted into an error DData by
                // the handlers below.
                Session session = App.GetSession(region.InnerIPPort);
                try
                {
                    Tracer.Inner.Trace("Send area dist({0}) command({1}), with args: {2}", distId, msgId, args);
                    // The dist id, the inner message id and the serialized args all travel in one
                    // AreaRelayRequest. session.Call awaits the response that matches this
                    // request.
                    IResponse response = await session.Call(new AreaRelayRequest{ DistId = distId, MsgId = msgId, Data = args.ToBytes() });
                    // Any non-success code on the relay response becomes the generic Server_Error,
                    // so the specific code set by the relay is not passed on to the caller.
                    if (response.Error != ErrorCode.ERR_Success)
                        return ResponseUtil.CommonError(nameof(ErrorCode.Server_Error));
                    
                    // The response must be an InnerResponse. Any other type makes the cast throw,
                    // and the general catch below then returns Server_Error.
                    DData result = DData.FromBytes(((InnerResponse)response).Data);
                    Tracer.Inner.Trace("Response area dist({0}) command({1}), with result: {2}", distId, msgId, result);
                    return result;
                }
                catch(RpcException e)
                {
                    // RPC failures are logged as warnings with the readable message name and the
                    // args, and are then mapped to an error code.
                    Log.Warning($"Send {Tracer.Inner.GetName(msgId)} with args {args} error:\n {e}");
                    // Example of the mapping: an RpcException with Error 100001 becomes
                    // Server_Error, while 100000 or anything below it becomes Server_Connect_Fail.
                    return ResponseUtil.CommonError(e.Error > 100000 ? nameof(ErrorCode.Server_Error) : nameof(ErrorCode.Server_Connect_Fail));
                }
                catch (Exception e)
                {
                    // Any other exception is logged as an error and becomes Server_Error. A
                    // failure inside the try therefore reaches the caller as an error DData, not
                    // as a thrown exception.
                    Log.Error(e);
                    return ResponseUtil.CommonError(nameof(ErrorCode.Server_Error));
                }
            }

            /// <summary>
            /// One-way post to the region server itself. With no region configured, the message is
            /// logged and dropped.
            /// </summary>
            public static void PostArea(ushort msgId, DData args)
            {
                RegionServerConfig region = App.Config.RegionServer;
                if (region == null)
                {
                    Log.Error($"Bad {nameof(PostArea)} of {Tracer.Inner.GetName(msgId)} from {App.AppType}/{App.AppId}");
                    return;
                }
                
                InnerCommand.Post(region.InnerIPPort, msgId, args);
            }

            /// <summary>
            /// One-way counterpart of SendDist. On a game server, its own dist is handled
            /// synchronously with InnerCommand.Handle, other dists go through the region relay, and
            /// non-game processes post to the dist directly.
            /// </summary>
            public static void PostDist(int distId, ushort msgId, DData args)
            {
                if (App.AppType.Is(AppType.GameServer))
                {
                    if (distId == App.DistId)
                    {
                        InnerCommand.Handle(msgId, args);
                        return;
                    }
                    
                    PostDistFromGame(distId, msgId, args);
                    return;
                }
                
                PostDistFromArea(distId, msgId, args);
            }

            /// <summary>
            /// Region-side one-way post to a single dist found by dist id. An unknown dist is
            /// logged with the message name and target and then dropped.
            /// </summary>
            public static void PostDistFromArea(int distId, ushort msgId, DData args)
            {   
                GameServerConfig serverConfig = GameServerConfigCategory.Instance.GetDist(distId);
                if (serverConfig == null)
                {
                    Log.Error($"Bad {nameof(PostDistFromArea)} of {Tracer.Inner.GetName(msgId)} from {App.AppType}/{App.AppId} to {distId}");
                    return;
                }
                
                Tracer.Inner.Trace("Post area dist({0}) message({1}), with args: {2}", distId, msgId, args);
                InnerCommand.Post(serverConfig.InnerIPPort, msgId, args);
            }

            /// <summary>
            /// Game-side one-way relay. No reply is awaited and nothing is wrapped in a try, so
            /// this method reports no send failure back to the caller.
            /// </summary>
            public static void PostDistFromGame(int distId, ushort msgId, DData args)
            {   
                RegionServerConfig region = App.Config.RegionServer;
                if (region == null)
                {
                    Log.Error($"Bad {nameof(PostDistFromGame)} of {Tracer.Inner.GetName(msgId)} from {App.AppType}/{App.AppId} to {distId}");
                    return;
                }

                Tracer.Inner.Trace("Post area relay dist({0}) message({1}), with args: {2}", distId, msgId, args);
                Session session = App.GetSession(region.InnerIPPort);
                // The args are serialized once into the AreaRelayMessage. From this point the
                // region server is responsible for delivering the message to distId.
                session.Send(new AreaRelayMessage { DistId = distId, MsgId = msgId, Data = args.ToBytes() });
            }
            
            /// <summary>
            /// Broadcast to every dist in the region group. A game server goes through the relay,
            /// and any other process posts to each game server itself.
            /// </summary>
            public static void PostDists(ushort msgId, DData args)
            {
                if (App.AppType.Is(AppType.GameServer))
                {
                    PostDistsFromGame(msgId, args);
                    return;
                }

                PostDistsFromArea(msgId, args);
            }

            /// <summary>
            /// Region-side broadcast. The target list is the region's group of game servers from
            /// GameServerConfigCategory.GetGroup, and if that lookup returns null nothing is
            /// posted.
            /// </summary>
            public static void PostDistsFromArea(ushort msgId, DData args)
            {
                Tracer.Inner.Trace("Post area dists message({0}), with args: {1}", msgId, args);
                List<GameServerConfig> configs = GameServerConfigCategory.Instance.GetGroup(App.Config.RegionServer.Group);
                if (configs != null)
                {
                    // The InnerMessage is built outside the loop, so the args are serialized once
                    // however many servers are in the group, and the same message object is posted
                    // to each of them.
                    InnerMessage message = new InnerMessage { MsgId = msgId, Data = args.ToBytes() };
                    foreach (var config in configs)
                    {
                        InnerCommand.Post(config.InnerIPPort, message);
                    }
                }
            }
            
            /// <summary>
            /// Game-side broadcast through the region server. It logs and drops the message when no
            /// region server is configured; otherwise one message is sent and the region server
            /// fans it out.
            /// </summary>
            public static void PostDistsFromGame(ushort msgId, DData args)
            {
                RegionServerConfig region = App.Config.RegionServer;
                if (region == null)
                {
                    Log.Error($"Bad {nameof(PostDistsFromGame)} of {Tracer.Inner.GetName(msgId)} from {App.AppType}/{App.AppId}");
                    return;
                }

                Tracer.Inner.Trace("Post area relay dists message({0}), with args: {1}", msgId, args);
                Session session = App.GetSession(region.InnerIPPort);
                //AreaRelay(0) -> Area -> DistGroup -> One of Dist that handle this message
                session.Send(new AreaRelayMessage { DistId = 0, MsgId = msgId, Data = args.ToBytes() });
            }
        }

        #endregion
        
        #region 中转层参数

        /// <summary>
        /// Builders for the DData payloads carried by relay messages. Keys are plain string
        /// literals with no shared constant, so renaming a key or changing the type stored under it
        /// must be matched wherever these payloads are read. The number given to each DData
        /// constructor equals the number of Set calls that follow it.
        /// </summary>
        public class MsgArgs
        {
            /// <summary>
            /// Payload for a per-player log record. The numeric actor id goes under role, the
            /// record kind under type, and the caller's values under list.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static DData BuildLogRecordSendArgs(string type, long actorId, object[] args)
            {
                DData msgArgs = new DData(3);
                msgArgs.Set("type", type);
                msgArgs.Set("role", actorId);
                msgArgs.Set("list", args);
                return msgArgs;
            }

            /// <summary>
            /// Payload for a server-wide log record. It has no role entry because the record is not
            /// tied to a player.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static DData BuildLogRecordSendArgs(string type, object[] args)
            {
                DData msgArgs = new DData(2);
                msgArgs.Set("type", type);
                msgArgs.Set("list", args);
                return msgArgs;
            }

            /// <summary>
            /// Payload for clearing a player's records. The keepVersion flag is stored under the
            /// key version.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static DData BuildLogRecordClearArgs(string type, long actorId, bool keepVersion)
            {
                DData msgArgs = new DData(3);
                msgArgs.Set("type", type);
                msgArgs.Set("role", actorId);
                msgArgs.Set("version", keepVersion);
                return msgArgs;
            }

            /// <summary>
            /// Server-wide horn payload. The HornType enum is cast to int, so the payload holds a
            /// plain number.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static DData BuildHornArgs(HornType type, object[] args)
            {
                DData msgArgs = new DData(2);
                msgArgs.Set("type", (int)type);
                msgArgs.Set("list", args);
                return msgArgs;
            }

            /// <summary>
            /// Per-player horn payload. It matches the server-wide form but also stores the target
            /// actor id under role.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static DData BuildHornArgs(HornType type, long actorId, object[] args)
            {
                DData msgArgs = new DData(3);
                msgArgs.Set("type", (int)type);
                msgArgs.Set("role", actorId);
                msgArgs.Set("list", args);
                return msgArgs;
            }

            /// <summary>
            /// Envelope used to forward an arbitrary player message. The inner message id goes
            /// under id and its args are nested whole under data, so a single outer id such as
            /// Tracker_PlayerV2 can carry any inner message.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static DData BuildMessageArgs(long actorId, ushort msgId, DData args)
            {
                DData msgArgs = new DData(3);
                msgArgs.Set("role", actorId);
                msgArgs.Set("id", msgId);
                msgArgs.Set("data", args);
                return msgArgs;
            }

            /// <summary>
            /// Notice payload: the role, a content string, and the format values stored under list.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static DData BuildNoticeArgs(long actorId, string content, params object[] msgArgs)
            {
                DData args = new DData(3);
                args.Set("role", actorId);
                args.Set("content", content);
                args.Set("list", msgArgs);
                return args;
            }

            /// <summary>
            /// The layout is the same as BuildNoticeArgs. The receiver tells the two apart only by
            /// the message id the payload is sent with, Player_Confirm rather than Player_Notice.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static DData BuildConfirmArgs(long actorId, string content, params object[] msgArgs)
            {
                DData args = new DData(3);
                args.Set("role", actorId);
                args.Set("content", content);
                args.Set("list", msgArgs);
                return args;
            }

            /// <summary>
            /// Confirm payload that carries an id and a nested DData under data, in addition to
            /// content and list. This gives the five entries that DData(5) sizes for.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static DData BuildConfirmArgs(long actorId, int id, DData args, string content, params object[] msgArgs)
            {
                DData _args = new DData(5);
                _args.Set("role", actorId);
                _args.Set("id", id);
                _args.Set("data", args);
                _args.Set("content", content);
                _args.Set("list", msgArgs);
                return _args;
            }

            /// <summary>
            /// Key for key the same as the five-entry confirm payload. Only the Player_Option
            /// message id marks it as an option box.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static DData BuildOptionArgs(long actorId, int id, DData args, string content, params object[] msgArgs)
            {
                DData _args = new DData(5);
                _args.Set("role", actorId);
                _args.Set("id", id);
                _args.Set("data", args);
                _args.Set("content", content);
                _args.Set("list", msgArgs);
                return _args;
            }

            /// <summary>
            /// Push payload. Unlike the builders that take a long actor id, role here holds the
            /// guid string, and the pushed data sits under args.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static DData BuildPushArgs(string guid, string type, DData args)
            {
                DData msgArgs = new DData(3);
                msgArgs.Set("role", guid);
                msgArgs.Set("type", type);
                msgArgs.Set("args", args);
                return msgArgs;
            }

            /// <summary>
            /// Mail payload. The role entry holds the recipient's guid string and mail holds the
            /// exported mail DData.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static DData BuildMailArgs(string guid, DData mail)
            {
                DData msgArgs = new DData(2);
                msgArgs.Set("role", guid);
                msgArgs.Set("mail", mail);
                return msgArgs;
            }

            /// <summary>
            /// Role-info query payload: the actor id, plus an int that selects which info the query
            /// asks for.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static DData BuildRoleInfoArgs(long actorId, int type)
            {
                DData msgArgs = new DData(2);
                msgArgs.Set("role", actorId);
                msgArgs.Set("type", type);
                return msgArgs;
            }

            /// <summary>
            /// Duel query payload, which holds only the actor id.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static DData BuildRoleDuelArgs(long actorId)
            {
                DData msgArgs = new DData(1);
                msgArgs.Set("role", actorId);
                return msgArgs;
            }

            /// <summary>
            /// Team query payload. TeamType is cast to int before it is stored.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static DData BuildTeamArgs(long actorId, TeamType teamType)
            {
                DData msgArgs = new DData(2);
                msgArgs.Set("role", actorId);
                msgArgs.Set("type", (int)teamType);
                return msgArgs;
            }

            /// <summary>
            /// Attribute query payload. It carries the numeric attribute id from PlayerAttrConfig,
            /// not the attribute's string key.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static DData BuildAttrArgs(long actorId, int key)
            {
                DData msgArgs = new DData(2);
                msgArgs.Set("role", actorId);
                msgArgs.Set("key", key);
                return msgArgs;
            }
        }

        #endregion

        #region LogRecord

        /// <summary>
        /// Base for player and server log records. The public Send and Clear overloads accept a
        /// guid or an actor id and both funnel into SendCore or ClearCore, which each process type
        /// implements with its own routing.
        /// </summary>
        public abstract class ALogRecordApi
        {
            /// <summary>玩家记录项发送(Record)</summary>
            protected const ushort LogRecord_PlayerSend = 7022;
            
            /// <summary>服务器记录项发送</summary>
            protected const ushort LogRecord_ServerSend = 7022;
            
            /// <summary>玩家记录项清除(Clear)</summary>
            protected const ushort LogRecord_PlayerClear = 7032;
            
            /// <summary>发送玩家记录项-核心-用于查询到玩家后发送记录</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Send(string type, string guid, params object[] args)
            {
                // The guid overload converts the guid to an actor id with RadixHelper.UID so the
                // app id can be extracted, and it also passes the original guid along so a local
                // write does not have to rebuild it.
                SendCore(type, RadixHelper.UID(guid), guid, args);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Send(string type, long actorId, params object[] args)
            {   
                // The long overload passes null for the guid. The game variant then rebuilds the
                // guid only when it handles the record locally.
                SendCore(type, actorId, null, args);
            }
            
            /// <summary>玩家记录清除-核心-用于查询到玩家后发送记录(特别说明：请根据游戏模式自动判定是否保留版本)</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Clear(string type, string guid, bool keepVersion = false)
            {   
                // Guid form of Clear. It keeps the guid for the local path, as Send does.
                ClearCore(type, RadixHelper.UID(guid), guid, keepVersion);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Clear(string type, long actorId, bool keepVersion = false)
            {   
                // Actor-id form of Clear. The guid is null here and is rebuilt only if it is
                // needed.
                ClearCore(type, actorId, null, keepVersion);
            }

            /// <summary>
            /// Receives both identities of the player. guid may be null, and actorId always holds
            /// the app id that routing decisions use.
            /// </summary>
            protected abstract void SendCore(string type, long actorId, string guid, object[] args);

            /// <summary>
            /// Records an entry for the whole server rather than for one player. How far it spreads
            /// depends on the variant.
            /// </summary>
            public abstract void SendServer(string type, params object[] args);

            /// <summary>
            /// Counterpart of SendCore for clearing. keepVersion is forwarded as given.
            /// </summary>
            protected abstract void ClearCore(string type, long actorId, string guid, bool keepVersion);
        }

        /// <summary>
        /// Game-server log records. A player's records are written locally when that player lives
        /// on this app and are relayed otherwise, and server records are spread according to the
        /// kind of record.
        /// </summary>
        public class GameLogRecordApi : ALogRecordApi
        {
            /// <summary>
            /// Three-way choice by record kind. A zone record is broadcast to every dist in the
            /// cross group through the zone relay, an area record is broadcast through the region
            /// relay, and any other kind is recorded only in this server's LogRecordComponent.
            /// </summary>
            public override void SendServer(string type, params object[] args)
            {
                if (LogRecordType.IsZoneServerRecord(type))
                {
                    // Zone.PostDistsFromGame leaves skip at 0, so no dist is named for exclusion
                    // when the relay is asked to broadcast.
                    Zone.PostDistsFromGame(LogRecord_ServerSend, MsgArgs.BuildLogRecordSendArgs(type, args));
                }
                else if (LogRecordType.IsAreaServerRecord(type))
                {
                    Area.PostDistsFromGame(LogRecord_ServerSend, MsgArgs.BuildLogRecordSendArgs(type, args));
                }
                else
                {
                    LogRecordComponentSystem.RecordServer(SingleComponent<LogRecordComponent>.Instance, type, args);
                }
            }

            /// <summary>
            /// Routing rule shared with SendCore. The target's app id equals App.AppId, so clear
            /// locally; or that app is in App.Config.CrossServer, so relay via the zone; otherwise
            /// relay via the region.
            /// </summary>
            protected override void ClearCore(string type, long actorId, string guid, bool keepVersion)
            {
                int appId = RadixHelper.AppId(actorId);
                if (appId == App.AppId)
                {
                    // The guid is null when the call came through the long overload.
                    // RadixHelper.UID rebuilds it from the actor id because the local log
                    // component is keyed by guid.
                    guid = guid ?? RadixHelper.UID(actorId);
                    LogRecordComponentSystem.Clear(SingleComponent<LogRecordComponent>.Instance, type, guid, keepVersion);
                }
                else if (App.Config.CrossServer.Contains(appId))
                {
                    // The relayed payload carries actorId rather than the guid, so the receiving
                    // server works from the numeric id.
                    PostZoneRelay(appId, LogRecord_PlayerClear, MsgArgs.BuildLogRecordClearArgs(type, actorId, keepVersion));
                }
                else
                {
                    // Every app id not found in the cross group ends up here, including ones
                    // GameServerConfigCategory does not know. Those are dropped inside
                    // PostAreaRelay.
                    PostAreaRelay(appId, LogRecord_PlayerClear, MsgArgs.BuildLogRecordClearArgs(type, actorId, keepVersion));
                }
            }

            /// <summary>
            /// Writes a player log record using the same three-way routing as ClearCore, but with
            /// the LogRecord_PlayerSend id and the payload that has a list.
            /// </summary>
            protected override void SendCore(string type, long actorId, string guid, object[] args)
            {
                int appId = RadixHelper.AppId(actorId);
                if (appId == App.AppId)
                {
                    guid = guid ?? RadixHelper.UID(actorId);
                    LogRecordComponentSystem.Record(SingleComponent<LogRecordComponent>.Instance, type, guid, args);
                }
                else if (App.Config.CrossServer.Contains(appId))
                {
                    PostZoneRelay(appId, LogRecord_PlayerSend, MsgArgs.BuildLogRecordSendArgs(type, actorId, args));
                }
                else
                {
                    PostAreaRelay(appId, LogRecord_PlayerSend, MsgArgs.BuildLogRecordSendArgs(type, actorId, args));
                }
            }
        }

        /// <summary>
        /// Log records on cross and region servers. Player records are posted straight to the game
        /// server that owns the actor, and server records are broadcast to the game servers this
        /// process reaches directly.
        /// </summary>
        public sealed class NonGameLogRecordApi : ALogRecordApi
        {
            /// <summary>
            /// The choice here depends on the process type, not on the record kind. A cross server
            /// broadcasts to its dists and every other non-game type broadcasts to its region
            /// group.
            /// </summary>
            public override void SendServer(string type, params object[] args)
            {
                if (App.AppType.Is(AppType.CrossServer))
                {
                    // PostDistsFromZone is called with skip 0, which takes its branch that posts
                    // to every entry in CrossServer.Servers.
                    Zone.PostDistsFromZone(LogRecord_ServerSend, MsgArgs.BuildLogRecordSendArgs(type, args));
                }
                else
                {
                    Area.PostDistsFromArea(LogRecord_ServerSend, MsgArgs.BuildLogRecordSendArgs(type, args));
                }
            }

            /// <summary>
            /// Posts the clear request straight to the owning game server decoded from actorId.
            /// That server then applies the clear itself.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            protected override void ClearCore(string type, long actorId, string guid, bool keepVersion)
            {
                PostDist(actorId, LogRecord_PlayerClear, MsgArgs.BuildLogRecordClearArgs(type, actorId, keepVersion));
            }

            /// <summary>
            /// Posts the record straight to the owning game server. An app id with no config is
            /// dropped inside Api.PostDist.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            protected override void SendCore(string type, long actorId, string guid, object[] args)
            {
                PostDist(actorId, LogRecord_PlayerSend, MsgArgs.BuildLogRecordSendArgs(type, actorId, args));
            }
        }
        
        #endregion

        #region Horn
        
        /// <summary>
        /// Base for horn (marquee) messages. Send targets the screen of one player; SendDist,
        /// SendZone and SendArea broadcast to this server, to the cross group and to the region
        /// group. Each variant implements only the broadcasts its process type can reach and throws
        /// for the others.
        /// </summary>
        public abstract class AHornApi
        {
            /// <summary>跑马灯发送</summary>
            protected const ushort Horn_Send = 7020;
            
            /// <summary>服务器跨服跑马灯发送</summary>
            protected const ushort Horn_ServerSend = 7021;
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Send(HornType type, string guid, params object[] args)
            {
                // Converts the guid to an actor id with RadixHelper.UID and then uses the actor-id
                // overload that the variant implements.
                Send(type, RadixHelper.UID(guid), args);
            }

            /// <summary>
            /// Per-player horn. The variant decides whether the player is reached locally or
            /// through a relay.
            /// </summary>
            public abstract void Send(HornType type, long actorId, params object[] args);
            public abstract void SendDist(HornType type, params object[] args);
            public abstract void SendZone(HornType type, params object[] args);
            public abstract void SendArea(HornType type, params object[] args);
        }

        /// <summary>
        /// Horn on a game server. It reaches a single player locally or through a relay, and it
        /// supports all three broadcast scopes.
        /// </summary>
        public sealed class GameHornApi : AHornApi
        {
            /// <summary>
            /// Uses the same app-id routing as the game log records. A local player receives the
            /// horn directly, and a remote one is reached through the zone or region relay with
            /// Horn_Send.
            /// </summary>
            public override void Send(HornType type, long actorId, params object[] args)
            {
                int appId = RadixHelper.AppId(actorId);
                if (appId == App.AppId)
                {
                    // PlayerComponent.Get returns the player held by this server's
                    // PlayerComponent. A null result ends the call without relaying, so a player
                    // missing from this server receives nothing.
                    Player player = SingleComponent<PlayerComponent>.Instance.Get(actorId);
                    if (player == null)
                        return;
                    player.Horn(type, args);
                }
                else if(App.Config.CrossServer.Contains(appId))
                {
                    PostZoneRelay(appId, Horn_Send, MsgArgs.BuildHornArgs(type, actorId, args));
                }
                else
                {
                    PostAreaRelay(appId, Horn_Send, MsgArgs.BuildHornArgs(type, actorId, args));
                }
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override void SendArea(HornType type, params object[] args)
            {
                // Region-wide broadcast through the region relay, sent with Horn_ServerSend and a
                // payload that has no role.
                Area.PostDistsFromGame(Horn_ServerSend, MsgArgs.BuildHornArgs(type, args));
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override void SendDist(HornType type, params object[] args)
            {
                // Horn for this server only. HornHelper.ServerHorn runs in-process and nothing
                // goes over the network.
                HornHelper.ServerHorn(type, args);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override void SendZone(HornType type, params object[] args)
            {
                // Cross-group broadcast through the zone relay. The zone server fans it out to the
                // dists in its group.
                Zone.PostDistsFromGame(Horn_ServerSend, MsgArgs.BuildHornArgs(type, args));
            }
        }
        
        /// <summary>
        /// Horn on a cross server. It supports posting to one player's game server and broadcasting
        /// to the cross group, and throws for the region and single-dist scopes.
        /// </summary>
        public sealed class ZoneHornApi : AHornApi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override void Send(HornType type, long actorId, params object[] args)
            {
                // Posts straight to the player's home game server, which shows the horn through
                // its own handler for Horn_Send.
                PostDist(actorId, Horn_Send, MsgArgs.BuildHornArgs(type, actorId, args));
            }

            public override void SendArea(HornType type, params object[] args)
            {
                // A cross server has no region route, so a region broadcast from here throws.
                throw new NotSupportedException();
            }

            public override void SendDist(HornType type, params object[] args)
            {
                // A cross server has no local players to broadcast to, so this scope throws as
                // well.
                throw new NotSupportedException();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override void SendZone(HornType type, params object[] args)
            {
                // Posts directly to every game server in CrossServer.Servers, because skip is 0.
                Zone.PostDistsFromZone(Horn_ServerSend, MsgArgs.BuildHornArgs(type, args));
            }
        }
        
        /// <summary>
        /// Horn on a region server. It supports posting to one player's game server and
        /// broadcasting to the region group, and throws for the other two scopes.
        /// </summary>
        public sealed class AreaHornApi : AHornApi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override void Send(HornType type, long actorId, params object[] args)
            {
                // Posts straight to the owning game server. The body is the same as in
                // ZoneHornApi.
                PostDist(actorId, Horn_Send, MsgArgs.BuildHornArgs(type, actorId, args));
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override void SendArea(HornType type, params object[] args)
            {
                // Posts to every game server in the region's group, as returned by
                // GameServerConfigCategory.GetGroup.
                Area.PostDistsFromArea(Horn_ServerSend, MsgArgs.BuildHornArgs(type, args));
            }

            public override void SendDist(HornType type, params object[] args)
            {
                throw new NotSupportedException();
            }

            public override void SendZone(HornType type, params object[] args)
            {
                throw new NotSupportedException();
            }

        }

        #endregion

        #region Figure

        /// <summary>
        /// Base for looking up a player's figure data (name, icon, frame and the full DData). The
        /// long overloads turn the actor id into a guid and call the guid overloads, which each
        /// variant forwards to its own figure component. The generic Resolve overloads take a
        /// resolver callback plus up to two extra arguments that are passed along to the component
        /// unchanged.
        /// </summary>
        public abstract class IFigureApi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<DData> GetAsync(long actorId)
            {
                // RadixHelper.UID(long) turns the actor id into the guid string that the abstract
                // overload takes.
                return GetAsync(RadixHelper.UID(actorId));
            }
            
            public abstract ETTask<DData> GetAsync(string guid);
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<string> GetNameAsync(long actorId)
            {
                return GetNameAsync(RadixHelper.UID(actorId));
            }
            
            public abstract ETTask<string> GetNameAsync(string guid);
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<int> GetIconAsync(long actorId)
            {
                return GetIconAsync(RadixHelper.UID(actorId));
            }
            
            public abstract ETTask<int> GetIconAsync(string guid);
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<int> GetFrameAsync(long actorId)
            {
                return GetFrameAsync(RadixHelper.UID(actorId));
            }
            
            public abstract ETTask<int> GetFrameAsync(string guid);

            /// <summary>
            /// The single-member and list overloads for RoleModelInfo and RoleFigureInfo go
            /// straight to the figure component, which works on the passed objects.
            /// </summary>
            public abstract ETTask ResolveAsync(RoleModelInfo member);

            public abstract ETTask ResolveAsync(RoleFigureInfo member);

            public abstract ETTask ResolveAsync(IList<RoleModelInfo> members);

            public abstract ETTask ResolveAsync(IList<RoleFigureInfo> members);

            /// <summary>
            /// The guid-list overloads pass arg and arg2 through to the component together with
            /// each guid and its DData. The resolver signature has no return value.
            /// </summary>
            public abstract ETTask ResolveAsync<TArg>(IEnumerable<string> guids, Action<TArg, string, DData> resolver, TArg arg);

            public abstract ETTask ResolveAsync<TArg, TArg2>(IEnumerable<string> guids, Action<TArg, TArg2, string, DData> resolver, TArg arg, TArg2 arg2);
            
            /// <summary>
            /// The source-based overloads use selector to obtain a guid from each element, and the
            /// resolver then receives that element together with its DData.
            /// </summary>
            public abstract ETTask ResolveAsync<TSource>(IEnumerable<TSource> source, Func<TSource, string> selector, Action<TSource, DData> resolver);

            public abstract ETTask ResolveAsync<TSource, TArg>(IEnumerable<TSource> source, Func<TSource, string> selector, Action<TArg, TSource, DData> resolver, TArg arg);

            public abstract ETTask ResolveAsync<TSource, TArg, TArg2>(IEnumerable<TSource> source, Func<TSource, string> selector, Action<TArg, TArg2, TSource, DData> resolver, TArg arg, TArg2 arg2);

            public abstract ETTask ResolveAsync<T>(string guid, T receiver, Action<T, string, int, int> resolver);
        }

        /// <summary>
        /// Game variant. Every member passes its arguments unchanged to FigureComponentSystem along
        /// with this server's FigureComponent singleton, so all of the lookup behaviour lives in
        /// that system.
        /// </summary>
        public sealed class GameFigureApi : IFigureApi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<DData> GetAsync(string guid)
            {
                return FigureComponentSystem.GetAsync(SingleComponent<FigureComponent>.Instance, guid);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<int> GetFrameAsync(string guid)
            {
                return FigureComponentSystem.GetFrameAsync(SingleComponent<FigureComponent>.Instance, guid);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<int> GetIconAsync(string guid)
            {
                return FigureComponentSystem.GetIconAsync(SingleComponent<FigureComponent>.Instance, guid);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<string> GetNameAsync(string guid)
            {
                return FigureComponentSystem.GetNameAsync(SingleComponent<FigureComponent>.Instance, guid);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync(IList<RoleModelInfo> members)
            {
                return FigureComponentSystem.ResolveAsync(SingleComponent<FigureComponent>.Instance, members);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync(IList<RoleFigureInfo> members)
            {
                return FigureComponentSystem.ResolveAsync(SingleComponent<FigureComponent>.Instance, members);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync<TArg>(IEnumerable<string> guids, Action<TArg, string, DData> resolver, TArg arg)
            {
                return FigureComponentSystem.ResolveAsync(SingleComponent<FigureComponent>.Instance, guids, resolver, arg);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync<TArg, TArg2>(IEnumerable<string> guids, Action<TArg, TArg2, string, DData> resolver, TArg arg, TArg2 arg2)
            {
                return FigureComponentSystem.ResolveAsync(SingleComponent<FigureComponent>.Instance, guids, resolver, arg, arg2);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync<TSource>(IEnumerable<TSource> source, Func<TSource, string> selector, Action<TSource, DData> resolver)
            {
                return FigureComponentSystem.ResolveAsync(SingleComponent<FigureComponent>.Instance, source, selector, resolver);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync<TSource, TArg>(IEnumerable<TSource> source, Func<TSource, string> selector, Action<TArg, TSource, DData> resolver, TArg arg)
            {
                return FigureComponentSystem.ResolveAsync(SingleComponent<FigureComponent>.Instance, source, selector, resolver, arg);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync<TSource, TArg, TArg2>(IEnumerable<TSource> source, Func<TSource, string> selector, Action<TArg, TArg2, TSource, DData> resolver, TArg arg, TArg2 arg2)
            {
                return FigureComponentSystem.ResolveAsync(SingleComponent<FigureComponent>.Instance, source, selector, resolver, arg, arg2);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync<T>(string guid, T receiver, Action<T, string, int, int> resolver)
            {
                return FigureComponentSystem.ResolveAsync(SingleComponent<FigureComponent>.Instance, guid, receiver, resolver);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync(RoleModelInfo member)
            {
                return FigureComponentSystem.ResolveAsync(SingleComponent<FigureComponent>.Instance, member);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync(RoleFigureInfo member)
            {
                return FigureComponentSystem.ResolveAsync(SingleComponent<FigureComponent>.Instance, member);
            }
        }
        
        /// <summary>
        /// Cross-server variant. The same member set is forwarded to ZoneFigureComponentSystem with
        /// the ZoneFigureComponent singleton.
        /// </summary>
        public sealed class ZoneFigureApi : IFigureApi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<DData> GetAsync(string guid)
            {
                return ZoneFigureComponentSystem.GetAsync(SingleComponent<ZoneFigureComponent>.Instance, guid);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<int> GetFrameAsync(string guid)
            {
                return ZoneFigureComponentSystem.GetFrameAsync(SingleComponent<ZoneFigureComponent>.Instance, guid);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<int> GetIconAsync(string guid)
            {
                return ZoneFigureComponentSystem.GetIconAsync(SingleComponent<ZoneFigureComponent>.Instance, guid);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<string> GetNameAsync(string guid)
            {
                return ZoneFigureComponentSystem.GetNameAsync(SingleComponent<ZoneFigureComponent>.Instance, guid);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync(IList<RoleModelInfo> members)
            {
                return ZoneFigureComponentSystem.ResolveAsync(SingleComponent<ZoneFigureComponent>.Instance, members);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync(IList<RoleFigureInfo> members)
            {
                return ZoneFigureComponentSystem.ResolveAsync(SingleComponent<ZoneFigureComponent>.Instance, members);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync<TArg>(IEnumerable<string> guids, Action<TArg, string, DData> resolver, TArg arg)
            {
                return ZoneFigureComponentSystem.ResolveAsync(SingleComponent<ZoneFigureComponent>.Instance, guids, resolver, arg);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync<TArg, TArg2>(IEnumerable<string> guids, Action<TArg, TArg2, string, DData> resolver, TArg arg, TArg2 arg2)
            {
                return ZoneFigureComponentSystem.ResolveAsync(SingleComponent<ZoneFigureComponent>.Instance, guids, resolver, arg, arg2);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync<TSource>(IEnumerable<TSource> source, Func<TSource, string> selector, Action<TSource, DData> resolver)
            {
                return ZoneFigureComponentSystem.ResolveAsync(SingleComponent<ZoneFigureComponent>.Instance, source, selector, resolver);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync<TSource, TArg>(IEnumerable<TSource> source, Func<TSource, string> selector, Action<TArg, TSource, DData> resolver, TArg arg)
            {
                return ZoneFigureComponentSystem.ResolveAsync(SingleComponent<ZoneFigureComponent>.Instance, source, selector, resolver, arg);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync<TSource, TArg, TArg2>(IEnumerable<TSource> source, Func<TSource, string> selector, Action<TArg, TArg2, TSource, DData> resolver, TArg arg, TArg2 arg2)
            {
                return ZoneFigureComponentSystem.ResolveAsync(SingleComponent<ZoneFigureComponent>.Instance, source, selector, resolver, arg, arg2);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync<T>(string guid, T receiver, Action<T, string, int, int> resolver)
            {
                return ZoneFigureComponentSystem.ResolveAsync(SingleComponent<ZoneFigureComponent>.Instance, guid, receiver, resolver);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync(RoleModelInfo member)
            {
                return ZoneFigureComponentSystem.ResolveAsync(SingleComponent<ZoneFigureComponent>.Instance, member);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync(RoleFigureInfo member)
            {
                return ZoneFigureComponentSystem.ResolveAsync(SingleComponent<ZoneFigureComponent>.Instance, member);
            }

        }

        /// <summary>
        /// Region-server variant. It forwards to AreaFigureComponentSystem with the
        /// AreaFigureComponent singleton and has the same member set as the other two variants.
        /// </summary>
        public sealed class AreaFigureApi : IFigureApi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<DData> GetAsync(string guid)
            {
                return AreaFigureComponentSystem.GetAsync(SingleComponent<AreaFigureComponent>.Instance, guid);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<int> GetFrameAsync(string guid)
            {
                return AreaFigureComponentSystem.GetFrameAsync(SingleComponent<AreaFigureComponent>.Instance, guid);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<int> GetIconAsync(string guid)
            {
                return AreaFigureComponentSystem.GetIconAsync(SingleComponent<AreaFigureComponent>.Instance, guid);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<string> GetNameAsync(string guid)
            {
                return AreaFigureComponentSystem.GetNameAsync(SingleComponent<AreaFigureComponent>.Instance, guid);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync(IList<RoleModelInfo> members)
            {
                return AreaFigureComponentSystem.ResolveAsync(SingleComponent<AreaFigureComponent>.Instance, members);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync(IList<RoleFigureInfo> members)
            {
                return AreaFigureComponentSystem.ResolveAsync(SingleComponent<AreaFigureComponent>.Instance, members);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync<TArg>(IEnumerable<string> guids, Action<TArg, string, DData> resolver,
                TArg arg)
            {
                return AreaFigureComponentSystem.ResolveAsync(SingleComponent<AreaFigureComponent>.Instance, guids,
                    resolver, arg);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync<TArg, TArg2>(IEnumerable<string> guids,
                Action<TArg, TArg2, string, DData> resolver, TArg arg, TArg2 arg2)
            {
                return AreaFigureComponentSystem.ResolveAsync(SingleComponent<AreaFigureComponent>.Instance, guids,
                    resolver, arg, arg2);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync<TSource>(IEnumerable<TSource> source, Func<TSource, string> selector,
                Action<TSource, DData> resolver)
            {
                return AreaFigureComponentSystem.ResolveAsync(SingleComponent<AreaFigureComponent>.Instance, source,
                    selector, resolver);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync<TSource, TArg>(IEnumerable<TSource> source,
                Func<TSource, string> selector, Action<TArg, TSource, DData> resolver, TArg arg)
            {
                return AreaFigureComponentSystem.ResolveAsync(SingleComponent<AreaFigureComponent>.Instance, source,
                    selector, resolver, arg);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync<TSource, TArg, TArg2>(IEnumerable<TSource> source,
                Func<TSource, string> selector, Action<TArg, TArg2, TSource, DData> resolver, TArg arg, TArg2 arg2)
            {
                return AreaFigureComponentSystem.ResolveAsync(SingleComponent<AreaFigureComponent>.Instance, source,
                    selector, resolver, arg, arg2);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync<T>(string guid, T receiver, Action<T, string, int, int> resolver)
            {
                return AreaFigureComponentSystem.ResolveAsync(SingleComponent<AreaFigureComponent>.Instance, guid,
                    receiver, resolver);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync(RoleModelInfo member)
            {
                return AreaFigureComponentSystem.ResolveAsync(SingleComponent<AreaFigureComponent>.Instance, member);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask ResolveAsync(RoleFigureInfo member)
            {
                return AreaFigureComponentSystem.ResolveAsync(SingleComponent<AreaFigureComponent>.Instance, member);
            }
        }

        #endregion

        #region Legion

        /// <summary>
        /// Base for legion (guild) data that can be instantiated. Its four virtual members throw
        /// NotImplementedException unless a variant overrides them. The send and post helpers are
        /// not virtual and behave the same in both variants, because the Zone methods they call
        /// pick their route by AppType.
        /// </summary>
        public class ILegionApi
        {
            /// <summary>获取玩家址定义的形象</summary>
            public virtual DData GetFigure(string guid)
            {
                // Base behaviour. Only GameLegionApi and ZoneLegionApi supply a real lookup.
                throw new NotImplementedException();
            }

            /// <summary>批量解析公会成员形象</summary>
            public virtual void Resolve(ICollection<string> guids, Action<string, DData> resolver)
            {
                throw new NotImplementedException();
            }
            
            /// <summary>批量解析公会成员形象(在上层实现)</summary>
            public virtual void Resolve<T>(IList<T> source, Func<T, string> selector, Action<T, DData> resolver)
            {
                throw new NotImplementedException();
            }

            /// <summary>日志记录发送(Fire and Forget)</summary>
            public virtual void SendRecord(string type, string target, params object[] args)
            {
                throw new NotImplementedException();
            }
            
            /// <summary>发送中心服消息</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<DData> SendZone(ushort msgId, DData args)
            {
                // Sends to the cross server given by App.Config.CrossServer. A null config returns
                // Server_Zone_Error.
                return Zone.SendDefaultZone(msgId, args);
            }

            /// <summary>发送到指定分区中心服消息</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<DData> SendZoneDist(string guid, ushort msgId, DData args)
            {
                // The dist is resolved from the guid's app id. An app id with no config resolves
                // to dist 0.
                return Zone.SendDist(guid, msgId, args);
            }

            /// <summary>发送到指定分区中心服消息</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<DData> SendZoneDist(int distId, ushort msgId, DData args)
            {
                return Zone.SendDist(distId, msgId, args);
            }
            
            /// <summary>发送所有分区中心服消息</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<Dictionary<int, DData>> SendZoneDists(ushort msgId, DData args, int skip = 0)
            {
                // skip is passed through to Zone.SendDists. The zone-side path leaves that dist
                // out when it is a member of the group.
                return Zone.SendDists(msgId, args, skip);
            }
            
            /// <summary>发送所有分区中心服消息</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<Dictionary<int, DData>> SendZoneDists(IEnumerable<int> dists, ushort msgId, DData args)
            {
                // Sends only to the listed dists. Each listed id gets its own entry in the
                // returned dictionary.
                return Zone.SendDists(dists, msgId, args);
            }

            /// <summary>推送中心服消息</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void PostZone(ushort msgId, DData args)
            {
                // One-way counterpart of SendZone, aimed at the cross server given by
                // App.Config.CrossServer.
                Zone.PostDefaultZone(msgId, args);
            }

            /// <summary>推送到指定分区中心服消息</summary>
            public void PostZoneDist(string guid, ushort msgId, DData args)
            {
                // Posts to the guid's dist. An app id with no config becomes dist 0, which a game
                // server handles in-process.
                Zone.PostDist(guid, msgId, args);
            }
            
            /// <summary>推送到指定分区中心服消息</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void PostZoneDists(IEnumerable<int> dists, ushort msgId, DData args)
            {
                Zone.PostDists(dists, msgId, args);
            }
            
            /// <summary>推送中心服消息</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void PostZoneDists(ushort msgId, DData args, int skip = 0)
            {
                Zone.PostDists(msgId, args, skip);
            }

            /// <summary>推送到指定分区中心服消息</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void PostZoneDist(int distId, ushort msgId, DData args)
            {
                Zone.PostDist(distId, msgId, args);
            }

            /// <summary>推送跨服玩家事件</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void PushZoneRole(string guid, string type, DData args = null)
            {
                // Player here is the static Api.Player property, so the push follows the player
                // routing of this process, which is tracked relays on a game server, rather than a
                // zone-specific path.
                Player.Push(guid, type, args);
            }

            /// <summary>发送到各分区(所有分区)中心服消息</summary>
            public async ETTask SendZoneDists(ushort msgId, DData args, Action<DData> callback, int tryTimes = 5)
            {   
                // With no cross servers configured, the method returns without calling callback at
                // all. Otherwise the callback runs once for each cross server, when that server's
                // reply arrives.
                if (App.Config.CrossServer.Count > 0)
                {
                    // The using block disposes the MultiTask once Run has completed, after every
                    // helper has finished.
                    using (MultiTask task = MultiTask.Create())
                    {
                        // The args are serialized once and the same byte array is shared by every
                        // server's request.
                        byte[] data = args.ToBytes();
                        foreach (GameServerConfig config in App.Config.CrossServer.Servers.Values)
                        {
                            task.Add(SendZoneDistsHelper(config, msgId, data, callback, tryTimes));
                        }

                        await task.Run();
                    }
                }

                // Local helper that sends one server's request with up to tryTimes attempts
                // through InnerCommand.SendWithRetry and passes the final reply to callback,
                // whether or not it succeeded.
                async ETTask SendZoneDistsHelper(GameServerConfig config, ushort msgId, byte[] data, Action<DData> callback, int tryTimes)
                {
                    DData result = await InnerCommand.SendWithRetry(config.InnerIPPort, msgId, data, tryTimes);
                    callback(result);
                }
            }
        }

        /// <summary>
        /// Game variant. Its four members forward to LegionSystem with this server's
        /// LegionComponent.
        /// </summary>
        public sealed class GameLegionApi : ILegionApi
        {
            public override DData GetFigure(string guid)
            {
                return LegionSystem.GetFigure(SingleComponent<LegionComponent>.Instance, guid);
            }

            public override void Resolve(ICollection<string> guids, Action<string, DData> resolver)
            {
                LegionSystem.Resolve(SingleComponent<LegionComponent>.Instance, guids, resolver);
            }

            public override void Resolve<T>(IList<T> source, Func<T, string> selector, Action<T, DData> resolver)
            {
                LegionSystem.Resolve(SingleComponent<LegionComponent>.Instance, source, selector, resolver);
            }

            public override void SendRecord(string type, string target, params object[] args)
            {
                LegionSystem.Record(SingleComponent<LegionComponent>.Instance, type, target, args);
            }
        }
        
        /// <summary>
        /// Cross variant. Its four members forward to ZoneLegionComponentSystem with the
        /// ZoneLegionComponent singleton.
        /// </summary>
        public sealed class ZoneLegionApi : ILegionApi
        {
            public override DData GetFigure(string guid)
            {
                return ZoneLegionComponentSystem.GetFigure(SingleComponent<ZoneLegionComponent>.Instance, guid);
            }

            public override void Resolve(ICollection<string> guids, Action<string, DData> resolver)
            {
                ZoneLegionComponentSystem.Resolve(SingleComponent<ZoneLegionComponent>.Instance, guids, resolver);
            }

            public override void Resolve<T>(IList<T> source, Func<T, string> selector, Action<T, DData> resolver)
            {
                ZoneLegionComponentSystem.Resolve<T>(SingleComponent<ZoneLegionComponent>.Instance, source, selector, resolver);
            }

            public override void SendRecord(string type, string target, params object[] args)
            {
                ZoneLegionComponentSystem.Record(SingleComponent<ZoneLegionComponent>.Instance, type, target, args);
            }
        }
        #endregion

        #region Zone

        /// <summary>
        /// Transport to and through the cross (zone) server, parallel to Area. Methods ending in
        /// FromGame relay through the zone server using a ZoneRelay request or message, and methods
        /// ending in FromZone run on the zone server and reach each dist directly through
        /// CrossServerConfig. The versioned methods choose a zone server with
        /// App.GameServerConfig.GetZoneServer(version).
        /// </summary>
        public class Zone
        {
            /// <summary>主游戏区开服时间查询</summary>
            private const ushort Tracker_MainDistOpenTime = 7042;

            /// <summary>
            /// A negative version means the current time. Example: the default of -1 is replaced by
            /// DateMgr.Game.Now, while a version of 0 or above is passed to
            /// CrossServerConfig.IsWorking as given.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static bool IsWorking(long version = -1)
            {
                if (version < 0)
                    version = DateMgr.Game.Now;
                return App.Config.CrossServer.IsWorking(version);
            }

            /// <summary>
            /// Example: with MergedTime 1000, a version of 999 counts as merging and 1000 does not.
            /// A MergedTime of 0 or below means no version counts as merging.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static bool IsMerging(long version)
            {
                long mergedTime = GetMergeTime();
                return mergedTime > 0 && version < mergedTime;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static long GetMergeTime()
            {
                return App.Config.CrossServer.MergedTime;
            }
            
            #region 带分服版本号(游戏服专用)

            /// <summary>发送分区中心服消息(带分服自定义分区版本)</summary>
            public static ETTask<DData> SendZone(long version, ushort msgId, DData args)
            {
                // Picks the zone server that matches the version and then uses the config-based
                // SendZone. A null config from GetZoneServer returns Server_Zone_Error.
                return SendZone(App.GameServerConfig.GetZoneServer(version), msgId, args);
            }
            
            /// <summary>发送所有分区中心服消息(带分服自定义分区版本)</summary>
            public static ETTask<Dictionary<int, DData>> SendDists(long version, ushort msgId, DData args, int skip = 0)
            {
                // On a cross server the call goes to SendDistsFromZone, which takes no version and
                // uses App.Config.CrossServer.
                if (App.AppType.Is(AppType.GameServer))
                {
                    return SendDistsFromGame(version, msgId, args, skip);
                }

                return SendDistsFromZone(msgId, args, skip);
            }

            /// <summary>
            /// Relays with dist id 0 to the zone server chosen by version. The dictionary of
            /// per-dist replies is read from the result entry of the relay's answer.
            /// </summary>
            public static async ETTask<Dictionary<int, DData>> SendDistsFromGame(long version, ushort msgId, DData args, int skip = 0)
            {
                DData response = await SendZoneRelay(version, 0, msgId, args, skip);
                // A failed relay gives null, not an empty dictionary. Callers therefore have to
                // tell null (the relay failed) apart from empty (there were no dists).
                if (!ErrType.IsSuccess(response))
                    return null;

                // The as cast also yields null when the result entry is absent or is not a
                // Dictionary<int, DData>.
                return response.Query("result") as Dictionary<int, DData>;
            }

            private static async ETTask<DData> SendZoneRelay(long version, int distId, ushort msgId, DData args, int skip)
            {
                // Resolves the zone server for the version and then uses the config-based relay,
                // which returns Server_Zone_Error when that config is null.
                return await SendZoneRelay(App.GameServerConfig.GetZoneServer(version), distId, msgId, args, skip);
            }

            /// <summary>推送所有分区中心服消息(带分服自定义分区版本)</summary>
            public static void PostZones(ushort msgId, DData args)
            {
                // Posts to every zone server listed by GetZoneServers, using the InnerCommand.Post
                // overload that takes the whole collection.
                InnerCommand.Post(App.GameServerConfig.GetZoneServers(), msgId, args);
            }
            
            /// <summary>推送分区中心服消息(带分服自定义分区版本)</summary>
            public static void PostZone(long version, ushort msgId, DData args)
            {
                // One-way form of the versioned SendZone. A null config from GetZoneServer is
                // logged inside PostZone and dropped.
                PostZone(App.GameServerConfig.GetZoneServer(version), msgId, args);
            }
            
            /// <summary>推送所有分区中心服消息(带分服自定义分区版本)</summary>
            public static void PostDists(long version, ushort msgId, DData args, int skip = 0)
            {
                // A game server relays with the version, and a cross server posts to its own dists
                // directly without using the version.
                if (App.AppType.Is(AppType.GameServer))
                {
                    PostDistsFromGame(version, msgId, args, skip);
                    return;
                }
                
                PostDistsFromZone(msgId, args, skip);
            }
            
            /// <summary>推送所有分区中心服消息(带分服自定义分区版本) [跨服Game专用]</summary>
            public static void PostDistsFromGame(long version, ushort msgId, DData args, int skip = 0)
            {
                // Relays with dist id 0 and the given skip to the zone server chosen by version.
                PostZoneRelay(version, 0, msgId, args, skip);
            }

            private static void PostZoneRelay(long version, int distId, ushort msgId, DData args, int skip)
            {
                // Resolves the versioned zone server and then posts through the config-based
                // PostZoneRelay.
                PostZoneRelay(App.GameServerConfig.GetZoneServer(version), distId, msgId, args, skip);
            }
            
            #endregion

            #region 主游戏区(游戏服专用)

            /// <summary>获取主游戏区开服时间(游戏服中心服会缓存该数据)</summary>
            public static async ETTask<long> GetMainDistOpenTimeAsync(bool readFromConfigIfQueryFail = false)
            {
                // Outside test mode, the configured open time of the main dist is returned without
                // any network call.
                if (!App.Options.IsTestMode)
                    return App.Config.CrossServer.MainDistConfig.OpenTime;
                
                // In test mode the main dist is asked directly. On a game server that is itself
                // the main dist, Zone.SendDist handles the request in-process.
                DData response = await Zone.SendDist(App.Config.CrossServer.MainDist, Tracker_MainDistOpenTime,
                    DData.Empty);
                if (ErrType.IsSuccess(response))
                {
                    return response.QueryLong("time");
                }

                // When the query fails, the caller decides between the configured time and 0.
                if (readFromConfigIfQueryFail)
                {
                    return App.Config.CrossServer.MainDistConfig.OpenTime;
                }

                // A return of 0 means the query failed and the caller did not ask for the
                // configured fallback.
                return 0;
            }
            #endregion
            
            #region 跨服区

            /// <summary>发送分区中心服消息(区分game/zone应用类型)</summary>
            public static ETTask<DData> SendDefaultZone(ushort msgId, DData args)
            {
                // Targets the cross server from App.Config.CrossServer. The summary says the
                // target differs between game and zone processes, which depends on what that
                // config holds on each.
                return SendZone(App.Config.CrossServer, msgId, args);
            }

            /// <summary>发送分区中心服消息</summary>
            public static async ETTask<DData> SendZone(CrossServerConfig config, ushort msgId, DData args)
            {
                // A null config is logged with the numeric message id and turned into
                // Server_Zone_Error without sending.
                if (config == null)
                {
                    Log.Error($"Bad {nameof(SendZone)} of {msgId} from {App.AppType}/{App.AppId}");
                    return ResponseUtil.CommonError(nameof(ErrorCode.Server_Zone_Error));
                }

                return await InnerCommand.Send(config.InnerIPPort, msgId, args);
            }

            /// <summary>发送玩家中心服消息 [跨服Game专用]</summary>
            public static ETTask<DData> SendRole(string guid, ushort msgId, DData args)
            {
                // Wraps the args in an envelope, with the guid under _role and the original args
                // under args, and sends it to the guid's dist with the same message id.
                DData msgArgs = new DData(2);
                msgArgs.Set("_role", guid);
                msgArgs.Set("args", args);
                return SendDist(guid, msgId, msgArgs);
            }

            /// <summary>发送分布运营服消息</summary>
            public static ETTask<DData> SendDist(string guid, ushort msgId, DData args)
            {
                // An app id unknown to GameServerConfigCategory makes the null-conditional yield
                // null, so the dist id becomes 0.
                return SendDist(GameServerConfigCategory.Instance.Get(RadixHelper.AppId(guid))?.DistId ?? 0, msgId, args);
            }

            /// <summary>发送分布运营服消息</summary>
            public static ETTask<DData> SendDist(long actorId, ushort msgId, DData args)
            {
                // Same lookup as the guid form, with the app id taken from the actor id.
                return SendDist(GameServerConfigCategory.Instance.Get(RadixHelper.AppId(actorId))?.DistId ?? 0, msgId, args);
            }

            /// <summary>发送分布运营服消息</summary>
            public static ETTask<DData> SendDist(int distId, ushort msgId, DData args)
            {
                // A game server handles its own dist in-process and relays anything else through
                // the zone server, while a cross server sends to the dist directly.
                if (App.AppType.Is(AppType.GameServer))
                {
                    // Only an exact match with App.DistId is handled locally here. A distId of 0
                    // is relayed, unlike PostDist(int), which also treats 0 as local.
                    if (distId == App.DistId)
                        return InnerCommand.HandleAsync(msgId, args);
                    return SendDistFromGame(distId, msgId, args);
                }

                return SendDistFromZone(distId, msgId, args);
            }
            
            /// <summary>发送分布运营服消息</summary>
            public static async ETTask<DData> SendDistFromZone(int distId, ushort msgId, DData args)
            {
                // Zone-side direct send. GetDist searches only the dists in this cross group, and
                // a dist outside the group returns Server_Zone_Error.
                GameServerConfig serverConfig = App.Config.CrossServer.GetDist(distId);
                if (serverConfig == null)
                {
                    return ResponseUtil.CommonError(nameof(ErrorCode.Server_Zone_Error));
                }

                return await InnerCommand.Send(serverConfig.InnerIPPort, msgId, args);
            }
            
            /// <summary>发送分布运营服消息[跨服Game专用]</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static ETTask<DData> SendDistFromGame(int distId, ushort msgId, DData args)
            {
                // Relays to a single dist with skip 0, using App.Config.CrossServer as the relay
                // host.
                return SendZoneRelay(distId, msgId, args, 0);
            }
            
            /// <summary>发送所有分布运营服消息</summary>
            public static ETTask<Dictionary<int, DData>> SendDists(ushort msgId, DData args, int skip = 0)
            {
                // On a game server the request goes through the relay, and on a cross server the
                // requests go out in parallel from here.
                if (App.AppType.Is(AppType.GameServer))
                {
                    return SendDistsFromGame(msgId, args, skip);
                }

                return SendDistsFromZone(msgId, args, skip);
            }
            
            /// <summary>发送所有分布运营服消息[跨服Zone专用]</summary>
            public static async ETTask<Dictionary<int, DData>> SendDistsFromZone(ushort msgId, DData args, int skip = 0)
            {
                // Fans the request out to every dist in the cross group and gathers the replies by
                // dist id. If no dist would receive the request, an empty dictionary is returned
                // rather than null.
                CrossServerConfig crossServerConfig = App.Config.CrossServer;
                int count = crossServerConfig.Count;
                // The skipped dist is subtracted only when it is a member of the group. Example:
                // Count 4 with a member skip of 2 gives 3, and a non-member skip leaves the count
                // at 4.
                if (crossServerConfig.IsDistJoin(skip))
                    --count;

                // Zero or fewer targets, for example a group of one whose only member is skipped,
                // returns an empty dictionary without sending anything.
                if (count <= 0)
                {
                    return new Dictionary<int, DData>();
                }

                // The dictionary is presized to the number of targets, and every task writes into
                // this one shared instance.
                Dictionary<int, DData> result = new Dictionary<int, DData>(count);
                // The two branches differ only in leaving out the skipped dist's server. When skip
                // is not a member, every server receives the request.
                if (crossServerConfig.IsDistJoin(skip))
                {
                    using (MultiTask task = MultiTask.Create())
                    {
                        foreach (var dist in crossServerConfig.Servers.Values)
                        {
                            if (dist.DistId != skip)
                            {
                                task.Add(SendDists(dist, result, msgId, args));
                            }
                        }

                        await task.Run();
                    }
                }
                else
                {
                    using (MultiTask task = MultiTask.Create())
                    {
                        foreach (var dist in crossServerConfig.Servers.Values)
                        {
                            task.Add(SendDists(dist, result, msgId, args));
                        }

                        await task.Run();
                    }
                }

                return result;
                
                // Local helper that stores each reply under its dist id exactly as it arrives,
                // error or not, so a failed dist shows its error under its key.
                async ETTask SendDists(GameServerConfig dist, Dictionary<int, DData> result, ushort msgId, DData args)
                {
                    DData response = await InnerCommand.Send(dist.InnerIPPort, msgId, args);
                    result[dist.DistId] = response;
                }
            }
            
            /// <summary>发送所有分布运营服消息[跨服Game专用]</summary>
            public static async ETTask<Dictionary<int, DData>> SendDistsFromGame(ushort msgId, DData args, int skip = 0)
            {
                // Relays with dist id 0 and the given skip to the default zone server. Failure
                // yields null, the same as in the versioned form.
                DData response = await SendZoneRelay(0, msgId, args, skip);
                if (!ErrType.IsSuccess(response))
                    return null;
                return response.Query("result") as Dictionary<int, DData>;
            }
            
            /// <summary>发送指定分布运营服消息</summary>
            public static ETTask<Dictionary<int, DData>> SendDists(IEnumerable<int> dists, ushort msgId, DData args)
            {
                // Targeted fan-out. The split by process type is the same as in the other
                // SendDists overloads.
                if (App.AppType.Is(AppType.GameServer))
                {
                    return SendDistsFromGame(dists, msgId, args);
                }

                return SendDistsFromZone(dists, msgId, args);
            }
            
            /// <summary>发送指定分布运营服消息[跨服Game专用]</summary>
            public static async ETTask<Dictionary<int, DData>> SendDistsFromGame(IEnumerable<int> dists, ushort msgId, DData args)
            {
                // Sends the dist list together with the message in one ZoneRelay2Request. Failure
                // gives null, and success gives the result dictionary.
                DData response = await SendZoneRelay2(dists, msgId, args);
                if (!ErrType.IsSuccess(response))
                    return null;
                return response.Query("result") as Dictionary<int, DData>;
            }
            
            /// <summary>发送指定分布运营服消息[跨服Zone专用]</summary>
            public static async ETTask<Dictionary<int, DData>> SendDistsFromZone(IEnumerable<int> dists, ushort msgId, DData args)
            {
                // Requests each listed dist in parallel. dists is enumerated twice, once by Count
                // for the capacity and once by the loop, and a duplicate id is requested twice,
                // with whichever reply arrives last stored under that key.
                CrossServerConfig config = App.Config.CrossServer;
                var result = new Dictionary<int, DData>(dists.Count());
                using (MultiTask task = MultiTask.Create())
                {
                    foreach (int dist in dists)
                    {
                        task.Add(RequestHelper(config, dist, result, msgId, args));
                    }

                    await task.Run();
                }

                return result;

                // A dist missing from the cross group still gets an entry, Server_Zone_Error, so
                // every requested id has a key in the result.
                async ETTask RequestHelper(CrossServerConfig config, int dist, Dictionary<int, DData> result, ushort msgId, DData args)
                {
                    GameServerConfig server = config.GetDist(dist);
                    if (server == null)
                    {
                        result[dist] = ResponseUtil.CommonError(nameof(ErrorCode.Server_Zone_Error));
                        return;
                    }

                    DData response = await InnerCommand.Send(server.InnerIPPort, msgId, args);
                    result[dist] = response;
                }
            }
            #endregion
            
            #region 中转工具

            private static ETTask<DData> SendZoneRelay(int distId, ushort msgId, DData args, int skip)
            {
                // Uses App.Config.CrossServer as the relay host. A null config is handled by the
                // overload that takes a config.
                return SendZoneRelay(App.Config.CrossServer, distId, msgId, args, skip);
            }
            
            /// <summary>发送分布运营服消息[跨服Game专用]</summary>
            private static async ETTask<DData> SendZoneRelay(CrossServerConfig config, int distId, ushort msgId, DData args, int skip)
            {
                // With no cross config, the call is logged with the message name and the target
                // dist and returns Server_Zone_Error without sending.
                if (config == null)
                {
                    Log.Error($"Bad {nameof(SendZoneRelay)} of {Tracer.Inner.GetName(msgId)} from" +
                              $" {App.AppType}/{App.AppId} to {distId}");
                    return ResponseUtil.CommonError(nameof(ErrorCode.Server_Zone_Error));
                }
                Session session = App.GetSession(config.InnerIPPort);
                try
                {
                    Tracer.Inner.Trace("Send zone dist command({0}), with args: {1}", msgId, args);
                    
                    // Skip travels in the request alongside the dist id. A dist id of 0 asks for
                    // the broadcast form, as SendDistsFromGame uses it.
                    IResponse response = await session.Call(new ZoneRelayRequest{ DistId = distId, MsgId = msgId, Data = args.ToBytes(), Skip = skip });
                    // Any non-success code on the relay becomes Server_Error, so the code set by
                    // the relay is not passed on.
                    if (response.Error != ErrorCode.ERR_Success)
                        return ResponseUtil.CommonError(nameof(ErrorCode.Server_Error));
                    
                    // The reply must be a ZoneRelayResponse. Another type makes the cast throw,
                    // and the general catch turns that into Server_Error.
                    DData result = DData.FromBytes(((ZoneRelayResponse)response).Data);
                    
                    Tracer.Inner.Trace("Response zone dist({0}) command({1}), with result: {2}", distId, msgId, result);
                    return result;
                }
                catch(RpcException e)
                {
                    Log.Warning($"Send {Tracer.Inner.GetName(msgId)} with args {args} error:\n {e}");
                    // The same mapping as in Area: an Error above 100000 becomes Server_Error, and
                    // any other value becomes Server_Connect_Fail.
                    return ResponseUtil.CommonError(e.Error > 100000 ? nameof(ErrorCode.Server_Error) : nameof(ErrorCode.Server_Connect_Fail));
                }
                catch (Exception e)
                {
                    Log.Error(e);
                    return ResponseUtil.CommonError(nameof(ErrorCode.Server_Error));
                }
            }
            
            /// <summary>
            /// Targeted relay. Instead of one dist id, the whole list is serialized with
            /// Serializer.JsonBinary and sent to the default zone server, whose reply is unwrapped
            /// from a ZoneRelayResponse.
            /// </summary>
            private static async ETTask<DData> SendZoneRelay2(IEnumerable<int> dists, ushort msgId, DData args)
            {
                CrossServerConfig config = App.Config.CrossServer;
                if (config == null)
                {
                    Log.Error($"Bad {nameof(SendZoneRelay2)} of {Tracer.Inner.GetName(msgId)} from" +
                              $" {App.AppType}/{App.AppId} to {dists}");
                    return ResponseUtil.CommonError(nameof(ErrorCode.Server_Zone_Error));
                }
                Session session = App.GetSession(config.InnerIPPort);
                try
                {
                    Tracer.Inner.Trace("Send zone2 dist command({0}), with args: {1}", msgId, args);
                    
                    // The request has no Skip field, because the dist list already names every
                    // target.
                    IResponse response = await session.Call(new ZoneRelay2Request
                    {
                        MsgId = msgId,
                        Data = args.ToBytes(),
                        Dists = Serializer.JsonBinary.Serialize(dists)
                    });
                    if (response.Error != ErrorCode.ERR_Success)
                        return ResponseUtil.CommonError(nameof(ErrorCode.Server_Error));
                    
                    // The reply type for ZoneRelay2Request is the same ZoneRelayResponse that the
                    // single-dist relay uses.
                    DData result = DData.FromBytes(((ZoneRelayResponse)response).Data);
                    
                    Tracer.Inner.Trace("Response zone2 command({0}), with result: {1}", msgId, result);
                    return result;
                }
                catch(RpcException e)
                {
                    Log.Warning($"Send {Tracer.Inner.GetName(msgId)} with args {args} error:\n {e}");
                    return ResponseUtil.CommonError(e.Error > 100000 ? nameof(ErrorCode.Server_Error) : nameof(ErrorCode.Server_Connect_Fail));
                }
                catch (Exception e)
                {
                    Log.Error(e);
                    return ResponseUtil.CommonError(nameof(ErrorCode.Server_Error));
                }
            }
            
            /// <summary>推送分区中心服消息(区分game/zone应用类型)</summary>
            public static void PostDefaultZone(ushort msgId, DData args)
            {
                // One-way form of SendDefaultZone, aimed at App.Config.CrossServer.
                PostZone(App.Config.CrossServer, msgId, args);
            }

            /// <summary>推送分区中心服消息</summary>
            public static void PostZone(CrossServerConfig config, ushort msgId, DData args)
            {
                // A null config is logged with the readable message name and dropped without any
                // return value.
                if (config == null)
                {
                    Log.Error($"Bad {nameof(PostZone)} of {Tracer.Inner.GetName(msgId)} from {App.AppType}/{App.AppId}");
                    return;
                }

                InnerCommand.Post(config.InnerIPPort, msgId, args);
            }

            /// <summary>推送分布运营服消息</summary>
            public static void PostDist(string guid, ushort msgId, DData args)
            {
                // An unknown app id becomes dist 0, which PostDist(int) handles in-process on a
                // game server.
                PostDist(GameServerConfigCategory.Instance.Get(RadixHelper.AppId(guid))?.DistId ?? 0, msgId, args);
            }

            /// <summary>推送分布运营服消息</summary>
            public static void PostDist(long actorId, ushort msgId, DData args)
            {
                PostDist(GameServerConfigCategory.Instance.Get(RadixHelper.AppId(actorId))?.DistId ?? 0, msgId, args);
            }

            /// <summary>推送分布运营服消息</summary>
            public static void PostDist(int distId, ushort msgId, DData args)
            {
                if (App.AppType.Is(AppType.GameServer))
                {
                    // A distId of 0 is also handled locally. Example: on a game server with DistId
                    // 5, both 5 and 0 run InnerCommand.Handle here, and 6 is relayed.
                    if (distId == App.DistId || distId == 0)
                    {
                        InnerCommand.Handle(msgId, args);
                        return;
                    }
                    
                    PostDistFromGame(distId, msgId, args);
                    return;
                }
                
                PostDistFromZone(distId, msgId, args);
            }

            /// <summary>推送分布运营服消息</summary>
            public static void PostDistFromZone(int distId, ushort msgId, DData args)
            {
                // Zone-side direct post. A dist outside this cross group is logged with the
                // message name and the target and then dropped.
                GameServerConfig serverConfig = App.Config.CrossServer.GetDist(distId);
                if (serverConfig == null)
                {
                    Log.Error($"Bad {nameof(PostDistFromZone)} of {Tracer.Inner.GetName(msgId)} from" +
                              $" {App.AppType}/{App.AppId} to {distId}");
                    return;
                }

                InnerCommand.Post(serverConfig.InnerIPPort, msgId, args);
            }

            /// <summary>推送分布运营服消息[跨服Game专用]</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void PostDistFromGame(int distId, ushort msgId, DData args)
            {
                // One-way relay of a single dist with skip 0, using the default cross config.
                PostZoneRelay(distId, msgId, args, 0);
            }

            /// <summary>推送所有分布运营服消息</summary>
            public static void PostDists(ushort msgId, DData args, int skip = 0)
            {
                // Broadcast to all dists. A game server relays with skip, and a cross server posts
                // to each dist directly.
                if (App.AppType.Is(AppType.GameServer))
                {
                    PostDistsFromGame(msgId, args, skip);
                    return;
                }
                
                PostDistsFromZone(msgId, args, skip);
            }
            
            /// <summary>推送所有分布运营服消息[跨服Zone专用]</summary>
            public static void PostDistsFromZone(ushort msgId, DData args, int skip = 0)
            {
                // Zone-side broadcast. The args are serialized once into an InnerMessage that is
                // reused for every server.
                Tracer.Inner.Trace("Post zone dists message({0}), with args: {1}", msgId, args);
                CrossServerConfig crossServerConfig = App.Config.CrossServer;
                InnerMessage message = new InnerMessage { MsgId = msgId, Data = args.ToBytes() };
                
                // Example: with skip 3, every server except dist 3 receives the message. A skip of
                // 0 or below posts to all of them.
                if (skip > 0)
                {
                    foreach (var dist in crossServerConfig.Servers.Values)
                    {
                        if (dist.DistId == skip) continue;
                        InnerCommand.Post(dist.InnerIPPort, message);
                    }
                }
                else
                {
                    foreach (var dist in crossServerConfig.Servers.Values)
                    {
                        InnerCommand.Post(dist.InnerIPPort, message);
                    }   
                }
            }
            
            /// <summary>推送所有分布运营服消息[跨服Game专用]</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void PostDistsFromGame(ushort msgId, DData args, int skip = 0)
            {
                // Relays with dist id 0, the broadcast form, passing skip on to the zone server.
                PostZoneRelay(0, msgId, args, skip);
            }
            
            /// <summary>推送指定分布运营服消息</summary>
            public static void PostDists(IEnumerable<int> dists, ushort msgId, DData args)
            {
                // Targeted broadcast. A game server sends the list through the relay, and a cross
                // server posts to each listed dist.
                if (App.AppType.Is(AppType.GameServer))
                {
                    PostDistsFromGame(dists, msgId, args);
                    return;
                }
                
                PostDistsFromZone(dists, msgId, args);
            }
            
            /// <summary>推送指定分布运营服消息</summary>
            public static void PostDistsFromZone(IEnumerable<int> dists, ushort msgId, DData args)
            {
                // Looks up each listed id in the cross group and posts the shared message to that
                // server's address. A duplicate id is posted twice.
                Tracer.Inner.Trace("Post zone dists message({0}), with args: {1}", msgId, args);
                CrossServerConfig crossServerConfig = App.Config.CrossServer;
                InnerMessage message = new InnerMessage {MsgId = msgId, Data = args.ToBytes()};
                foreach (int dist in dists)
                {
                    InnerCommand.Post(crossServerConfig.GetDist(dist).InnerIPPort, message);
                }
            }
            
            /// <summary>推送指定分布运营服消息[跨服Game专用]</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void PostDistsFromGame(IEnumerable<int> dists, ushort msgId, DData args)
            {
                // A game server hands the whole list to the zone server in one message instead of
                // sending one message per dist.
                PostZoneRelay2(dists, msgId, args);
            }
            
            private static void PostZoneRelay(int distId, ushort msgId, DData args, int skip)
            {
                // Uses the default cross config as the relay host.
                PostZoneRelay(App.Config.CrossServer, distId, msgId, args, skip);
            }

            /// <summary>推送分布运营服消息[跨服Game专用]</summary>
            private static void PostZoneRelay(CrossServerConfig config, int distId, ushort msgId, DData args, int skip)
            {
                // With no cross config, the post is logged with the message name and target and
                // then dropped.
                if (config == null)
                {
                    Log.Error($"Bad {nameof(PostZoneRelay)} of {Tracer.Inner.GetName(msgId)} from" +
                              $" {App.AppType}/{App.AppId} to {distId}");
                    return;
                }
                
                Tracer.Inner.Trace("Post zone relay dist({0}) message({1}), with args: {2}", distId, msgId, args);
                Session session = App.GetSession(config.InnerIPPort);
                // One-way ZoneRelayMessage. Skip is carried next to the dist id and no reply is
                // awaited.
                session.Send(new ZoneRelayMessage { DistId = distId, MsgId = msgId, Data = args.ToBytes(), Skip = skip });
            }
            
            /// <summary>推送指定分布运营服消息[跨服Game专用]</summary>
            /// <param name="dists">存储分布运营服的json信息(json格式为[x,y,z])</param>
            private static void PostZoneRelay2(IEnumerable<int> dists, ushort msgId, DData args)
            {
                // A null cross config is logged and dropped. The list is never serialized in that
                // case.
                CrossServerConfig config = App.Config.CrossServer;
                if (config == null)
                {
                    Log.Error($"Bad {nameof(PostZoneRelay2)} of {Tracer.Inner.GetName(msgId)} from" +
                              $" {App.AppType}/{App.AppId} to {dists}");
                    return;
                }
                
                //存储分布运营服的json信息(json格式为[x,y,z])
                Tracer.Inner.Trace("Post zone relay2 dist({0}) message({1}), with args: {2}", -1, msgId, args);
                // The list and the message go out together in one ZoneRelay2Message on the default
                // zone server's session, without waiting for a reply.
                Session session = App.GetSession(config.InnerIPPort);
                session.Send(new ZoneRelay2Message
                {
                    Dists = Serializer.JsonBinary.Serialize(dists),
                    MsgId = msgId,
                    Data = args.ToBytes()
                });
            }
            #endregion
        }

        #endregion
        

        #region Tracker

        /// <summary>
        /// Sends that are tracked. Each public method starts a coroutine and returns at once. The
        /// coroutine awaits the reply, and on a non-success reply it records the message type,
        /// target app id and args in MessageTrackerComponent. An exception or an unknown target is
        /// only logged through Log.EventRed.
        /// </summary>
        public class Tracker
        {   
            #region 跨服
            
            /// <summary>
            /// Chooses the route. A game server uses the zone relay for apps in its cross group and
            /// the region relay for all others, and any other process sends straight to the target
            /// game server.
            /// </summary>
            public static void SendMessage(TrackerMessage message, int appId, ushort msgId, DData args)
            {
                if (App.AppType.Is(AppType.GameServer))
                {
                    if (App.Config.CrossServer.Contains(appId))
                    {
                        SendZoneRelay(message, appId, msgId, args);
                        return;
                    }
                    
                    SendAreaRelay(message, appId, msgId, args);
                    return;
                }
                
                SendDist(message, appId, msgId, args);
            }
            
            /// <summary>发送分布运营服消息[跨服Game专用]</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void SendZoneRelay(TrackerMessage type, int appId, ushort msgId, DData args)
            {
                // Coroutine() starts the async method without awaiting it, so the caller continues
                // before the reply arrives and cannot see the outcome.
                SendZoneRelayAsync(type, appId, msgId, args).Coroutine();
            }

            /// <summary>
            /// Resolves the app id to its dist and awaits the relayed reply. A target missing from
            /// config is logged and returns before any tracker record is written.
            /// </summary>
            private static async ETVoid SendZoneRelayAsync(TrackerMessage type, int appId, ushort msgId, DData args)
            {
                GameServerConfig server = GameServerConfigCategory.Instance.Get(appId);
                if (server == null)
                {
                    Log.EventRed($"[{type}] 目标服务器不存在({appId}/{args})");
                    return;
                }

                try
                {
                    // Only a reply that is not a success reaches MessageTrackerSystem.Record. A
                    // thrown exception goes to the catch below, which logs and does not record.
                    if (!ErrType.IsSuccess(await Zone.SendDistFromGame(server.DistId, msgId, args)))
                    {
                        MessageTrackerSystem.Record(SingleComponent<MessageTrackerComponent>.Instance, type, appId, args, true);
                    }
                }
                catch (Exception e)
                {
                    Log.EventRed($"[{type}] 消息发送异常({appId}/{args})\n{e}");
                }
            }
            
            #endregion

            #region 跨区

            /// <summary>发送分布运营服消息[跨服Game专用]</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void SendAreaRelay(TrackerMessage type, int appId, ushort msgId, DData args)
            {
                // Region-relay counterpart of SendZoneRelay. It starts the tracked coroutine and
                // returns without waiting.
                SendAreaRelayAsync(type, appId, msgId, args).Coroutine();
            }

            /// <summary>
            /// Same steps as the zone version, except that the relay goes through
            /// Area.SendDistFromGame and the region server.
            /// </summary>
            private static async ETVoid SendAreaRelayAsync(TrackerMessage type, int appId, ushort msgId, DData args)
            {
                GameServerConfig server = GameServerConfigCategory.Instance.Get(appId);
                if (server == null)
                {
                    Log.EventRed($"[{type}] 目标服务器不存在({appId}/{args})");
                    return;
                }
                try
                {
                    if (!ErrType.IsSuccess(await Area.SendDistFromGame(server.DistId, msgId, args)))
                    {
                        MessageTrackerSystem.Record(SingleComponent<MessageTrackerComponent>.Instance, type, appId, args, true);
                    }
                }
                catch (Exception e)
                {
                    Log.EventRed($"[{type}] 消息发送异常({appId}/{args})\n{e}");
                }
            }
            #endregion

            #region 游戏区

            /// <summary>发送分布运营服消息</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public static void SendDist(TrackerMessage type, int appId, ushort msgId, DData args)
            {
                // Tracked direct send, used by non-game processes to reach the target game server
                // without any relay.
                SendDistAsync(type, appId, msgId, args).Coroutine();
            }

            /// <summary>
            /// Sends to the target's InnerIPPort, found by app id, and records the message when the
            /// reply is not a success.
            /// </summary>
            private static async ETVoid SendDistAsync(TrackerMessage type, int appId, ushort msgId, DData args)
            {
                GameServerConfig server = GameServerConfigCategory.Instance.Get(appId);
                if (server == null)
                {
                    Log.EventRed($"[{type}] 目标服务器不存在({appId}/{args})");
                    return;
                }
                try
                {
                    if (!ErrType.IsSuccess(await InnerCommand.Send(server.InnerIPPort, msgId, args)))
                    {
                        MessageTrackerSystem.Record(SingleComponent<MessageTrackerComponent>.Instance, type, appId, args, true);
                    }
                }
                catch (Exception e)
                {
                    Log.EventRed($"[{type}] 消息发送异常({appId}/{args})\n{e}");
                }
            }


            #endregion
        }

        #endregion

        #region Player

        /// <summary>
        /// Base for actions aimed at a single player: messages, notices, dialogs, pushes, mail and
        /// queries. Every guid overload converts to the actor id or app id and calls the abstract
        /// core. The message ids below name the handler on the receiving server.
        /// </summary>
        public abstract class IPlayerApi
        {   
            /// <summary>查询玩家信息</summary>
            protected const ushort Player_Info = 7010;

            /// <summary>推送玩家事件</summary>
            protected const ushort Tracker_Push = 7016;

            /// <summary>玩家消息转发</summary>
            protected const ushort Tracker_PlayerV2 = 7019;

            /// <summary>玩家提示</summary>
            protected const ushort Player_Notice = 7023;

            /// <summary>玩家确认框</summary>
            protected const ushort Player_Confirm = 7024;

            /// <summary>玩家选项框</summary>
            protected const ushort Player_Option = 7025;

            /// <summary>查询玩家队伍</summary>
            protected const ushort Player_Team = 7026;

            /// <summary>查询玩家队伍战力</summary>
            protected const ushort Player_TeamPower = 7027;

            /// <summary>查询玩家属性</summary>
            protected const ushort Player_Attr = 7028;

            /// <summary>发送玩家邮件</summary>
            protected const ushort Tracker_Mail = 7033;

            /// <summary>查询玩家对战信息</summary>
            protected const ushort Player_Duel = 7105;

            /// <summary>
            /// Forwards an arbitrary message to a player. The variant decides whether it is
            /// delivered locally, through a relay, or directly.
            /// </summary>
            public abstract void SendMessage(long actorId, ushort msgId, DData args);
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void SendMessage(string guid, ushort msgId, DData args)
            {
                // RadixHelper.UID(string) gives the actor id that the abstract overload routes by.
                SendMessage(RadixHelper.UID(guid), msgId, args);
            }

            public abstract void Notice(long actorId, string content, params object[] msgArgs);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Notice(string guid, string content, params object[] msgArgs)
            {
                Notice(RadixHelper.UID(guid), content, msgArgs);
            }

            public abstract void Confirm(long actorId, string content, params object[] msgArgs);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Confirm(string guid, string content, params object[] msgArgs)
            {
                Confirm(RadixHelper.UID(guid), content, msgArgs);
            }
            
            public abstract void Confirm(long actorId, int id, DData args, string content, params object[] msgArgs);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Confirm(string guid, int id, DData args, string content, params object[] msgArgs)
            {
                Confirm(RadixHelper.UID(guid), id, args, content, msgArgs);
            }
            
            public abstract void Option(long actorId, int id, DData args, string content, params object[] msgArgs);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Option(string guid, int id, DData args, string content, params object[] msgArgs)
            {
                Option(RadixHelper.UID(guid), id, args, content, msgArgs);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Push(string guid, string type, DData args)
            {   
                // The app id is taken from the guid itself, and the guid is passed on unchanged
                // for the push payload.
                PushRoleCore(RadixHelper.AppId(guid), guid, type, args);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Push(long actorId, string type, DData args)
            {   
                // Works the other way round from the guid form: the actor id gives the app id, and
                // the guid for the payload is rebuilt from it.
                PushRoleCore(RadixHelper.AppId(actorId), RadixHelper.UID(actorId), type, args);
            }

            /// <summary>
            /// Receives both the app id that has already been computed and the guid string. The
            /// variants route on appId alone.
            /// </summary>
            protected abstract void PushRoleCore(int appId, string guid, string type, DData args);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void SendMail(string guid, DData mail)
            {   
                // The app id comes straight from the guid, with no actor id involved.
                SendMailCore(RadixHelper.AppId(guid), guid, mail);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void SendMail(long actorId, DData mail)
            {         
                SendMailCore(RadixHelper.AppId(actorId), RadixHelper.UID(actorId), mail);
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void SendMail(string guid, Mail.Personal mail)
            {   
                // Mail.Personal is exported to DData before routing, so every mail form ends up in
                // SendMailCore as plain data.
                SendMail(guid, mail.Export());
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void SendMail(long actorId, Mail.Personal mail)
            {         
                SendMail(actorId, mail.Export());
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void SendMail(string guid, string title, string content, long time = 0L)
            {    
                // Builds a plain mail from the title and content and applies the send time given.
                // The default time of 0 is passed to SetSendTime as is.
                SendMail(guid, Mail.Personal.Create(title, content).SetSendTime(time));
            }

            /// <summary>发送带附件邮件(附件通过列表方式设定)</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void SendMail(string guid, string title, string content, int[] bonusList, string logFrom, long time = 0L)
            {
                // The builder chain first attaches the reward list tagged with logFrom and then
                // sets the send time on the same mail.
                SendMail(guid, Mail.Personal.Create(title, content)
                    .SetAttach(bonusList, logFrom).SetSendTime(time));
            }
            
            /// <summary>发送带附件邮件(附件通过列表方式设定)</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void SendMail(string guid, string title, string content, IList<BonusInfo> bonusInfos, string logFrom, long time = 0L)
            {
                // The same chain as the int[] form, with the attachments given as BonusInfo
                // entries.
                SendMail(guid, Mail.Personal.Create(title, content)
                    .SetAttach(bonusInfos, logFrom).SetSendTime(time));
            }
 
            /// <summary>发送带附件邮件(附件通过列表方式设定)</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void SendMail(string guid, string title, string content, BonusInfos bonusInfos, string logFrom, long time = 0L)
            {
                SendMail(guid, Mail.Personal.Create(title, content)
                    .SetAttach(bonusInfos, logFrom).SetSendTime(time));
            }

            /// <summary>发送个人邮件</summary>
            protected abstract void SendMailCore(int appId, string guid, DData mail);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<DData> GetRoleInfoAsync(string guid, int type)
            {
                return GetRoleInfoAsync(RadixHelper.UID(guid), type);
            }

            /// <summary>
            /// Returns the reply DData from the owning server. The type argument selects which info
            /// is asked for and is carried in the payload.
            /// </summary>
            public abstract ETTask<DData> GetRoleInfoAsync(long actorId, int type);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<DData> GetRoleDuelAsync(string guid)
            {
                return GetRoleDuelAsync(RadixHelper.UID(guid));
            }

            public abstract ETTask<DData> GetRoleDuelAsync(long actorId);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<DData> GetTeamAsync(string guid, TeamType teamType)
            {
                return GetTeamAsync(RadixHelper.UID(guid), teamType);
            }
            
            public abstract ETTask<DData> GetTeamAsync(long actorId, TeamType teamType);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<long> GetTeamPowerAsync(string guid, TeamType teamType)
            {
                return GetTeamPowerAsync(RadixHelper.UID(guid), teamType);
            }
            
            /// <summary>
            /// Reads the power entry of the owning server's reply as a long.
            /// </summary>
            public abstract ETTask<long> GetTeamPowerAsync(long actorId, TeamType teamType);

            /// <summary>获取Int属性(不缓存Fix64类型)</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<int> GetIntAttrAsync(string guid, string attrKey)
            {
                return GetIntAttrAsync(RadixHelper.UID(guid), attrKey);
            }
            
            /// <summary>获取Int属性(不缓存Fix64类型)</summary>
            public abstract ETTask<int> GetIntAttrAsync(long actorId, string attrKey);

            /// <summary>获取属性(仅支持采用Fix64类型存储的属性)(Fresh per 10 seconds)</summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<global::Fix64> GetAttrAsync(string guid, string attrKey)
            {
                return GetAttrAsync(RadixHelper.UID(guid), attrKey);
            }
            
            /// <summary>获取属性(仅支持采用Fix64类型存储的属性)(Fresh per 10 seconds)</summary>
            public abstract ETTask<global::Fix64> GetAttrAsync(long actorId, string attrKey);
        }

        /// <summary>
        /// Game-server player actions. For each member the rule is the same: the target's app id
        /// equals App.AppId, so call the local player or friend component; or that app is in the
        /// cross group, so relay through the zone; otherwise relay through the region.
        /// </summary>
        public class GamePlayerApi : IPlayerApi
        {
            /// <summary>
            /// Confirm with content only. A local target goes straight to PlayerComponentSystem,
            /// and a remote one is posted with Player_Confirm and the three-entry payload.
            /// </summary>
            public override void Confirm(long actorId, string content, params object[] msgArgs)
            {
                int appId = RadixHelper.AppId(actorId);
                if (appId == App.AppId)
                {   
                    PlayerComponentSystem.SendConfirm(SingleComponent<PlayerComponent>.Instance, actorId, content, msgArgs);
                }
                else if (App.Config.CrossServer.Contains(appId))
                {
                    PostZoneRelay(appId, Player_Confirm, MsgArgs.BuildConfirmArgs(actorId, content, msgArgs));
                }
                else
                {
                    PostAreaRelay(appId, Player_Confirm, MsgArgs.BuildConfirmArgs(actorId, content, msgArgs));
                }
            }

            /// <summary>
            /// Confirm that carries an id and a nested DData. Remote targets receive the five-entry
            /// payload under the same Player_Confirm id.
            /// </summary>
            public override void Confirm(long actorId, int id, DData args, string content, params object[] msgArgs)
            {
                int appId = RadixHelper.AppId(actorId);
                if (appId == App.AppId)
                {
                    PlayerComponentSystem.SendConfirm(SingleComponent<PlayerComponent>.Instance, actorId, id, args, content, msgArgs);
                }
                else if (App.Config.CrossServer.Contains(appId))
                {
                    PostZoneRelay(appId, Player_Confirm, MsgArgs.BuildConfirmArgs(actorId, id, args, content, msgArgs));
                }
                else
                {
                    PostAreaRelay(appId, Player_Confirm, MsgArgs.BuildConfirmArgs(actorId, id, args, content, msgArgs));
                }
            }

            /// <summary>
            /// Looks up the attribute config by key. An unknown key returns 0 without any query.
            /// The raw int value is then read locally or through a relay and scaled unless the
            /// config marks it as a plain value.
            /// </summary>
            public override async ETTask<global::Fix64> GetAttrAsync(long actorId, string attrKey)
            {
                PlayerAttrConfig attr = PlayerAttrConfigCategory.Instance.GetConfig(attrKey);
                if (attr == null)
                {
                    return (global::Fix64)0;
                }
                
                int appId = RadixHelper.AppId(actorId);
                global::Fix64 value;
                if (appId == App.AppId)
                {
                    // The local read returns an int, which is cast to Fix64 so that both paths
                    // reach the scaling step with the same type.
                    value = (global::Fix64)await PlayerComponentSystem.GetPlayerAttrAsync(SingleComponent<PlayerComponent>.Instance, actorId, attr.Id);
                }
                else
                {
                    DData response;
                    if (App.Config.CrossServer.Contains(appId))
                    {
                        response = await SendZoneRelay(appId, Player_Attr, MsgArgs.BuildAttrArgs(actorId, attr.Id));
                    }
                    else
                    {
                        response = await SendAreaRelay(appId, Player_Attr, MsgArgs.BuildAttrArgs(actorId, attr.Id));
                    }

                    // A remote reply is read from its value entry as an int and converted to Fix64
                    // the same way.
                    value = (global::Fix64)response.QueryInt("value");
                }
                
                // Example: a stored 12500 on an attribute with IsValue false comes back as 1.25,
                // and with IsValue true it comes back as 12500.
                return attr.IsValue ? value : value / 10000;
            }
            
            /// <summary>
            /// Returns the raw stored int with no division by 10000. Example: a ratio attribute
            /// stored as 12500 comes back as 12500, not 1.25.
            /// </summary>
            public override async ETTask<int> GetIntAttrAsync(long actorId, string attrKey)
            {
                PlayerAttrConfig attr = PlayerAttrConfigCategory.Instance.GetConfig(attrKey);
                if (attr == null)
                {
                    return 0;
                }
                
                int appId = RadixHelper.AppId(actorId);
                if (appId == App.AppId)
                {
                    return await PlayerComponentSystem.GetPlayerAttrAsync(SingleComponent<PlayerComponent>.Instance, actorId, attr.Id);
                }
                
                DData response;
                if (App.Config.CrossServer.Contains(appId))
                {
                    response = await SendZoneRelay(appId, Player_Attr, MsgArgs.BuildAttrArgs(actorId, attr.Id));
                }
                else
                {
                    response = await SendAreaRelay(appId, Player_Attr, MsgArgs.BuildAttrArgs(actorId, attr.Id));
                }
                return response.QueryInt("value");
            }
            
            /// <summary>
            /// The local call returns the team DData directly. A remote reply has the team nested
            /// under data, and that entry is what gets returned.
            /// </summary>
            public override async ETTask<DData> GetTeamAsync(long actorId, TeamType teamType)
            {
                int appId = RadixHelper.AppId(actorId);
                if (appId == App.AppId)
                {
                    return await PlayerComponentSystem.GetPlayerTeam(SingleComponent<PlayerComponent>.Instance, actorId, teamType);
                }

                DData response;
                if (App.Config.CrossServer.Contains(appId))
                {
                    response = await SendZoneRelay(appId, Player_Team, MsgArgs.BuildTeamArgs(actorId, teamType));
                }
                else
                {
                    response = await SendAreaRelay(appId, Player_Team, MsgArgs.BuildTeamArgs(actorId, teamType));
                }

                return response.QueryData("data");
            }
            
            /// <summary>
            /// Local power comes from PlayerComponentSystem, and remote power is read from the
            /// power entry of the relayed reply.
            /// </summary>
            public override async ETTask<long> GetTeamPowerAsync(long actorId, TeamType teamType)
            {
                int appId = RadixHelper.AppId(actorId);
                if (appId == App.AppId)
                {
                    return await PlayerComponentSystem.GetPlayerTeamPower(SingleComponent<PlayerComponent>.Instance, actorId, teamType);
                }

                DData response;
                if (App.Config.CrossServer.Contains(appId))
                {
                    response = await SendZoneRelay(appId, Player_TeamPower, MsgArgs.BuildTeamArgs(actorId, teamType));
                }
                else
                {
                    response = await SendAreaRelay(appId, Player_TeamPower, MsgArgs.BuildTeamArgs(actorId, teamType));
                }

                return response.QueryLong("power");
            }

            /// <summary>
            /// Notice follows the three-way rule. The remote paths use untracked posts, so a lost
            /// notice leaves no tracker record.
            /// </summary>
            public override void Notice(long actorId, string content, params object[] msgArgs)
            {
                int appId = RadixHelper.AppId(actorId);
                if (appId == App.AppId)
                {   
                    PlayerComponentSystem.SendNotice(SingleComponent<PlayerComponent>.Instance, actorId, content, msgArgs);
                }
                else if (App.Config.CrossServer.Contains(appId))
                {
                    PostZoneRelay(appId, Player_Notice, MsgArgs.BuildNoticeArgs(actorId, content, msgArgs));
                }
                else
                {
                    PostAreaRelay(appId, Player_Notice, MsgArgs.BuildNoticeArgs(actorId, content, msgArgs));
                }
            }

            /// <summary>
            /// Option dialog. Local targets go to PlayerComponentSystem.SendOption, and remote
            /// targets receive the five-entry payload under Player_Option.
            /// </summary>
            public override void Option(long actorId, int id, DData args, string content, params object[] msgArgs)
            {
                int appId = RadixHelper.AppId(actorId);
                if (appId == App.AppId)
                {   
                    PlayerComponentSystem.SendOption(SingleComponent<PlayerComponent>.Instance, actorId, id, args, content, msgArgs);
                }
                else if (App.Config.CrossServer.Contains(appId))
                {
                    PostZoneRelay(appId, Player_Option, MsgArgs.BuildOptionArgs(actorId, id, args, content, msgArgs));
                }
                else
                {
                    PostAreaRelay(appId, Player_Option, MsgArgs.BuildOptionArgs(actorId, id, args, content, msgArgs));
                }
            }

            /// <summary>
            /// A local player receives the inner message id as it is. A remote player receives it
            /// inside a Tracker_PlayerV2 envelope, with the inner id and args nested by
            /// BuildMessageArgs.
            /// </summary>
            public override void SendMessage(long actorId, ushort msgId, DData args)
            {
                int appId = RadixHelper.AppId(actorId);
                if (appId == App.AppId)
                {
                    SingleComponent<PlayerComponent>.Instance.Send(actorId, msgId, args);
                }
                else if (App.Config.CrossServer.Contains(appId))
                {
                    PostZoneRelay(appId, Tracker_PlayerV2, MsgArgs.BuildMessageArgs(actorId, msgId, args));
                }
                else
                {
                    PostAreaRelay(appId, Tracker_PlayerV2, MsgArgs.BuildMessageArgs(actorId, msgId, args));
                }
            }

            /// <summary>
            /// Pushes a role event. Remote pushes go through Api.Tracker, so a non-success reply is
            /// recorded as PushRole, unlike the plain posts used for notices and dialogs.
            /// </summary>
            protected override void PushRoleCore(int appId, string guid, string type, DData args)
            {   
                if (appId == App.AppId)
                {
                    SingleComponent<PlayerComponent>.Instance.Push(guid, type, args);
                }
                else if (App.Config.CrossServer.Contains(appId))
                {
                    // The payload carries the guid string under role. The tracked relay resolves
                    // appId to a dist before sending.
                    Api.Tracker.SendZoneRelay(TrackerMessage.PushRole, appId, Tracker_Push, MsgArgs.BuildPushArgs(guid, type, args));
                }
                else
                {   
                    Api.Tracker.SendAreaRelay(TrackerMessage.PushRole, appId, Tracker_Push, MsgArgs.BuildPushArgs(guid, type, args));
                }
            }

            /// <summary>
            /// Delivers mail. A local recipient is written through MailComponentSystem, and remote
            /// delivery is tracked as SendMail so that a failed delivery leaves a record.
            /// </summary>
            protected override void SendMailCore(int appId, string guid, DData mail)
            {
                if (appId == App.AppId)
                {
                    MailComponentSystem.WriteMail(SingleEntity<MailComponent>.Instance, guid, mail);
                }
                else if (App.Config.CrossServer.Contains(appId))
                {
                    Api.Tracker.SendZoneRelay(TrackerMessage.SendMail, appId, Tracker_Mail, MsgArgs.BuildMailArgs(guid, mail));
                }
                else
                {   
                    Api.Tracker.SendAreaRelay(TrackerMessage.SendMail, appId, Tracker_Mail, MsgArgs.BuildMailArgs(guid, mail));
                }
            }

            /// <summary>
            /// Returns the underlying task directly instead of awaiting it. A remote call yields
            /// the relay's reply, or an error DData when the app id is unknown.
            /// </summary>
            public override ETTask<DData> GetRoleInfoAsync(long actorId, int type)
            {   
                int appId = RadixHelper.AppId(actorId);
                if (appId == App.AppId)
                {
                    return PlayerComponentSystem.QueryPlayerInfo(SingleComponent<PlayerComponent>.Instance, actorId, type);
                }
                
                if (App.Config.CrossServer.Contains(appId))
                {
                    return SendZoneRelay(appId, Player_Info, MsgArgs.BuildRoleInfoArgs(actorId, type));
                }

                return SendAreaRelay(appId, Player_Info, MsgArgs.BuildRoleInfoArgs(actorId, type));
            }

            /// <summary>
            /// The local duel data comes from FriendComponentSystem, not from the player component.
            /// Remote queries use Player_Duel.
            /// </summary>
            public override ETTask<DData> GetRoleDuelAsync(long actorId)
            {
                int appId = RadixHelper.AppId(actorId);
                if (appId == App.AppId)
                {
                    return FriendComponentSystem.GetRoleDuelAsync(SingleComponent<FriendComponent>.Instance, actorId);
                }
                
                if (App.Config.CrossServer.Contains(appId))
                {
                    return SendZoneRelay(appId, Player_Duel, MsgArgs.BuildRoleDuelArgs(actorId));
                }

                return SendAreaRelay(appId, Player_Duel, MsgArgs.BuildRoleDuelArgs(actorId));
            }
        }

        /// <summary>
        /// Player actions on cross and region servers. Each member addresses the player's home game
        /// server directly, using Api.PostDist or Api.SendDist for plain calls and
        /// Api.Tracker.SendDist for pushes and mail.
        /// </summary>
        public class NonGamePlayerApi : IPlayerApi
        {
            /// <summary>
            /// Posts the confirm straight to the game server decoded from actorId. That server
            /// shows it through its own handler for Player_Confirm.
            /// </summary>
            public override void Confirm(long actorId, string content, params object[] msgArgs)
            {
                PostDist(actorId, Player_Confirm, MsgArgs.BuildConfirmArgs(actorId, content, msgArgs));
            }
            
            public override void Confirm(long actorId, int id, DData args, string content, params object[] msgArgs)
            {
                PostDist(actorId, Player_Confirm, MsgArgs.BuildConfirmArgs(actorId, id, args, content, msgArgs));
            }

            /// <summary>
            /// The same config check and scaling as the game variant, but the value always comes
            /// from the owning server. Example: a reply value of 5000 on a scaled attribute gives
            /// 0.5.
            /// </summary>
            public override async ETTask<global::Fix64> GetAttrAsync(long actorId, string attrKey)
            {
                PlayerAttrConfig attr = PlayerAttrConfigCategory.Instance.GetConfig(attrKey);
                if (attr == null)
                {
                    return (global::Fix64)0;
                }
                DData response = await SendDist(actorId, Player_Attr, MsgArgs.BuildAttrArgs(actorId, attr.Id));
                global::Fix64 value = (global::Fix64)response.QueryInt("value");
                return attr.IsValue ? value : value / 10000;
            }
            
            /// <summary>
            /// An unknown key returns 0 without a query. Otherwise the raw int from the owning
            /// server is returned unscaled.
            /// </summary>
            public override async ETTask<int> GetIntAttrAsync(long actorId, string attrKey)
            {
                PlayerAttrConfig attr = PlayerAttrConfigCategory.Instance.GetConfig(attrKey);
                if (attr == null)
                {
                    return 0;
                }

                DData response = await SendDist(actorId, Player_Attr, MsgArgs.BuildAttrArgs(actorId, attr.Id));
                return response.QueryInt("value");
            }
            
            /// <summary>
            /// Returns the data entry from the owning server's reply to Player_Team.
            /// </summary>
            public override async ETTask<DData> GetTeamAsync(long actorId, TeamType teamType)
            {
                DData response = await SendDist(actorId, Player_Team, MsgArgs.BuildTeamArgs(actorId, teamType));
                return response.QueryData("data");
            }
            
            /// <summary>
            /// Reads power as a long from the owning server's reply to Player_TeamPower.
            /// </summary>
            public override async ETTask<long> GetTeamPowerAsync(long actorId, TeamType teamType)
            {
                DData response = await SendDist(actorId, Player_TeamPower, MsgArgs.BuildTeamArgs(actorId, teamType));
                return response.QueryLong("power");
            }

            public override void Notice(long actorId, string content, params object[] msgArgs)
            {
                PostDist(actorId, Player_Notice, MsgArgs.BuildNoticeArgs(actorId, content, msgArgs));
            }
            
            public override void Option(long actorId, int id, DData args, string content, params object[] msgArgs)
            {
                PostDist(actorId, Player_Option, MsgArgs.BuildOptionArgs(actorId, id, args, content, msgArgs));
            }

            /// <summary>
            /// Always wraps the message in the Tracker_PlayerV2 envelope, because from this process
            /// no player is ever local.
            /// </summary>
            public override void SendMessage(long actorId, ushort msgId, DData args)
            {
                PostDist(actorId, Tracker_PlayerV2, MsgArgs.BuildMessageArgs(actorId, msgId, args));
            }

            /// <summary>
            /// Uses the app id already computed by Push and sends a tracked push straight to that
            /// game server.
            /// </summary>
            protected override void PushRoleCore(int appId, string guid, string type, DData args)
            {   
                Api.Tracker.SendDist(TrackerMessage.PushRole, appId, Tracker_Push, MsgArgs.BuildPushArgs(guid, type, args));
            }

            /// <summary>
            /// Tracked direct mail to the recipient's game server. A non-success reply is recorded
            /// as SendMail.
            /// </summary>
            protected override void SendMailCore(int appId, string guid, DData mail)
            {
                Api.Tracker.SendDist(TrackerMessage.SendMail, appId, Tracker_Mail, MsgArgs.BuildMailArgs(guid, mail));
            }

            /// <summary>
            /// A direct query to the owning game server. An app id with no config returns
            /// Server_Dist_Null.
            /// </summary>
            public override ETTask<DData> GetRoleInfoAsync(long actorId, int type)
            {
                return SendDist(actorId, Player_Info, MsgArgs.BuildRoleInfoArgs(actorId, type));
            }

            public override ETTask<DData> GetRoleDuelAsync(long actorId)
            {
                return SendDist(actorId, Player_Duel, MsgArgs.BuildRoleDuelArgs(actorId));
            }
        }

        #endregion

        #region Rank

        /// <summary>
        /// Base for ranking boards, each identified by type, subType and rankDate. Overloads
        /// without subType use 0, and the methods without the Async suffix start the async call as
        /// a coroutine and drop its result. Each variant maps the abstract members onto its own
        /// rank component, or throws where that process type does not support an operation.
        /// </summary>
        public abstract class IRankApi
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<bool> TryInsertAsync(int type, string guid, long score, long rankDate = 0, long joinTime = 0)
            {
                // Single-player insert on sub-board 0. The bool comes from the variant's rank
                // component.
                return TryInsertAsync(type, 0, guid, score, rankDate, joinTime);
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void TryInsert(int type, string guid, long score, long rankDate = 0, long joinTime = 0)
            {
                // Fire-and-forget insert. The caller gets neither the bool result nor any failure
                // from the coroutine.
                TryInsertAsync(type, 0, guid, score, rankDate, joinTime).Coroutine();
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void TryInsert(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
            {
                TryInsertAsync(type, subType, guid, score, rankDate, joinTime).Coroutine();
            }
            
            public abstract ETTask<bool> TryInsertAsync(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<bool> TryInsertAsync(int type, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
            {
                // Batch insert of int scores keyed by guid, on sub-board 0.
                return TryInsertAsync(type, 0, scores, rankDate, joinTime);
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void TryInsert(int type, int subType, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
            {
                TryInsertAsync(type, subType, scores, rankDate, joinTime).Coroutine();
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void TryInsert(int type, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
            {
                TryInsertAsync(type, 0, scores, rankDate, joinTime).Coroutine();
            }

            public abstract ETTask<bool> TryInsertAsync(int type, int subType, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<bool> TryInsertAsync(int type, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0)
            {
                // Batch insert of long scores, on sub-board 0.
                return TryInsertAsync(type, 0, scores, rankDate, joinTime);
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void TryInsert(int type, int subType, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0)
            {
                TryInsertAsync(type, subType, scores, rankDate, joinTime).Coroutine();
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void TryInsert(int type, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0)
            {
                TryInsertAsync(type, 0, scores, rankDate, joinTime).Coroutine();
            }

            public abstract ETTask<bool> TryInsertAsync(int type, int subType, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<bool> TryInsertAsync(int type, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0)
            {
                // Parallel-list batch insert. guids and scores are passed to the variant in the
                // order given, with optional join times.
                return TryInsertAsync(type, 0, guids, scores, joinTimes, rankDate);
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void TryInsert(int type, int subType, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0)
            {
                TryInsertAsync(type, subType, guids, scores, joinTimes, rankDate).Coroutine();
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void TryInsert(int type, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0)
            {
                TryInsertAsync(type, 0, guids, scores, joinTimes, rankDate).Coroutine();
            }

            public abstract ETTask<bool> TryInsertAsync(int type, int subType, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<long> TryIncrementAsync(int type, string guid, long score, long rankDate = 0, long joinTime = 0)
            {
                // Adds to the player's score on sub-board 0. The long result is whatever the
                // variant's component returns.
                return TryIncrementAsync(type, 0, guid, score, rankDate, joinTime);
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void TryIncrement(int type, string guid, long score, long rankDate = 0, long joinTime = 0)
            {
                TryIncrementAsync(type, 0, guid, score, rankDate, joinTime).Coroutine();
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void TryIncrement(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
            {
                TryIncrementAsync(type, subType, guid, score, rankDate, joinTime).Coroutine();
            }

            public abstract ETTask<long> TryIncrementAsync(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0);
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<bool> DeleteAsync(int type, string guid, long rankDate = 0)
            {
                // Removes one player from sub-board 0 of the board for rankDate.
                return DeleteAsync(type, 0, guid, rankDate);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Delete(int type, string guid, long rankDate = 0)
            {
                DeleteAsync(type, 0, guid, rankDate).Coroutine();
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Delete(int type, int subType, string guid, long rankDate = 0)
            {
                DeleteAsync(type, subType, guid, rankDate).Coroutine();
            }
            
            public abstract ETTask<bool> DeleteAsync(int type, int subType, string guid, long rankDate = 0);
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<bool> DropAsync(int type, long rankDate = 0)
            {
                // Drops the whole board for sub-board 0 and the given rankDate.
                return DropAsync(type, 0, rankDate);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Drop(int type, long rankDate = 0)
            {
                DropAsync(type, 0, rankDate).Coroutine();
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Drop(int type, int subType, long rankDate = 0)
            {
                DropAsync(type, subType, rankDate).Coroutine();
            }

            public abstract ETTask<bool> DropAsync(int type, int subType, long rankDate = 0);
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<int> CountAsync(int type, long rankDate = 0)
            {
                return CountAsync(type, 0, rankDate);
            }
            
            public abstract ETTask<int> CountAsync(int type, int subType, long rankDate = 0);
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<int> TruncateAsync(int type, int capacity, long rankDate = 0)
            {
                // Truncates sub-board 0 to capacity. The int result is whatever the component
                // returns.
                return TruncateAsync(type, 0, capacity, rankDate);
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Truncate(int type, int subType, int capacity, long rankDate = 0)
            {
                TruncateAsync(type, subType, capacity, rankDate).Coroutine();
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Truncate(int type, int capacity, long rankDate = 0)
            {
                TruncateAsync(type, 0, capacity, rankDate).Coroutine();
            }

            public abstract ETTask<int> TruncateAsync(int type, int subType, int capacity, long rankDate = 0);


            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<IRankEntry> QueryAsync(int type, string guid, long rankDate = 0, bool withMember = false)
            {
                // Looks up one player's entry. withMember is passed on to the variant.
                return QueryAsync(type, 0, guid, rankDate, withMember);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<int> QueryIndexAsync(int type, string guid, long rankDate = 0)
            {
                return QueryIndexAsync(type, 0, guid, rankDate);
            }

            /// <summary>
            /// Returns 0 when the player has no entry, so 0 means not ranked. The query is made
            /// with withMember false.
            /// </summary>
            public async ETTask<int> QueryIndexAsync(int type, int subType, string guid, long rankDate = 0)
            {
                IRankEntry data = await QueryAsync(type, subType, guid, rankDate, false);
                // Example: an entry with Rank 12 returns 12, and a null entry returns 0.
                return data == null ? 0 : data.Rank;
            }

            public abstract ETTask<IRankEntry> QueryAsync(int type, int subType, string guid, long rankDate = 0, bool withMember = false);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<IRankEntry> QueryAsync(int type, int rank, long rankDate = 0, bool withMember = false)
            {
                // Looks up the entry at a given rank position on sub-board 0.
                return QueryAsync(type, 0, rank, rankDate, withMember);
            }

            public abstract ETTask<IRankEntry> QueryAsync(int type, int subType, int rank, long rankDate = 0, bool withMember = false);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<IEnumerable<IRankEntry>> QueryRangeAsync(int type, int from, int count, long rankDate = 0, bool withMember = false)
            {
                return QueryRangeAsync(type, 0, from, count, rankDate, withMember);
            }

            public async ETTask<RankRecord[]> QueryRecordsAsync(int type, int from, int count, long rankDate = 0)
            {
                // The as cast gives null if the variant returns some other IEnumerable<IRankEntry>
                // type rather than a RankRecord array.
                return await QueryRangeAsync(type, 0, from, count, rankDate, false) as RankRecord[];
            }

            public async ETTask<RankRecord[]> QueryRecordsAsync(int type, int subType, int from, int count, long rankDate = 0)
            {
                return await QueryRangeAsync(type, subType, from, count, rankDate, false) as RankRecord[];
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<RankRecord[]> QueryTopRecordsAsync(int type, int count, long rankDate = 0)
            {
                // Top records start at from 1. Example: a count of 10 asks QueryRecordsAsync for
                // 10 entries beginning at rank 1.
                return QueryRecordsAsync(type, 0, 1, count, rankDate);
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<RankRecord[]> QueryTopRecordsAsync(int type, int subType, int count, long rankDate = 0)
            {
                return QueryRecordsAsync(type, subType, 1, count, rankDate);
            }

            public async ETTask<RankMember[]> QueryMembersAsync(int type, int from, int count, long rankDate = 0)
            {
                // Asks with withMember true and casts the result to RankMember[], which gives null
                // for any other sequence type.
                return await QueryRangeAsync(type, 0, from, count, rankDate, true) as RankMember[];
            }

            public async ETTask<RankMember[]> QueryMembersAsync(int type, int subType, int from, int count, long rankDate = 0)
            {
                return await QueryRangeAsync(type, subType, from, count, rankDate, true) as RankMember[];
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<RankMember[]> QueryTopMembersAsync(int type, int count, long rankDate = 0)
            {
                // Top members from rank 1 on sub-board 0.
                return QueryMembersAsync(type, 0, 1, count, rankDate);
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<RankMember[]> QueryTopMembersAsync(int type, int subType, int count, long rankDate = 0)
            {
                return QueryMembersAsync(type, subType, 1, count, rankDate);
            }

            public abstract ETTask<IEnumerable<IRankEntry>> QueryRangeAsync(int type, int subType, int from, int count, long rankDate = 0, bool withMember = false);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(int type, long from, long to, long rankDate = 0, bool withMember = false)
            {
                // Score-range query on sub-board 0, between from and to.
                return QueryByScoreAsync(type, 0, from, to, rankDate, withMember);
            }

            public abstract ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(int type, int subType, long from, long to, long rankDate = 0, bool withMember = false);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(int type, string guid, int above, int below, long rankDate = 0, bool withMember = false)
            {
                // Neighbours of a player on sub-board 0. above and below are passed as given,
                // along with withMember.
                return QueryAroundAsync(type, 0, guid, above, below, rankDate, withMember);
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<IEnumerable<IRankEntry>> QueryRecordsAroundAsync(int type, int subType, string guid, int above, int below, long rankDate = 0)
            {
                // Window around the player without member data on the given sub-board.
                return QueryAroundAsync(type, subType, guid, above, below, rankDate, false);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<IEnumerable<IRankEntry>> QueryRecordsAroundAsync(int type, string guid, int above, int below, long rankDate = 0)
            {
                return QueryAroundAsync(type, 0, guid, above, below, rankDate, false);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<IEnumerable<IRankEntry>> QueryMembersAroundAsync(int type, int subType, string guid, int above, int below, long rankDate = 0)
            {
                // Window around the player with member data, because withMember is true.
                return QueryAroundAsync(type, subType, guid, above, below, rankDate, true);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<IEnumerable<IRankEntry>> QueryMembersAroundAsync(int type, string guid, int above, int below, long rankDate = 0)
            {
                return QueryAroundAsync(type, 0, guid, above, below, rankDate, true);
            }

            public abstract ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(int type, int subType, string guid, int above, int below, long rankDate = 0, bool withMember = false);

            /// <summary>
            /// The same query for callers that pass use_random. No file says how a random pick
            /// would differ from the plain window, so the flag is not acted on.
            /// </summary>
            public ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(int type, int subType, string guid, int above, int below, long rankDate = 0, bool withMember = false, bool use_random = false)
            {
                // C# overload resolution prefers the candidate that needs no omitted optional
                // argument, so this seven-argument call binds to the abstract overload and does
                // not call this method again.
                return QueryAroundAsync(type, subType, guid, above, below, rankDate, withMember);
            }

            /// <summary>
            /// Settles one board for rankDate at the given time. balanceType is passed to the
            /// component unchanged.
            /// </summary>
            public abstract ETTask BalanceRankAsync(int type, int subType, long rankDate, long time, int balanceType = 0);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask BalanceRankAsync(int type, long rankDate, long time, int balanceType = 0)
            {
                // Settles sub-board 0 of the given type.
                return BalanceRankAsync(type, 0, rankDate, time, balanceType);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask BalanceRankToAsync(int distId, int type, long rankDate, long time, int balanceType = 0)
            {
                // Forwards with subType 0. The zone variant settles the board for distId.
                return BalanceRankToAsync(distId, type, 0, rankDate, time, balanceType);
            }

            public abstract ETTask BalanceRankToAsync(int distId, int type, int subType, long rankDate, long time, int balanceType = 0);
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask BalanceDistsRankAsync(int type, long rankDate, long bonusTime, int balanceType = 0)
            {
                // Settles the board for every dist, with subType 0.
                return BalanceDistsRankAsync(type, 0, rankDate, bonusTime, balanceType);
            }

            public abstract ETTask BalanceDistsRankAsync(int type, int subType, long rankDate, long bonusTime, int balanceType = 0);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask BalanceDistRankAsync(int distId, int type, long rankDate, long bonusTime, int balanceType = 0)
            {
                // Settles one dist's board, with subType 0.
                return BalanceDistRankAsync(distId, type, 0, rankDate, bonusTime, balanceType);
            }

            public abstract ETTask BalanceDistRankAsync(int distId, int type, int subType, long rankDate, long bonusTime, int balanceType = 0);

            #region 分布式

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask TryInsertDistAsync(int type, string guid, long score, long rankDate = 0, long joinTime = 0)
            {
                // Distributed insert of a single player on sub-board 0. On a game server this is
                // an ordinary local insert.
                return TryInsertDistAsync(type, 0, guid, score, rankDate, joinTime);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void TryInsertDist(int type, string guid, long score, long rankDate = 0, long joinTime = 0)
            {
                TryInsertDistAsync(type, 0, guid, score, rankDate, joinTime).Coroutine();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void TryInsertDist(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
            {
                TryInsertDistAsync(type, subType, guid, score, rankDate, joinTime).Coroutine();
            }

            public abstract ETTask TryInsertDistAsync(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask TryInsertDistAsync(int type, Dictionary<int, Dictionary<string, int>> datas, long rankDate = 0, long joinTime = 0)
            {
                // Inserts scores grouped by app id. The outer key selects the server and the inner
                // dictionary maps guids to scores.
                return TryInsertDistAsync(type, 0, datas, rankDate, joinTime);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void TryInsertDist(int type, int subType, Dictionary<int, Dictionary<string, int>> datas, long rankDate = 0, long joinTime = 0)
            {
                TryInsertDistAsync(type, subType, datas, rankDate, joinTime).Coroutine();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void TryInsertDist(int type, Dictionary<int, Dictionary<string, int>> datas, long rankDate = 0, long joinTime = 0)
            {
                TryInsertDistAsync(type, 0, datas, rankDate, joinTime).Coroutine();
            }

            public abstract ETTask TryInsertDistAsync(int type, int subType, Dictionary<int, Dictionary<string, int>> datas, long rankDate = 0, long joinTime = 0);
            #endregion

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<bool> TryInsertAsync(Role role, int type, long score, long rankDate = 0, long joinTime = 0)
            {
                // Role-based insert on sub-board 0. Only the game variant supports it, and the
                // zone and area variants throw.
                return TryInsertAsync(role, type, 0, score, rankDate, joinTime);
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void TryInsert(Role role, int type, long score, long rankDate = 0, long joinTime = 0)
            {
                TryInsertAsync(role, type, 0, score, rankDate, joinTime).Coroutine();
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void TryInsert(Role role, int type, int subType, long score, long rankDate = 0, long joinTime = 0)
            {
                TryInsertAsync(role, type, subType, score, rankDate, joinTime).Coroutine();
            }
            
            public abstract ETTask<bool> TryInsertAsync(Role role, int type, int subType, long score, long rankDate = 0, long joinTime = 0);

            /// <summary>
            /// Writes the role's score and returns (1 if the role is on the list afterwards, else 0;
            /// its rank). The theme form files the entry under the theme's id. data is the caller's
            /// battle record; the rank store has no place for it, so it is not kept.
            /// </summary>
            public ETTask<(int, int)> SetAsync(int type, Role role, ETModel.Theme theme, long score, long rankDate, DData data)
            {
                // theme.ID becomes the subType, and the join time given to the insert is 0 in this
                // form.
                return SetRankAsync(type, theme.ID, role, score, rankDate, 0);
            }

            /// <summary>
            /// The form without a theme: no sub list, and the given time is the join time.
            /// </summary>
            public ETTask<(int, int)> SetAsync(int type, Role role, long joinTime, long score, long rankDate, DData data)
            {
                // rankDate and score are passed through as given, and the data argument is not
                // forwarded.
                return SetRankAsync(type, 0, role, score, rankDate, joinTime);
            }

            /// <summary>
            /// Inserts and then reads the rank back. Example: a role found at rank 3 returns (1,
            /// 3), and a role with no entry returns (0, 0).
            /// </summary>
            private async ETTask<(int, int)> SetRankAsync(int type, int subType, Role role, long score, long rankDate, long joinTime)
            {
                // The insert's bool is not used. Whether the role is on the list is decided by the
                // rank read back afterwards.
                await TryInsertAsync(role, type, subType, score, rankDate, joinTime);
                // The rank is read by role.Guid on the same type, subType and rankDate that the
                // insert used.
                int rank = await QueryIndexAsync(type, subType, role.Guid, rankDate);
                return (rank > 0 ? 1 : 0, rank);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<int> TryCopyAsync(int fromType, int fromSubType, int toType, int toSubType, int count)
            {
                // Copies up to count entries between boards, with both rank dates left at 0.
                return TryCopyAsync(fromType, fromSubType, 0, toType, toSubType, 0, count);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<int> TryCopyAsync(int fromType, int fromSubType, int toType, int toSubType, long toRankDate, int count)
            {
                // The source rank date is 0, and the target date is given.
                return TryCopyAsync(fromType, fromSubType, 0, toType, toSubType, toRankDate, count);
            }
            
            public abstract ETTask<int> TryCopyAsync(int fromType, int fromSubType, long fromRankDate, int toType, int toSubType, long toRankDate, int count);
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<int> TryCopyDistAsync(int distId, int fromType, int fromSubType, int toType, int toSubType, long toRankDate, int count)
            {
                // Per-dist copy with the source date 0.
                return TryCopyDistAsync(distId, fromType, fromSubType, 0, toType, toSubType, toRankDate, count);
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<int> TryCopyDistAsync(int distId, int fromType, int fromSubType, int toType, int toSubType, int count)
            {
                return TryCopyDistAsync(distId, fromType, fromSubType, 0, toType, toSubType, 0, count);
            }

            public abstract ETTask<int> TryCopyDistAsync(int distId, int fromType, int fromSubType, long fromRankDate, int toType, int toSubType, long toRankDate, int count);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<int> TryCopyDistsAsync(int fromType, int fromSubType, int toType, int toSubType, long toRankDate, int count)
            {
                // Copy across all dists with the source date 0.
                return TryCopyDistsAsync(fromType, fromSubType, 0, toType, toSubType, toRankDate, count);
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public ETTask<int> TryCopyDistsAsync(int fromType, int fromSubType, int toType, int toSubType, int count)
            {
                return TryCopyDistsAsync(fromType, fromSubType, 0, toType, toSubType, 0, count);
            }

            public abstract ETTask<int> TryCopyDistsAsync(int fromType, int fromSubType, long fromRankDate, int toType, int toSubType, long toRankDate, int count);
        }

        /// <summary>
        /// Game-server ranking. Every call acts on this server's RankComponent. The methods for a
        /// specific dist or for all dists require the process type to equal AllServer exactly and
        /// then run the same local operation as the plain form.
        /// </summary>
        public sealed class GameRankApi : IRankApi
        {
            public override ETTask BalanceDistRankAsync(int distId, int type, int subType, long rankDate, long bonusTime, int balanceType = 0)
            {
                // This check uses equality, not AppType.Is, so only a process whose AppType equals
                // AllServer continues. Any other type throws.
                if (ETModel.App.AppType != AppType.AllServer)
                    throw new NotSupportedException();
                // distId is not passed to RankComponentSystem. The call settles this server's own
                // board, the same as BalanceRankAsync.
                return RankComponentSystem.BalanceRankAsync(SingleComponent<RankComponent>.Instance, type, subType, rankDate, bonusTime, balanceType);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask BalanceDistsRankAsync(int type, int subType, long rankDate, long bonusTime, int balanceType = 0)
            {
                if (ETModel.App.AppType != AppType.AllServer)
                    throw new NotSupportedException();
                // The all-dists settlement becomes one settlement of the local board.
                return RankComponentSystem.BalanceRankAsync(SingleComponent<RankComponent>.Instance, type, subType, rankDate, bonusTime, balanceType);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask BalanceRankAsync(int type, int subType, long rankDate, long time, int balanceType = 0)
            {
                // The plain local settlement. It needs no AppType check.
                return RankComponentSystem.BalanceRankAsync(SingleComponent<RankComponent>.Instance, type, subType, rankDate, time, balanceType);
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask BalanceRankToAsync(int distId, int type, int subType, long rankDate, long time, int balanceType = 0)
            {
                if (ETModel.App.AppType != AppType.AllServer)
                    throw new NotSupportedException();
                // The target dist is not part of the call, and the local board is settled.
                return RankComponentSystem.BalanceRankAsync(SingleComponent<RankComponent>.Instance, type, subType, rankDate, time, balanceType);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<int> CountAsync(int type, int subType, long rankDate = 0)
            {
                return RankComponentSystem.CountAsync(SingleComponent<RankComponent>.Instance, type, subType, rankDate);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<bool> DeleteAsync(int type, int subType, string guid, long rankDate = 0)
            {
                return RankComponentSystem.DeleteAsync(SingleComponent<RankComponent>.Instance, type, subType, guid, rankDate);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<bool> DropAsync(int type, int subType, long rankDate = 0)
            {
                return RankComponentSystem.DropAsync(SingleComponent<RankComponent>.Instance, type, subType, rankDate);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<int> TruncateAsync(int type, int subType, int capacity, long rankDate = 0)
            {
                return RankComponentSystem.TruncateAsync(SingleComponent<RankComponent>.Instance, type, subType, capacity, rankDate);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<IRankEntry> QueryAsync(int type, int subType, string guid, long rankDate = 0, bool withMember = false)
            {
                return RankComponentSystem.QueryAsync(SingleComponent<RankComponent>.Instance, type, subType, guid, rankDate, withMember);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<IRankEntry> QueryAsync(int type, int subType, int rank, long rankDate = 0, bool withMember = false)
            {
                return RankComponentSystem.QueryAsync(SingleComponent<RankComponent>.Instance, type, subType, rank, rankDate, withMember);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(int type, int subType, long from, long to, long rankDate = 0, bool withMember = false)
            {
                return RankComponentSystem.QueryByScoreAsync(SingleComponent<RankComponent>.Instance, type, subType, from, to, rankDate, withMember);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<IEnumerable<IRankEntry>> QueryRangeAsync(int type, int subType, int from, int count, long rankDate = 0, bool withMember = false)
            {
                return RankComponentSystem.QueryRangeAsync(SingleComponent<RankComponent>.Instance, type, subType, from, count, rankDate, withMember);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(int type, int subType, string guid, int above, int below, long rankDate = 0, bool withMember = false)
            {
                return RankComponentSystem.QueryAroundAsync(SingleComponent<RankComponent>.Instance, type, subType, guid, above, below, rankDate, withMember);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<long> TryIncrementAsync(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
            {
                // The local increment. rankDate and joinTime are passed through to the component
                // as given.
                return RankComponentSystem.TryIncrementAsync(SingleComponent<RankComponent>.Instance, type, subType, guid, score, rankDate, joinTime);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<bool> TryInsertAsync(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
            {
                return RankComponentSystem.TryInsertAsync(SingleComponent<RankComponent>.Instance, type, subType, guid, score, rankDate, joinTime);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<bool> TryInsertAsync(int type, int subType, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
            {
                return RankComponentSystem.TryInsertAsync(SingleComponent<RankComponent>.Instance, type, subType, scores, rankDate, joinTime);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<bool> TryInsertAsync(int type, int subType, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0)
            {
                return RankComponentSystem.TryInsertAsync(SingleComponent<RankComponent>.Instance, type, subType, scores, rankDate, joinTime);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<bool> TryInsertAsync(int type, int subType, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0)
            {
                return RankComponentSystem.TryInsertAsync(SingleComponent<RankComponent>.Instance, type, subType, guids, scores, joinTimes, rankDate);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<bool> TryInsertAsync(Role role, int type, int subType, long score, long rankDate = 0, long joinTime = 0)
            {
                // The only variant that takes a Role object. It forwards the whole role to
                // RankComponentSystem.
                return RankComponentSystem.TryInsertAsync(SingleComponent<RankComponent>.Instance, role, type, subType, score, rankDate, joinTime);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask TryInsertDistAsync(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
            {
                // The single-player distributed insert is an ordinary local insert here, with no
                // AllServer check.
                return RankComponentSystem.TryInsertAsync(SingleComponent<RankComponent>.Instance, type, subType, guid, score, rankDate, joinTime);
            }
            
            /// <summary>
            /// Inserts only the scores that belong to this app. Entries for other app ids are left
            /// untouched.
            /// </summary>
            public override async ETTask TryInsertDistAsync(int type, int subType, Dictionary<int, Dictionary<string, int>> datas, long rankDate = 0, long joinTime = 0)
            {
                if (ETModel.App.AppType != AppType.AllServer)
                    throw new NotSupportedException();

                // Example: datas with keys 101 and 102, running as app 101, inserts only the 101
                // scores. Null datas or a missing key inserts nothing and the method still
                // completes.
                if (datas != null && datas.TryGetValue(ETModel.App.AppId, out var scores))
                {
                    await RankComponentSystem.TryInsertAsync(SingleComponent<RankComponent>.Instance, type, subType, scores, rankDate, joinTime);
                }
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<int> TryCopyAsync(int fromType, int fromSubType, long fromRankDate, int toType, int toSubType, long toRankDate, int count)
            {
                return RankComponentSystem.TryCopyAsync(SingleComponent<RankComponent>.Instance, fromType, fromSubType, fromRankDate, toType, toSubType, toRankDate, count);
            }

            public override ETTask<int> TryCopyDistAsync(int distId, int fromType, int fromSubType, long fromRankDate, int toType, int toSubType, long toRankDate, int count)
            {
                if (ETModel.App.AppType != AppType.AllServer)
                    throw new NotSupportedException();
                // Under AllServer the per-dist copy becomes a local copy, and distId is not passed
                // on.
                return RankComponentSystem.TryCopyAsync(SingleComponent<RankComponent>.Instance, fromType, fromSubType, fromRankDate, toType, toSubType, toRankDate, count);
            }

            public override ETTask<int> TryCopyDistsAsync(int fromType, int fromSubType, long fromRankDate, int toType, int toSubType, long toRankDate, int count)
            {
                if (ETModel.App.AppType != AppType.AllServer)
                    throw new NotSupportedException();
                // The all-dists copy is likewise a single local copy.
                return RankComponentSystem.TryCopyAsync(SingleComponent<RankComponent>.Instance, fromType, fromSubType, fromRankDate, toType, toSubType, toRankDate, count);
            }
        }

        /// <summary>
        /// Cross-server ranking on ZoneRankComponent. Unlike the game variant, the dist-aware
        /// settlement and copy methods pass distId and subType through. The Role-based insert
        /// throws here.
        /// </summary>
        public sealed class ZoneRankApi : IRankApi
        {
            /// <summary>
            /// Settles the board of one dist through the zone component, passing subType and
            /// balanceType through.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask BalanceDistRankAsync(int distId, int type, int subType, long rankDate, long bonusTime, int balanceType = 0)
            {
                // subType is passed on so the matching sub-board is settled.
                return ZoneRankComponentSystem.BalanceDistRankAsync(SingleComponent<ZoneRankComponent>.Instance, distId, type, subType, rankDate, bonusTime, balanceType);
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask BalanceDistsRankAsync(int type, int subType, long rankDate, long bonusTime, int balanceType = 0)
            {
                // Settles every dist's board through ZoneRankComponentSystem.
                return ZoneRankComponentSystem.BalanceDistsRankAsync(SingleComponent<ZoneRankComponent>.Instance, type, subType, rankDate, bonusTime, balanceType);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask BalanceRankAsync(int type, int subType, long rankDate, long time, int balanceType = 0)
            {
                return ZoneRankComponentSystem.BalanceRankAsync(SingleComponent<ZoneRankComponent>.Instance, type, subType, rankDate, time, balanceType);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask BalanceRankToAsync(int distId, int type, int subType, long rankDate, long time, int balanceType = 0)
            {
                // Settles the board and delivers the outcome to distId, as the zone component
                // handles it.
                return ZoneRankComponentSystem.BalanceRankToAsync(SingleComponent<ZoneRankComponent>.Instance, distId, type, subType, rankDate, time, balanceType);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<int> CountAsync(int type, int subType, long rankDate = 0)
            {
                return ZoneRankComponentSystem.CountAsync(SingleComponent<ZoneRankComponent>.Instance, type, subType, rankDate);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<bool> DeleteAsync(int type, int subType, string guid, long rankDate = 0)
            {
                return ZoneRankComponentSystem.DeleteAsync(SingleComponent<ZoneRankComponent>.Instance, type, subType, guid, rankDate);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<bool> DropAsync(int type, int subType, long rankDate = 0)
            {
                return ZoneRankComponentSystem.DropAsync(SingleComponent<ZoneRankComponent>.Instance, type, subType, rankDate);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<int> TruncateAsync(int type, int subType, int capacity, long rankDate = 0)
            {
                return ZoneRankComponentSystem.TruncateAsync(SingleComponent<ZoneRankComponent>.Instance, type, subType, capacity, rankDate);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<IRankEntry> QueryAsync(int type, int subType, string guid, long rankDate = 0, bool withMember = false)
            {
                return ZoneRankComponentSystem.QueryAsync(SingleComponent<ZoneRankComponent>.Instance, type, subType, guid, rankDate, withMember);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<IRankEntry> QueryAsync(int type, int subType, int rank, long rankDate = 0, bool withMember = false)
            {
                return ZoneRankComponentSystem.QueryAsync(SingleComponent<ZoneRankComponent>.Instance, type, subType, rank, rankDate, withMember);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(int type, int subType, long from, long to, long rankDate = 0, bool withMember = false)
            {
                return ZoneRankComponentSystem.QueryByScoreAsync(SingleComponent<ZoneRankComponent>.Instance, type, subType, from, to, rankDate, withMember);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(int type, int subType, string guid, int above, int below, long rankDate = 0, bool withMember = false)
            {
                return ZoneRankComponentSystem.QueryAroundAsync(SingleComponent<ZoneRankComponent>.Instance, type, subType, guid, above, below, rankDate, withMember);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<IEnumerable<IRankEntry>> QueryRangeAsync(int type, int subType, int from, int count, long rankDate = 0, bool withMember = false)
            {
                return ZoneRankComponentSystem.QueryRangeAsync(SingleComponent<ZoneRankComponent>.Instance, type, subType, from, count, rankDate, withMember);
            }
            
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<long> TryIncrementAsync(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
            {
                return ZoneRankComponentSystem.TryIncrementAsync(SingleComponent<ZoneRankComponent>.Instance, type, subType, guid, score, rankDate, joinTime);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<bool> TryInsertAsync(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
            {
                return ZoneRankComponentSystem.TryInsertAsync(SingleComponent<ZoneRankComponent>.Instance, type, subType, guid, score, rankDate, joinTime);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<bool> TryInsertAsync(int type, int subType, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
            {
                return ZoneRankComponentSystem.TryInsertAsync(SingleComponent<ZoneRankComponent>.Instance, type, subType, scores, rankDate, joinTime);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<bool> TryInsertAsync(int type, int subType, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0)
            {
                return ZoneRankComponentSystem.TryInsertAsync(SingleComponent<ZoneRankComponent>.Instance, type, subType, scores, rankDate, joinTime);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<bool> TryInsertAsync(int type, int subType, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0)
            {
                return ZoneRankComponentSystem.TryInsertAsync(SingleComponent<ZoneRankComponent>.Instance, type, subType, guids, scores, joinTimes, rankDate);
            }

            public override ETTask<bool> TryInsertAsync(Role role, int type, int subType, long score, long rankDate = 0, long joinTime = 0)
            {
                // A cross server has no Role objects to insert from, so this form throws.
                throw new NotSupportedException();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask TryInsertDistAsync(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
            {
                // The distributed insert of a single player goes to
                // ZoneRankComponentSystem.TryInsertDistAsync instead of the plain insert.
                return ZoneRankComponentSystem.TryInsertDistAsync(SingleComponent<ZoneRankComponent>.Instance, type, subType, guid, score, rankDate, joinTime);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask TryInsertDistAsync(int type, int subType, Dictionary<int, Dictionary<string, int>> datas, long rankDate = 0, long joinTime = 0)
            {
                // The grouped distributed insert is handled as a whole by the zone component.
                return ZoneRankComponentSystem.TryInsertDistAsync(SingleComponent<ZoneRankComponent>.Instance, type, subType, datas, rankDate, joinTime);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<int> TryCopyAsync(int fromType, int fromSubType, long fromRankDate, int toType, int toSubType, long toRankDate, int count)
            {
                return ZoneRankComponentSystem.TryCopyAsync(SingleComponent<ZoneRankComponent>.Instance, fromType, fromSubType, fromRankDate, toType, toSubType, toRankDate, count);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<int> TryCopyDistAsync(int distId, int fromType, int fromSubType, long fromRankDate, int toType, int toSubType, long toRankDate, int count)
            {
                // The per-dist copy passes distId and both rank dates through to the zone
                // component.
                return ZoneRankComponentSystem.TryCopyDistAsync(SingleComponent<ZoneRankComponent>.Instance, distId, fromType, fromSubType, fromRankDate, toType, toSubType, toRankDate, count);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<int> TryCopyDistsAsync(int fromType, int fromSubType, long fromRankDate, int toType, int toSubType, long toRankDate, int count)
            {
                return ZoneRankComponentSystem.TryCopyDistsAsync(SingleComponent<ZoneRankComponent>.Instance, fromType, fromSubType, fromRankDate, toType, toSubType, toRankDate, count);
            }
        }
        
        /// <summary>
        /// Region-server ranking on AreaRankComponent. It supports reads, counting, deletion,
        /// dropping and truncation. Every insert, increment, copy and settlement throws
        /// NotSupportedException.
        /// </summary>
        public sealed class AreaRankApi : IRankApi
        {
            public override ETTask BalanceDistRankAsync(int distId, int type, int subType, long rankDate, long bonusTime, int balanceType = 0)
            {
                // The region variant has no settlement, so every Balance form throws.
                throw new NotSupportedException();
            }

            public override ETTask BalanceDistsRankAsync(int type, int subType, long rankDate, long bonusTime, int balanceType = 0)
            {
                throw new NotSupportedException();
            }

            public override ETTask BalanceRankAsync(int type, int subType, long rankDate, long time, int balanceType = 0)
            {
                throw new NotSupportedException();
            }

            public override ETTask BalanceRankToAsync(int distId, int type, int subType, long rankDate, long time, int balanceType = 0)
            {
                throw new NotSupportedException();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(int type, int subType, string guid, int above, int below, long rankDate = 0, bool withMember = false)
            {
                // The neighbour query is answered by the area component with the same arguments
                // that the other variants use.
                return AreaRankComponentSystem.QueryAroundAsync(SingleComponent<AreaRankComponent>.Instance, type, subType, guid, above, below, rankDate, withMember);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<int> CountAsync(int type, int subType, long rankDate = 0)
            {
                return AreaRankComponentSystem.CountAsync(SingleComponent<AreaRankComponent>.Instance, type, subType, rankDate);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<bool> DeleteAsync(int type, int subType, string guid, long rankDate = 0)
            {
                return AreaRankComponentSystem.DeleteAsync(SingleComponent<AreaRankComponent>.Instance, type, subType, guid, rankDate);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<bool> DropAsync(int type, int subType, long rankDate = 0)
            {
                return AreaRankComponentSystem.DropAsync(SingleComponent<AreaRankComponent>.Instance, type, subType, rankDate);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(int type, int subType, long from, long to, long rankDate = 0, bool withMember = false)
            {
                return AreaRankComponentSystem.QueryByScoreAsync(SingleComponent<AreaRankComponent>.Instance, type, subType, from, to, rankDate, withMember);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<IRankEntry> QueryAsync(int type, int subType, string guid, long rankDate = 0, bool withMember = false)
            {
                return AreaRankComponentSystem.QueryAsync(SingleComponent<AreaRankComponent>.Instance, type, subType, guid, rankDate, withMember);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<IRankEntry> QueryAsync(int type, int subType, int rank, long rankDate = 0, bool withMember = false)
            {
                return AreaRankComponentSystem.QueryAsync(SingleComponent<AreaRankComponent>.Instance, type, subType, rank, rankDate, withMember);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<IEnumerable<IRankEntry>> QueryRangeAsync(int type, int subType, int from, int count, long rankDate = 0, bool withMember = false)
            {
                return AreaRankComponentSystem.QueryRangeAsync(SingleComponent<AreaRankComponent>.Instance, type, subType, from, count, rankDate, withMember);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public override ETTask<int> TruncateAsync(int type, int subType, int capacity, long rankDate = 0)
            {
                // Truncation is supported here even though inserting into the board is not.
                return AreaRankComponentSystem.TruncateAsync(SingleComponent<AreaRankComponent>.Instance, type, subType, capacity, rankDate);
            }

            public override ETTask<int> TryCopyAsync(int fromType, int fromSubType, long fromRankDate, int toType, int toSubType, long toRankDate, int count)
            {
                // Copying between boards is not available on a region server.
                throw new NotSupportedException();
            }

            public override ETTask<int> TryCopyDistAsync(int distId, int fromType, int fromSubType, long fromRankDate, int toType, int toSubType, long toRankDate, int count)
            {
                throw new NotSupportedException();
            }

            public override ETTask<int> TryCopyDistsAsync(int fromType, int fromSubType, long fromRankDate, int toType, int toSubType, long toRankDate, int count)
            {
                throw new NotSupportedException();
            }

            public override ETTask<long> TryIncrementAsync(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
            {
                // Increments throw here, so score changes have to go through a game or cross
                // server.
                throw new NotSupportedException();
            }

            public override ETTask<bool> TryInsertAsync(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
            {
                // Inserts of a single player throw on a region server.
                throw new NotSupportedException();
            }

            public override ETTask<bool> TryInsertAsync(int type, int subType, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
            {
                throw new NotSupportedException();
            }

            public override ETTask<bool> TryInsertAsync(int type, int subType, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0)
            {
                throw new NotSupportedException();
            }

            public override ETTask<bool> TryInsertAsync(int type, int subType, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0)
            {
                throw new NotSupportedException();
            }

            public override ETTask<bool> TryInsertAsync(Role role, int type, int subType, long score, long rankDate = 0, long joinTime = 0)
            {
                throw new NotSupportedException();
            }

            public override ETTask TryInsertDistAsync(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
            {
                throw new NotSupportedException();
            }

            public override ETTask TryInsertDistAsync(int type, int subType, Dictionary<int, Dictionary<string, int>> datas, long rankDate = 0, long joinTime = 0)
            {
                // The distributed grouped insert throws as well.
                throw new NotSupportedException();
            }
        }
        #endregion
    }
}
