/*
 * Looks up a mail's version through the Redis-backed store held in MB, which must be assigned
 * first.
 */
namespace ETModel
{
    public class MailComponent : SingleEntity<MailComponent>
    {
        public RedisHashMailComponent MB;
        
        public long GetMailVersion(string mailID)
        {
            return MB.GetVersion(mailID);
        }
    }
}
