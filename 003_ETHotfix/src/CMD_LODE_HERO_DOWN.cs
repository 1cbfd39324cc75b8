/*
 * Removes one hero from a lode's entry slots. It finds the lode that holds the hero, copies its
 * three slots, clears the first unlocked slot containing the hero, writes the array back and
 * records the hero in LockHeros.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix;

public class CMD_LODE_HERO_DOWN : RoleCommand
{
    public override ushort GetMsgID() => 6020;

    public override async ETTask<DData> ProcessCommand(Role role, DData args)
    {
        long iid = args.QueryLong("iid");
        if (RoleExtension.GetUnit(role, iid) == null)
            return ResponseUtil.CommonError("Data_Error");
        LodeEns heroInLodeEns = LodeContainerExtension.GetHeroInLodeEns(role.Lodes, iid);
        if (heroInLodeEns == null)
            return ResponseUtil.CommonError("Data_Error");
        long[] entryHeroes = new long[3];
        for (int index = 0; index < 3; ++index)
            entryHeroes[index] = LodeEnsExtension.GetEntryHero(heroInLodeEns, index);
        for (int index = 0; index < 3; ++index)
        {
            // The loop stops at the first matching unlocked slot, so a hero held in two slots is
            // cleared from only one of them.
            if (entryHeroes[index] == iid && LodeEnsExtension.GetEntryHeroUnlcck(heroInLodeEns, index))
            {
                entryHeroes[index] = 0L;
                // The whole copied array is assigned back to EntryHero instead of a single slot
                // being written.
                heroInLodeEns.EntryHero = entryHeroes;
                if (heroInLodeEns.LockHeros == null)
                    heroInLodeEns.LockHeros = new List<long>();
                if (!heroInLodeEns.LockHeros.Contains(iid) && iid != 0L)
                {
                    heroInLodeEns.LockHeros.Add(iid);
                    heroInLodeEns.LockHeros = heroInLodeEns.LockHeros;
                    break;
                }
                break;
            }
        }
        return await ResponseUtil.SuccessTask();
    }
}
