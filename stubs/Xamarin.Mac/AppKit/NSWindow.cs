// Stand-in for Apple's AppKit framework (Xamarin.Mac): windows are kept in a list and printed on the console when shown.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSWindowDelegate : NSObject
    {
        public virtual bool WindowShouldClose(NSObject sender) => true;
    }

    public class NSWindow : NSResponder
    {
        internal static readonly List<NSWindow> Visible = new List<NSWindow>();

        public static readonly NSString DidMoveNotification = new NSString("NSWindowDidMoveNotification");

        NSViewController contentViewController;
        NSView contentView = new NSView();
        readonly NSView titleBarView = new NSView();
        readonly NSButton[] standardButtons = { new NSButton() };
        CGRect frame = new CGRect(0, 0, 480, 270);

        public NSWindow()
        {
            SetUp();
        }

        public NSWindow(IntPtr handle) : base(handle)
        {
            SetUp();
        }

        public NSWindow(CGRect contentRect, NSWindowStyle aStyle, NSBackingStore bufferingType, bool deferCreation)
        {
            frame = contentRect;
            StyleMask = aStyle;
            SetUp();
        }

        public NSWindow(NSCoder coder) : base(coder)
        {
            SetUp();
        }

        void SetUp()
        {
            titleBarView.OwnerWindow = this;
            contentView.OwnerWindow = this;
            titleBarView.Frame = new CGRect(0, 0, frame.Width, 28);
            foreach (var button in standardButtons)
            {
                if (button.Superview == null)
                {
                    titleBarView.AddSubview(button);
                }
            }
        }

        public string Title { get; set; } = string.Empty;
        public CGRect Frame => frame;
        public NSWindowDelegate Delegate { get; set; }
        public NSWindowController WindowController { get; internal set; }
        public bool IsVisible => Visible.Contains(this);
        public virtual bool CanBecomeKeyWindow => true;
        public virtual bool CanBecomeMainWindow => true;
        public NSWindowStyle StyleMask { get; set; } = NSWindowStyle.Titled | NSWindowStyle.Closable;
        public NSWindowTitleVisibility TitleVisibility { get; set; }
        public bool TitlebarAppearsTransparent { get; set; }
        public NSColor BackgroundColor { get; set; }
        public bool IsOpaque { get; set; } = true;
        public NSWindowLevel Level { get; set; }
        public nfloat AlphaValue { get; set; } = 1;
        public bool HasShadow { get; set; } = true;

        public NSView ContentView
        {
            get => contentView;
            set
            {
                if (contentView != null)
                {
                    contentView.OwnerWindow = null;
                }
                contentView = value;
                if (value != null)
                {
                    value.RemoveFromSuperview();
                    value.OwnerWindow = this;
                }
            }
        }

        public NSResponder FirstResponder { get; private set; }

        public bool MakeFirstResponder(NSResponder aResponder)
        {
            FirstResponder = aResponder;
            return true;
        }

        public NSViewController ContentViewController
        {
            get => contentViewController;
            set
            {
                contentViewController = value;
                ContentView = value?.View;
            }
        }

        /// <summary>The title bar view, reached as the superview of the standard buttons.</summary>
        internal NSView TitleBarView => titleBarView;

        public NSButton StandardWindowButton(NSWindowButton button) => standardButtons[(int)button];

        public void SetFrame(CGRect frameRect, bool display) => frame = frameRect;

        /// <summary>Centres the window on the screen, a little above the middle as AppKit does.</summary>
        public void Center()
        {
            var screen = NSScreen.MainScreen.VisibleFrame;
            frame = new CGRect((screen.Width - frame.Width) / 2, (screen.Height - frame.Height) * 2 / 3, frame.Width, frame.Height);
        }

        public void SetFrameTopLeftPoint(CGPoint point) => frame = new CGRect(point.X, point.Y - frame.Height, frame.Width, frame.Height);

        public void MakeKeyAndOrderFront(NSObject sender)
        {
            bool wasVisible = IsVisible;
            Visible.Remove(this);
            Visible.Add(this);
            if (!wasVisible)
            {
                if (contentViewController != null)
                {
                    Lifecycle.Appear(contentViewController);
                }
                StandIn.Print(this);
            }
        }

        public virtual void Close()
        {
            if (!IsVisible)
            {
                return;
            }
            Hide();
            StandIn.Output.WriteLine($"[window closed] {Title}");
            var app = NSApplication.SharedApplication;
            if (Visible.Count == 0 && app?.Delegate != null && app.Delegate.ApplicationShouldTerminateAfterLastWindowClosed(app))
            {
                app.Terminate(this);
            }
        }

        void Hide()
        {
            if (Visible.Remove(this) && contentViewController != null)
            {
                Lifecycle.Disappear(contentViewController);
            }
        }

        internal void LoadArchived(StoryboardLoader loader, XElement element)
        {
            Title = (string)element.Attribute("title") ?? string.Empty;
            var rect = element.Elements("rect").FirstOrDefault(r => (string)r.Attribute("key") == "contentRect");
            if (rect != null)
            {
                frame = StoryboardLoader.ReadRect(rect);
            }
            var view = element.Elements().FirstOrDefault(e => (string)e.Attribute("key") == "contentView");
            if (view != null && loader.Create(view) is NSView content)
            {
                ContentView = content;
            }
        }
    }

    /// <summary>Calls the appearance methods down the shown controllers: embedded children and the selected tab.</summary>
    internal static class Lifecycle
    {
        public static void Appear(NSViewController controller)
        {
            controller.ViewWillAppear();
            controller.Appeared = true;
            foreach (var child in Shown(controller))
            {
                Appear(child);
            }
            controller.ViewDidAppear();
        }

        public static void Disappear(NSViewController controller)
        {
            foreach (var child in Shown(controller))
            {
                Disappear(child);
            }
            controller.Appeared = false;
            controller.ViewDidDisappear();
        }

        static IEnumerable<NSViewController> Shown(NSViewController controller)
        {
            if (controller is NSTabViewController tabs)
            {
                var selected = tabs.ViewLoaded ? ((NSTabView)tabs.View).Selected?.ViewController : null;
                return selected == null ? Enumerable.Empty<NSViewController>() : new[] { selected };
            }
            return controller.ChildViewControllers;
        }
    }

    public class NSWindowController : NSResponder
    {
        NSWindow window;
        bool loading;

        public NSWindowController() { }
        public NSWindowController(IntPtr handle) : base(handle) { }
        public NSWindowController(NSCoder coder) : base(coder) { }
        public NSWindowController(string windowNibName) { }
        public NSWindowController(NSWindow window) { this.window = window; window.WindowController = this; }

        internal StoryboardLoader.SceneObject Scene { get; set; }

        public NSStoryboard Storyboard { get; internal set; }

        public NSWindow Window
        {
            get
            {
                if (window == null && !loading && Scene != null)
                {
                    loading = true;
                    window = Scene.Loader.LoadWindow(this);
                    loading = false;
                    WindowDidLoad();
                }
                return window;
            }
            set => window = value;
        }

        public NSViewController ContentViewController
        {
            get => Window?.ContentViewController;
            set => Window.ContentViewController = value;
        }

        public virtual void WindowDidLoad() { }

        public virtual void ShowWindow(NSObject sender) => Window?.MakeKeyAndOrderFront(sender);

        public virtual void Close() => Window?.Close();
    }
}
