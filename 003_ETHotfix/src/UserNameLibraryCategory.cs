/*
 * Loads the user name table, splits its rows into surnames and given names, and builds random
 * names by pairing one of each.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class UserNameLibraryCategory : ACategory<UserNameLibrary>
    {
        /// <summary>
        /// Given names come from every row whose Type is not 1.
        /// </summary>
        private List<string> m_Names;
        private List<string> m_Surname;

        public static UserNameLibraryCategory Instance;
        
        /// <summary>
        /// Type 1 marks a surname; every other Type value, including 0, goes to the given-name
        /// list.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Names = new List<string>();
            m_Surname = new List<string>();
            dict.Foreach((int key, UserNameLibrary value) =>
            {
                if (value.Type == 1)
                {
                    m_Surname.Add(value.Name);
                    return;
                }

                m_Names.Add(value.Name);
            });
        }

        /// <summary>
        /// Picks one surname and one given name from the same random source and concatenates them
        /// with no separator. The source is disposed when the method returns. Both lists need at
        /// least one entry, or the indexer throws.
        /// </summary>
        public string GetRandomName(long seed = 0)
        {
            using var random = RandomX.Get(seed);
            return m_Surname[random.Next(m_Surname.Count)] + m_Names[random.Next(m_Names.Count)];
        }

        public override Type ConfigType
        {
            get
            {
                return typeof(UserNameLibrary);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "UserNameLibrary";
            }
        }

        /// <summary>
        /// Instance stays null until this runs.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
    public class UserNameLibrary: IConfig
    {
        protected string m_Name;

        protected int m_Type;

        public string Name
        {
            get 
            {
                Initialize();
                return m_Name;
            }
            protected set
            {
                m_Name = value;
            }
        }
        public int Type
        {
            get 
            {
                Initialize();
                return m_Type;
            }
            protected set
            {
                m_Type = value;
            }
        }

        public UserNameLibrary()
        {
            m_HasBonus = false;
        }
        
        /// <summary>
        /// Reads Name and Type on first access only; later calls return false without reading
        /// again.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Name = QueryString("Name");
            Type = QueryInt("Type");
            return base.Initialize();
        }
    }
}
