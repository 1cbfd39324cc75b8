namespace ETModel
{
	public interface IFreeRewardable
	{
	}
}
