/*
 * Computes scene positions and depths for battles. Each battle type gets its own vertical band,
 * whose base height is the type number times 100. Castle, enemy, wall and spawn points all derive
 * from one castle position: it is mirrored across x=0 for the enemy side and then offset along x.
 * Types for which IsPlayerBattle is true shift positions by PlayerBattleOffsetY, and castle
 * positions also move further left. Unit row heights use the battle's own random stream for
 * jitter. Depth (Z) converts a band-relative y into a scaled value, and PosUtil reaches the same
 * conversion through the component Instance.
 */
using System.Collections.Generic;
using ETModel;
using UnityEngine;

namespace ETHotfix
{
    [ObjectSystem]
    public class MapComponentSystem: AwakeSystem<MapComponent>
    {
        public override void Awake(MapComponent self)
        {
            self.Awake();
        }
    }

    public class MapComponent : SingleComponent<MapComponent>
    {
        public static Fix64 CastleSize = 2.7f;

        /// <summary>
        /// Maps a battle type number to the base y of its band.
        /// </summary>
        Dictionary<int, int> m_BattleHeights;

        public void Awake()
        {
            m_BattleHeights = new Dictionary<int, int>();
            // Precomputes types 0 to 999; for example, type 3 maps to 300. Any other type falls
            // into GetBattleHeight's error path.
            for (int i = 0; i < 1000; i++)
            {
                m_BattleHeights.Add(i, i * 100);
            }
        }

        public Vector3 GetDoorPosition(BattleType battleType)
        {
            // The door sits at x 6.4 and 3.6 below the band base, so a band base of 500 gives y
            // 496.4; Explore battles move it 2 further right.
            Vector3 pos = new Vector3(6.4f,  GetBattleHeight((int)battleType) - 3.6f, 0);

            if (battleType == BattleType.Explore)
            {
                pos.x += 2;
            }
            return pos;
        }

        public Vector2 GetCastlePosition(BattleType battleType)
        {
            // The castle starts on the left and is raised by the band height; for example, a band
            // of 200 in a non-player battle gives (-3.7, 196.9). Player battles move it 1.2 left
            // and up by PlayerBattleOffsetY.
            Vector2 pos = new Vector2(-3.7f, -3.1f);
            pos.y += GetBattleHeight((int)battleType);

            if (IsPlayerBattle(battleType))
            {
                pos.x -= 1.2f;
                pos.y += GlobalConstant.PlayerBattleOffsetY.flt_value;
            }

            return pos;
        }

        public Vector2 GetEnemyPosition(BattleType battleType)
        {
            Vector2 pos = GetCastlePosition(battleType);
            // The position is mirrored across x=0, so a castle at (-3.7, 196.9) puts the enemy at
            // (3.7, 196.9), and a player-battle castle at x -4.9 puts it at 4.9.
            pos.x = -pos.x;
            return pos;
        }

        public Fix64 GetSkillYOffset(BattleType battleType)
        {
            // Only player battles get a vertical skill offset; all others get zero.
            if (!IsPlayerBattle(battleType))
            {
                return Fix64.zero;
            }

            return GlobalConstant.PlayerBattleOffsetY;
        }

        public Fix64 GetCastleUnitZ(BattleType battleType)
        {
            // Uses the same (y+10)*20 scale as GetWorldZ, but with no band subtraction, because
            // MiddleStart is not raised by the band; the result is lowered by 0.2.
            Fix64 y = GlobalConstant.MiddleStart;
            if (IsPlayerBattle(battleType))
            {
                y += GlobalConstant.PlayerBattleOffsetY;
            }
            return (y + 10) * 20 - 0.2f;
        }

        //---生成点计算出生点
        public Vector2 GetEnemyBirthPosition(BattleType battleType)
        {
            // Spawn points sit 10 right of their target, and the wall sits 2 right of the enemy.
            // With an enemy at x 3.7, the enemy spawns at 13.7, the wall is at 5.7, and the wall
            // spawns at 15.7.
            return GetEnemyPosition(battleType) + new Vector2(10, 0);
        }

        //---城门
        public Vector2 GetWallPosition(BattleType battleType)
        {
            return GetEnemyPosition(battleType) + new Vector2(2, 0);
        }

        public Vector2 GetWallBirthPosition(BattleType battleType)
        {
            return GetWallPosition(battleType) + new Vector2(10, 0);
        }

        public int GetBattleHeight(int battleType)
        {
            // Before Awake builds the table, every type gets height 0. An unknown type logs an
            // error and also gets 0, which is type 0's band.
            if (m_BattleHeights == null)
            {
                return 0;
            }
            if (m_BattleHeights.ContainsKey(battleType))
            {
                return m_BattleHeights[battleType];
            }
            Log.Error($"不存在战斗-->{battleType}");
            return 0;
        }

