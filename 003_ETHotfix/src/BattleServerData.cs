/*
 * Tracks battle counts and durations for one battle type at two levels: per-hour fields, which
 * RefreshHour resets when the hour changes, and F-prefixed fields, which persist until Print
 * clears them. Add and Remove adjust the running counts, and RefreshTime folds each battle
 * duration into both sets of min, max and total.
 */
using ETModel;

class BattleServerData
{
	public ETHotfix.BattleType BattleType;
	
	public int Hour;
	
	public int Count;

	public int MaxCount;
	
	public float MinTime;
	
	public float MaxTime;
	
	public float TotalTime;

	public int ReportCount;

	
	public int FCount;

	public int FMaxCount;
	
	public float FMinTime;
	
	public float FMaxTime;
	
	public float FTotalTime;

	public int FReportCount;

	public BattleServerData(ETHotfix.BattleType battleType, int hour)
	{
		this.BattleType = battleType;
		
		this.InitHour(hour);

		FCount = 0;
		FMaxCount = 0;
		// 99999 acts as a ceiling, so the first reported time becomes the minimum.
		FMinTime = 99999;
		FMaxTime = 0;
		FTotalTime = 0;
		FReportCount = 0;
	}

	private void InitHour(int hour)
	{
		this.Hour = hour;
		
		this.Count = 0;
		MaxCount = 0;
		MinTime = 99999;
		MaxTime = 0;
		TotalTime = 0;
		ReportCount = 0;
	}

	public string RefreshHour(int hour)
	{
		string s = string.Empty;
		
		// An empty string is returned when no battle started this hour, which also avoids dividing
		// by zero.
		if (MaxCount > 0)
			s = $"[{this.BattleType}]  当前|{Count} 最大|{MaxCount} 最短|{MinTime}秒 最长|{MaxTime}秒 平均|{TotalTime / MaxCount}秒";
		
		if (hour != this.Hour)
		{
			// Battles still running carry over into the new hour.
			int count = this.Count;
			this.InitHour(hour);
			this.Count = count;
		}

		return s;
	}

	public string Print(bool isClear)
	{
		string s = string.Empty;
		
		if (FMaxCount > 0)
			s = $"[{this.BattleType}] 最大|{FMaxCount} 最短|{FMinTime}秒 最长|{FMaxTime}秒 平均|{FTotalTime / FMaxCount}秒";
		
		// Clearing leaves FCount and FReportCount alone, so the live count and its report
		// threshold survive.
		if (isClear)
		{
			FMaxCount = 0;
			FMinTime = 99999;
			FMaxTime = 0;
			FTotalTime = 0;
		}

		return s;
	}

	public void Add()
	{
		this.Count ++;
		MaxCount ++;
		
		this.FCount ++;
		FMaxCount ++;

		// A log line is written each time the count climbs ten past the last report, for example
		// at 10 and then at 20.
		if (Count - ReportCount >= 10)
		{
			ReportCount = Count;
			Log.Info($"{DateMgr.Game.GetFormatTime("MM-dd HH")}  [{this.BattleType}]实时同时战斗数量达到: {Count}");
		}

		if (FCount - FReportCount >= 10)
		{
			FReportCount = FCount;
			Log.Info($"{DateMgr.Game.GetFormatTime("MM-dd HH:mm:ss")}  [{this.BattleType}]历史同时战斗数量达到: {FCount}");
		}
	}

	public void Remove()
	{
		// MaxCount is not decremented, so it keeps counting battles started.
		this.Count--;
		
		this.FCount --;
	}

	public void RefreshTime(float time)
	{
		if (time < MinTime) MinTime = time;
		if (time > MaxTime) MaxTime = time;
		
		if (time < FMinTime) FMinTime = time;
		if (time > FMaxTime) FMaxTime = time;

		TotalTime += time;
		
		FTotalTime += time;
	}
}
