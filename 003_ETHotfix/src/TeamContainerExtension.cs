/*
 * Keeps a role's teams in order: building teams with default slots, counting common teams in
 * Amount, looking teams up by TeamType or index, and copying one team into another. It also drops
 * teams along with their cached units and skill data, and fills empty auto-fill teams. TeamType
 * values become container indexes through GetTeam(), and each team is stored under its index as a
 * string key, so Create and Drop must use the same index. Player lookups go through its Role.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 作为Role的扩展表,不额外设置逻辑.使用的时候使用全局拓展
    /// </summary>
    public static class TeamContainerExtension
    {
        /// <summary>
        /// Runs two passes. The first refreshes slots, reapplies each stored link and adds each
        /// common team to Amount. The second updates linked slots only after every team has been
        /// through the first pass.
        /// </summary>
        public static void Awake(this TeamContainer self)
        {
            // 同步主队用于战斗
            foreach (TeamEns item in self.Values)
            {
                item.RefreshSlots();
                item.OnLinkTeam(item.LinkTeam, item.LinkTeam > 0);
                if (item.IsCommon())
                {
                    self.Amount += 1;
                }
            }
            foreach (TeamEns item in self.Values)
            {
                item.UpdateLinkedSlots();
            }
        }

        /// <summary>
        /// Not an extension method. It keeps Amount in step as teams are added or removed, counting
        /// only common teams, and refreshes slots only on add.
        /// </summary>
        public static void Bind(TeamContainer self, TeamEns entity, bool add)
        {
            if (add)
            {
                entity.RefreshSlots();
                if (entity.IsCommon())
                {
                    self.Amount += 1;
                }
                return;
            }
            if (entity.IsCommon())
            {
                self.Amount -= 1;
            }
        }

        /// <summary>
        /// TeamType is mapped to a container index by GetTeam() before lookup; all the Player and
        /// Role overloads below end in Teams.Get or Teams.Contains.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TeamEns GetTeam(this Role self, TeamType teamType)
        {
            return self.Teams.Get(teamType.GetTeam());
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TeamEns GetTeam(this Player self, TeamType teamType)
        {
            return self.Role.GetTeam(teamType);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TeamEns GetTeam(this Role self, int index)
        {
            return self.Teams.Get(index);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TeamEns GetTeam(this Player self, int index)
        {
            return self.Role.GetTeam(index);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool ExistTeam(this Role self, TeamType teamType)
        {
            return self.Teams.Contains(teamType.GetTeam());
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool ExistTeam(this Role self, int index)
        {
            return self.Teams.Contains(index);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TeamEns GetTeam(this Role self)
        {
            return self.GetTeam(TeamType.Main);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TeamEns GetTeam(this Player self)
        {
            return self.Role.GetTeam();
        }

        /// <summary>
        /// Scans each team of the domain and returns true at the first one holding the unit's IID;
        /// returns false when none holds it or there are no teams.
        /// </summary>
        public static bool IsInTeam(this UnitEns self)
        {
            foreach (TeamEns team in self.Domain.Teams.Values)
            {
                if (team.HasUnit(self.IID))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsInTeam(this UnitEns self, TeamType teamType)
        {
            TeamEns team = self.Domain.GetTeam(teamType);
            return team != null && team.HasUnit(self.IID);
        }
        
        public static bool IsInTeam(this UnitEns self, int index)
        {
            TeamEns team = self.Domain.GetTeam(index);
            return team != null && team.HasUnit(self.IID);
        }

        /// <summary>
        /// Uses Amount + 1 as the new index, so with three common teams counted the new team gets
        /// index 4; Amount itself is not changed here.
        /// </summary>
        public static TeamEns Create(this TeamContainer self)
        {
            return self.Create(self.Amount + 1);
        }

        /// <summary>
        /// Each new team gets the castle in slot 10000, unit class 91011 in slot 301 if there is
        /// one, and the best guard, if any, in slot 101 when auto-fill applies.
        /// </summary>
        public static TeamEns Create(this TeamContainer self, TeamType teamType)
        {
            DData data = new DData(3);
            RoleSystem.BuildTeamSlot(data, 10000, self.Domain.Castle.IID);

            //创建队伍时，检查是否有天赋灵魂宝箱装备，有存入缓存中，并将缓存数据写入【300010道具】
            UnitEns unit = self.Domain.GetUnitByClassId(91011, 1);
            
            if (unit != null)
            {
                RoleSystem.BuildTeamSlot(data, 301, unit.IID);
            }

            // The TeamType becomes its index, so the auto-fill check and the storage key use the
            // same number as the int overloads.
            int index = teamType.GetTeam();
            if (TeamConfig.ShouldAutoFill(index))
            {
                UnitEns guard = self.Domain.GetUnitForEmptyTeam();
                if (guard != null)
                {
                    RoleSystem.BuildTeamSlot(data, 101, guard.IID);
                }
            }
            // Stored under the index as a string, the same key Drop removes.
            return self.New(index.ToString(), RoleSystem.GenerateTeam(data)) as TeamEns;
        }

        public static TeamEns Create(this TeamContainer self, int index)
        {
            DData data = new DData(3);
            RoleSystem.BuildTeamSlot(data, 10000, self.Domain.Castle.IID);

            //创建队伍时，检查是否有天赋灵魂宝箱装备，有存入缓存中，并将缓存数据写入【300010道具】
            UnitEns unit = self.Domain.GetUnitByClassId(91011, 1);

            if (unit != null )
            {
                RoleSystem.BuildTeamSlot(data, 301, unit.IID);
            }
                        
            if (TeamConfig.ShouldAutoFill(index))
            {
                UnitEns guard = self.Domain.GetUnitForEmptyTeam();
                if (guard != null)
                {
                    RoleSystem.BuildTeamSlot(data, 101, guard.IID);
                }
            }
            return self.New(index.ToString(), RoleSystem.GenerateTeam(data)) as TeamEns;
        }
        /// <summary>
        /// Same as the plain index overload, except the class 91011 unit goes into slot 301 only
        /// when needArmy is true; the castle and auto-fill guard are set regardless.
        /// </summary>
        public static TeamEns Create(this TeamContainer self, int index, bool needArmy)
        {
            DData data = new DData(3);
            RoleSystem.BuildTeamSlot(data, 10000, self.Domain.Castle.IID);

            //创建队伍时，检查是否有天赋灵魂宝箱装备，有存入缓存中，并将缓存数据写入【300010道具】
            UnitEns unit = self.Domain.GetUnitByClassId(91011, 1);

            if (unit != null && needArmy)
            {
                RoleSystem.BuildTeamSlot(data, 301, unit.IID);
            }

            if (TeamConfig.ShouldAutoFill(index))
            {
                UnitEns guard = self.Domain.GetUnitForEmptyTeam();
                if (guard != null)
                {
                    RoleSystem.BuildTeamSlot(data, 101, guard.IID);
                }
            }
            return self.New(index.ToString(), RoleSystem.GenerateTeam(data)) as TeamEns;
        }

        public static void Drop(this TeamContainer self, TeamType teamType)
        {
            self.Drop(teamType.GetTeam());
        }

        /// <summary>
        /// Each unit of the removed team is taken out of the unit cache for this index. Skill slots
        /// and collection skills for the index are deleted even when no team was stored under it.
        /// </summary>
        public static void Drop(this TeamContainer self, int index)
        {
            TeamEns teamEns = self.Remove(index.ToString()) as TeamEns;
            if (teamEns is not null)
            {
                CacheUnits cacheUnits = self.Domain.CacheUnits;
                foreach (long iid in teamEns.IID2Slot.Keys)
                {
                    cacheUnits.DownCacheUnit(iid, index, false);
                }
            }
            self.Domain.DelSkillSlots(index);
            self.Domain.DelCollectionsSkills(index);
        }

        /// <summary>
        /// 调整特殊队伍链接状态
        /// </summary>
        /// <param name="self"></param>
        /// <param name="index"></param>
        /// <param name="link"></param>
        public static void ResetByLink(this TeamContainer self, int index, int link = (int)TeamType.Main)
        {
            // Non-special indexes are left alone, and a missing special team is created before any
            // linking.
            if(!TeamConfig.IsSpecial(index))
            {
                return;
            }
            TeamEns team = self.Domain.GetTeam(index);
            if (team == null)
            {
                team = self.Create(index);
            }
            // Special teams may only link to common teams; asking for a special link logs an error
            // and clears the link instead.
            if (TeamConfig.IsSpecial(link))
            {
                Log.Error($"只允许链接通用队伍: {link}");
                team.SetLinkTeam(TeamType.None);
                return;
            }
            // When the requested target exists, the link is set. Otherwise, say link is None while
            // the team was linked to team 1 and team 1 still exists: the team copies team 1. A
            // nonzero LinkTeam that is not positive is cleared. Either change sends a TeamLink
            // extra message, and a zero LinkTeam changes nothing.
            TeamEns linkTeam = link == (int)TeamType.None ? null : self.Domain.GetTeam(link);
            if (linkTeam != null)
            {
                team.SetLinkTeam((TeamType)(link));
            }
            else
            {
                bool flag = false;
                if (team.LinkTeam > 0)
                {
                    linkTeam = self.Domain.GetTeam(team.LinkTeam);
                    if (linkTeam != null)
                    {
                        team.Copy(linkTeam);
                        flag = true;
                    }
                }
                else if (team.LinkTeam != 0)
                {
                    team.SetLinkTeam(TeamType.None);
                    flag = true;
                }
                if (flag)
                {
                    self.Domain.AddExtraMessage(ExtraMessageType.TeamLink, (int)team.No.GetTeamType(), team.No, team.No);
                }
            }
        }

        // 给Team加内容
        public static void CopyTeamDb(this TeamContainer self, int index, DData data)
        {
            // Wraps the raw data in a TeamEns with no container, so it serves only as the copy
            // source and is not added to the role's teams.
            TeamEns teamEns = new TeamEns((DContainer)null, index.ToString(), data, false);

            TeamEns desTeam = self.Domain.GetTeam(index);
            if (desTeam == null)
            {
                desTeam = self.Create(index);
            }

            desTeam.Copy(teamEns, true);
        }

        public static void CopyFromPve(this TeamContainer self, int index, bool clearPower = false)
        {
            // Returns without creating the destination when there is no main team to copy from.
            TeamEns mainTeam = self.Domain.GetTeam();
            if (mainTeam is null)
                return;

            TeamEns desTeam = self.Domain.GetTeam(index);
            if (desTeam == null)
            {
                desTeam = self.Create(index);
            }

            desTeam.Copy(mainTeam);

            if (clearPower)
                desTeam.Power = 0;
        }

        public static void CopyFromPvp(this TeamContainer self, int teamNo, bool clearPower)
        {
            // Copies from the Attack team; as in CopyFromPve, nothing is created when the source
            // is missing.
            TeamEns pvpTeam = self.Domain.GetTeam(TeamType.Attack);
            if (pvpTeam is null)
                return;

            TeamEns desTeam = self.Domain.GetTeam(teamNo);
            if (desTeam == null)
            {
                desTeam = self.Create(teamNo);
            }

            desTeam.Copy(pvpTeam);

            if (clearPower)
                desTeam.Power = 0;
        }

        #region 道具相关
        
        
        /// <summary>
        /// Passes the unit to UnitDown of every team the role holds, whether or not that team
        /// contains it.
        /// </summary>
        public static void TeamDown(this Role self, UnitEns unit)
        { 
            foreach (TeamEns teamEns in self.Teams.Values)
            {
                teamEns.UnitDown(unit);
            }
        }

        /// <summary>
        /// Picks the unit of the given type with the highest Level, breaking ties by higher
        /// Quality, and keeps the first one met on a full tie. For example, level 5 quality 2,
        /// level 5 quality 3 and level 6 quality 1 yield the level 6 unit. Returns null when no
        /// unit has that type.
        /// </summary>
        public static UnitEns GetUnitForEmptyTeam(this Role self, UnitType unitType = UnitType.Guard)
        {
            UnitEns result = null;
            foreach (UnitEns unit in self.UnitContainer.Values)
            {
                if (unit.Config().UnitType != unitType) continue;
                if (result == null || result.Level < unit.Level || (result.Level == unit.Level && result.Quality < unit.Quality))
                {
                    result = unit;    
                }
            }

            return result;
        }

        public static void TeamUpWhenEmpty(this Role self)
        {
            #region 为空队时上阵战士 与 神之右手

            UnitEns unitGuard = null;
            UnitEns unitHandOfGod = null;
            // Only auto-fill teams are touched. The guard and the class 91011 unit are each looked
            // up once, and the same unit goes into every such team lacking a guard or with slot
            // 301 empty. A lookup that finds nothing is repeated for the next team.
            foreach (TeamEns teamEns in self.Teams.Values)
            {
                if (TeamConfig.ShouldAutoFill(teamEns.No))
                {
                    if (teamEns.GetGuardCount() <= 0)
                    {
                        if (unitGuard == null)
                        {
                            unitGuard = self.GetUnitForEmptyTeam();
                        }
                        
                        if (unitGuard != null)
                        {
                            teamEns.UnitUp(101, unitGuard);
                        }
                    }
                    
                    if (teamEns.IsEmpty(301))
                    {
                        if (unitHandOfGod == null)
                        {
                            unitHandOfGod = self.UnitContainer.GetUnitByClassId(91011, 0);
                        }
                        
                        if (unitHandOfGod != null)
                        {
                            teamEns.UnitUp(301, unitHandOfGod);
                        }
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// 获取单兵战力
        /// </summary>
        /// <param name="self">Role</param>
        /// <param name="unitEns">计算目标</param>
        /// <returns></returns>
        public static long GetUnitPower(this Role self, UnitEns unitEns)
        {
            // Builds a temporary hero record and registers it in the unit cache under the unit's
            // IID. It is refreshed and has cultivation groups applied to its attributes before the
            // power is read, and then the entry is removed again.
            HeroData heroData = HeroDataExtensions.Create(unitEns, false);
            self.CacheUnits.Caches.Add(unitEns.IID, heroData);
            heroData.Refresh();
            self.CultivateData.UpdateGroupsToHero(heroData.Attr);
            long power = heroData.Power.Power;
            self.CacheUnits.Caches.Remove(unitEns.IID);
            return power;
        }

        #endregion
    }
}
