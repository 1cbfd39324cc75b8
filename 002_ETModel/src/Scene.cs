namespace ETModel
{
	/// <summary>
	/// The root entity (Game.Scene) that holds the process-wide components.
	/// </summary>
	public sealed class Scene : Entity
	{
		/// <summary>
		/// Adds K once: a later call, e.g. from a second role of the same process, returns the
		/// component already there.
		/// </summary>
		public K AddSingleton<K>() where K : Component
		{
			return this.GetComponent<K>() ?? this.AddComponent<K>();
		}

		public K AddSingleton<K, P1>(P1 p1) where K : Component
		{
			return this.GetComponent<K>() ?? this.AddComponent<K, P1>(p1);
		}
	}
}
