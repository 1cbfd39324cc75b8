namespace ETModel
{
	/// <summary>
	/// Stores a server domain: its dirty objects are flushed and written out, one save at a time.
	/// </summary>
	public static class DomainStoreSystem
	{
		public static async ETTask Save(ServerDomain domain)
		{
			if (domain.IsSaving)
			{
				return;
			}
			domain.IsSaving = true;
			try
			{
				domain.Flush();
				await domain.FlushAsync();
			}
			finally
			{
				domain.IsSaving = false;
			}
		}
	}
}
