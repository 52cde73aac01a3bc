using System.Collections.Generic;
using System.Linq;
using Foundation;

namespace Common.Client.Mac.Extensions
{
    /// <summary>
    /// NSDictionary copies of .NET dictionaries.
    /// </summary>
    public static class DictionaryExtension
    {
        public static NSDictionary ToNSDictionary(this Dictionary<string, string> dictionary)
        {
            return NSDictionary.FromObjectsAndKeys(
                dictionary.Values.Select(v => (NSObject)new NSString(v)).ToArray(),
                dictionary.Keys.Select(k => (NSObject)new NSString(k)).ToArray());
        }
    }
}
