/*
 * Registry for the theme system. It holds handler instances by id, a separate table of opening
 * handlers, named data modules, constructors, a task callback, a Scanner, and a factory delegate
 * for Theme objects. Clear tears down the handlers and can optionally dispose the Scanner.
 * Disposal also empties the constructors.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ETModel
{
    [HideInHierarchy]
    public class ThemeComponent : SingleComponent<ThemeComponent>
    {
        /// <summary>
        /// Multicast callback that Clear resets to null.
        /// </summary>
        public Action<Role, int, int, int> TaskReceivers;
        public Dictionary<int, IThemeHandler> Handlers = new Dictionary<int, IThemeHandler>();
        /// <summary>
        /// Clear disposes only the entries of Handlers. This table is just emptied.
        /// </summary>
        public Dictionary<int, IThemeHandler> Opening = new Dictionary<int, IThemeHandler>();
        /// <summary>
        /// Neither Clear nor disposal empties Modules.
        /// </summary>
        public Dictionary<string, ThemeModule> Modules = new Dictionary<string, ThemeModule>();
        public Dictionary<string, ConstructorInfo> Constructors = new Dictionary<string, ConstructorInfo>();
        public Scanner Scanner;
        public Func<ThemeContainer, string, DData, Theme> Creator;

        /// <summary>
        /// Database documents of the theme system, written to Mongo when the component starts
        /// (ThemeComponentSystem.Restore). No file fills them, so they start empty.
        /// </summary>
        public List<ComponentWithId> Collections = new List<ComponentWithId>();
        public List<ComponentWithId> ModuleConfigs = new List<ComponentWithId>();

        /// <summary>
        /// Passing false empties the handler tables but keeps the current Scanner.
        /// </summary>
        public void Clear(bool dispose = true)
        {
            foreach (var item in Handlers.Values)
            {
                item.Dispose();
            }

            TaskReceivers = null;
            Opening.Clear();
            Handlers.Clear();

            if (dispose)
            {
                Scanner?.Dispose();
                Scanner = null;
            }
        }

        protected override void OnDisposed()
        {
            base.OnDisposed();
            Constructors.Clear();
            // Constructors are emptied first, then handlers are disposed and the Scanner is
            // released.
            Clear(true);
        }

        public Theme Create(ThemeContainer container, string index, DData entityDB)
        {
            // Returns null when no Creator has been assigned.
            return Creator?.Invoke(container, index, entityDB);
        }
    }
}
