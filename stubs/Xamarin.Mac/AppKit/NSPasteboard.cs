// Stand-in for Apple's AppKit framework (Xamarin.Mac): the pasteboard keeps its strings in memory; dragging hands over one.
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    /// <summary>An object that can be written to a pasteboard as text.</summary>
    public interface INSPasteboardWriting
    {
    }

    public class NSPasteboard : NSObject
    {
        public static readonly NSString NSPasteboardTypeFileUrl = new NSString("public.file-url");
        public static readonly NSString NSPasteboardTypeString = new NSString("public.utf8-plain-text");

        public static NSPasteboard GeneralPasteboard { get; } = new NSPasteboard();

        readonly List<NSPasteboardItem> items = new List<NSPasteboardItem>();

        /// <summary>Rises each time the contents are cleared.</summary>
        public nint ChangeCount { get; private set; }

        public NSPasteboardItem[] PasteboardItems
        {
            get { lock (items) return items.ToArray(); }
        }

        public nint ClearContents()
        {
            lock (items)
            {
                items.Clear();
                return ++ChangeCount;
            }
        }

        public bool SetStringForType(string str, string dataType)
        {
            lock (items)
            {
                var item = new NSPasteboardItem();
                item.SetStringForType(str, dataType);
                items.Add(item);
                return true;
            }
        }

        /// <summary>Adds an item for each object, holding its text as a string, and prints the text.</summary>
        public bool WriteObjects(INSPasteboardWriting[] objects)
        {
            foreach (var obj in objects)
            {
                StandIn.Output.WriteLine($"[pasteboard] {obj}");
                SetStringForType(obj.ToString(), NSPasteboardTypeString.ToString());
            }
            return true;
        }

        /// <summary>Only strings can be read: the class asked for must be NSString.</summary>
        public bool CanReadObjectForClasses(Class[] classArray, NSDictionary options) => ReadObjectsForClasses(classArray, options).Length > 0;

        public NSObject[] ReadObjectsForClasses(Class[] classArray, NSDictionary options)
        {
            if (!classArray.Any(c => c.Name == nameof(NSString)))
            {
                return new NSObject[0];
            }
            return PasteboardItems.Select(i => i.GetStringForType(NSPasteboardTypeString.ToString())).Where(s => s != null).Select(s => (NSObject)new NSString(s)).ToArray();
        }
    }

    public class NSPasteboardItem : NSObject
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public string[] Types => values.Keys.ToArray();

        public bool SetStringForType(string str, string type)
        {
            values[type] = str;
            return true;
        }

        public string GetStringForType(string type) => values.TryGetValue(type, out var value) ? value : null;
    }

    /// <summary>What is dragged onto a view: its pasteboard.</summary>
    public class NSDraggingInfo : NSObject
    {
        public NSPasteboard DraggingPasteboard { get; }
    }
}
