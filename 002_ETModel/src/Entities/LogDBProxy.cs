using System.Net.Http;

namespace ETModel.Entities
{
}
