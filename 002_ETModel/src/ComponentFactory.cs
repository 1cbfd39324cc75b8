/*
 * Builds components and wires them into the game. Each method fetches an instance from
 * Game.ObjectPool or, when fromPool is false, constructs one by reflection. It then sets Parent
 * (CreateWithParent only) and fills Id for ComponentWithId. Next it registers the component with
 * Game.EventSystem.Add and runs the Awake overload matching the number of extra arguments.
 * Components whose IsCustomAwak is true are returned right after that setup, without Add or Awake.
 * The generic forms only pass typeof(T) to the Type-based forms and cast the result.
 */
using System;

namespace ETModel
{
    public static class ComponentFactory
    {
        /// <summary>
        /// The type must derive from Component; on the reflection path the cast throws
        /// InvalidCastException otherwise.
        /// </summary>
        public static Component CreateWithParent(Type type, Component parent, bool fromPool = true)
        {
            Component component;
			if (fromPool)
			{
				component = Game.ObjectPool.Fetch(type);
			}
			else
			{
				// Activator needs a parameterless constructor. This instance is built directly, so
				// m_IsFromPool keeps its default false unless the type sets it, and Dispose then
				// does not hand it to Game.ObjectPool.
				component = (Component) Activator.CreateInstance(type);
			}

			// Parent is assigned before Awake so Awake handlers can already reach it through
			// Parent, GetParent or Entity.
			component.Parent = parent;
            if (component is ComponentWithId componentWithId)
            {
                // Without an explicit id, a ComponentWithId gets Id equal to its InstanceId; for
                // example, InstanceId 42 gives Id 42.
                componentWithId.Id = component.InstanceId;
            }
			
			// Custom-awake types skip registration as well as Awake, so the caller has to call
			// Game.EventSystem.Add and Awake itself when they are wanted.
			if (component.IsCustomAwak)
			{
				return component;
			}

			// Add comes before Awake, so the component is already registered under its InstanceId
			// while its Awake handlers run.
			Game.EventSystem.Add(component);
			
			Game.EventSystem.Awake(component);
            
            return component;
        }
        
        public static T CreateWithParent<T>(Component parent, bool fromPool = true) where T : Component
        {
            return (T) CreateWithParent(typeof(T), parent, fromPool);
        }

        /// <summary>
        /// One-argument variant: the same setup, then a is passed to the single-value Awake
        /// overload.
        /// </summary>
        public static Component CreateWithParent<A>(Type type, Component parent, A a, bool fromPool = true)
        {
			Component component;
			if (fromPool)
			{
				component = Game.ObjectPool.Fetch(type);
			}
			else
			{
				component = (Component)Activator.CreateInstance(type);
			}

			component.Parent = parent;
            if (component is ComponentWithId componentWithId)
            {
                componentWithId.Id = component.InstanceId;
            }
			
			if (component.IsCustomAwak)
			{
				return component;
			}

			Game.EventSystem.Add(component);
            
			Game.EventSystem.Awake(component, a);
            
            return component;
        }
        
        public static T CreateWithParent<T, A>(Component parent, A a, bool fromPool = true) where T : Component
        {
            // The cast matches because the component was created from typeof(T).
            return (T) CreateWithParent(typeof(T), parent, a, fromPool);
        }
        
        /// <summary>
        /// Two-argument variant; a and b reach Awake in that order.
        /// </summary>
        public static Component CreateWithParent<A, B>(Type type, Component parent, A a, B b, bool fromPool = true)
        {
			Component component;
			if (fromPool)
			{
				component = Game.ObjectPool.Fetch(type);
			}
			else
			{
				component = (Component)Activator.CreateInstance(type);
			}

			component.Parent = parent;
            if (component is ComponentWithId componentWithId)
            {
                componentWithId.Id = component.InstanceId;
            }
			
			if (component.IsCustomAwak)
			{
				return component;
			}

			Game.EventSystem.Add(component);
            
			Game.EventSystem.Awake(component, a, b);
            
            return component;
        }

        public static T CreateWithParent<T, A, B>(Component parent, A a, B b, bool fromPool = true) where T : Component
        {
            return (T) CreateWithParent(typeof(T), parent, a, b, fromPool);
        }

        /// <summary>
        /// Three-argument variant of the same sequence: pool or reflection, parent, id, Add, then
        /// Awake with a, b, c.
        /// </summary>
        public static Component CreateWithParent<A, B, C>(Type type, Component parent, A a, B b, C c, bool fromPool = true)
        {
			Component component;
			if (fromPool)
			{
				component = Game.ObjectPool.Fetch(type);
			}
			else
			{
				component = (Component)Activator.CreateInstance(type);
			}

			component.Parent = parent;
            if (component is ComponentWithId componentWithId)
            {
                componentWithId.Id = component.InstanceId;
            }
			
			if (component.IsCustomAwak)
			{
				return component;
			}

			Game.EventSystem.Add(component);
            
			Game.EventSystem.Awake(component, a, b, c);
            
            return component;
        }

