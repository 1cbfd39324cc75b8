namespace ETModel
{
	public interface IFixedUpdateSystem
	{
		void Run(object o);
	}
}
