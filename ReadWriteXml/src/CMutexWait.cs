using System.Threading;

namespace ReadWriteXml
{
    /// <summary>
    /// Waits for one of the named mutexes that guard the XML files. A mutex whose owner died is
    /// owned by the waiting thread all the same, so it counts as taken and is released as usual.
    /// </summary>
    internal static class CMutexWait
    {
        internal static bool WaitOne(Mutex mutex)
        {
            try
            {
                return mutex.WaitOne();
            }
            catch (AbandonedMutexException)
            {
                return true;
            }
        }
    }
}
