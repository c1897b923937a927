/*
 * Logs timing start and finish lines to Trace, with Util.Common building each text; StartTiming
 * hands back the start time, which FinishTiming needs passed in.
 */
using System;
using System.Diagnostics;




namespace CALBETO.Visual.Components.Util.Diagnostics
{
    public class Common
    {
        public static DateTime StartTiming(String description)
        {
            DateTime startTime;
            Trace.WriteLine(Util.Common.StartTimingLog(description, out startTime));

            return startTime;
        }

        public static void FinishTiming(String description, DateTime startTime)
        {
            Trace.WriteLine(Util.Common.FinishTimingLog(description, startTime));
        }
    }
}
