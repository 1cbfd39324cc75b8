/*
 * Routes region-server theme work to per-theme handlers kept in an AreaThemeService.
 * Initialization fetches or creates that service, disposes any handlers it already holds, and
 * builds one handler for each theme config row that names a handler class, keyed by theme id.
 * Lifecycle calls (Start, Reload, LoadAsync, ResetAsync, UnloadAsync) fan out to the stored
 * handlers. The numbered server commands look up a lucky-code handler by id and forward the
 * request only while that handler is open.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [PlayServiceProxy(AppType.RegionServer, PlayServiceType.Theme)]
    public class AreaThemeServiceProxy: AreaPlayServiceProxy
    {
        override public IPlayService Provider
        {
            get
            {
                return self;
            }
        }

        /// <summary>
        /// The handler dictionary lives in this service rather than in the proxy, so a service
        /// obtained through GetOrNewService may already hold handlers, which LoadHandlers disposes
        /// first.
        /// </summary>
        protected AreaThemeService self;
        protected override void OnInitialized()
        {
            self = PlayServiceSystem.GetOrNewService<AreaThemeService>(SingleComponent<AreaPlayServiceComponent>.Instance, Id);
            LoadHandlers();
        }

        private void LoadHandlers()
        {
            foreach (var i in self.Handlers.Values)
            {
                i.Dispose();
            }
            self.Handlers.Clear();
            var map = new Dictionary<string, System.Type>();
            // Subclasses are keyed by their short type name, so two subclasses with the same Name
            // make Add throw.
            foreach (var inType in Game.EventSystem.GetSubclass(typeof(AAreaThemeHandler)))
            {
                map.Add(inType.Name, inType);
            }
            foreach (var theme in ThemesConfigCategory.Instance.Values)
            {
                var name = theme.Theme.AreaHandler;
                if (!string.IsNullOrEmpty(name))
                {
                    // A configured name with no matching subclass makes the indexer throw
                    // KeyNotFoundException, and two themes sharing an Id make Add throw.
                    var handler = System.Activator.CreateInstance(map[name]) as AAreaThemeHandler;
                    self.Handlers.Add(theme.Id, handler);
                    // Initialize runs after the handler is stored, so the handler is already
                    // reachable through self.Handlers.
                    handler.Initialize(this, theme);
                }
            }
        }

        /// <summary>
        /// Reload passes false to each handler's Start, while Start below passes true.
        /// </summary>
        public override void Reload()
        {
            foreach (var i in self.Handlers.Values)
            {
                i.Start(false);
            }
        }

        public override void Start()
        {
            foreach (var i in self.Handlers.Values)
            {
                i.Start(true);
            }
        }

        public override async ETTask LoadAsync()
        {
            if (self.Handlers.Count > 0)
            {
                // All handler loads are collected and awaited together; the count check skips
                // creating the multi-task when there are no handlers.
                using (var task = MultiTask.Create())
                {
                    foreach (var i in self.Handlers.Values)
                    {
                        task.Add(i.LoadAsync());
                    }
                    await task.Run();
                }
            }
        }

        public override async ETTask UnloadAsync()
        {
            foreach (var i in self.Handlers.Values)
            {
                i.Dispose();
            }
            // Clearing after disposal leaves the service with no handlers until LoadHandlers runs
            // again.
            self.Handlers.Clear();
        }

        public override async ETTask ResetAsync()
        {
            foreach (var i in self.Handlers.Values)
            {
                i.Reset();
            }
        }

        public async ETTask ResetAsync(int id)
        {
            if (self.Handlers.TryGetValue(id, out var handler))
            {
                handler.Reset();
            }
        }

        public T GetData<T>(int id) where T : AreaGameplayDomain
        {
            return self.GetData<T>(id);
        }

        public ETTask LoadDataAsync<T>(int id) where T : AreaGameplayDomain, new()
        {
            return self.LoadDataAsync<T>(id);
        }

        [ServerCommand(10301)]
        public async ETTask<DData> CMD_G2AS_AREA_LUCKY_CODE_EXCHANGE(DData args)
        {
            // A missing id falls back to 0, and a null handler or a handler that is not open both
            // return the Activity_Expired error.
            var nid = args.QueryInt("id", 0);
            var handler = self.GetHandler<ATheme_LuckyCode>(nid);
            if (handler == null || !handler.IsOpening())
            {
                return ResponseUtil.CommonError("Activity_Expired");
            }
            // Unlike the other two commands, this handler result is returned without await.
            return handler.CMD_G2AS_AREA_LUCKY_CODE_EXCHANGE(args);
        }

        [ServerCommand(10302)]
        public async ETTask<DData> CMD_G2AS_AREA_LUCKY_CODE_DISPLAY(DData args)
        {
            var nid = args.QueryInt("id", 0);
            var handler = self.GetHandler<ATheme_LuckyCode>(nid);
            if (handler == null || !handler.IsOpening())
            {
                return ResponseUtil.CommonError("Activity_Expired");
            }
            return await handler.CMD_G2AS_AREA_LUCKY_CODE_DISPLAY(args);
        }

        [ServerCommand(10303)]
        public async ETTask<DData> CMD_G2AS_AREA_LUCKY_CODE_BOARD(DData args)
        {
            var nid = args.QueryInt("id", 0);
            var handler = self.GetHandler<ATheme_LuckyCode>(nid);
            if (handler == null || !handler.IsOpening())
            {
                return ResponseUtil.CommonError("Activity_Expired");
            }
            return await handler.CMD_G2AS_AREA_LUCKY_CODE_BOARD(args);
        }
    }
}
