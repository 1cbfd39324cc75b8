/*
 * Polled condition that passes when a castle team of the camp picked by Config.IsEnemy, relative
 * to the owner, has a battling hero whose attack type is Physics.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// 存在物理英雄
    /// </summary>
    public class ExistPhysicsHeroTrigger : CommonTrigger
    {
        public override bool Trigger(SkillData data, bool isAuto)
        {
            if (!base.Trigger(data, isAuto)) return false;
            if (data.Config.IsHandle && !isAuto) return true;
            

            var bf = data.Unit.BattleField;
            List<TeamData> teams = bf.GetCampTeamsByUnit(data.Config.IsEnemy, data.Unit);
            for (int i = 0; i < teams.Count; i++)
            {
                var team = teams[i];
                // Only castle teams are scanned; null teams and all other teams are skipped.
                if (team == null || team.IsCastle == false) continue;//主城队伍
                LongArray heros = team.GetBattleHeros();
                if (heros == null) continue;
                // The check returns on the first physical hero found. A hero list scanned to the
                // end is disposed before the next team.
                for (int ix = 0; ix < heros.Count; ix++)
                {
                    SubUnit unit = bf.GetUnit(heros[ix]);
                    if (unit != null && unit.RefData.AtkType == AtkType.Physics)
                    {
                        return true;
                    }
                }
                heros.Dispose();
            }
            return false;
        }
    }
}
