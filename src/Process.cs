/*
 * Event helpers for waiting on parallel work. Each slot gets a new unsignaled event, or has its
 * existing event reset for reuse, and SynchronizeEvents blocks until every event in the array is
 * set.
 */
using System.Diagnostics;
using System.Threading;
namespace CALBETO.Visual.Components.Util
{
    public class Process
    {
        public static ManualResetEvent CreateSyncEvent(ManualResetEvent[] syncEventList, int index)
        {
            if (syncEventList[index] == null)
                syncEventList[index] = new ManualResetEvent(false);
            else
                syncEventList[index].Reset();
            return syncEventList[index];
        }
        public static void SynchronizeEvents(ManualResetEvent[] syncEventList)
        {
            if (syncEventList != null)
                WaitHandle.WaitAll(syncEventList);
        }
    }
}
