using System;

namespace ETModel
{
	/// <summary>
	/// A struct value held as a serializable class, so it can be a value of a serializable
	/// dictionary and be shared by reference.
	/// </summary>
	[Serializable]
	public class SerializableStructure<T> where T : struct
	{
	}
}
