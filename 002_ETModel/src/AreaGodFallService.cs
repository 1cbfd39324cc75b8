/*
 * Holds the god-fall service's data, timer and scanner, and a battle record with both sides' id,
 * name, power and the result.
 */
namespace ETModel
{
    public class AreaGodFallService : IPlayService
    {
        public int Id { get; init; }
        public AreaGodFall Data;
        public ChainTimer Timer;
        public Scanner Scanner;
    }
    public class AreaGodFallBattle
    {
        public string Attacker;
        public string AtkName;
        public long AtkPower;
        public string Defender;
        public string DefName;
        public long DefPower;
        public bool IsWin;
    }
}
