// Stand-in for Apple's Foundation framework (Xamarin.Mac): a notification centre that really delivers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Foundation
{
    public class NSNotification : NSObject
    {
        internal NSNotification(string name, NSObject obj, NSDictionary userInfo = null)
        {
            Name = name;
            Object = obj;
            UserInfo = userInfo;
        }

        public string Name { get; }
        public NSObject Object { get; }
        public NSDictionary UserInfo { get; }
    }

    public class NSNotificationCenter : NSObject
    {
        sealed class Observer : NSObject
        {
            public string Name;
            public Action<NSNotification> Handler;
            public NSObject FromObject;
        }

        readonly List<Observer> observers = new List<Observer>();

        public static NSNotificationCenter DefaultCenter { get; } = new NSNotificationCenter();

        public NSObject AddObserver(NSString aName, Action<NSNotification> notify, NSObject fromObject = null)
        {
            var observer = new Observer { Name = aName?.ToString(), Handler = notify, FromObject = fromObject };
            lock (observers)
            {
                observers.Add(observer);
            }
            return observer;
        }

        /// <summary>Removes an observer token, or every observer of a name when given the name.</summary>
        public void RemoveObserver(NSObject observer)
        {
            lock (observers)
            {
                observers.RemoveAll(o => ReferenceEquals(o, observer) || (observer is NSString name && o.Name == name.ToString()));
            }
        }

        public void PostNotificationName(string aName, NSObject anObject) => Post(aName, anObject);

        public void PostNotificationName(NSString aName, NSObject anObject) => Post(aName.ToString(), anObject);

        public void PostNotificationName(string aName, NSObject anObject, NSDictionary aUserInfo) => Post(aName, anObject, aUserInfo);

        void Post(string name, NSObject anObject, NSDictionary userInfo = null)
        {
            Observer[] targets;
            lock (observers)
            {
                targets = observers.Where(o => o.Name == name && (o.FromObject == null || ReferenceEquals(o.FromObject, anObject))).ToArray();
            }
            var notification = new NSNotification(name, anObject, userInfo);
            foreach (var observer in targets)
            {
                observer.Handler(notification);
            }
        }
    }
}
