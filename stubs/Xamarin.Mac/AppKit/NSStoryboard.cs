// Stand-in for Apple's AppKit framework (Xamarin.Mac): storyboards read from the program's Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Foundation;

namespace AppKit
{
    public class NSStoryboard : NSObject
    {
        static readonly Dictionary<string, NSStoryboard> loaded = new Dictionary<string, NSStoryboard>();

        NSStoryboard(string name, XDocument document)
        {
            Name = name;
            Loader = new StoryboardLoader(this, document);
        }

        public string Name { get; }
        internal StoryboardLoader Loader { get; }

        public static NSStoryboard FromName(string name, NSBundle storyboardBundleOrNil)
        {
            lock (loaded)
            {
                if (!loaded.TryGetValue(name, out var storyboard))
                {
                    var path = Path.Combine(NSBundle.MainBundle.ResourcePath, name + ".storyboard");
                    storyboard = new NSStoryboard(name, XDocument.Load(path));
                    loaded[name] = storyboard;
                }
                return storyboard;
            }
        }

        public NSObject InstantiateControllerWithIdentifier(string identifier) => Loader.InstantiateWithIdentifier(identifier);

        public NSObject InstantiateInitialController() => Loader.InstantiateInitial();
    }

    public class NSStoryboardSegue : NSObject
    {
        public NSStoryboardSegue(string identifier, NSObject destinationController)
        {
            Identifier = identifier;
            DestinationController = destinationController;
        }

        public string Identifier { get; }
        public NSObject DestinationController { get; }
    }
}
