namespace ETModel
{
	public interface IRelicHandler
	{
	}
}
