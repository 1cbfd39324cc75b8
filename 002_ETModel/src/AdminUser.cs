/*
 * Models a back-office account: its permission bits, a session token, the last action taken, and
 * three DData encodings. The constructor is private, so Create and Restore are the only ways to
 * build one. Restore reads back the keys ToRedis writes, so the two must keep the same key names.
 * ExportForUser leaves out password and token, ExportForLogin adds the token, and ToRedis adds the
 * password.
 */
using ETModel;
using System.Security.Cryptography;

namespace ETModel
{
    /// <summary>
    /// 后台账户
    /// </summary>
    public class AdminUser
    {
        /// <summary>
        /// 账户
        /// </summary>
        public string Account { get; private set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 权限级
        /// </summary>
        public int Privilege { get; set; }

        /// <summary>
        /// 功能权值
        /// </summary>
        public long Permission { get; set; }

        /// <summary>
        /// 当前会话Token
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// 上次操作过什么
        /// </summary>
        public string LastOper { get; set; }

        /// <summary>
        /// 上次操作时间
        /// </summary>
        public long LastOperTime { get; set; }

        private AdminUser() { }

        /// <summary>
        /// 设置权限功能
        /// </summary>
        /// <param name="permission">权限值</param>
        /// <param name="flag">
        /// true : 赋予权限<para/>
        /// false: 回收权限
        /// </param>
        public void SetPermission(int permission, bool flag = true)
        {
            // Permission is a property and cannot be passed by ref, so it goes through a local
            // that the helper changes and that is then stored back.
            long value = Permission;
            BitsHelper.SetBit(ref value, permission, flag);
            Permission = value;
        }

        public bool CheckPermission(int permission)
        {
            return BitsHelper.CheckBit(Permission, permission);
        }

        public void BuildToken()
        {
            // The token is a checksum over the account, the current game time, a fixed salt string
            // and a random value below int.MaxValue, so two calls at the same game time still
            // differ except by chance.
            Token = Security.MakeChecksum(Account, DateMgr.Game.Now, "TOKEN_SALT_PLACEHOLDER", RandomNumberGenerator.GetInt32(int.MaxValue));
        }

        public void Execute(string action)
        {
            LastOper = action;
            // Only the latest action is kept; each call overwrites the one before.
            LastOperTime = DateMgr.Game.Now;
        }

        public DData ExportForUser()
        {
            DData r = new DData();
            r.Set("account", Account);
            r.Set("name", Name);
            r.Set("privilege", Privilege);
            r.Set("permission", Permission);
            return r;
        }

        public DData ExportForLogin()
        {
            DData r = ExportForUser();
            r.Set("token", Token);
            return r;
        }

        public string ToRedis()
        {
            DData r = new DData();
            r.Set("account", Account);
            r.Set("name", Name);
            r.Set("password", Password);
            r.Set("privilege", Privilege);
            r.Set("permission", Permission);
            return r.ToRedis();
        }

        public static AdminUser Create(string account, string password, int privilege, long permission, string name = null)
        {
            // Private setters can be used here because the initializer runs inside the class;
            // Token, LastOper and LastOperTime start unset.
            return new AdminUser { Account = account, Password = password, Name = name, Privilege = privilege, Permission = permission };
        }

        public static AdminUser Restore(string text)
        {
            DData r = DData.FromRedis(text);
            // Token and last action are not in the stored text, so a restored user has neither
            // until BuildToken and Execute run.
            return Create(
                r.QueryString("account"),
                r.QueryString("password"),
                r.QueryInt("privilege"),
                r.QueryLong("permission"),
                r.QueryString("name"));
        }
    }
}
