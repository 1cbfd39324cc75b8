/*
 * Holds one role's abyss state as typed properties, each reading and writing one short key through
 * the IRoleObject helpers under the "abyss" data key. The class keeps no instance fields of its
 * own, so every get and set goes straight through those helpers, and two properties stay apart
 * only while their keys differ. The three team slots are parallel pairs of a DData payload and an
 * index string. GetTeamIndex picks one of those index strings by slot number. Two shared
 * FragmentValue fields hold the star and level box reward state outside the plain properties.
 */
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// 深渊
    /// </summary>
    public class AbyssInfo : IRoleObject
    {
        /// <summary>
        /// Each role object in this document returns its own string here; keep this one distinct
        /// from the others.
        /// </summary>
        public override string DataKey { get { return "abyss"; } }


        /// <summary>
        /// 战力
        /// </summary>
        public long Power { get => GetLong("power", 0); set => SetLong("power", value); }
        /// <summary>
        /// Stored under "teamIndex", which is separate from the per-slot keys "teamIndex1" to
        /// "teamIndex3", so GetTeamIndex never returns this value.
        /// </summary>
        public string PowerTeamIndex { get => GetString("teamIndex"); set => SetString("teamIndex", value); }


        /// <summary>
        /// 当前讨伐等级
        /// </summary>
        public int Level { get => GetInt("level"); set => SetInt("level", value); }

        /// <summary>
        /// 上届讨伐结束时的讨伐等级
        /// </summary>
        public int LoadLevel { get => GetInt("blevel"); set => SetInt("blevel", value); }


        /// <summary>
        /// 总分数
        /// </summary>
        public long Score { get => GetLong("score"); set => SetLong("score", value); }

        /// <summary>
        /// 额外获得的分数
        /// </summary>
        public long ExtraScore { get => GetLong("extra"); set => SetLong("extra", value); }



        /// <summary>
        /// 玩家队伍1
        /// </summary>
        public DData Team1 { get => GetData("team1"); set => SetData("team1", value); }

        /// <summary>
        /// 玩家队伍2
        /// </summary>
        public DData Team2 { get => GetData("team2"); set => SetData("team2", value); }

        /// <summary>
        /// 玩家队伍3
        /// </summary>
        public DData Team3 { get => GetData("team3"); set => SetData("team3", value); }


        /// <summary>
        /// Index strings for the three slots, matched by number with Team1 to Team3;
        /// GetTeamIndex(1..3) reads exactly these.
        /// </summary>
        public string TeamIndex1 { get => GetString("teamIndex1"); set => SetString("teamIndex1", value); }
        public string TeamIndex2 { get => GetString("teamIndex2"); set => SetString("teamIndex2", value); }
        public string TeamIndex3 { get => GetString("teamIndex3"); set => SetString("teamIndex3", value); }


        /// <summary>
        /// 挑战次数
        /// </summary>
        public int ChallengeTimes { get => GetInt("p1"); set => SetInt("p1", value); }

        /// <summary>
        /// 刷新次数
        /// </summary>
        public int RefreshTimes { get => GetInt("p2"); set => SetInt("p2", value); }


        /// <summary>
        /// 随机数ID
        /// </summary>
        public long RandomId { get => GetLong("p4"); set => SetLong("p4", value); }

        /// <summary>
        /// 重置次数
        /// </summary>
        public int ResetTimes { get => GetInt("p5"); set => SetInt("p5", value); }

        /// <summary>
        /// 星级
        /// </summary>
        public int Star { get => GetInt("p6"); set => SetInt("p6", value); }

        /// <summary>
        /// 属性
        /// </summary>
        public List<int> AttrList { get => GetIntList("p7"); set => Set("p7", value); }

        /// <summary>
        /// 技能列表
        /// </summary>
        public List<int> SpellList { get => GetIntList("p8"); set => Set("p8", value); }

        /// <summary>
        /// The p-numbered keys in this class run p1, p2 and p4 to p14, with p3 unused, so check
        /// this list before giving a new property a key.
        /// </summary>
        public int Spell { get => GetInt("p9"); set => SetInt("p9", value); }


        public int SpellCount { get => GetInt("p10"); set => SetInt("p10", value); }
        public bool IsSpell { get => GetBoolean("p11"); set => SetBoolean("p11", value); }

        /// <summary>
        /// 星数奖励
        /// </summary>
        public static readonly FragmentValue StarBoxValue = new FragmentValue("0a");

        /// <summary>
        /// 层级奖励
        /// </summary>
        public static readonly FragmentValue LevelBoxValue = new FragmentValue("0b");

        /// <summary>
        /// 选择属性
        /// </summary>
        public List<int> SelectList { get => GetIntList("p12"); set => Set("p12", value); }
        /// <summary>
        /// Unlike the int lists above, this list holds bytes, so each entry must fit 0 to 255.
        /// </summary>
        public List<byte> LevelBoxList { get => GetByteList("p13"); set => Set("p13", value); }

        /// <summary>
        /// 战斗力
        /// </summary>
        public long BattleScore { get => GetLong("p14"); set => SetLong("p14", value); }


        public AbyssInfo(DDomain domain, DData db) : base(domain, db, true) { }



        /// <summary>
        /// Empty, so no abyss-specific setup runs when the object is created.
        /// </summary>
        protected override void OnCreated()
        {
        }

        /// <param name="no">队伍1,2,3</param>
        public string GetTeamIndex(int no)
        {
            // Example: no = 2 returns TeamIndex2, the string under "teamIndex2".
            if (no == 1) return this.TeamIndex1;
            else if (no == 2) return this.TeamIndex2;
            else if (no == 3) return this.TeamIndex3;
            // Any other number, including 0 and negatives, gives null, so callers must handle a
            // null index.
            return null;
        }
    }
}
