/*
 * Runs the repair set for a third server group through methods defined in RepairHive,
 * RepairDorneTra and RepairRenmeDor. It passes its own key constants, so each repair's gate here
 * is separate from the gates those classes use. Each key is distinct within this class.
 */
using ETModel;

namespace ETHotfix
{
    public static class RepairNone
    {
        public const int KeyExample = 0;
        public const int GloryJourneyShop = 23;
        public const int UploadTeam20260122 = 25;
        public const int UnitEmblem = 27;
        public const int UnitEmblem2 = 28;
        public const int UnitEmblem3 = 29;
        public const int UnitEmblem4 = 32;
        public const int RefreshRaceShop20260225 = 36;
        public const int RefreshThemeBoss = 37;
        public const int UnitEmblem5 = 38;
        public const int RefreshHero14004 = 39;
        public const int RefreshTeam260326 = 40;
        public static void Execute(Role self)
        {
            RepairHive.RepairGloryJourneyShop(self, GloryJourneyShop);
            RepairRenmeDor.RepairUploadTeamTeam(self, UploadTeam20260122);
            RepairRenmeDor.RepairUnitEmblem(self, UnitEmblem);
            RepairRenmeDor.RepairUnitEmblem2(self, UnitEmblem2);
            RepairRenmeDor.RepairUnitEmblem3(self, UnitEmblem3);
            RepairRenmeDor.RepairUnitEmblem4(self, UnitEmblem4);
            RepairHive.RepairRefreshRaceShop(self, RefreshRaceShop20260225);
            RepairDorneTra.RepairThemeBossDamage(self, RefreshThemeBoss);
            RepairRenmeDor.RepairUnitEmblem5(self, UnitEmblem5);
            RepairDorneTra.RepairHero14004(self, RefreshHero14004);
        }
    }
}
