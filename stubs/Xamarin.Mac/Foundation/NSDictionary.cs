// Stand-in for Apple's Foundation framework (Xamarin.Mac): plain in-memory objects, no Objective-C runtime.
using System.Collections.Generic;

namespace Foundation
{
    public class NSDictionary : NSObject
    {
        protected readonly Dictionary<NSObject, NSObject> items = new Dictionary<NSObject, NSObject>();

        public static NSDictionary FromObjectsAndKeys(NSObject[] objects, NSObject[] keys)
        {
            var dictionary = new NSDictionary();
            for (int i = 0; i < keys.Length; i++)
            {
                dictionary.items[keys[i]] = objects[i];
            }
            return dictionary;
        }

        public NSObject this[NSObject key] => items.TryGetValue(key, out var value) ? value : null;
        public NSObject this[string key] => items.TryGetValue(new NSString(key), out var value) ? value : null;
        public NSObject this[NSString key] => this[(NSObject)key];
        public NSObject[] Keys => new List<NSObject>(items.Keys).ToArray();
        public bool TryGetValue(NSObject key, out NSObject value) => items.TryGetValue(key, out value);
    }

    public class NSArray : NSObject
    {
        readonly NSObject[] items;

        NSArray(NSObject[] items) { this.items = items; }

        public static NSArray FromNSObjects(params NSObject[] items) => new NSArray((NSObject[])items.Clone());

        public nuint Count => (nuint)items.Length;

        public T GetItem<T>(nuint index) where T : NSObject => (T)items[(int)index];
    }

    /// <summary>Nothing is autoreleased in the stand-in; the pool only marks a scope.</summary>
    public class NSAutoreleasePool : NSObject
    {
    }

    public class NSMutableDictionary<TKey, TValue> : NSDictionary, IEnumerable<KeyValuePair<TKey, TValue>> where TKey : NSObject where TValue : NSObject
    {
        public void Add(TKey key, TValue value) => items[key] = value;

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            foreach (var item in items)
            {
                yield return new KeyValuePair<TKey, TValue>((TKey)item.Key, (TValue)item.Value);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