        public static T CreateWithParent<T, A, B, C>(Component parent, A a, B b, C c, bool fromPool = true)
            where T : Component
        {
            return (T) CreateWithParent(typeof(T), parent, a, b, c, fromPool);
        }

        /// <summary>
        /// Four-argument variant, the largest arity Awake is called with here.
        /// </summary>
        public static Component CreateWithParent<A, B, C, D>(Type type, Component parent, A a, B b, C c, D d, bool fromPool = true)
        {
			Component component;
			if (fromPool)
			{
				component = Game.ObjectPool.Fetch(type);
			}
			else
			{
				component = (Component)Activator.CreateInstance(type);
			}

			component.Parent = parent;
            if (component is ComponentWithId componentWithId)
            {
                componentWithId.Id = component.InstanceId;
            }
			
			if (component.IsCustomAwak)
			{
				return component;
			}

			Game.EventSystem.Add(component);
            
			Game.EventSystem.Awake(component, a, b, c, d);
            
            return component;
        }

        public static T CreateWithParent<T, A, B, C, D>(Component parent, A a, B b, C c, D d, bool fromPool = true) where T : Component
        {
            return (T) CreateWithParent(typeof(T), parent, a, b, c, d, fromPool);
        }
        
        /// <summary>
        /// Creates without a parent: the same steps as CreateWithParent, except that Parent is
        /// never assigned and keeps whatever the instance already holds.
        /// </summary>
        public static Component Create(Type type, bool fromPool = true)
        {
			Component component;
			if (fromPool)
			{
				component = Game.ObjectPool.Fetch(type);
			}
			else
			{
				component = (Component)Activator.CreateInstance(type);
			}

			if (component is ComponentWithId componentWithId)
            {
                componentWithId.Id = component.InstanceId;
            }
			
			if (component.IsCustomAwak)
			{
				return component;
			}

			Game.EventSystem.Add(component);
			Game.EventSystem.Awake(component);
            
            return component;
        }
        
        public static T Create<T>(bool fromPool = true) where T : Component
        {
            return (T) Create(typeof(T), fromPool);
        }

        /// <summary>
        /// Parentless one-argument variant.
        /// </summary>
        public static Component Create<A>(Type type, A a, bool fromPool = true)
        {
			Component component;
			if (fromPool)
			{
				component = Game.ObjectPool.Fetch(type);
			}
			else
			{
				component = (Component)Activator.CreateInstance(type);
			}

			if (component is ComponentWithId componentWithId)
            {
                componentWithId.Id = component.InstanceId;
            }
			
			if (component.IsCustomAwak)
			{
				return component;
			}

			Game.EventSystem.Add(component);
            
			Game.EventSystem.Awake(component, a);
            
            return component;
        }
        
        public static T Create<T, A>(A a, bool fromPool = true) where T : Component
        {
            return (T) Create(typeof(T), a, fromPool);
        }
        
        /// <summary>
        /// Parentless two-argument variant.
        /// </summary>
        public static Component Create<A, B>(Type type, A a, B b, bool fromPool = true)
        {
			Component component;
			if (fromPool)
			{
				component = Game.ObjectPool.Fetch(type);
			}
			else
			{
				component = (Component)Activator.CreateInstance(type);
			}

			if (component is ComponentWithId componentWithId)
            {
                componentWithId.Id = component.InstanceId;
            }
			
			if (component.IsCustomAwak)
			{
				return component;
			}

			Game.EventSystem.Add(component);

			Game.EventSystem.Awake(component, a, b);
            
            return component;
        }

        public static T Create<T, A, B>(A a, B b, bool fromPool = true) where T : Component
        {
            return (T) Create(typeof(T), a, b, fromPool);
        }

        /// <summary>
        /// Parentless three-argument variant; Add and Awake still run unless IsCustomAwak is true.
        /// </summary>
        public static Component Create<A, B, C>(Type type, A a, B b, C c, bool fromPool = true)
        {
			Component component;
			if (fromPool)
			{
				component = Game.ObjectPool.Fetch(type);
			}
			else
			{
				component = (Component)Activator.CreateInstance(type);
			}

			if (component is ComponentWithId componentWithId)
            {
                componentWithId.Id = component.InstanceId;
            }

			if (component.IsCustomAwak)
			{
				return component;
			}

			Game.EventSystem.Add(component);
			Game.EventSystem.Awake(component, a, b, c);

			return component;
        }

