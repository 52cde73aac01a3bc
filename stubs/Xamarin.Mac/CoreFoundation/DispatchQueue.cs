// Stand-in for Apple's CoreFoundation framework (Xamarin.Mac): the main queue runs work on the main loop.
using System;
using System.Threading.Tasks;

namespace CoreFoundation
{
    public class DispatchQueue
    {
        public static DispatchQueue MainQueue { get; } = new DispatchQueue();

        /// <summary>Runs the action on the main loop once the time has come.</summary>
        public void DispatchAfter(DispatchTime when, Action action) =>
            Task.Delay(when.Time - DateTime.UtcNow is var wait && wait > TimeSpan.Zero ? wait : TimeSpan.Zero).ContinueWith(_ => AppKit.MainLoop.BeginInvoke(action));
    }

    /// <summary>A moment, made from another and a delay in nanoseconds.</summary>
    public struct DispatchTime
    {
        internal DateTime Time;

        public DispatchTime(DispatchTime when, long nanoseconds)
        {
            Time = when.Time.AddTicks(nanoseconds / 100);
        }

        public static DispatchTime Now => new DispatchTime { Time = DateTime.UtcNow };
    }
}
