namespace ETModel
{
	/// <summary>
	/// Marks awake handlers; they are run through IAwake and its generic forms.
	/// </summary>
	public interface IAwakeSystem
	{
	}
}
