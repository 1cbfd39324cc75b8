namespace ETModel
{
    /// <summary>
    /// Kinds of team. Types from 100 to 999 stand for team numbers 30 to 929 (TeamConfig.GetTeam),
    /// so the types named after a TeamConfig team number take 100 + (number - 30); HeroPoetry 111
    /// and HolyVault 115 are also the numbers their battle fields use. The rest, which no file
    /// gives a number, follow in order from 4.
    /// </summary>
    public enum TeamType
    {
        None = 0,
        /// <summary>TeamConfig.Default, the default team.</summary>
        Main = 1,
        /// <summary>Hook battles are kept by battle type, and BattleType.Normal is 1.</summary>
        NORMAL = 1,
        Normal = NORMAL,
        /// <summary>The ladder's team: team 31 (TeamConfig.TeamPVP), which the ladder unlock copies the main team into.</summary>
        TeamType_3 = PVP,
        Abyss = 4,
        /// <summary>The team a part synthesis asks for, which it only needs to exist: the main team, which every role has.</summary>
        ArmyTeam = Main,
        Attack = 6,
        /// <summary>The attack team of a PVE fight (daily boss, diamond adventure): the main team, which every role has.</summary>
        Attacker = Main,
        /// <summary>The void clash's three teams, which its theme's start makes and its fight (9680, lanes 1-3) reads as VoidClash1-3.</summary>
        Battle_0 = VoidClash1,
        Battle_1 = VoidClash2,
        Battle_2 = VoidClash3,
        BoosDaily = 11,
        BossBoos = 12,
        BossRiseBattle = 13,
        BossSceneBattle = 14,
        CastlePeak = 15,
        Colosseum = 16,
        /// <summary>The team the carnival dungeon fights with: the main team.</summary>
        Const = Main,
        CrystalPool = 18,
        CupWar = 19,
        Defence = 20,
        /// <summary>The train camp's defending team, which the area shows of a seat's member (ViewPlayer) and its fights load, as the ladder loads its defender's: the PVP team 31, which every role has.</summary>
        Defense = PVP,
        /// <summary>The team a friend duel (3221) shows and fights with: the main team, which every role has.</summary>
        Duel = Main,
        First = 23,
        God = 24,
        GodFall = 25,
        GodFall2 = 26,
        GodFall3 = 27,
        GodNightmare = 28,
        GodParadise = 29,
        GodPractice = 30,
        GodSimulatedCombat = 31,
        GodSummonBoss = 32,
        Guard = 33,
        Invasion = 34,
        LegionWar = 38,
        Level = 39,
        /// <summary>The maze's team 49 (TeamConfig.Maze), which the maze's start fills.</summary>
        MAZE = Maze,
        MazeBattle = 41,
        MultiplePve = 42,
        /// <summary>The role's own team that the theme boss and the rally match fight with: the main team.</summary>
        My = Main,
        PVE_ELITE_CHALLENGE = 44,
        Player = 45,
        Player2 = 46,
        Race = 47,
        /// <summary>The rift's fight team: the main team, which every role has.</summary>
        RiftBoss = Main,
        Ring = 49,
        Robot = 50,
        SceneBattle = 51,
        /// <summary>The team that fights a secret map's monsters: the secret map team (number 36), which entering the map sets up.</summary>
        SecretMapMonster = SecretMap,
        /// <summary>The race tower's own team, which its start and balance name so and its check and fight read as RaceTower.</summary>
        Self = RaceTower,
        /// <summary>The zone dan's team, which its fight sends and reads from the defender as a ladder or abyss fight does: the PVP team 31, which every role has (RoleSystem.CreateTeams).</summary>
        StarChallenge = PVP,
        TeamGodFallDef1 = 55,
        TeamGodFallDef2 = 56,
        TeamGodFallDef3 = 57,
        TeamGodFallDef4 = 58,
        TeamGodFallDef5 = 59,
        /// <summary>The theme hero play's team: team 33 (TeamConfig.ThemeHero), which the theme's start makes and its battle fields fight with.</summary>
        TeamThemeHero = ThemeHero,
        ThemeHeroPlay = ThemeHero,
        /// <summary>The tohno tower fights, as tohno does (CommonConfig.TeamNum), with the main team.</summary>
        ThemeTohnoTower = Main,
        Theme_TowerDef20260318 = 63,
        ThunderGodFall = 64,
        ThunderGodFall2 = 65,
        Tower = 66,
        TowerDef = 67,
        /// <summary>The trial tower's team, which its unlock makes and its single (survive) start fights with: TrialTowerSingle (team 39).</summary>
        TrialTower = TrialTowerSingle,
        /// <summary>The trial tower's all start fights the whole team its unlock makes (the single start one guard a wave): TrialTowerSingle (team 39).</summary>
        TrialTowerAll = TrialTowerSingle,
        /// <summary>The trial tower's all (death) start's team, which the fight's save and hook read as TrialTowerAll.</summary>
        TrialTowerDeath = TrialTowerAll,
        TrialUnit = 71,
        /// <summary>The zone cup's team, which the zone loads for an entrant: the team the cup's update (8255) sends, StarChallenge.</summary>
        ZoneCup = StarChallenge,
        /// <summary>The legion cup's team, which a member's update (13710) sends and the zone loads per member for the cup's fights: the legion war's team 38 (TeamConfig.LegionWarAtk), which a member makes for the war.</summary>
        ZoneLegionCup = LegionWar,
        竞技场 = 74,
        Max = 75,
        /// <summary>The team the holy resonance ranks its items against and the tower jump counts power of: the main team, which every role has.</summary>
        Common = Main,
        PVP = 101,
        Trial = 102,
        ThemeHero = 103,
        ExercisePve = 104,
        SecretMap = 106,
        /// <summary>100 + BattleType.RaceTower, as RaceTowerBattleField builds it.</summary>
        RaceTower = 107,
        TrialTowerSingle = 109,
        BossRise = 110,
        HeroPoetry = 111,
        Challenge = 112,
        HolyVault = 115,
        GodFall_1 = 116,
        GodFall_2 = 117,
        GodFall_3 = 118,
        Maze = 119,
        JobTrial1 = 120,
        JobTrial2 = 121,
        /// <summary>The job trial's teams 50-52 (TeamConfig.JobTrial1-3): a one-fight level, a two-fight level and its second team.</summary>
        JobTrial_SinglePlayers = JobTrial1,
        JobTrial_TeamBattle = JobTrial2,
        JobTrial_TeamPlayer = 122,
        VoidClash1 = 123,
        VoidClash2 = 124,
        VoidClash3 = 125,
        GodFall_4 = 126,
        GodFall_5 = 127,
    }
}
