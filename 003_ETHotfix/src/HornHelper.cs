/*
 * Decides whether a broadcast horn message is raised or shown for draws, hero growth and other
 * events, and dispatches server horns. The Check methods test only the quality of the unit or
 * item. Most Match methods also gate on the player's level or on unlock flags. ServerHorn passes
 * some horn types to PlayerComponentSystem.ServerHorn together with one of the Match predicates,
 * and sends the rest through PlayerComponent.ServerHorn with the type's integer value.
 */
using ETModel;

namespace ETHotfix
{
    public static class HornHelper
    {
        /// <summary>
        /// 匹配进入获取道具喇叭
        /// </summary>
        /// <param name="unit">单位Id</param>
        public static HornTargetType GetDrawHornObjectType(int unit, int quality)
        {
            // Below orange quality there is no horn. From orange up, units whose config quality is
            // above OrangeSS return Dist and the others return Self.
            if (quality.IsQualityGreaterOrEqual(Quality.Orange))
            {
                var quaCfg = UnitConfigCategory.Instance.Get(unit);
                if (quaCfg.GetUnitQuality() > UnitQuality.OrangeSS)
                {
                    return HornTargetType.Dist;
                }
                return HornTargetType.Self;
            }
            else
                return HornTargetType.None;
        }

        /// <summary>
        /// 是否添加额外加入聊天栏的文案
        /// </summary>
        public static bool CheckHornAddChat(HornType hornType, int unit)
        {
            // Only DrawPurple horns add chat text, and only for units of quality PurpleSSS or
            // higher.
            if (hornType == HornType.DrawPurple)
            {
                var quaCfg = UnitConfigCategory.Instance.Get(unit);
                if (quaCfg.GetUnitQuality() >= UnitQuality.PurpleSSS)
                {
                    return true;
                }
            }
            return false;
        }
        //英雄抽卡喇叭显示
        public static bool CheckHornShow(Player player, HornType hornType, int unit)
        {
            // DrawPurple is shown while the player's level is at most the unit's limit.
            // DrawSelfPurple is always shown, and every other type is never shown.
            switch (hornType)
            {
                case HornType.DrawPurple:
                    return player.Level <= GetUnitHornShowLimit(unit);
                case HornType.DrawSelfPurple:
                    return true;
            }
            return false;
        }
        public static int GetUnitHornShowLimit(int unit)
        {
            var quaCfg = UnitConfigCategory.Instance.Get(unit);
            // OrangeSS allows up to level 50 and OrangeSSS up to level 80. Every other quality
            // gets a limit of 0.
            switch (quaCfg.GetUnitQuality())
            {
                case UnitQuality.OrangeSS:
                    return 50;
                case UnitQuality.OrangeSSS:
                    return 80;
            }
            return 0;
        }

        public static bool MatchHeroDrawHorn(Player player, UnitQuality quality)
        { 
            // Levels up to 50 see every hero draw horn, levels 51 to 80 see only qualities above
            // PurpleSS, and players above 80 see none.
            if (player.Level > 80)
            {
                return false;
            }
            if (player.Level <= 50)
            {
                return true;
            }
            return quality > UnitQuality.PurpleSS;
        }

        public static bool CheckHeroGrowHorn(int quality)
        {
            return quality.IsQualityGreaterOrEqual(43);
        }
        public static bool MatchHeroGrowHorn(Player player, int quality)
        {
            // The required quality rises with level: any quality up to 50, Red4 from 51 to 80,
            // GoldPlus from 81 to 100, and Gold3 above 100.
            if (player.Level > 100)
            {
                return quality.IsQualityGreaterOrEqual(Quality.Gold3);
            }
            else if (player.Level > 80)
            {
                return quality.IsQualityGreaterOrEqual(Quality.GoldPlus);
            }
            else if (player.Level > 50)
            {
                return quality.IsQualityGreaterOrEqual(Quality.Red4);
            }
            return true;
        }

        public static bool CheckShapeDrawHorn(int quality)
        {
            return quality.IsQualityGreaterOrEqual(2);
        }
        //蛇骨抽卡喇叭显示
        public static bool MatchShapeDrawHorn(Player player, int quality)
        {
            // Requires unlock 6. Levels 21 to 50 need Purple or better, levels 51 to 100 need
            // Orange or better, and players at level 20 or below or above 100 get no horn.
            if (!player.IsUnlock(6))
            {
                return false;
            }
            if (player.Level > 100)
            {
                return false;
            }
            else if (player.Level > 50)
            {
                return quality.IsQualityGreaterOrEqual(Quality.Orange);
            }
            else if (player.Level > 20)
            {
                return quality.IsQualityGreaterOrEqual(Quality.Purple);
            }
            return false;
        }
        public static bool CheckRemnantDrawHorn(int quality)
        {
            return quality.IsQualityGreaterOrEqual(3);
        }
        //遗迹抽卡喇叭显示
        public static bool MatchRemnantDrawHorn(Player player, int quality)
        {
            // Requires unlock 7. Levels 80 to 100 need quality 3 or better, levels above 100 need
            // Red or better, and players below level 80 get none.
            if (!player.IsUnlock(7))
            {
                return false;
            }
            if (player.Level > 100)
            {
                return quality.IsQualityGreaterOrEqual(Quality.Red);
            }
            else if (player.Level >= 80)
            {
                return quality.IsQualityGreaterOrEqual(3);
            }
            return false;
        }
        public static bool MatchCastleTrainCamp(Player player)
        {
            return player.IsUnlock(104);
        }

        public static void ServerHorn(HornType type, object[] args)
        {
            // The ladder types are filtered by unlock 104 and SoulStone by unlock 12. Every other
            // type goes through PlayerComponent.ServerHorn with the type's integer value.
            switch (type)
            {
                case HornType.LadderBest:
                case HornType.LadderStart:
                    PlayerComponentSystem.ServerHorn(SingleComponent<PlayerComponent>.Instance, type, MatchCastleTrainCamp, args);
                    break;
                case HornType.SoulStone:
                    PlayerComponentSystem.ServerHorn(SingleComponent<PlayerComponent>.Instance, type, MatchDrawSoulStone, args);
                    break;
                default:
                    SingleComponent<PlayerComponent>.Instance.ServerHorn((int)type, args);
                    break;
            }
        }

        public static bool MatchDrawSoulStone(Player player)
        {
            return player.IsUnlock(12);
        }
    }

}
