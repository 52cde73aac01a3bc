// Stand-in for Apple's AppKit framework (Xamarin.Mac): the pasteboard keeps its strings in memory; dragging hands over one.
using System.Collections.Generic;
using System.Linq;
using Foundation;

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

        public NSPasteboardItem[] PasteboardItems
        {
            get { lock (items) return items.ToArray(); }
        }

        public nint ClearContents()
        {
            lock (items)
            {
                items.Clear();
                return 0;
            }
        }

        /// <summary>Adds an item for each object, holding its text as a string, and prints the text.</summary>
        public bool WriteObjects(INSPasteboardWriting[] objects)
        {
            lock (items)
            {
                foreach (var obj in objects)
                {
                    StandIn.Output.WriteLine($"[pasteboard] {obj}");
                    var item = new NSPasteboardItem();
                    item.SetStringForType(obj.ToString(), NSPasteboardTypeString.ToString());
                    items.Add(item);
                }
                return true;
            }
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
        public NSDraggingInfo(NSPasteboard pasteboard) { DraggingPasteboard = pasteboard; }

        public NSPasteboard DraggingPasteboard { get; }
    }
}
