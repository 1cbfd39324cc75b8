/*
 * A pooled version holder that splits a "major.minor.revision" string into three integers each
 * time Version is set. It compares versions part by part, and ToString gives back the raw text.
 */
using System;

namespace ETModel
{
    public class VersionInfo : Pool<VersionInfo>
    {
        private string m_Version;

        public string Version
        {
            get => m_Version;
            set => SetVersion(value);
        }

        public int Major { get; private set; }
        public int Minor { get; private set; }
        public int Revision { get; private set; }

        public static VersionInfo Create(string version)
        {
            var item = Pool<VersionInfo>.Take();
            item.Version = version;
            return item;
        }

        public VersionInfo() { }

        public VersionInfo(string version)
        {
            Version = version;
        }

        private void SetVersion(string version)
        {
            m_Version = version;
            // A null or empty version stores the text but leaves Major, Minor and Revision at
            // their earlier values.
            if (!string.IsNullOrEmpty(version))
            {
                try
                {
                    var vs = version.Split('.');
                    this.Major = int.Parse(vs[0]);
                    this.Minor = int.Parse(vs[1]);
                    this.Revision = int.Parse(vs[2]);
                }
                catch (Exception e)
                {
                    Major = 0;
                    Minor = 0;
                    Revision = 0;
                    Log.Error(e);
                }
            }
        }

        /// <summary>
        /// True when this version is equal to or newer than target.
        /// </summary>
        public bool Verify(VersionInfo target)
        {
            return !CheckUpdate(target);
        }

        /// <summary>
        /// Compares the parts numerically, so 1.4.0 against 1.10.0 returns true because 4 is less
        /// than 10. Equal versions return false.
        /// </summary>
        public bool CheckUpdate(VersionInfo target)
        {
            if (this.Major < target.Major)
            {
                return true;
            }
            else if (this.Major == target.Major)
            {
                if (this.Minor < target.Minor)
                {
                    return true;
                }
                else if (this.Minor == target.Minor)
                {
                    return this.Revision < target.Revision;
                }
            }

            return false;
        }

        public override string ToString()
        {
            // Returns the raw string as set, which may be null.
            return m_Version;
        }
    }
}
