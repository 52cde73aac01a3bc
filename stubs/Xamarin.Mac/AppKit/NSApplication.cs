// Stand-in for Apple's AppKit framework (Xamarin.Mac): the application, its delegate and the action dispatch of the responder chain.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    public class NSApplicationDelegate : NSObject
    {
        public virtual void DidFinishLaunching(NSNotification notification) { }
        public virtual void WillTerminate(NSNotification notification) { }
        public virtual bool ApplicationShouldTerminateAfterLastWindowClosed(NSApplication sender) => false;
        public virtual void DidBecomeActive(NSNotification notification) { }
        public virtual void DidResignActive(NSNotification notification) { }
    }

    public class NSApplication : NSResponder
    {
        static NSApplication shared;

        /// <summary>Made on first use when Init was not called; then work is run on the calling thread.</summary>
        public static NSApplication SharedApplication { get => shared ??= new NSApplication(); private set => shared = value; }

        public NSApplicationDelegate Delegate { get; set; }
        public NSMenu MainMenu { get; set; }

        public NSWindow KeyWindow => NSWindow.Visible.LastOrDefault();

        /// <summary>Makes the shared application and takes the calling thread as the main thread.</summary>
        public static void Init()
        {
            SharedApplication = new NSApplication();
            NSWindow.Visible.Clear();
            MainLoop.Attach();
        }

        /// <summary>Loads the Main storyboard's application scene, launches its delegate and runs the main loop until Terminate.</summary>
        public static void Main(string[] args)
        {
            StoryboardLoader.ProgramAssembly ??= Assembly.GetCallingAssembly();
            MainLoop.Running = true;
            var storyboard = NSStoryboard.FromName("Main", null);
            storyboard.Loader.LoadApplicationScene(SharedApplication);
            SharedApplication.Delegate?.DidFinishLaunching(new NSNotification("NSApplicationDidFinishLaunchingNotification", SharedApplication));
            SharedApplication.Delegate?.DidBecomeActive(new NSNotification("NSApplicationDidBecomeActiveNotification", SharedApplication));
            MainLoop.Run();
        }

        [Export("terminate:")]
        public void Terminate(NSObject sender)
        {
            if (MainLoop.Stopping)
            {
                return;
            }
            Delegate?.WillTerminate(new NSNotification("NSApplicationWillTerminateNotification", this));
            StandIn.Output.WriteLine("[terminated]");
            MainLoop.Stop();
        }

        /// <summary>
        /// Calls the method exported under the selector on the target, or on the first object of the sender's
        /// responder chain that has one: its views' controllers, the window, its delegate and controller, the application and its delegate.
        /// </summary>
        public bool SendAction(Selector theAction, NSObject theTarget, NSObject sender)
        {
            if (theTarget != null)
            {
                return Perform(theTarget, theAction.Name, sender);
            }
            var view = sender as NSView;
            NSWindow window = view?.Window;
            for (var v = view; v != null; v = v.Superview)
            {
                if (v.Controller != null && Perform(v.Controller, theAction.Name, sender))
                {
                    return true;
                }
            }
            foreach (var responder in new NSObject[] { window, window?.Delegate, window?.WindowController, this, Delegate })
            {
                if (responder != null && Perform(responder, theAction.Name, sender))
                {
                    return true;
                }
            }
            return false;
        }

        internal static bool Perform(NSObject target, string selector, NSObject sender)
        {
            var method = FindExport(target.GetType(), selector);
            if (method == null)
            {
                return false;
            }
            method.Invoke(target, method.GetParameters().Length == 1 ? new object[] { sender } : null);
            return true;
        }

        internal static MethodInfo FindExport(Type type, string selector)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.GetCustomAttributes<ExportAttribute>().Any(a => a.Selector == selector));
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }
    }

    public class NSMenu : NSObject
    {
        public NSMenu() { }
        public NSMenu(IntPtr handle) : base(handle) { }
        public NSMenu(string title) { Title = title; }

        public string Title { get; set; } = string.Empty;
        public NSMenuItem[] Items { get; set; } = new NSMenuItem[0];
        public CGSize Size => new CGSize(200, 22 * Items.Length);

        public void InsertItem(NSMenuItem newItem, nint index)
        {
            var items = new System.Collections.Generic.List<NSMenuItem>(Items);
            items.Insert((int)index, newItem);
            Items = items.ToArray();
        }

        public void AddItem(NSMenuItem newItem) => InsertItem(newItem, Items.Length);

        public NSMenuItem ItemAt(nint index) => index >= 0 && index < Items.Length ? Items[index] : null;

        /// <summary>
        /// Prints the shown items, numbered, and chooses the one whose number is typed (an item with a submenu pops
        /// that up); any other line, or the end of input, closes the menu.
        /// </summary>
        public bool PopUpMenu(NSMenuItem item, CGPoint location, NSView view)
        {
            var shown = Array.FindAll(Items, i => !i.Hidden);
            StandIn.Output.WriteLine($"[menu] {Title}");
            for (int i = 0; i < shown.Length; i++)
            {
                StandIn.Output.WriteLine($"  {i + 1}) {shown[i].Title}{(shown[i].State == NSCellStateValue.On ? " on" : string.Empty)}");
            }
            if (int.TryParse(MainLoop.ReadLine()?.Trim(), out var choice) && choice >= 1 && choice <= shown.Length)
            {
                var chosen = shown[choice - 1];
                if (chosen.Submenu != null)
                {
                    return chosen.Submenu.PopUpMenu(null, location, view);
                }
                chosen.Activate();
            }
            return true;
        }
    }

    public class NSMenuItem : NSObject
    {
        EventHandler activated;

        public NSMenuItem() { }
        public NSMenuItem(IntPtr handle) : base(handle) { }
        public NSMenuItem(string title) { Title = title ?? string.Empty; }
        public NSMenuItem(string title, EventHandler handler) : this(title) { activated = handler; }

        public string Title { get; set; } = string.Empty;
        public NSMenu Submenu { get; set; }
        public Selector Action { get; set; }
        public NSObject Target { get; set; }
        public bool Hidden { get; set; }
        public nint Tag { get; set; }
        public NSCellStateValue State { get; set; }
        public NSImage Image { get; set; }

        internal void Activate()
        {
            activated?.Invoke(this, EventArgs.Empty);
            if (Action != null)
            {
                NSApplication.SharedApplication.SendAction(Action, Target, this);
            }
        }
    }

    public class NSScreen : NSObject
    {
        public static NSScreen MainScreen { get; } = new NSScreen();
        public static NSScreen[] Screens { get; } = { MainScreen };

        public nfloat BackingScaleFactor => 2;

        public CoreGraphics.CGRect Frame => new CoreGraphics.CGRect(0, 0, 1920, 1080);
        public CoreGraphics.CGRect VisibleFrame => new CoreGraphics.CGRect(0, 0, 1920, 1055);
    }

    public class NSWorkspace : NSObject
    {
        public static NSWorkspace SharedWorkspace { get; } = new NSWorkspace();

        /// <summary>Prints the address it is asked to open.</summary>
        public bool OpenUrl(NSUrl url)
        {
            StandIn.Output.WriteLine($"[open url] {url}");
            return true;
        }

        /// <summary>Prints the file it is asked to open.</summary>
        public bool OpenFile(string fullPath)
        {
            StandIn.Output.WriteLine($"[open file] {fullPath}");
            return File.Exists(fullPath) || Directory.Exists(fullPath);
        }
    }

    public class NSAlert : NSObject
    {
        readonly System.Collections.Generic.List<NSButton> buttons = new System.Collections.Generic.List<NSButton>();

        public string MessageText { get; set; } = string.Empty;
        public string InformativeText { get; set; } = string.Empty;
        public NSAlertStyle AlertStyle { get; set; }
        public NSWindow Window { get; } = new NSWindow();

        public NSButton AddButton(string title)
        {
            var button = new NSButton { Title = title };
            buttons.Add(button);
            return button;
        }

        /// <summary>Prints the alert and takes the number of the button typed; the first button once input has ended.</summary>
        public nint RunModal()
        {
            if (buttons.Count == 0)
            {
                AddButton("OK");
            }
            StandIn.Output.WriteLine($"[alert] {MessageText}");
            if (!string.IsNullOrEmpty(InformativeText))
            {
                StandIn.Output.WriteLine($"  {InformativeText}");
            }
            for (int i = 0; i < buttons.Count; i++)
            {
                StandIn.Output.WriteLine($"  {i + 1}) {buttons[i].Title}");
            }
            int choice = 1;
            string line;
            while ((line = MainLoop.ReadLine()) != null)
            {
                if (int.TryParse(line.Trim(), out choice) && choice >= 1 && choice <= buttons.Count)
                {
                    break;
                }
                StandIn.Output.WriteLine($"  type a number from 1 to {buttons.Count}");
                choice = 1;
            }
            // AppKit numbers the buttons' responses from 1000 (NSAlertFirstButtonReturn).
            return 1000 + choice - 1;
        }
    }

    /// <summary>
    /// The file chooser: prints its request and takes the path typed on the next line; an empty
    /// line or the end of input cancels it.
    /// </summary>
    public class NSOpenPanel : NSObject
    {
        public bool ShowsResizeIndicator { get; set; }
        public bool ShowsHiddenFiles { get; set; }
        public bool CanChooseDirectories { get; set; }
        public bool CanCreateDirectories { get; set; }
        public bool CanChooseFiles { get; set; } = true;
        public bool AllowsMultipleSelection { get; set; }
        public string NameFieldStringValue { get; set; }
        public NSUrl[] Urls { get; private set; } = new NSUrl[0];

        /// <summary>Takes a line of paths separated by "|"; an empty line or the end of input cancels it.</summary>
        public void BeginSheet(NSWindow window, Action<nint> resultHandler)
        {
            StandIn.Output.WriteLine("[open panel] type the paths of the files, separated by |");
            var paths = (MainLoop.ReadLine() ?? string.Empty).Split('|', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            Urls = Array.ConvertAll(paths, p => new NSUrl(new Uri(Path.GetFullPath(p)).AbsoluteUri));
            resultHandler((nint)(paths.Length > 0 ? NSModalResponse.OK : NSModalResponse.Cancel));
        }

        /// <summary>1 (OK) with the chosen path in Urls, else 0 (Cancel).</summary>
        public nint RunModal()
        {
            StandIn.Output.WriteLine($"[open panel] type the path of a {(CanChooseDirectories ? "folder" : "file")}");
            var path = MainLoop.ReadLine()?.Trim();
            if (string.IsNullOrEmpty(path) || !(CanChooseDirectories ? Directory.Exists(path) : File.Exists(path)))
            {
                return (nint)NSModalResponse.Cancel;
            }
            // Folder URLs end with a separator, as AppKit gives them.
            Urls = new[] { new NSUrl(new Uri(Path.GetFullPath(path) + (CanChooseDirectories ? "/" : string.Empty)).AbsoluteUri) };
            return (nint)NSModalResponse.OK;
        }
    }
}
