/*
 * A pooled key that pairs a RedEvent string with an IID integer; Create sets both on an instance
 * taken from the pool.
 */
namespace ETModel
{
    public class RedKey : Pool<RedKey>
    {
        public string RedEvent;
        public int IID;

        public static RedKey Create(string redEvent, int iid)
        {
            var redKey = Take();
            redKey.RedEvent = redEvent;
            redKey.IID = iid;
            return redKey;
        }
    }
}
