/*
 * Holds one hook battle record per battle type under the "bhook" key, stored under the type's
 * decimal text.
 */
namespace ETModel
{
    public class HookBattleContainer : IRoleContainer
    {
        public override string DataKey { get { return "bhook"; } }
        public HookBattleContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData db)
        {
            return HookBattleEns.Create(this, index, db, isDirty);
        }

        public HookBattleEns Get(int battleType)
        {
            return Get(battleType.ToString());
        }
        public HookBattleEns Get(string battleType)
        {
            return Query<HookBattleEns>(battleType);
        }

        /// <summary>
        /// A missing record turns the lifted comparison into null &gt; 0, which is false. Only a
        /// stored record with BeginTime above 0 counts as hooked.
        /// </summary>
        public bool CheckHook(int battleType)
        {
            return Get(battleType)?.BeginTime > 0;
        }
    }
}
