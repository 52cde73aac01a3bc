// Stand-in for Apple's AppKit framework (Xamarin.Mac): view controllers load their views from the storyboard on first use.
using System;
using System.Collections.Generic;
using Foundation;

namespace AppKit
{
    public class NSViewController : NSResponder
    {
        NSView view;
        bool loading;
        readonly List<NSViewController> children = new List<NSViewController>();

        public NSViewController() { }
        public NSViewController(IntPtr handle) : base(handle) { }
        public NSViewController(NSCoder coder) : base(coder) { }
        public NSViewController(string nibNameOrNull, NSBundle nibBundleOrNull) { NibName = nibNameOrNull; }

        /// <summary>The nib the view comes from: the stand-in reads it as the Main storyboard's scene of that identifier.</summary>
        public string NibName { get; }

        internal StoryboardLoader.SceneObject Scene { get; set; }

        public NSStoryboard Storyboard { get; internal set; }
        public virtual string Title { get; set; }
        public NSViewController ParentViewController { get; private set; }
        public NSViewController[] ChildViewControllers => children.ToArray();
        public bool ViewLoaded => view != null;
        internal bool Appeared { get; set; }

        public virtual NSView View
        {
            get
            {
                if (view == null && !loading)
                {
                    loading = true;
                    LoadView();
                    loading = false;
                    if (view != null)
                    {
                        view.Controller = this;
                        ViewDidLoad();
                        Scene?.Loader.FinishViewLoad(this);
                    }
                }
                return view;
            }
            set
            {
                view = value;
                if (value != null)
                {
                    value.Controller = this;
                }
            }
        }

        public virtual void LoadView()
        {
            if (Scene == null && NibName != null)
            {
                Scene = NSStoryboard.FromName("Main", null).Loader.SceneForNib(this, NibName);
            }
            if (Scene != null)
            {
                view = Scene.Loader.LoadControllerView(this);
            }
            else
            {
                view = new NSView();
            }
        }

        public virtual void ViewDidLoad() { }
        public virtual void ViewWillAppear() { }
        public virtual void ViewDidAppear() { }
        public virtual void ViewDidDisappear() { }

        public void AddChildViewController(NSViewController childViewController)
        {
            childViewController.RemoveFromParentViewController();
            children.Add(childViewController);
            childViewController.ParentViewController = this;
        }

        public void RemoveFromParentViewController()
        {
            ParentViewController?.children.Remove(this);
            ParentViewController = null;
        }

        public virtual void PrepareForSegue(NSStoryboardSegue segue, NSObject sender) { }

        /// <summary>Runs the segue of that identifier found in this controller's scene.</summary>
        public virtual void PerformSegue(string identifier, NSObject sender)
        {
            if (Scene == null)
            {
                throw new InvalidOperationException($"{GetType().Name} has no storyboard scene for segue {identifier}");
            }
            Scene.Loader.PerformSegue(this, Scene, identifier, sender);
        }

        /// <summary>Shows the controller in a window of its own, the way a sheet or modal window appears.</summary>
        public void PresentViewControllerAsSheet(NSViewController viewController) => PresentInWindow(viewController);
        public void PresentViewControllerAsModalWindow(NSViewController viewController) => PresentInWindow(viewController);

        void PresentInWindow(NSViewController viewController)
        {
            var window = new NSWindow { Title = viewController.Title ?? string.Empty };
            window.ContentViewController = viewController;
            window.MakeKeyAndOrderFront(this);
        }
    }
}
