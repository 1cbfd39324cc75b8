using System;

namespace ETModel
{
	/// <summary>
	/// One unit's damage record in a battle field's damage table (keyed by unit, boxed in a
	/// SerializableStructure); the battle fields only name the table so far.
	/// </summary>
	[Serializable]
	public struct DamageRecord
	{
	}
}