        public Fix64 GetLoadY(int row, bool isLand, BaseBattleField battleField, bool isMiddle = false)
        {
            // The jitter comes from the battle's FightRandom, so it follows that battle's random
            // stream. The value is row spacing plus Next(10) hundredths plus the band height, plus
            // a layer start. isLand wins over isMiddle, and the air start applies when both are
            // false.
            RandomX random = battleField.BattleInfo.FightRandom;
            Fix64 y = row * GlobalConstant.RowInteval + (random.Next(10)/100f + GetBattleHeight((int)battleField.BattleType));
            if (isLand)
            {
                y += GlobalConstant.LandStart;
            }
            else if(isMiddle)
            {
                y += GlobalConstant.MiddleStart;
            }
            else
            {
                y += GlobalConstant.AirStart;
            }

            if (IsPlayerBattle(battleField.BattleType))
            {
                y += GlobalConstant.PlayerBattleOffsetY;
            }
            return y;
        }

        /// <summary>
        /// 转到战斗的Z轴
        /// </summary>
        public Fix64 GetWorldZ(Fix64 y, int battleType)
        {
            // Removes the band base and then scales; for example, band 300 and y 302 give
            // (2+10)*20 = 240.
            return (y - GetBattleHeight(battleType) + 10) * 20;
        }

        public int GetMaxRow(int site)
        {
            // Sites 1 and 4 use the land limit of 10 rows; all other sites use the air limit of 8.
            return GetMaxRow(site == 1 || site == 4);
        }

        public int GetMaxRow(bool isLand)
        {
            return isLand ? 10 : 8;
        }

        public static string GetMapItem(string[] array, int no, bool isUI)
        {
            string res = null;
            // no is 1-based. The result is null when the array is null, no is 0 or less, or no is
            // beyond the length. For example, {"A","B"} with no 2 and isUI gives "UIMapItem_B".
            if (array != null && no > 0 && array.Length >= no)
            {
                res = "MapItem_" + array[no - 1];
                if (isUI)
                {
                    res = "UI" + res;
                }
            }
            return res;
        }

        public static bool IsPlayerBattle(BattleType battleType)
        {
            // Any type not listed here, including Explore, is treated as a non-player battle.
            switch (battleType)
            {
                case BattleType.Ladder:
                    return true;
                case BattleType.Abyss:
                    return true;
                case BattleType.Tower:
                    return true;
                case BattleType.SecretMap:
                    return false;
                case BattleType.DailyBoss:
                    return false;
                case BattleType.RaceTower:
                    return true;
                case BattleType.Arena:
                    return false;
                case BattleType.Lode:
                    return false;
                case BattleType.Trial:
                    return true;
                case BattleType.ThemeHero:
                    return false;
                case BattleType.ExercisePve:
                    return false;
                case BattleType.ExercisePvp:
                    return true;
                case BattleType.LegionBoss:
                    return false;
                case BattleType.LodeBoss:
                    return false;
                case BattleType.Duel:
                    return true;
                case BattleType.LegionWar:
                    return true;
                case BattleType.LegionWarRaid:
                    return true;
                case BattleType.Tohno:
                    return false;
                case BattleType.KuroshioJoy:
                    return false;
                case BattleType.Kuroshio:
                    return false;
                case BattleType.CarnivalDungeon:
                    return false;
                case BattleType.CarnivalDungeonBoss:
                    return false;
                case BattleType.DiamondAdv:
                    return false;
                case BattleType.CastlePeak:
                    return true;
                case BattleType.ZoneDan:
                    return true;
                case BattleType.CastleTrainCamp:
                    return true;
                case BattleType.ThemeDisplay:
                    return false;
                case BattleType.RallyMatch:
                    return true;
                case BattleType.GodRegion:
                    return true;
                case BattleType.HomeGuard:
                    return false;
                case BattleType.DiceMapPvp:
                    return true;
                case BattleType.TrialTowerSingle:
                    return true;
                case BattleType.TrialTowerAll:
                    return true;
                case BattleType.TohnoTower:
                    return false;
                case BattleType.ZoneCup:
                    return true;
                case BattleType.ThemeHeroPVP:
                    return true;
                case BattleType.ThemeBoss:
                    return false;
                case BattleType.GloryJourney:
                    return true;
                case BattleType.Rift:
                    return false;
                case BattleType.BossRise:
                    return false;
                case BattleType.PvPDisplay:
                    return true;
                case BattleType.PvEDisplay:
                    return false;
                case BattleType.HeroPoetry:
                    return true;
                case BattleType.LegionCup:
                    return true;
                case BattleType.MultiplePve:
                    return false;
                case BattleType.Challenge:
                    return false;
                case BattleType.ChallengeSingle:
                    return true;
                case BattleType.HolyVault:
                    return true;
                case BattleType.GodFall:
                    return true;
                case BattleType.Maze:
                    return true;
                case BattleType.JobTrial:
                    return true;
                case BattleType.BossRelay:
                    return false;
                case BattleType.ZoneDestinyArena:
                    return false;
                case BattleType.ZoneDestinyArenaCup:
                    return false;
                case BattleType.VoidClash:
                    return true;
                case BattleType.PlayerTest:
                    return true;
                default:
                    return false;
            }
        }
    }
}
