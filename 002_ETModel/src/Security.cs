namespace ETModel
{
	public static class Security
	{
	}
}
