/*
 * Holds hero spirit records under the "herospirit" key plus per-plan side tables: achievement
 * totals, achievement by chapter and summed attributes. New and Remove pass each single change to
 * the static BindProxy hook, with true or false, before OnAdd or OnRemove. Bind clears the tables
 * and replays every stored record with true. Clear drops records and tables together, and the
 * getters either create a plan's entry on first use or read 0 when it is absent.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class HeroSpiritContainer : IRoleContainer
    {
        public override string DataKey { get { return "herospirit"; } }
        /// <summary>
        /// Skill slots in each chapter, numbered 1 and 2 (HeroSpiritConfigCategory.GetSkill).
        /// </summary>
        public const int RowmCnt = 2;
        public HeroSpiritContainer(DDomain domain, DData db) : base(domain, db, true, true)
        {
            TotalAchieve = new Dictionary<int, int>();
            ChapterAchieve = new Dictionary<int, Dictionary<int, int>>();
            TotalAttrs = new Dictionary<int, DData>();
        }
        public Dictionary<int, int> TotalAchieve { get; set; }
        public Dictionary<int, Dictionary<int, int>> ChapterAchieve { get; set; }
        public Dictionary<int, DData> TotalAttrs { get; set; }

        public static Action<HeroSpiritContainer, HeroSpiritEns, bool> BindProxy;
        /// <summary>
        /// Builds the record through the base overload, then gives it to BindProxy before OnAdd. If
        /// the record is not a HeroSpiritEns, it returns null without either call.
        /// </summary>
        public override DEntity New(string index, DData entityDB)
        {
            HeroSpiritEns ens = New(index, entityDB, false) as HeroSpiritEns;
            if (null == ens) return null;
            BindProxy?.Invoke(this, ens, true);
            OnAdd(ens);
            return ens;
        }

        public override DEntity Remove(string index)
        {
            HeroSpiritEns ens = Remove(index, false) as HeroSpiritEns;
            if (null == ens) return null;
            BindProxy?.Invoke(this, ens, false);
            OnRemove(ens);
            return ens;
        }

        public override void Clear()
        {
            base.Clear();
            ChapterAchieve.Clear();
            TotalAchieve.Clear();
            TotalAttrs.Clear();
        }

        /// <summary>
        /// Rebuilds the side tables from the stored records; if BindProxy is unset, they are left
        /// empty.
        /// </summary>
        public void Bind()
        {
            ChapterAchieve.Clear();
            TotalAchieve.Clear();
            TotalAttrs.Clear();
            foreach (HeroSpiritEns ens in m_Entities.Values)
            {
                BindProxy?.Invoke(this, ens, true);
            }
        }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return HeroSpiritEns.Create(this, index, entityDB, isDirty);
        }

        public HeroSpiritEns Get(int id)
        {
            return Query(RadixHelper.UID(id)) as HeroSpiritEns;
        }

        /// <summary>
        /// The record of a config row in a plan (its id is HeroSpiritEns.GetEnsId(plan, configId)).
        /// </summary>
        public HeroSpiritEns GetEns(int plan, int configId)
        {
            return Get(HeroSpiritEns.GetEnsId(plan, configId));
        }

        /// <summary>
        /// Goes through the overridden Remove(string), so BindProxy and OnRemove still run for the
        /// removed record.
        /// </summary>
        public void Remove(int id)
        {
            Remove(RadixHelper.UID(id));
        }

        /// <summary>
        /// Returns the plan's stored DData, creating and keeping an empty one on the first call so
        /// callers can write into it.
        /// </summary>
        public DData GetTotalAttr(int plan)
        {
            if (!TotalAttrs.ContainsKey(plan)) TotalAttrs[plan] = new DData();
            return TotalAttrs[plan];
        }

        public Dictionary<int, int> GetChapterAchieveDict(int plan)
        {
            if (!ChapterAchieve.ContainsKey(plan)) ChapterAchieve[plan] = new Dictionary<int, int>();
            return ChapterAchieve[plan];
        }

        /// <summary>
        /// Only reads: an unknown plan or chapter gives 0 and adds nothing to ChapterAchieve.
        /// </summary>
        public int GetChapterAchieve(int plan, int chapter)
        {
            if (ChapterAchieve.TryGetValue(plan, out Dictionary<int, int> achieve))
                if (achieve.TryGetValue(chapter, out int achieveV))
                    return achieveV;
            return 0;
        }

        public int GetTotalAchieve(int plan)
        {
            return TotalAchieve.GetValueOrDefault(plan, 0);
        }

        /// <summary>
        /// Seeds a missing plan with 0 before adding, so AddTotalAchieve(3, 5) followed by
        /// AddTotalAchieve(3, -2) leaves plan 3 at 3.
        /// </summary>
        public void AddTotalAchieve(int plan, int value)
        {
            if (!TotalAchieve.ContainsKey(plan)) TotalAchieve[plan] = 0;
            TotalAchieve[plan] += value;
        }
    }
}
