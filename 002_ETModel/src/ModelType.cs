namespace ETModel
{
	/// <summary>
	/// Which side of the model a table serves. This value is not fixed by any file: Server is taken
	/// as the server roles, which ItemConfigCategory ORs it with.
	/// </summary>
	public enum ModelType
	{
		Server = (int)AppType.AllServer,
	}
}
