namespace ETModel
{
	public interface IStartSystem
	{
		void Run(object o);
	}
}
