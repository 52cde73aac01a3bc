using AppKit;

namespace RemoteSupport.Mac
{
    /// <summary>
    /// Shared helper for a fixed one-second asynchronous pause, callable without a controller
    /// instance. The theCount argument is never read, so any value gives the same delay.
    /// </summary>
    public static class DelayHelper
    {
        /// <summary>
        /// Waits asynchronously for one second.
        /// </summary>
        /// <returns>
        /// This method returns a <see cref="System.Threading.Tasks.Task"/> object.
        /// </returns>
        public static async System.Threading.Tasks.Task DelayAsync(int theCount)
        {
            // wait for 1 seconds
            await System.Threading.Tasks.Task.Delay(1000);
        }

    }
}
