/*
 * Hero spirit record whose integer ID packs a plan and a config id, with active, star and wish
 * values under keys and a static hook fired after each refresh.
 */
using System;

namespace ETModel
{
    public class HeroSpiritEns : IRoleEntity
    {
        /// <summary>
        /// 通过表格Id获得Ens对应的Id
        /// </summary>
        public static int GetEnsId(int plan, int configId) => plan * 10000 + configId;

        /// <summary>
        /// 静态化刷新事件
        /// </summary>
        public static Action<HeroSpiritEns, DData, bool> AfterEnsRefresh;

        public static HeroSpiritEns Create(DContainer container, string index, DData db, bool isDirty) 
            => new HeroSpiritEns(container, index, db, isDirty);

        /// <summary>
        /// Unpacks the ID that GetEnsId builds: plan 2 with config 315 gives 20315, so Plan is 2
        /// and ClassId is 315; config ids must stay below 10000 for this to hold.
        /// </summary>
        public int Plan => this.ID / 10000;
        public int ClassId => this.ID % 10000;
        public int ID { get; protected set; }
        /// <summary>
        /// A plain property rather than a keyed value, reset to 0 in OnCreated.
        /// </summary>
        public int Achieve { get; set; }
        public bool IsActive { get => this.GetBoolean("a", false); set => this.SetBoolean("a", value); }
        public int Star { get => this.GetInt("st"); set => this.SetInt("st", value); }
        public bool IsWish { get => this.GetBoolean("w"); set => this.SetBoolean("w", value); }

        public HeroSpiritEns(DContainer container, string index, DData db, bool isDirty)
           : base(container, index, db, isDirty)
        {
        }

        protected override void OnCreated()
        {
            // The long from RadixHelper.UID is cast to int, so only its low 32 bits are kept.
            this.ID = (int)RadixHelper.UID(this.m_Index);
            this.Achieve = 0;
        }

        protected override void OnRefresh(DData data, bool incremental)
        {
            base.OnRefresh(data, incremental);
            // The hook is static, so one handler serves every HeroSpiritEns, and it runs after the
            // base refresh has applied the data.
            AfterEnsRefresh?.Invoke(this, data, incremental);
        }

        public override void Init()
        {
            base.Init();
        }
    }
}
