using System;
using System.Collections.Generic;

namespace ETModel
{
	/// <summary>
	/// A dictionary marked serializable, for records kept with a battle (the per-unit damage table
	/// of the battle fields).
	/// </summary>
	[Serializable]
	public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
	{
	}
}
