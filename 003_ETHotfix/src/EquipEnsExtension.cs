using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Rename to .cs once ItemConfigCategory builds. The CMD_EQUIP_* handlers that
    /// CMD_EQUIP_*.cs call on this class are not written here.
    /// </summary>
    public static class EquipEnsExtension
    {
        /// <summary>
        /// The quality of the equip's item row as configured, sub-tiers included (e.g. 21), which is
        /// what the IsQuality* comparisons take.
        /// </summary>
        public static int GetQuality(this EquipEns self)
        {
            return ItemConfigCategory.Instance.Get(self.ClassId).Quality;
        }

        /// <summary>
        /// A copy of the equip's data for one worn piece, with num set to 1.
        /// </summary>
        public static DData GetBagData(this EquipEns self)
        {
            var data = new DData(self.GetReadOnlyData());

            data.SetInt("num", 1);

            return data;
        }

        /// <summary>
        /// A hero equip built from a unit's custom equip data, worn by equiper; custom equips have
        /// the empty index and belong to no container.
        /// </summary>
        public static HeroEquipEns GenerateHeroEquip(long equiper, DData data)
        {
            var ens = HeroEquipEns.Create(null, string.Empty, data, false);
            ens.Equiper = equiper;
            return ens;
        }

        /// <summary>
        /// A resonance equip from template data (ClassId, lv, st, ak, slv), worn by equiper, under a
        /// fresh id and in no container.
        /// </summary>
        public static ResonanceEquipEns GenerateResonanceEquip(long equiper, DData data)
        {
            var ens = ResonanceEquipEns.Create(null, RadixHelper.UID(IdGenerater.GenerateId()), data, false);
            ens.Equiper = equiper;
            return ens;
        }

        public static ResonanceEquipEns GenerateResonanceEquip(long equiper, int classId)
        {
            var data = new DData();
            data.Set("ClassId", classId);
            return GenerateResonanceEquip(equiper, data);
        }
    }
}
