// Stand-in for Apple's Foundation framework (Xamarin.Mac): user defaults and threads kept in memory.
using System.Collections.Generic;

namespace Foundation
{
    public class NSUserDefaults : NSObject
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static NSUserDefaults StandardUserDefaults { get; } = new NSUserDefaults();

        public string StringForKey(string defaultName)
        {
            lock (values) return values.TryGetValue(defaultName, out var value) ? value : null;
        }
    }

    public class NSThread : NSObject
    {
        public static NSThread Current => new NSThread();

        public bool IsMainThread => AppKit.MainLoop.OnMainThread;
    }
}
