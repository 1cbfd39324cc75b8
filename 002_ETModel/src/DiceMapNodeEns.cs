/*
 * Holds one dice map node as keyed values in its backing data, with a long IID that packs the
 * level and node index. OnCreated sets the IID once, and Level and NodeIndex decode it on each
 * read.
 */
namespace ETModel
{
    public class DiceMapNodeEns : IRoleEntity
    {
        public const int InEvent = 1;
        public const int InRush = 2;
        public const int Done = 99;

        public long IID { get; private set; }

        public int Level => GetLevel(this.IID);
        public int NodeIndex => GetNode(this.IID);

        public int State { get => this.GetInt("st"); set => this.SetInt("st", value); }
        public bool IsDone => this.State == Done;

        public int MysteryType { get => this.GetInt("cfg"); set => this.SetInt("cfg", value); }

        public string Prefab { get => this.GetString("p"); set => this.SetString("p", value); }

        public int RandomEvent { get => this.GetInt("p1"); set => this.SetInt("p1", value); }
        public int MatchEventType { get => this.GetInt("p2"); set => this.SetInt("p2", value); }

        /// <summary>
        /// The level sits above 10^11 and the node below it. For example, level 3 and node 42 give
        /// 300000000042, which decodes back to 3 and 42. The node must stay under 100000000 to
        /// round-trip.
        /// </summary>
        public static long GetIID(int level, int node) => level * 1000 * 100000000L + node;

        public static int GetLevel(long iid) => (int)(iid / 100000000000L);//level = IID / 100000000000

        public static int GetNode(long iid) => (int)(iid % 100000000L);//node = IID % 100000000

        public void SetDone(bool isDone)
        {
            // Because of this check, SetDone(false) only acts on a node that is Done; other states
            // are left untouched.
            if (this.IsDone == isDone)
            {
                return;
            }

            if (isDone)
            {
                this.State = Done;
            }
            else
            {
                // Clears the key rather than writing a new state value.
                this.Remove("st");
            }
        }

        public DiceMapNodeEns(DContainer container, string index, DData db)
            : base(container, index, db, true)
        { }

        protected override void OnCreated()
        {
            if (this.GetLong("IID") <= 0)
            {
                this.IID = RadixHelper.UID(this.Index);
            }
            else
            {
                this.IID = this.GetLong("IID");
            }
        }
    }
}
