namespace ETHotfix
{
	/// <summary>
	/// Item ids of the five spice products.
	/// </summary>
	public enum ProductType
	{
		Aquilaria = 1,
		Succinum = 2,
		Myrrha = 3,
		Olibanum = 4,
		Musca = 5,
	}
}
