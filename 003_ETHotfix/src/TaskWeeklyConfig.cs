/*
 * Holds one row of a weekly task table: Type, Value, Active and Disable are read from the row on
 * first access, and Task resolves Type into a task pool entry.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class TaskWeeklyConfig : IConfig
	{
		TaskPoolConfig m_Task;
		protected int m_Type;
		protected int m_Value;
		protected int m_Active;
		protected bool m_Disable;
		
		public TaskWeeklyConfig()
		{
			this.m_HasBonus = false;
		}
		
		/// <summary>
		/// Runs once: after the first load m_Initialized makes it return false, so the getters
		/// below can call it on every read.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
				return false;
			
			this.Type = this.QueryInt("Type");
			this.Value = this.QueryInt("Value");
			this.Active = this.QueryInt("Active");
			this.Disable = this.QueryBoolean("Disable");
			return base.Initialize();
		}

		public TaskPoolConfig Task
		{
			get
			{
				// Caches the looked-up entry; a null result is not cached, so the lookup repeats
				// on each access.
				return m_Task ?? (m_Task = TaskPoolConfigCategory.Instance.Get(Type));
			}
		}

		public int Type
		{
			get
			{
				Initialize();
				return m_Type;
			}
			protected set
			{
				m_Type = value;
			}
		}

		public int Value
		{
			get
			{
				Initialize();
				return m_Value;
			}
			protected set
			{
				m_Value = value;
			}
		}

		public int Active
		{
			get
			{
				Initialize();
				return m_Active;
			}
			protected set
			{
				m_Active = value;
			}
		}

		public bool Disable
		{
			get
			{
				Initialize();
				return m_Disable;
			}
			protected set
			{
				m_Disable = value;
			}
		}
	}
}
