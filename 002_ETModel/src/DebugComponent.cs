/*
 * Keeps a singleton registry of GM commands keyed by class name. The awake and load systems
 * forward to the component's own Awake and Load, so the registry is built when the component is
 * created and rebuilt on each reload. In test mode, Awake also raises the debug level to 4 before
 * the first load.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    [ObjectSystem]
    public class DebugComponentAwakeSystem : AwakeSystem<DebugComponent>
    {
        public override void Awake(DebugComponent self)
        {
            self.Awake();
        }
    }

    [ObjectSystem]
    public class DebugComponentLoadSystem : LoadSystem<DebugComponent>
    {
        public override void Load(DebugComponent self)
        {
            self.Load();
        }
    }

    public class DebugComponent : SingleComponent<DebugComponent>
    {
        public long PreShiftTime;
        /// <summary>
        /// OrdinalIgnoreCase makes names such as "AddItem" and "additem" find the same command.
        /// </summary>
        public Dictionary<string, IGMCommand> Commands = new Dictionary<string, IGMCommand>(StringComparer.OrdinalIgnoreCase);

        public int DebugLevel;

        public void Awake()
        {
            if (App.Options.IsTestMode)
            {
                // 测试模式打开调试
                DebugLevel = 4;
            }
            Load();
        }

        public void Load()
        {
            // Clearing first keeps a reload from failing on names that are already present. Add
            // still throws if two command types share a name, ignoring case.
            Commands.Clear();
            foreach (Type type in Game.EventSystem.GetSubclass(typeof(IGMCommand)))
            {
                IGMCommand command = Activator.CreateInstance(type) as IGMCommand;
                Commands.Add(type.Name, command);
            }
        }

        public bool TryGetValue(string name, out IGMCommand command)
        {
            return Commands.TryGetValue(name, out command);
        }
    }
}
