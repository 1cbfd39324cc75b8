/*
 * Sorts lists of battle entries by a ulong key. Each overload scores every element once through a
 * caller-supplied getter and pairs each score with the element's index in a pooled ScoreInfo list.
 * It passes both lists to SortHelper.ExtendQuickSort over the full index range, then releases the
 * pooled list; ascend selects the direction.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
public static class BattleSortHelper
{
	public static void SortQ<T>(this IList<T> list, BaseBattleField battleField, Func<BaseBattleField,T,SubUnit,Fix3,bool,ulong> scoreGetter, SubUnit fromUnit,Fix3 fromPos,bool isNear,bool ascend = true)
	{
		// A null list, a list of zero or one element, or a null battleField returns without
		// calling the getter.
		if (list == null || list.Count <= 1 || battleField == null) return;
		int length = list.Count;
		var scoreList = Pools.GetList<SortHelper.ScoreInfo>();
		for (int i = 0; i < length; i++)
		{
			// Scores are computed up front, one getter call per element; only the score list, not
			// the getter, reaches the sort.
			scoreList.Add( SortHelper.ScoreInfo.Create(i,scoreGetter.Invoke(battleField,list[i],fromUnit,fromPos,isNear) ));
		}
		SortHelper.ExtendQuickSort(list,scoreList, SortHelper.ScoreInfo.Comparer,0,length-1,ascend);
		// The pooled list is returned only on this path; if the getter or the sort throws, Release
		// is not reached.
		SortHelper.ScoreInfo.Release(scoreList);
	}

	public static void SortQ<T>(this IList<T> list, BaseBattleField battleField, Func<BaseBattleField,T,long,ulong> scoreGetter, long refId,bool ascend = true)
	{
		if (list == null || list.Count <= 1 || battleField == null) return;
		int length = list.Count;
		var scoreList = Pools.GetList<SortHelper.ScoreInfo>();
		for (int i = 0; i < length; i++)
		{
			scoreList.Add( SortHelper.ScoreInfo.Create(i,scoreGetter.Invoke(battleField,list[i],refId) ));
		}
		SortHelper.ExtendQuickSort(list,scoreList, SortHelper.ScoreInfo.Comparer,0,length-1,ascend);
		SortHelper.ScoreInfo.Release(scoreList);
	}

	public static void SortQ<T>(this IList<T> datas, BaseBattleField battleField, Func<BaseBattleField, T, ulong> scoreGetter, bool ascend = true)
	{
		// Forwards to QuickSort, which follows the same steps with a two-argument getter.
		QuickSort(datas,battleField,scoreGetter,ascend);
	}

    
	public static void QuickSort<T>(IList<T> list, BaseBattleField battleField, Func<BaseBattleField, T, ulong> scoreGetter, bool ascend = true)
		{
			if (list == null || list.Count <= 1 || battleField == null) return;
			int length = list.Count;
			var scoreList = Pools.GetList<SortHelper.ScoreInfo>();
			for (int i = 0; i < length; i++)
			{
				scoreList.Add( SortHelper.ScoreInfo.Create(i,scoreGetter.Invoke(battleField,list[i]) ));
			}
			
			SortHelper.ExtendQuickSort(list,scoreList, SortHelper.ScoreInfo.Comparer,0,length-1,ascend);
			SortHelper.ScoreInfo.Release(scoreList);
		}
	}
}
