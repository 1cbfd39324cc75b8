/*
 * Scans loaded assemblies for types tagged with attributes and creates the object systems and
 * event handlers among them. It then sends component lifecycle calls and events to those
 * instances. Components are registered by instance id, and Add puts each id into the lifecycle
 * queues that have systems for its type. Update, LateUpdate and FixedUpdate drain those queues
 * each frame, move the ids that stay into a partner queue, and swap the two. Events go three ways:
 * string-keyed synchronous handlers plus a MsgManager publish, type-keyed async handlers, and
 * int-keyed delegates registered at runtime. Adding an assembly rebuilds all systems and handlers
 * and clears the runtime delegates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace ETModel
{
	public sealed class EventSystem
	{
		/// <summary>
		/// Slot indexes into the ObjectSystems array. The System value of an IObjectSystem picks
		/// its slot, so each value must stay below SystemIndexCount.
		/// </summary>
		private const int AwakeSystemIndex = 0;
		private const int StartSystemIndex = 1;
		private const int DestroySystemIndex = 2;
		private const int UpdateSystemIndex = 3;
		private const int LateUpdateSystemIndex = 4;
		private const int FixedUpdateSystemIndex = 5;
		private const int LoaderSystemIndex = 6;
		private const int DeserializeSystemIndex = 7;
		/// <summary>
		/// Length of the ObjectSystems array, so it must exceed every slot index above.
		/// </summary>
		private const int SystemIndexCount = 8;

		/// <summary>
		/// Live components by InstanceId. The lifecycle queues hold only ids, so a removed
		/// component is dropped later, when its id fails this lookup.
		/// </summary>
		private readonly Dictionary<long, Component> m_AllComponents = new Dictionary<long, Component>();

		private readonly Dictionary<string, Assembly> m_Assemblies = new Dictionary<string, Assembly>();

		/// <summary>
		/// Types per dllType, with compiler-generated types filtered out. It feeds the attribute
		/// scan and LoadSubclass.
		/// </summary>
		private readonly Dictionary<string, Type[]> m_AllTypes = new Dictionary<string, Type[]>();

		/// <summary>
		/// Maps an attribute category (BaseAttribute.AttributeType) to its tagged types. It is
		/// rebuilt from every stored assembly on each assembly Add.
		/// </summary>
		private readonly UnOrderMultiMap<Type, Type> m_AttributeTypes = new UnOrderMultiMap<Type, Type>();

		private readonly Dictionary<string, List<IEvent>> m_AllEvents = new Dictionary<string, List<IEvent>>();

		private readonly Dictionary<Type, List<IAsyncEvent>> m_AllAsyncEvents = new Dictionary<Type, List<IAsyncEvent>>();

		private readonly ObjectSystems m_ObjectSystems = new ObjectSystems();

		/// <summary>
		/// Runtime delegates keyed by int id. Each value is a multicast delegate of one signature,
		/// or null once all its handlers have been removed.
		/// </summary>
		private Dictionary<int, Delegate> m_DynamicEvents = new Dictionary<int, Delegate>();

		#region 遍历组件

		/// <summary>
		/// A single queue: ids leave it when Start runs and are never put back, so start systems
		/// run at most once per Add.
		/// </summary>
		private readonly Queue<long> m_Starts = new Queue<long>();

		/// <summary>
		/// Each frame queue has a partner. The drain loop moves the ids that stay into the partner
		/// and then swaps the two, so the partner is empty between passes.
		/// </summary>
		private Queue<long> m_Loaders = new Queue<long>();

		private Queue<long> m_Loaders2 = new Queue<long>();

		private Queue<long> m_Updates = new Queue<long>();

		private Queue<long> m_Updates2 = new Queue<long>();

		private Queue<long> m_LateUpdates = new Queue<long>();

		private Queue<long> m_LateUpdates2 = new Queue<long>();

		private Queue<long> m_FixedUpdates = new Queue<long>();

		private Queue<long> m_FixedUpdates2 = new Queue<long>();

		#endregion

		/// <summary>
		/// 加载热更程序集
		/// </summary>
		/// <param name="dllType">Dll Type 在加载时起标记作用</param>
		/// <param name="assembly">通过Assembly.Load加载的程序集</param>
		public void Add(string dllType, Assembly assembly)
		{
			// Reusing a dllType key replaces that assembly. The rest of the method rebuilds
			// everything from all stored assemblies, not only this one.
			this.m_Assemblies[dllType] = assembly;
			this.m_AllTypes[dllType] = assembly.GetTypes().Where(t => t.IsDefined(typeof(CompilerGeneratedAttribute)) == false).ToArray();

			this.m_ObjectSystems.Clear();
			this.m_AttributeTypes.Clear();

			// Example: after Add("ETModel", a) and then Add("ETHotfix", b), this array holds the
			// types of both a and b.
			Type[] types = this.m_AllTypes.Values.SelectMany(v => v).ToArray();
			Type baseAttributeType = typeof(BaseAttribute);
			foreach (Type type in types)
			{
				if (!type.IsDefined(baseAttributeType, false))
				{
					continue;
				}
				object[] objects = type.GetCustomAttributes(baseAttributeType, false);
				if (objects.Length == 0)
				{
					continue;
				}

				// Only the first BaseAttribute-derived attribute on a type decides its category.
				BaseAttribute baseAttribute = (BaseAttribute)objects[0];
				this.m_AttributeTypes.Add(baseAttribute.AttributeType, type);
			}

			foreach (Type type in this.m_AttributeTypes[typeof(ObjectSystemAttribute)])
			{
				// Makes one shared instance per system type, which ObjectSystems files by its
				// System slot and its target Type.
				this.m_ObjectSystems.Add(Activator.CreateInstance(type) as IObjectSystem);
			}

			// 管理事件
			this.m_AllEvents.Clear();
			if (this.m_AttributeTypes.ContainsKey(typeof(EventAttribute)))
			{
				foreach (Type type in this.m_AttributeTypes[typeof(EventAttribute)])
				{
					object[] attrs = type.GetCustomAttributes(typeof(EventAttribute), false);
					// A new handler instance is made for each EventAttribute, so a type tagged
					// with two event ids gets two separate instances.
					foreach (object attr in attrs)
					{
						object obj = Activator.CreateInstance(type);
						IEvent iEvent = obj as IEvent;
						if (iEvent == null)
						{
							Log.Error($"{obj.GetType().Name} 没有继承 IEvent");
						}
						this.RegisterEvent(((EventAttribute)attr).Type, iEvent);
					}
				}
			}

			//管理异步事件
			this.m_AllAsyncEvents.Clear();
			if (this.m_AttributeTypes.ContainsKey(typeof(AsyncEventAttribute)))
			{
				foreach (Type type in this.m_AttributeTypes[typeof(AsyncEventAttribute)])
				{
					IAsyncEvent obj = Activator.CreateInstance(type) as IAsyncEvent;
					if (obj == null)
					{
						Log.Error($"{type.Name} 没有继承 IAsyncEvent");
					}
					this.RegisterEvent(obj.GetEventType(), obj);
				}
			}

			// Runtime delegates are cleared here. Load then reruns the loader systems of each live
			// component queued for them, now using the newly built systems.
			m_DynamicEvents.Clear();
			this.Load();
		}

		private void RegisterEvent(string eventId, IEvent e)
		{
			List<IEvent> iEvents;
			// Handlers for one id keep their registration order, which is the order Run calls them
			// in.
			if (!this.m_AllEvents.TryGetValue(eventId, out iEvents))
			{
				iEvents = new List<IEvent>();
				this.m_AllEvents.Add(eventId, iEvents);
			}

			iEvents.Add(e);
		}

		/// <summary>
		/// Keyed by the Type from GetEventType, which Publish&lt;T&gt; matches against typeof(T).
		/// </summary>
		private void RegisterEvent(Type type, IAsyncEvent e)
		{
			List<IAsyncEvent> iEvents;
			if (!this.m_AllAsyncEvents.TryGetValue(type, out iEvents))
			{
				iEvents = new List<IAsyncEvent>();
				this.m_AllAsyncEvents.Add(type, iEvents);
			}

			iEvents.Add(e);
		}

		#region 获取程序集

		public Assembly Get(string dllType)
		{
			return this.m_Assemblies[dllType];
		}

		/// <summary>
		/// 根据typeName, 获取Type. 先从HotfixDll中查找，没有的话再从ModelDll中查找
		/// </summary>
		public Type GetType(string name, string dllType = null)
		{
			// With no dllType, both the "ETHotfix" and "ETModel" keys must be present, because the
			// dictionary indexer throws for a missing key. A hotfix type hides a model type with
			// the same full name.
			if (dllType == null)
			{
				Type type = this.m_Assemblies["ETHotfix"].GetType(name);
				if (type != null)
				{
					return type;
				}

				return this.m_Assemblies["ETModel"].GetType(name);
			}

			// Here the name is relative to the namespace: GetType("Player", "ETModel") looks up
			// "ETModel.Player".
			return this.m_Assemblies[dllType].GetType(dllType + "." + name);
		}

		public List<Type> GetTypes(Type attributeType)
		{
			if (!this.m_AttributeTypes.ContainsKey(attributeType))
			{
				// An unknown category gives an empty list, not null.
				return new List<Type>();
			}

			return this.m_AttributeTypes[attributeType];
		}

		/// <summary>
		/// Scans the raw assemblies, so unlike LoadSubclass it includes compiler-generated types.
		/// IsSubclassOf is false for the type itself and for interfaces it implements.
		/// </summary>
		public List<Type> GetSubclass(Type type)
		{
			List<Type> types = new List<Type>();
			foreach (Assembly assembly in this.m_Assemblies.Values)
			{
				foreach (Type assemblyType in assembly.GetTypes())
				{
					if (assemblyType.IsAbstract)
					{
						continue;
					}
					if (assemblyType.IsSubclassOf(type))
					{
						types.Add(assemblyType);
					}
				}
			}
			return types;
		}

		/// <summary>
		/// Creates one new T for each concrete subclass found. Each subclass needs a public
		/// parameterless constructor, or Activator throws.
		/// </summary>
		public List<T> LoadSubclass<T>() where T : new()
		{
			Type baseType = typeof(T);
			List<T> reslut = new List<T>();
			foreach (Type[] types in this.m_AllTypes.Values)
			{
				foreach (Type item in types)
				{
					if (item.IsAbstract)
					{
						continue;
					}
					if (item.IsSubclassOf(baseType))
					{
						reslut.Add((T)Activator.CreateInstance(item));
					}
				}
			}
			return reslut;
		}

		#endregion

		public void Add(Component component)
		{
			// Dictionary.Add throws on a duplicate InstanceId, so each component must be added
			// only once.
			this.m_AllComponents.Add(component.InstanceId, component);

			Type type = component.GetType();
			// A component enters only the queues whose slot has a system for its exact runtime
			// type. Only Load drains the loader queue, and Load runs when an assembly is added.
			if (this.m_ObjectSystems.Contains(LoaderSystemIndex, type))
			{
				this.m_Loaders.Enqueue(component.InstanceId);
			}

			if (this.m_ObjectSystems.Contains(StartSystemIndex, type))
			{
				this.m_Starts.Enqueue(component.InstanceId);
			}

			if (this.m_ObjectSystems.Contains(UpdateSystemIndex, type))
			{
				this.m_Updates.Enqueue(component.InstanceId);
			}

			if (this.m_ObjectSystems.Contains(LateUpdateSystemIndex, type))
			{
				this.m_LateUpdates.Enqueue(component.InstanceId);
			}

			if (this.m_ObjectSystems.Contains(FixedUpdateSystemIndex, type))
			{
				this.m_FixedUpdates.Enqueue(component.InstanceId);
			}
		}

		public void Remove(long instanceId)
		{
			this.m_AllComponents.Remove(instanceId);
			// Ids still waiting in lifecycle queues are skipped later, when their lookup fails.
			MsgManager.Default.Clear(instanceId);
		}

		public Component Get(long instanceId)
		{
			// Returns null for an unknown id.
			this.m_AllComponents.TryGetValue(instanceId, out Component component);
			return component;
		}

		public void Deserialize(Component component)
		{
			// Runs each deserialize system for the exact runtime type right away, with no queue.
			// An exception from one system is logged and the others still run.
			List<object> iDeserializeSystems = this.m_ObjectSystems.Get(DeserializeSystemIndex, component.GetType());
			if (iDeserializeSystems == null)
			{
				return;
			}
			foreach (object obj in iDeserializeSystems)
			{
				IDeserializeSystem deserializeSystem = obj as IDeserializeSystem;
				if (deserializeSystem == null)
				{
					continue;
				}
                try
                {
                    deserializeSystem.Run(component);
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
			}
		}

		#region Awake

		public void Awake(Component component)
		{
			// This form runs only systems that implement the parameterless IAwake; systems that
			// expect arguments are skipped.
			List<object> iAwakeSystems = this.m_ObjectSystems.Get(AwakeSystemIndex, component.GetType());
			if (iAwakeSystems == null)
			{
				return;
			}

			foreach (object obj in iAwakeSystems)
			{
				IAwake awakeSystem = obj as IAwake;
				if (awakeSystem == null)
				{
					continue;
				}
                try
                {
                    awakeSystem.Run(component);
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
			}
		}

		public void Awake<P1>(Component component, P1 p1)
		{
			List<object> iAwakeSystems = this.m_ObjectSystems.Get(AwakeSystemIndex, component.GetType());
			if (iAwakeSystems == null)
			{
				return;
			}

			foreach (object obj in iAwakeSystems)
			{
				// A system whose IAwake interface does not match these type arguments is skipped
				// without a log entry. The arguments must therefore be passed with the types the
				// system declares.
				if (!(obj is IAwake<P1> awakeSystem))
				{
					continue;
				}
                try
                {
                    awakeSystem.Run(component, p1);
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
			}
		}

		public void Awake<P1, P2>(Component component, P1 p1, P2 p2)
		{
			List<object> iAwakeSystems = this.m_ObjectSystems.Get(AwakeSystemIndex, component.GetType());
			if (iAwakeSystems == null)
			{
				return;
			}

			foreach (object obj in iAwakeSystems)
			{
				if (!(obj is IAwake<P1, P2> awakeSystem))
				{
					continue;
				}
                try
                {
                    awakeSystem.Run(component, p1, p2);
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
			}
		}

		public void Awake<P1, P2, P3>(Component component, P1 p1, P2 p2, P3 p3)
		{
			List<object> iAwakeSystems = this.m_ObjectSystems.Get(AwakeSystemIndex, component.GetType());
			if (iAwakeSystems == null)
			{
				return;
			}

			foreach (object obj in iAwakeSystems)
			{
				if (!(obj is IAwake<P1, P2, P3> awakeSystem))
				{
					continue;
				}
                try
                {
                    awakeSystem.Run(component, p1, p2, p3);
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
			}
		}

		public void Awake<P1, P2, P3, P4>(Component component, P1 p1, P2 p2, P3 p3, P4 p4)
		{
			List<object> iAwakeSystems = this.m_ObjectSystems.Get(AwakeSystemIndex, component.GetType());
			if (iAwakeSystems == null)
			{
				return;
			}

			foreach (object obj in iAwakeSystems)
			{
				if (!(obj is IAwake<P1, P2, P3, P4> awakeSystem))
				{
					continue;
				}
				try
				{
					awakeSystem.Run(component, p1, p2, p3, p4);
				}
				catch (Exception ex)
				{
					Log.Error(ex);
				}
			}
		}

		#endregion

		#region Loader

		public void Load()
		{
			// Ids of removed, disposed or system-less components are dropped. The others are
			// queued again before their systems run, so those systems run again on the next Load.
			while (this.m_Loaders.Count > 0)
			{
				long instanceId = this.m_Loaders.Dequeue();
				if (!this.m_AllComponents.TryGetValue(instanceId, out Component component))
				{
					continue;
				}
				if (component.IsDisposed)
				{
					continue;
				}

				List<object> iLoadSystems = this.m_ObjectSystems.Get(LoaderSystemIndex, component.GetType());
				if (iLoadSystems == null)
				{
					continue;
				}

				this.m_Loaders2.Enqueue(instanceId);

				foreach (object obj in iLoadSystems)
				{
					if (!(obj is ILoadSystem loadSystem))
					{
						continue;
					}
					try
					{
						loadSystem.Run(component);
					}
					catch (Exception ex)
					{
						Log.Error(ex);
					}
				}
			}

			ObjectHelper.Swap(ref this.m_Loaders, ref this.m_Loaders2);
		}

		#endregion

		private void Start()
		{
			// Update calls this first, so a component added since the last Update gets its start
			// systems before its first update systems.
			while (this.m_Starts.Count > 0)
			{
				long instanceId = this.m_Starts.Dequeue();
				if (!this.m_AllComponents.TryGetValue(instanceId, out Component component))
				{
					continue;
				}

				List<object> iStartSystems = this.m_ObjectSystems.Get(StartSystemIndex, component.GetType());
				if (iStartSystems == null)
				{
					continue;
				}

				foreach (object obj in iStartSystems)
				{
					if (!(obj is IStartSystem startSystem))
					{
						continue;
					}
					try
					{
						startSystem.Run(component);
					}
					catch (Exception ex)
					{
						Log.Error(ex);
					}
				}
			}
		}

		#region 触发 Destroy

		public void Destroy(Component component)
		{
			// Runs right away and leaves m_AllComponents untouched; taking the id out is Remove's
			// job.
			if (!(this.m_ObjectSystems.Get(DestroySystemIndex, component.GetType()) is List<object> iDestroySystems))
			{
				return;
			}
			foreach (object obj in iDestroySystems)
			{
				IDestroySystem destroySystem = obj as IDestroySystem;
				if (destroySystem == null)
				{
					continue;
				}
				try
				{
					destroySystem.Run(component);
				}
				catch (Exception ex)
				{
					Log.Error(ex);
				}
			}
		}

		#endregion

		#region 触发 Update

		public void Update()
		{
			this.Start();
			// Count is checked on every pass, so an id that an update system adds to m_Updates is
			// still handled in this same pass.
			while (this.m_Updates.Count > 0)
			{
				long instanceId = this.m_Updates.Dequeue();
				if (!this.m_AllComponents.TryGetValue(instanceId, out Component component))
				{
					continue;
				}
				if (component.IsDisposed)
				{
					continue;
				}
				if (!(this.m_ObjectSystems.Get(UpdateSystemIndex, component.GetType()) is List<object> iUpdateSystems))
				{
					continue;
				}

				// The id is queued again before its systems run, so a system that throws still
				// keeps the component in next frame's queue.
				this.m_Updates2.Enqueue(instanceId);

				foreach (object obj in iUpdateSystems)
				{
					if (!(obj is IUpdateSystem updateSystem))
					{
						continue;
					}
					try
					{
						updateSystem.Run(component);
					}
					catch (Exception ex)
					{
						Log.Error(ex);
					}
				}
			}

			// After the swap, m_Updates holds the ids that stayed this frame and m_Updates2 is
			// empty for the next pass.
			ObjectHelper.Swap(ref this.m_Updates, ref this.m_Updates2);
		}
		#endregion

		#region 触发 LateUpdate

		public void LateUpdate()
		{
			// Uses the same drain, requeue and swap scheme as Update, but with no Start step.
			while (this.m_LateUpdates.Count > 0)
			{
				long instanceId = this.m_LateUpdates.Dequeue();
				if (!this.m_AllComponents.TryGetValue(instanceId, out Component component))
				{
					continue;
				}
				if (component.IsDisposed)
				{
					continue;
				}
				if (!(this.m_ObjectSystems.Get(LateUpdateSystemIndex, component.GetType()) is List<object> iLateUpdateSystems))
				{
					continue;
				}

				this.m_LateUpdates2.Enqueue(instanceId);

				foreach (object obj in iLateUpdateSystems)
				{
					if (!(obj is ILateUpdateSystem lateUpdateSystem))
					{
						continue;
					}
					try
					{
						lateUpdateSystem.Run(component);
					}
					catch (Exception ex)
					{
						Log.Error(ex);
					}
				}
			}

			ObjectHelper.Swap(ref this.m_LateUpdates, ref this.m_LateUpdates2);
		}
		#endregion

		#region 触发 FixedUpdate

		public void FixedUpdate()
		{
			// Uses the same drain, requeue and swap scheme, on its own pair of queues.
			while (this.m_FixedUpdates.Count > 0)
			{
				long instanceId = this.m_FixedUpdates.Dequeue();
				if (!this.m_AllComponents.TryGetValue(instanceId, out Component component))
				{
					continue;
				}
				if (component.IsDisposed)
				{
					continue;
				}
				if (!(this.m_ObjectSystems.Get(FixedUpdateSystemIndex, component.GetType()) is List<object> iFixedUpdateSystems))
				{
					continue;
				}

				this.m_FixedUpdates2.Enqueue(instanceId);

				foreach (object obj in iFixedUpdateSystems)
				{
					if (!(obj is IFixedUpdateSystem fixedUpdateSystem))
					{
						continue;
					}
					try
					{
						fixedUpdateSystem.Run(component);
					}
					catch (Exception ex)
					{
						Log.Error(ex);
					}
				}
			}

			ObjectHelper.Swap(ref this.m_FixedUpdates, ref this.m_FixedUpdates2);
		}
		#endregion

		#region 触发 Event

		public void Run(string type)
		{
			// Handlers run in registration order, and an exception from one is logged without
			// stopping the rest. MsgManager is published to even when no handler is registered for
			// the id.
			if (this.m_AllEvents.TryGetValue(type, out List<IEvent> iEvents))
			{
				foreach (IEvent e in iEvents)
				{
					try
					{
						e?.Handle();
					}
					catch (Exception exception)
					{
						Log.Error(exception);
					}
				}
			}
			MsgManager.Default.Publish(type);
		}

		public void Run<A>(string type, A a)
		{
			if (this.m_AllEvents.TryGetValue(type, out List<IEvent> iEvents))
			{
				foreach (IEvent e in iEvents)
				{
					try
					{
						// A handler registered for this id but built for other argument types is
						// logged and skipped, not called.
						if (e is AEvent<A> aEvent)
						{
							aEvent.Run(a);
						}
						else
						{
							Log.Error($"{e.GetType()} 没有继承 {typeof(AEvent<A>)}");
						}
					}
					catch (Exception exception)
					{
						Log.Error(exception);
					}
				}
			}
			MsgManager.Default.Publish(type, a);
		}

		public void Run<A, B>(string type, A a, B b)
		{
			if (this.m_AllEvents.TryGetValue(type, out List<IEvent> iEvents))
			{
				foreach (IEvent e in iEvents)
				{
					try
					{
						if (e is AEvent<A, B> aEvent)
						{
							aEvent.Run(a, b);
						}
						else
						{
							Log.Error($"{e.GetType()} 没有继承 {typeof(AEvent<A, B>)}");
						}
					}
					catch (Exception exception)
					{
						Log.Error(exception);
					}
				}
			}
			MsgManager.Default.Publish(type, a, b);
		}

		public void Run<A, B, C>(string type, A a, B b, C c)
		{
			if (this.m_AllEvents.TryGetValue(type, out List<IEvent> iEvents))
			{
				foreach (IEvent e in iEvents)
				{
					try
					{
						if (e is AEvent<A, B, C> aEvent)
						{
							aEvent.Run(a, b, c);
						}
						else
						{
							Log.Error($"{e.GetType()} 没有继承 {typeof(AEvent<A, B, C>)}");
						}
					}
					catch (Exception exception)
					{
						Log.Error(exception);
					}
				}
			}
			MsgManager.Default.Publish(type, a, b, c);
		}

		public void Run<A, B, C, D>(string type, A a, B b, C c, D d)
		{
			if (this.m_AllEvents.TryGetValue(type, out List<IEvent> iEvents))
			{
				foreach (IEvent e in iEvents)
				{
					try
					{
						if (e is AEvent<A, B, C, D> aEvent)
						{
							aEvent.Run(a, b, c, d);
						}
						else
						{
							Log.Error($"{e.GetType()} 没有继承 {typeof(AEvent<A, B, C, D>)}");
						}
					}
					catch (Exception exception)
					{
						Log.Error(exception);
					}
				}
			}
			MsgManager.Default.Publish(type, a, b, c, d);
		}

		public void Run<A, B, C, D, W>(string type, A a, B b, C c, D d, W w)
		{
			if (this.m_AllEvents.TryGetValue(type, out List<IEvent> iEvents))
			{
				foreach (IEvent e in iEvents)
				{
					try
					{
						if (e is AEvent<A, B, C, D, W> aEvent)
						{
							aEvent.Run(a, b, c, d, w);
						}
						else
						{
							Log.Error($"{e.GetType()} 没有继承 {typeof(AEvent<A, B, C, D, W>)}");
						}
					}
					catch (Exception exception)
					{
						Log.Error(exception);
					}
				}
			}
			MsgManager.Default.Publish(type, a, b, c, d, w);
		}

		public async ETTask Publish<T>(T arg)
		{
			// Listeners are found by the static type T, so publishing through a base-typed
			// variable misses listeners registered for the derived type.
			if (m_AllAsyncEvents.TryGetValue(typeof(T), out var listeners))
			{
				switch (listeners.Count)
				{
					// A list is made only when a listener is added, so Count is at least 1 and the
					// default case means two or more.
					case 1:
					{
						try
						{
							await listeners[0].Handle(arg);
						}
						catch (Exception e)
						{
							Log.Error(e);
						}
						
						break;
					}
					default:
					{
						// Every listener task is added before any is awaited, and the MultiTask is
						// disposed when the case ends. A failure that comes out of multiTask.Run
						// is logged once for the whole group.
						using var multiTask = MultiTask.Create();
						try
						{
							for (int i = 0; i < listeners.Count; ++i)
							{
								multiTask.Add(listeners[i].Handle(arg));
							}

							await multiTask.Run();
						}
						catch (Exception e)
						{
							Log.Error(e);
						}
						break;
					}
				}
			}
		}
		#endregion

		#region 动态事件

		public void UnRegister(int type, Delegate @delegate)
		{
			// Delegate.Remove returns null when the last handler leaves, so the key stays mapped
			// to null. A later Register then combines null with the new action, which gives just
			// that action.
			if (!m_DynamicEvents.TryGetValue(type, out var d)) return;
			m_DynamicEvents[type] = Delegate.Remove(d, @delegate);
		}

		public void Register(int type, Action action)
		{
			// An id keeps the signature of its first registration. A later Register with another
			// signature fails the cast and throws InvalidCastException.
			if (!m_DynamicEvents.TryGetValue(type, out var d))
			{
				m_DynamicEvents.Add(type, action);
			}
			else
			{
				m_DynamicEvents[type] = (Action)Delegate.Combine((Action)d, action);
			}
		}

		public void Register<T>(int type, Action<T> action)
		{
			if (!m_DynamicEvents.TryGetValue(type, out var d))
			{
				m_DynamicEvents.Add(type, action);
			}
			else
			{
				m_DynamicEvents[type] = (Action<T>)Delegate.Combine((Action<T>)d, action);
			}
		}

		public void Register<T1, T2>(int type, Action<T1, T2> action)
		{
			if (!m_DynamicEvents.TryGetValue(type, out var d))
			{
				m_DynamicEvents.Add(type, action);
			}
			else
			{
				m_DynamicEvents[type] = (Action<T1, T2>)Delegate.Combine((Action<T1, T2>)d, action);
			}
		}

		public void Register<T1, T2, T3>(int type, Action<T1, T2, T3> action)
		{
			if (!m_DynamicEvents.TryGetValue(type, out var d))
			{
				m_DynamicEvents.Add(type, action);
			}
			else
			{
				m_DynamicEvents[type] = (Action<T1, T2, T3>)Delegate.Combine((Action<T1, T2, T3>)d, action);
			}
		}

		public void Publish(int type)
		{
			// Does nothing when the stored delegate is null or has another signature. An exception
			// from one handler stops the remaining handlers of the multicast and is logged.
			try
			{
				if (!m_DynamicEvents.TryGetValue(type, out var d)) return;
				if (d is Action action) action();
			}
			catch (Exception e)
			{
				Log.Error(e);
			}
		}

		public void Publish<T>(int type, T arg)
		{
			try
			{
				if (!m_DynamicEvents.TryGetValue(type, out var d)) return;
				if (d is Action<T> action) action(arg);
			}
			catch (Exception e)
			{
				Log.Error(e);
			}
		}

		public void Publish<T1, T2>(int type, T1 arg1, T2 arg2)
		{
			try
			{
				if (!m_DynamicEvents.TryGetValue(type, out var d)) return;
				if (d is Action<T1, T2> action) action(arg1, arg2);
			}
			catch (Exception e)
			{
				Log.Error(e);
			}
		}

		public void Publish<T1, T2, T3>(int type, T1 arg1, T2 arg2, T3 arg3)
		{
			try
			{
				if (!m_DynamicEvents.TryGetValue(type, out var d)) return;
				if (d is Action<T1, T2, T3> action) action(arg1, arg2, arg3);
			}
			catch (Exception e)
			{
				Log.Error(e);
			}
		}

		#endregion

		/// <summary>
		/// Holds one map per slot from a component's runtime Type to the system instances for it.
		/// Callers treat a null result from Get as "no systems".
		/// </summary>
		private class ObjectSystems
		{
			private readonly UnOrderMultiMap<Type, object>[] m_Systems;

			public ObjectSystems()
			{
				int count = SystemIndexCount;

				this.m_Systems = new UnOrderMultiMap<Type, object>[count];
				for (int i = 0; i < count; ++i)
				{
					this.m_Systems[i] = new UnOrderMultiMap<Type, object>();
				}
			}

			public void Clear()
			{
				foreach (UnOrderMultiMap<Type, object> unOrderMultiMap in this.m_Systems)
				{
					unOrderMultiMap.Clear();
				}
			}

			public void Add(IObjectSystem handler)
			{
				// handler.System must be a valid slot index, or the array access throws.
				this.m_Systems[handler.System].Add(handler.Type(), handler);
			}

			public List<object> Get(int systemType, Type type)
			{
				return this.m_Systems[systemType][type];
			}

			public bool Contains(int systemType, Type type)
			{
				return this.m_Systems[systemType].ContainsKey(type);
			}
		}
	}
}
