/*
 * Applies a client's three-slot hero layout to a lode. A slot takes the new value when that value
 * differs, the slot is unlocked and the value is an owned unit or zero. LockHeros gains the newly
 * placed hero, or the departing hero when a slot is emptied.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix;

public class CMD_LODE_HERO_SETTLE : RoleCommand
{
    public override ushort GetMsgID() => 6015;

    public override async ETTask<DData> ProcessCommand(Role role, DData args)
    {
        int id = args.QueryInt("id");
        LodeEns lodeEns = role.Lodes.Get(id);
        if (lodeEns == null)
            return ResponseUtil.CommonError("Data_Error");
        long[] changes = args.QueryLongArray("change");
        // Exactly three entries are required, one per slot, with zero meaning empty.
        if (changes == null || changes.Length != 3)
            return ResponseUtil.CommonError("Data_Error");
        long[] entryHeroes = new long[3];
        for (int index = 0; index < 3; ++index)
            entryHeroes[index] = LodeEnsExtension.GetEntryHero(lodeEns, index);
        for (int index = 0; index < 3; ++index)
        {
            // Locked slots and ids the role does not own are skipped silently. For example, change
            // [5, 0, 7] with slot 2 locked updates only slots 0 and 1.
            if (entryHeroes[index] != changes[index] && LodeEnsExtension.GetEntryHeroUnlcck(lodeEns, index) && (RoleExtension.GetUnit(role, changes[index]) != null || changes[index] == 0L))
            {
                long entryHero = entryHeroes[index];
                entryHeroes[index] = changes[index];
                lodeEns.EntryHero = entryHeroes;
                if (lodeEns.LockHeros == null)
                    lodeEns.LockHeros = new List<long>();
                if (!lodeEns.LockHeros.Contains(changes[index]) && changes[index] != 0L)
                {
                    lodeEns.LockHeros.Add(changes[index]);
                    lodeEns.LockHeros = lodeEns.LockHeros;
                }
                else if (!lodeEns.LockHeros.Contains(entryHero) && changes[index] == 0L && entryHero != 0L)
                {
                    lodeEns.LockHeros.Add(entryHero);
                    lodeEns.LockHeros = lodeEns.LockHeros;
                }
            }
        }
        return await ResponseUtil.SuccessTask();
    }
}
