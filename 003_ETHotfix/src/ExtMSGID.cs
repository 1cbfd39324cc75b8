/*
 * Integer ids for refresh and push messages, together with a lookup that turns an id into a
 * readable name. GetName reads the static s_Msg2Names table. When the id has no entry, it falls
 * back to the id's decimal text, so a log line can print any id even without a registered name.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    public class ExtMSGID
    {
        /// <summary>
        /// The ids are not consecutive; for example 3, 4, 10 and 12 are absent. They cannot serve
        /// as array indices and are matched by value only. A new id must not reuse a number already
        /// listed here.
        /// </summary>
        public const int RefreshRoleObject = 1;
        public const int RefreshRoleContainer = 2;
        public const int RefreshActivityProg = 5;
        public const int RefreshRankAchieve = 6;
        public const int RefreshUnlock = 7;
        public const int RefreshRecord = 8;
        public const int RefreshDailyRecord = 9;
        public const int RefreshRoleTeam = 11;
        public const int RefreshSetTeam = 13;
        public const int RefreshSetShape = 14;
        public const int RefreshPower = 15;
        public const int RefreshUnit = 23;
        public const int RefreshCollection = 24;
        public const int RefreshResonance = 25;
        public const int RefreshItemCount = 27;
        public const int RefreshUnitLevel = 30;
        public const int RefreshUnitExp = 31;
        public const int RefreshUnitQuality = 32;
        public const int RefreshUnitPromotion = 33;
        public const int RefreshUnitSkill = 34;
        public const int RefreshEquipLevel = 35;
        public const int RefreshEquiper = 36;
        public const int RefreshLadderScore = 38;
        public const int RefreshBattleLevel = 39;
        public const int RefreshBattleChapter = 40;
        public const int RefreshMaxPower = 42;
        public const int RefreshDiamond = 43;
        public const int RefreshLoseGold = 44;
        public const int RefreshUnitExpItem = 45;
        public const int RefreshFightSpeed = 46;
        public const int RefreshAssignLevel = 47;
        public const int RefreshTacticsSet = 48;
        public const int RefreshCollectValue = 49;
        public const int RefreshArkShape = 50;
        public const int RefreshExploreItems = 51;
        public const int RefreshTeamSlot = 53;
        public const int RefreshUnitAddOrDel = 56;
        public const int RefreshTowerLevel = 57;
        public const int RefreshLadderWin = 58;
        public const int RefreshAdventure = 65;
        public const int RefreshTaskProg = 67;
        public const int RefreshDailyTaskProg = 68;
        public const int RefreshHolyItem = 69;
        public const int RefreshHookBattle = 71;
        public const int RefreshFigureItem = 73;
        public const int RefreshUnlockSlot = 74;
        public const int RefreshWeeklyRecord = 76;
        public const int RefreshWeeklyTaskProg = 77;
        public const int RefreshZodiacSkill = 79;
        public const int RefreshResonateLevel = 80;
        public const int RefreshNewGiftPack = 83;
        public const int RefreshVoucher = 84;
        public const int RefreshLegionWar = 85;
        public const int RefreshLineTeam = 86;
        public const int RefreshAppellation = 87;
        public const int RefreshRewardBoardState = 88;
        /// <summary>
        /// PushVipJoin shares the numbering with the refresh ids, so the same GetName lookup covers
        /// it as well.
        /// </summary>
        public const int PushVipJoin = 89;
        public const int RefreshWeekCard = 90;
        public const int RefreshThemeBossServerDamage = 91;
        public const int RefreshThemeBlindBox = 92;
        public const int RefreshGainGold = 93;
        // Not fixed by any file: the next id past the last one.
        public const int RefreshAttrBonus = 94;
        // Not fixed by any file: the next id, the pop-up text a slot unlock shows.
        public const int StartPopMsg = 95;

        /// <summary>
        /// Keyed by the same int ids as the constants above and shared by every caller of GetName,
        /// since it is static.
        /// </summary>
        static Dictionary<int, string> s_Msg2Names = new Dictionary<int, string>();

        /// <summary>
        /// Returns the stored name, or the id as text. For example, an id of 27 with no entry comes
        /// back as the string "27".
        /// </summary>
        public static string GetName(int msgId)
        {
            string name;
            // TryGetValue does a single lookup and leaves name at its default on a miss, which is
            // why name is read only on the true branch.
            return s_Msg2Names.TryGetValue(msgId, out name) ? name : msgId.ToString();
        }
    }
}
