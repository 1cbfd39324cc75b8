/*
 * Keeps a keyed store of match teams, where each MatchTeamEntity in self.Container holds one
 * team's DData in its Team field. Init creates the MatchTeam data through GameplayDomain. The
 * other methods add, look up, replace and remove entities by string key. When the caller gives no
 * key, one is generated from a fresh id. Add and AddOrReplace differ only in how they treat a key
 * that already exists.
 */
using ETModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ETHotfix
{
    public static class MathTeamSystem
    {
        public static void Load(this MatchTeamComponent self)
        {
        }

        public static async ETTask Init(this MatchTeamComponent self)
        {
            self.Data = await GameplayDomain.Create<MatchTeam>();
        }

        public static void OnReplace(this MatchTeamEntity self)
        {
        }

        public static MatchTeamEntity Add(this MatchTeamComponent self, DData data, string index = "")
        {
            if (string.IsNullOrEmpty(index))
            {
                index = RadixHelper.UID(IdGenerater.GenerateId());
            }
            // A duplicate key is not overwritten: the error is logged, the existing entity is
            // returned unchanged and the passed data is dropped.
            if (self.Container.Contains(index))
            {
                Log.Error($"[MatchTeam]匹配队伍已经包含了ID[{index}]，请勿重复添加，如需覆盖使用 AddOrReplace ！！");
                return self.Get(index);
            }
            // The entity is created with an empty DData, and the team is put into Team afterwards.
            MatchTeamEntity entity = self.Container.New(index, new DData()) as MatchTeamEntity;
            
            entity.Team = data;

            return entity;
        }

        public static MatchTeamEntity AddOrReplace(this MatchTeamComponent self, DData data, string index = "")
        {
            if (string.IsNullOrEmpty(index))
            {
                index = RadixHelper.UID(IdGenerater.GenerateId());
            }
            var replace = self.Container.Contains(index);
            MatchTeamEntity entity;
            if (replace)
            {
                entity = self.Get(index);
            }
            else
            {
                entity = self.Container.New(index, new DData()) as MatchTeamEntity;
            }
            entity.Team = data;
            // OnReplace runs only when an existing entity was reused, after its Team has been set;
            // its body is empty.
            if (replace)
            {
                entity.OnReplace();
            }

            return entity;
        }

        public static MatchTeamEntity Get(this MatchTeamComponent self, string index)
        {
            return self.Container.Query(index) as MatchTeamEntity;
        }

        public static DData GetTeam(this MatchTeamComponent self, string index)
        {
            MatchTeamEntity entity = self.Container.Query(index) as MatchTeamEntity;

            return entity?.Team;
        }

        public static List<DData> GetTeams(this MatchTeamComponent self, List<string> list)
        {
            // A null or empty key list yields null, not an empty list.
            if(list == null || list.Count <= 0)
            {
                return null;
            }
            List<DData> teams = new List<DData>();
            for(int i = 0; i < list.Count; i++)
            {
                // Unknown keys add a null entry, so the result keeps the length and order of the
                // input.
                DData data = self.GetTeam(list[i]);
                teams.Add(data);
            }
            return teams;
        }

        public static void Remove(this MatchTeamComponent self, string index)
        {
            // Empty keys are ignored and never reach Container.Remove.
            if (string.IsNullOrEmpty(index))
            {
                return;
            }

            self.Container.Remove(index);
        }
    }
}
