/*
 * Prints progress messages handed to the timed adapter's output hook as console lines.
 */
using System;

namespace CALBETO.Visual.Components.Util
{
    public class ProgressConsole : TimedProgressAdapter
    {
        protected override void DoProgressOutput(ProgressInfo info)
        {
            Console.WriteLine(info.Message);
        }
    }
}
