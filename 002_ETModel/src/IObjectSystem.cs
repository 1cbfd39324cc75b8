using System;

namespace ETModel
{
	/// <summary>
	/// A handler registered through [ObjectSystem]: Type is the component type it serves, System the
	/// ObjectSystemType slot it is filed under.
	/// </summary>
	public interface IObjectSystem
	{
		Type Type();

		int System { get; }
	}
}
