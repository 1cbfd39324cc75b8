namespace ETModel
{
	public interface IDeserializeSystem
	{
		void Run(object o);
	}
}