        public static T Create<T, A, B, C>(A a, B b, C c, bool fromPool = true) where T : Component
        {
            return (T) Create(typeof(T), a, b, c, fromPool);
        }

        /// <summary>
        /// Parentless four-argument variant.
        /// </summary>
        public static Component Create<A, B, C, D>(Type type, A a, B b, C c, D d, bool fromPool = true)
        {
			Component component;
			if (fromPool)
			{
				component = Game.ObjectPool.Fetch(type);
			}
			else
			{
				component = (Component)Activator.CreateInstance(type);
			}

			if (component is ComponentWithId componentWithId)
            {
                componentWithId.Id = component.InstanceId;
            }
			
			if (component.IsCustomAwak)
			{
				return component;
			}

			Game.EventSystem.Add(component);
			Game.EventSystem.Awake(component, a, b, c, d);

			return component;
        }

        public static T Create<T, A, B, C, D>(A a, B b, C c, D d, bool fromPool = true) where T : Component
        {
            return (T) Create(typeof(T), a, b, c, d, fromPool);
        }

        /// <summary>
        /// T is constrained to ComponentWithId, so Id is set directly. The given id replaces the
        /// one the ComponentWithId constructor copied from InstanceId, and Parent is left
        /// unassigned.
        /// </summary>
        public static T CreateWithId<T>(long id, bool fromPool = true) where T : ComponentWithId
        {
            Type type = typeof(T);
            T component;
			if (fromPool)
			{
				component = (T)Game.ObjectPool.Fetch(type);
			}
			else
			{
				component = (T)Activator.CreateInstance(type);
			}

			// The id is chosen by the caller, for example the id of the Unit the component belongs
			// to as ComponentWithId's comment requires. Nothing in this method checks that it is
			// unique.
			component.Id = id;

			if (component.IsCustomAwak)
			{
				return component;
			}

			Game.EventSystem.Add(component);
            
			Game.EventSystem.Awake(component);
            
            return component;
        }
        
        /// <summary>
        /// One-argument form of CreateWithId; the id is set before Awake so handlers see it.
        /// </summary>
        public static T CreateWithId<T, A>(long id, A a, bool fromPool = true) where T : ComponentWithId
        {
			Type type = typeof(T);
			T component;
			if (fromPool)
			{
				component = (T)Game.ObjectPool.Fetch(type);
			}
			else
			{
				component = (T)Activator.CreateInstance(type);
			}

			component.Id = id;
			
			if (component.IsCustomAwak)
			{
				return component;
			}

			Game.EventSystem.Add(component);

			Game.EventSystem.Awake(component, a);
            
            return component;
        }
        
        /// <summary>
        /// Two-argument form of CreateWithId.
        /// </summary>
        public static T CreateWithId<T, A, B>(long id, A a, B b, bool fromPool = true) where T : ComponentWithId
        {
            Type type = typeof(T);
            T component;
			if (fromPool)
			{
				component = (T)Game.ObjectPool.Fetch(type);
			}
			else
			{
				component = (T)Activator.CreateInstance(type);
			}

			component.Id = id;
            
			if (component.IsCustomAwak)
			{
				return component;
			}

			Game.EventSystem.Add(component);

			Game.EventSystem.Awake(component, a, b);
            
            return component;
        }

        /// <summary>
        /// Three-argument form of CreateWithId.
        /// </summary>
        public static T CreateWithId<T, A, B, C>(long id, A a, B b, C c, bool fromPool = true) where T : ComponentWithId
        {
			Type type = typeof(T);
			T component;
			if (fromPool)
			{
				component = (T)Game.ObjectPool.Fetch(type);
			}
			else
			{
				component = (T)Activator.CreateInstance(type);
			}

			component.Id = id;
			
			if (component.IsCustomAwak)
			{
				return component;
			}

			Game.EventSystem.Add(component);
			
			Game.EventSystem.Awake(component, a, b, c);
            
            return component;
        }
        
        /// <summary>
        /// Four-argument form of CreateWithId.
        /// </summary>
        public static T CreateWithId<T, A, B, C, D>(long id, A a, B b, C c, D d, bool fromPool = true) where T : ComponentWithId
        {
			Type type = typeof(T);
			T component;
			if (fromPool)
			{
				component = (T) Game.ObjectPool.Fetch(type);
			}
			else
			{
				component = (T) Activator.CreateInstance(type);
			}

			component.Id = id;
			
			if (component.IsCustomAwak)
			{
				return component;
			}

			Game.EventSystem.Add(component);

			Game.EventSystem.Awake(component, a, b, c, d);
            
            return component;
        }
    }
}
