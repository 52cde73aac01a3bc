using System.Collections.Generic;
using System.Linq;
using Foundation;

namespace Common.Client.Mac.Extensions
{
    public static class DictionaryExtension
    {
        /// <summary>An NSDictionary of NSString keys and values.</summary>
        public static NSDictionary ToNSDictionary(this Dictionary<string, string> dictionary)
        {
            return NSDictionary.FromObjectsAndKeys(dictionary.Values.Select(v => (NSObject)new NSString(v)).ToArray(),
                                                   dictionary.Keys.Select(k => (NSObject)new NSString(k)).ToArray());
        }
    }
}
