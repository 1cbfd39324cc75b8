/*
 * Base for components. Each live instance has a nonzero InstanceId from IdGenerater, and zero
 * marks it as disposed. Dispose runs destroy handling through Game.EventSystem, unregisters the
 * id, calls OnDisposed, and hands pooled instances to Game.ObjectPool.
 */
using System;
using System.Diagnostics;
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
	/// <summary>
	/// 组件抽象类, ECS中的C
	/// </summary>
	[BsonIgnoreExtraElements]
	public abstract class Component: Object, IDisposable
	{
		[BsonIgnore]
		protected bool m_IsFromPool;

		[BsonIgnore]
		public long InstanceId { get; protected set; }
		
		[BsonIgnore]
		public virtual bool IsCustomAwak
		{
			get
			{
				return false;
			}
		}
		
		[BsonIgnore]
		public virtual bool IsFromPool
		{
			get
			{
				return this.m_IsFromPool;
			}
			// Setting true on an instance whose id was zeroed by an earlier Dispose gives it a
			// fresh id, so a reused pooled object no longer reports IsDisposed.
			set
			{
				this.m_IsFromPool = value;
				if (!this.m_IsFromPool)
				{
					return;
				}

				if (this.InstanceId == 0)
				{
					this.InstanceId = IdGenerater.GenerateInstanceId();
				}
			}
		}

		[BsonIgnore]
		public bool IsDisposed
		{
			get
			{
				return this.InstanceId == 0;
			}
		}

		private Component m_Parent;
		
		[BsonIgnore]
		public Component Parent
		{
			get
			{
				return this.m_Parent;
			}
			set
			{
				this.m_Parent = value;
			}
		}

		public T GetParent<T>() where T : Component
		{
			return this.Parent as T;
		}
		
		[BsonIgnore]
		public Entity Entity
		{
			get
			{
				return this.Parent as Entity;
			}
		}

		protected Component()
		{
			// Calls the virtual OnCreate from the constructor, so an override runs before the
			// derived class's constructor body.
			this.OnCreate();
		}

		protected virtual void OnCreate()
		{
			this.InstanceId = IdGenerater.GenerateInstanceId();
		}

		public void Dispose()
		{
			if (this.IsDisposed)
			{
				return;
			}
			
			this.DoDispose();
		}

		protected virtual void DoDispose()
		{
			Game.EventSystem.Destroy(this);
			
			// Removed by InstanceId before the next line zeroes that id; after that the id would
			// be lost.
			Game.EventSystem.Remove(this.InstanceId);
			this.InstanceId = 0;
			
			this.OnDisposed();
            
			// 触发IPool.Recycle事件
			if (this.IsFromPool)
			{
				Game.ObjectPool.Recycle(this);
			}
		}
		
		protected virtual void OnDisposed()
		{
		}

		public override void EndInit()
		{
			Game.EventSystem.Deserialize(this);
		}

		public override string ToString()
		{
			return MongoHelper.ToJson(this);
		}
		
		[Conditional("UNITY_EDITOR")]
		public void SetName(string name)
		{
		}
	}
}
