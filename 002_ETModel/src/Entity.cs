using System;
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
	/// <summary>
	/// 实体, ECS中的E. Holds at most one component per type; components are created through
	/// ComponentFactory with this entity as Parent, and are disposed with it.
	/// </summary>
	[BsonIgnoreExtraElements]
	public class Entity : ComponentWithId
	{
		private readonly Dictionary<Type, Component> m_Components = new Dictionary<Type, Component>();

		/// <summary>
		/// Components are never taken from the pool: singleton components refuse it.
		/// </summary>
		public K AddComponent<K>() where K : Component
		{
			this.CheckAbsent(typeof(K));
			K component = ComponentFactory.CreateWithParent<K>(this, false);
			this.m_Components.Add(typeof(K), component);
			return component;
		}

		public K AddComponent<K, P1>(P1 p1) where K : Component
		{
			this.CheckAbsent(typeof(K));
			K component = ComponentFactory.CreateWithParent<K, P1>(this, p1, false);
			this.m_Components.Add(typeof(K), component);
			return component;
		}

		public K AddComponent<K, P1, P2>(P1 p1, P2 p2) where K : Component
		{
			this.CheckAbsent(typeof(K));
			K component = ComponentFactory.CreateWithParent<K, P1, P2>(this, p1, p2, false);
			this.m_Components.Add(typeof(K), component);
			return component;
		}

		private void CheckAbsent(Type type)
		{
			if (this.m_Components.ContainsKey(type))
			{
				throw new Exception($"AddComponent: component({type.Name}) already exist.");
			}
		}

		public K GetComponent<K>() where K : Component
		{
			if (!this.m_Components.TryGetValue(typeof(K), out Component component))
			{
				return default(K);
			}
			return (K) component;
		}

		public void RemoveComponent<K>() where K : Component
		{
			if (this.IsDisposed)
			{
				return;
			}
			Type type = typeof(K);
			if (!this.m_Components.TryGetValue(type, out Component component))
			{
				return;
			}
			this.m_Components.Remove(type);
			component.Dispose();
		}

		/// <summary>
		/// Components go after the entity's own destroy handlers have run; each failure is logged so
		/// the rest are still disposed.
		/// </summary>
		protected override void OnDisposed()
		{
			base.OnDisposed();

			foreach (Component component in this.m_Components.Values)
			{
				try
				{
					component.Dispose();
				}
				catch (Exception e)
				{
					Log.Error(e);
				}
			}
			this.m_Components.Clear();
		}
	}
}
