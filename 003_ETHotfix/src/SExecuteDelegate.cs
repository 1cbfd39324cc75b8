/*
 * Two callback signatures: one takes BattleData with an AttribCfg, the other BuffData with an
 * add-or-remove flag.
 */
namespace ETHotfix
{
    public delegate void ExecuteAttr(BattleData data, AttribCfg cfg);

    public delegate void ExecuteBuff(BuffData buffData, bool isAdd);
}
