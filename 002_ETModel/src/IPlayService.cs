namespace ETModel
{
	public interface IPlayService
	{
		int Id { get; init; }
	}
}
