// Stand-in for Apple's Foundation framework (Xamarin.Mac): plain in-memory objects, no Objective-C runtime.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Foundation
{
    public class NSObject : IDisposable, IEquatable<NSObject>
    {
        static long s_nextHandle;
        readonly Dictionary<string, NSObject> keyValues = new Dictionary<string, NSObject>();

        public IntPtr Handle { get; private set; }

        public NSObject()
        {
            Handle = new IntPtr(Interlocked.Increment(ref s_nextHandle));
        }

        /// <summary>Wraps an object the storyboard loader already made: its archived values are applied first.</summary>
        public NSObject(IntPtr handle)
        {
            Handle = handle;
            AppKit.StoryboardLoader.ApplyArchivedValues(this);
        }

        public NSObject(NSCoder coder) : this(coder.ObjectHandle)
        {
        }

        internal static IntPtr NewHandle() => new IntPtr(Interlocked.Increment(ref s_nextHandle));

        public virtual void AwakeFromNib()
        {
        }

        public virtual NSObject ValueForKey(NSString key)
        {
            keyValues.TryGetValue(key.ToString(), out var value);
            return value;
        }

        public virtual void SetValueForKey(NSObject value, NSString key)
        {
            keyValues[key.ToString()] = value;
        }

        public static NSObject FromObject(object obj)
        {
            switch (obj)
            {
                case null: return null;
                case NSObject o: return o;
                case string s: return new NSString(s);
                case bool b: return NSNumber.FromBoolean(b);
                case int i: return NSNumber.FromInt32(i);
                case long l: return NSNumber.FromInt64(l);
                case float f: return NSNumber.FromFloat(f);
                case double d: return NSNumber.FromDouble(d);
                default: return new NSString(obj.ToString());
            }
        }

        public void InvokeOnMainThread(Action action) => AppKit.MainLoop.Invoke(action);

        public void BeginInvokeOnMainThread(Action action) => AppKit.MainLoop.BeginInvoke(action);

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public virtual bool Equals(NSObject other) => ReferenceEquals(this, other);

        public override string ToString() => GetType().Name;
    }

    /// <summary>Carries the handle of an object being loaded from a storyboard.</summary>
    public class NSCoder : NSObject
    {
        internal NSCoder(IntPtr objectHandle) { ObjectHandle = objectHandle; }
        internal IntPtr ObjectHandle { get; }
    }
}
