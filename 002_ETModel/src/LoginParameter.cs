/*
 * Wraps a login data record and reads each field from it on every access. Missing keys fall back
 * to a default: 0, null or false. ClientType is the only value not stored in the record, and
 * BuildUser copies it onto the user it restores.
 */
using ETModel;
using System;

namespace ETModel
{
    public class LoginParameter
    {
        protected readonly DData DB;

        /// <summary>
        /// Derived from Guid each time it is read, using the same RadixHelper.UID conversion that
        /// the battle lookup uses.
        /// </summary>
        public long ActorId => RadixHelper.UID(Guid);
        /// <summary>
        /// Defaults to 0 when the record has no cookie. LoginComponent uses this value as its
        /// session key.
        /// </summary>
        public long Cookie => DB.QueryLong("cookie", 0);

        public string Account => DB.QueryString("account", null);

        public string Guid => DB.QueryString("guid", null);

        public DData User => DB.QueryData("user");
        public int DistId => DB.QueryInt("dist", 0);

        public bool IsReconnect => DB.QueryBoolean("reconnect", false);
        public bool IsCustody => DB.QueryBoolean("custody", false);
        public DData LogData => DB.QueryData("log");

        public int ClientType { get; set; }

        public LoginParameter(DData data)
        {
            DB = data;
        }

        public override string ToString()
        {
            return DB.ToString();
        }

        public User BuildUser()
        {
            // Restores the user from the stored user data under this account, then stamps on the
            // client type set for this login.
            var user = ETModel.User.Restore(Account, this.User, false);
            user.ClientType = ClientType;
            return user;
        }
    }
}
