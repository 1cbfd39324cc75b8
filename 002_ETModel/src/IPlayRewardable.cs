namespace ETModel
{
	public interface IPlayRewardable
	{
	}
}
