using System;

namespace ETModel
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ConfigAttribute : BaseAttribute
    {
        public AppType Type
        {
            get;
        }

        /// <summary>
        /// Set on LevelTemplateCategory; no file reads it, so it changes nothing in loading.
        /// </summary>
        public bool AsArray { get; set; }
        
        /// <summary>
        /// A bare [Config] table loads on every server role.
        /// </summary>
        public ConfigAttribute() : this((int)AppType.AllServer)
        {
        }

        public ConfigAttribute(int type)
        {
            this.Type = (AppType) type;
        }

        public ConfigAttribute(AppType type) : this((int) type)
        {
        }

        /// <summary>
        /// Used as [Config(true, Duel=1)] on TowerCompetitionStepConfigCategory. No file reads the
        /// flag or Duel, so the table loads like a bare [Config].
        /// </summary>
        public ConfigAttribute(bool flag) : this()
        {
        }

        public int Duel { get; set; }
    }

    public static class AppTypeHelper
    {
        /// <summary>
        /// True when the two flag sets share at least one bit.
        /// </summary>
        public static bool Is(this AppType a, AppType b)
        {
            if ((a & b) != 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 从后往前返回二进制中第一个1的位置
        /// </summary>
        /// <returns></returns>
        public static int Index(this AppType self)
        {
            // Finds the lowest set bit by halving the search window. For 40 (binary 101000) the
            // checks add 2 and then 1, giving 3. Zero returns -1.
            uint v = (uint)self;
            if (v == 0) return -1;

            int r = 0;
            if ((v & 0xffff) == 0)
            {
                r += 16;
                v >>= 16;
            }
            if ((v & 0xff) == 0)
            {
                r += 8;
                v >>= 8;
            }
            if ((v & 0xf) == 0)
            {
                r += 4;
                v >>= 4;
            }
            if ((v & 3) == 0)
            {
                r += 2;
                v >>= 2;
            }
            if ((v & 1) == 0)
            {
                r += 1;
            }
            return r;
        }
    }
}
