/*
 * Four AMongoDBProxy subclasses that differ only in the Database name their constructor sets; the
 * log database adds App.DistId, so DistId 3 gives "Log_3".
 */
using ETModel;

namespace ETHotfix
{
	public class MongoLogDB : AMongoDBProxy
	{
		public MongoLogDB()
		{
			Database = $"Log_{App.DistId}";
		}
	}

	public class MongoCommonDB : AMongoDBProxy
	{
		public MongoCommonDB()
		{
			Database = "Common";
		}
	}
	
	public class MongoChargeDB : AMongoDBProxy
	{
		public MongoChargeDB()
		{
			Database = "Charge";
		}
	}
	
	public class MongoAdminDB : AMongoDBProxy
	{
		public MongoAdminDB()
		{
			Database = "WebAdmin";
		}
	}
}
