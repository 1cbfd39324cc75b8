using System;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	public static class RelicEnsExtension
	{
		public static void SetLevel(this RelicEns self, int level)
		{
			SingleComponent<ThemeComponent>.Instance.AssignBalance(self.Domain, self.ClassId);
			self.Balance();
			self.Level = level;
			self.Floors = 0;
			self.FloorsNum = 0;
			self.UpdateFigure();
			self.Domain.Player.UpdateRelic();
#if ENABLE_TDANALYTICS
			TA.LogRelicUpgrade(self);
#endif
		}
		public static void CostEnergy(this RelicEns self, int energy)
		{
			self.Energy -= energy;
		}
		public static void SetRelicProg(this Role self, int value)
		{
			self.Profile.RelicDrawProg = value;
		}
		public static void AddRelicProg(this Role self, int value)
		{
			self.Profile.RelicDrawProg += value;
		}
		public static void UpdateFigure(this RelicEns self)
		{

			var role = self.Domain;
			int[] nRelicFigure = role.Figure.Relics;
			if (nRelicFigure == null)
			{
				nRelicFigure = new int[3];
				nRelicFigure[0] = RelicConfig.BuildFigure(self.ClassId, self.Level);
				role.Figure.Relics = nRelicFigure;
				return;
			}
			int currentIndex = -1;
			int insertIndex = -1;
			for (var i = nRelicFigure.Length - 1; i >= 0; i--)
			{
				int value = nRelicFigure[i];
				if (value == 0)
				{
					insertIndex = i;
					continue;
				}
				var (classId, level) = RelicConfig.ParseFigure(value);
				if (classId == self.ClassId)
				{
					currentIndex = i;
					insertIndex = i;
					continue;
				}
				var relic = role.GetRelic(classId);
				if (relic != null && relic.Level < self.Level)
				{
					insertIndex = i;
					continue;
				}
			}
			if (insertIndex >= 0)
			{
				if (currentIndex >= 0)
				{
					for (var i = currentIndex; i > insertIndex; i--)
					{
						nRelicFigure[i] = nRelicFigure[i - 1];
					}
				}
				else
				{
					for (var i = nRelicFigure.Length - 1; i > insertIndex; i--)
					{
						nRelicFigure[i] = nRelicFigure[i - 1];
					}
				}
				nRelicFigure[insertIndex] = RelicConfig.BuildFigure(self.ClassId, self.Level);
				role.Figure.Relics = nRelicFigure;
			}
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static RelicEns GetRelic(this Role self, int classId)
		{
			return self.Relics.Query<RelicEns>(classId);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool HasRelic(this Role self, int classId)
		{
			return self.Relics.Contains(classId);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static int GetEnergy(this RelicEns self)
		{
			self.Balance();
			return self.Energy;
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static RelicLevelConfig GetLevelConfig(this RelicEns self)
		{
			return RelicLevelConfigCategory.Instance.GetConfig(self.ClassId, self.Level);
		}
		public static void Balance(this RelicEns self, long now = -1L)
		{
			if (now < 0L)
			{
				now = DateMgr.Game.Now;
			}
			var factory = new TimeFactory(self.Energy, self.BalanceTime, true);
			var config = self.GetLevelConfig();
			if (factory.Balance(config.Period, 1, config.Capacity, now) > 0)
			{
				self.Energy = factory.Value;
				self.BalanceTime = factory.Time;
			}
			else if (factory.Time != self.BalanceTime)
			{
				self.BalanceTime = factory.Time;
			}
			self.Domain.Player.UpdateRelic();
		}
		public static void UpdateWeekly(this RelicContainer self)
		{
			self.Domain.Profile.RelicDrawItem = RelicConfigCategory.Instance.BuildGuardItem(self.Domain);
		}
	}
}
