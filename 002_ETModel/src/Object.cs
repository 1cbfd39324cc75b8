/*
 * Abstract root type whose ISupportInitialize BeginInit and EndInit hooks are empty and can be
 * overridden.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace ETModel
{
	public abstract class Object : ISupportInitialize
	{
		#region ISupportInitialize 成员
		public virtual void BeginInit()
		{
		}

		public virtual void EndInit()
		{
		}
		#endregion

		protected Object() { }
	}
}
