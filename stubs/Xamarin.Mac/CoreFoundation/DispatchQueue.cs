// Stand-in for Apple's CoreFoundation framework (Xamarin.Mac): the main queue runs work on the main loop.
using System;

namespace CoreFoundation
{
    public class DispatchQueue
    {
        readonly bool main;

        DispatchQueue(bool main) { this.main = main; }

        public static DispatchQueue MainQueue { get; } = new DispatchQueue(true);
        public static DispatchQueue DefaultGlobalQueue { get; } = new DispatchQueue(false);

        public void DispatchAsync(Action action)
        {
            if (main)
            {
                AppKit.MainLoop.BeginInvoke(action);
            }
            else
            {
                System.Threading.Tasks.Task.Run(action);
            }
        }

        public void DispatchSync(Action action)
        {
            if (main)
            {
                AppKit.MainLoop.Invoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
