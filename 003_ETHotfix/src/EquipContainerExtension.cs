using ETModel;

namespace ETHotfix
{
    public static class EquipContainerExtension
    {
        /// <summary>
        /// Spends amount of the equip with this instance id; one whose amount is used up is
        /// removed. An unknown id spends nothing. logFrom is not recorded: the resource log has no
        /// equip-loss entry.
        /// </summary>
        public static void CostEquip(this EquipContainer self, long iid, int amount, string logFrom)
        {
            var equip = self.Get(iid);
            if (equip == null)
                return;
            if (equip.Amount <= amount)
                self.Remove(equip.Index);
            else
                equip.Amount -= amount;
        }
    }
}
