/*
 * Keeps a size, an int list and a set of dirty names.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class NameComponent : SingleComponent<NameComponent>
    {
        public int Size;
        /// <summary>
        /// Starts with capacity for 10000 entries, so the list does not grow while filling up to
        /// that size.
        /// </summary>
        public List<int> Datas = new List<int>(10000);
        /// <summary>
        /// A set, so marking the same name twice stores it once.
        /// </summary>
        public HashSet<string> Dirties = new HashSet<string>();
    }
}
