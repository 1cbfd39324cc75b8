/*
 * Runs an admin operation chosen by an int code with DData arguments, returning a DData result
 * asynchronously.
 */
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    public interface IAdminApi
    {
        ETTask<DData> Execute(int operation, DData args);
    }
}
