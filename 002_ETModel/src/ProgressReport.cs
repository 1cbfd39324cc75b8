/*
 * Maps a fraction from 0 to 1 onto the Start to End range, logs the result and shows it as the
 * console title status. Once End is reached, the status is cleared after a delay.
 */
namespace ETModel
{
    public class ProgressReport
    {
        public string Type;
        private double Start;
        private double End;

        public ProgressReport(string type,int start = 0,int end = 100)
        {
            Type = type;
            Start = start;
            End = end;
        }

        private double GetProgress(double percent)
        {
            if(percent < 0f)
            {
                percent = 0f;
            }
            if(percent > 1f)
            {
                percent = 1f;
            }
            // Clamps percent first; with Start 20 and End 60, 0.5 gives 40 and 1.3 gives 60.
            return Start + (End - Start) * percent;
        }

        public void Report(double percent,string oper = null)
        {
            var progress = GetProgress(percent);
            string message = oper == null ? $"{Type}[{progress:F2}%]" : $"{Type}*{oper}[{progress:F2}%]";
            Log.Info(message);
            ConsoleTitle.SetStatus(message);
            if (progress >= End)
            {
                ConsoleTitle.ClearStatus();
            }
        }
    }
}
