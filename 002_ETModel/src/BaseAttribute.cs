/*
 * Attribute base whose AttributeType records the concrete subclass rather than BaseAttribute; one
 * class may carry several.
 */
using System;

namespace ETModel
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class BaseAttribute: Attribute
	{
		public Type AttributeType { get; }

		public BaseAttribute()
		{
			this.AttributeType = this.GetType();
		}
	}
}
