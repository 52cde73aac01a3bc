// Stand-in for Apple's CoreFoundation framework (Xamarin.Mac): the main queue runs work on the main loop.
using System;

namespace CoreFoundation
{
    public class DispatchQueue
    {
        public static DispatchQueue MainQueue { get; } = new DispatchQueue();

        public void DispatchAsync(Action action) => AppKit.MainLoop.BeginInvoke(action);
    }
}
