namespace ETModel
{
	/// <summary>
	/// The fixed-point rotation that generated config files alias as Fix64Quaternion. No config
	/// column uses it yet, so it has no members.
	/// </summary>
	public struct fntQuaternion
	{
	}
}
