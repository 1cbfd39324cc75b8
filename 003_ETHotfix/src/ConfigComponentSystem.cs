/*
 * Builds and serves the table of config categories. Awake simply calls Load, and a hot reload runs
 * the same Load. Load registers serializer types and interned strings, loads channel data, then
 * empties AllConfig and refills it with one instance of each ConfigAttribute type whose app type
 * matches this process. Each instance is stored under its config type and under that type's short
 * name. Only after all are stored does a second pass call Initialize on each. The lookup methods
 * read from those two dictionaries, and Reload refreshes one category found by name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
	public class ConfigAwakeSystem : AwakeSystem<ConfigComponent>
	{
		public override void Awake(ConfigComponent self)
		{
			ConfigComponentHelper.Awake(self);
		}
	}

    [ObjectSystem]
	public class ConfigLoadSystem : LoadSystem<ConfigComponent>
	{
		public override void Load(ConfigComponent self)
		{
			ConfigComponentHelper.Load(self);
		}
	}

	public static partial class ConfigComponentHelper
	{
		public static void Awake(this ConfigComponent self)
		{
			self.Load();
		}

		public static void Load(this ConfigComponent self)
		{
			LoadSerializer(self);
			LoadChannel(self);

			self.AllConfig.Clear();
			List<Type> types = Game.EventSystem.GetTypes(typeof(ConfigAttribute));
			AppType configAppType = App.AppType;
            // Battle servers, and app types that Is matches against the combined CrossServer and
            // RegionServer flags, also get the GameServer flag, so categories marked for game
            // servers load there too.
            if (configAppType.Is(AppType.BattleServer) || configAppType.Is(AppType.CrossServer | AppType.RegionServer))
            {
                configAppType = configAppType | AppType.GameServer;
            }
            foreach (Type type in types)
			{
				// Only an attribute declared on the type itself counts, since inherit is false.
				object[] attrs = type.GetCustomAttributes(typeof(ConfigAttribute), false);
				if (attrs.Length == 0)
				{
					continue;
				}
				// The category is kept only when its first ConfigAttribute's app type matches the
				// widened app type.
				if (!((ConfigAttribute) attrs[0]).Type.Is(configAppType))
				{
					continue;
				}
				// The as cast yields null for a type that does not derive from ACategory. The next
				// check turns that into an exception, which stops the whole load.
				ACategory category = Activator.CreateInstance(type) as ACategory;
				if (category == null)
				{
					throw new Exception($"class: {type.Name} not inherit from ACategory");
				}

				// Each category gets BeginInit then EndInit, then is stored by ConfigType and by
				// its short Name. A later category with the same type or name replaces the earlier
				// one.
				category.BeginInit();
				category.EndInit();
                self.AllConfig[category.ConfigType] = category;
                self.Name2Config[category.ConfigType.Name] = category;
            }

			// Initialize runs in a separate pass, after every matching category has been created
			// and stored.
			foreach (ACategory category in self.AllConfig.Values)
            {
                try
                {
                    category.Initialize();
                }
                catch (Exception)
                {
                    // The log names the failing config file. The exception is then rethrown
                    // unchanged, so the load aborts.
                    Log.Error("*********配置表" + category.ConfigFile + "配置异常*********");
                    throw;
                }
            }
        }

       

        /// <summary>
        /// Compiled in only when DEBUG is defined; otherwise calls to it are removed. It runs each
        /// category's Validate, then on game servers checks gift type strings across three tables.
        /// </summary>
        [Conditional("DEBUG")]
        private static void Validate(this ConfigComponent self)
        {
            foreach (ACategory category in self.AllConfig.Values)
            {
                category.Validate();
            }
            if (App.AppType.Is(AppType.GameServer))
            {
                // 避免重复的礼包类型
                var usedGift = new HashSet<string>();
                var giftTypes = ActivitiesConfigCategory.Instance.GetGiftTypes();
                foreach (var type in giftTypes)
                {
                    if (!usedGift.Add(type))
                    {
                        Log.Error($"ActivitiesConfig存在重复的礼包类型(GiftType)：{type}");
                    }
                }
                giftTypes = GiftPacksConfigCategory.Instance.GetGiftTypes();
                foreach (var type in giftTypes)
                {
                    if (!usedGift.Add(type))
                    {
                        Log.Error($"GiftPacksConfig存在重复的礼包类型(GiftType)：{type}");
                    }
                }
                giftTypes = ThemesConfigCategory.Instance.GetGiftTypes();
                foreach (var type in giftTypes)
                {
                    if (!usedGift.Add(type))
                    {
                        Log.Error($"ThemesConfig存在重复的礼包类型(GiftType)：{type}");
                    }
                }
            }
        }

        /// <summary>
        /// Registers each JsonBinaryAttribute type with the serializer provider under its attribute
        /// Index. It then interns the lines of the InternStrings text config, split on newline and
        /// carriage return.
        /// </summary>
        public static void LoadSerializer(this ConfigComponent self)
        {
            List<Type> types = Game.EventSystem.GetTypes(typeof(JsonBinaryAttribute));
            
            foreach (Type type in types)
            {
                object[] attrs = type.GetCustomAttributes(typeof(JsonBinaryAttribute), false);
                if (attrs.Length == 0)
                {
                    continue;
                }

                JsonBinaryAttribute attribute = (JsonBinaryAttribute)attrs[0];
                Serializer.Provider.Register(type, attribute.Index);
            }

            Serializer.Provider.InternString(ConfigHelper.GetText("InternStrings", ".txt"), new char[] { '\n', '\r' });
        }
        /// <summary>
        /// Returns null unless more than one rail is registered and the channel dictionary has
        /// entries. Otherwise it queries the dictionary by key.
        /// </summary>
        static DData _GetChannelConfig(this ConfigComponent self, string key)
        {
            if (ConfigChannelType.s_Rails.Count > 1 && self.ChannelDict.Count > 0)
            {
                return self.ChannelDict.QueryData(key);
            }
            return null;
        }
        /// <summary>
        /// GetOne, Get and GetAll throw when no category exists for the type, while TryGet and
        /// GetCategory return null instead.
        /// </summary>
        public static IConfig GetOne(this ConfigComponent self, Type type)
        {
            if (!self.AllConfig.TryGetValue(type, out ACategory category))
            {
                throw new Exception($"ConfigComponent not found key: {type.FullName}");
            }
            return category.GetOne();
        }

        /// <summary>
        /// Throws only for a missing category. An absent id is handled by the category's TryGet.
        /// </summary>
        public static IConfig Get(this ConfigComponent self, Type type, int id)
        {
            if (!self.AllConfig.TryGetValue(type, out ACategory category))
            {
                throw new Exception($"ConfigComponent not found key: {type.FullName}");
            }
            return category.TryGet(id);
        }

        public static IConfig TryGet(this ConfigComponent self, Type type, int id)
        {
            if (!self.AllConfig.TryGetValue(type, out ACategory category))
            {
                return null;
            }
            return category.TryGet(id);
        }

        public static IConfig[] GetAll(this ConfigComponent self, Type type)
        {
            if (!self.AllConfig.TryGetValue(type, out ACategory category))
            {
                throw new Exception($"ConfigComponent not found key: {type.FullName}");
            }
            return category.GetAll();
        }

        public static ACategory GetCategory(this ConfigComponent self, Type type)
        {
            if (!self.AllConfig.TryGetValue(type, out ACategory category))
            {
                return null;
            }
            return category;
        }

        /// <summary>
        /// Matches the config type's short Name as stored during Load, so same-named types from
        /// different namespaces share one entry.
        /// </summary>
        public static ACategory GetCategory(this ConfigComponent self, string name)
        {
            if (!self.Name2Config.TryGetValue(name, out ACategory category))
            {
                return null;
            }
            return category;
        }

        /// <summary>
        /// Returns false when no category has that name. Otherwise it reloads the category in place
        /// and returns true; both dictionaries keep pointing at that same object.
        /// </summary>
        public static bool Reload(this ConfigComponent self, string name)
        {
            if (self.Name2Config.TryGetValue(name, out ACategory category))
            {
                category.Reload();
                return true;
            }
            return false;
        }
	}
}
