// Stand-in for Apple's AppKit framework (Xamarin.Mac): tab views show the view of their selected item.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Foundation;

namespace AppKit
{
    public class NSTabViewItem : NSObject
    {
        public NSTabViewItem() { }
        public NSTabViewItem(IntPtr handle) : base(handle) { }

        public NSObject Identifier { get; set; }
        public virtual string Label { get; set; } = string.Empty;
        public NSViewController ViewController { get; set; }
    }

    public class NSTabView : NSView
    {
        readonly List<NSTabViewItem> items = new List<NSTabViewItem>();

        public NSTabView() { }
        public NSTabView(IntPtr handle) : base(handle) { }

        public NSTabViewItem[] Items => items.ToArray();
        public NSTabViewItem Selected { get; private set; }

        /// <summary>The tab view controller that decides and follows the selection.</summary>
        internal NSTabViewController Owner { get; set; }

        public void Add(NSTabViewItem tabViewItem) => items.Add(tabViewItem);

        public void SelectAt(nint index)
        {
            if (index >= 0 && index < items.Count)
            {
                Select(items[(int)index]);
            }
        }

        public void Select(NSTabViewItem tabViewItem)
        {
            if (tabViewItem == null || ReferenceEquals(tabViewItem, Selected))
            {
                return;
            }
            if (Owner != null && !Owner.ShouldSelectTabViewItem(this, tabViewItem))
            {
                return;
            }
            var previous = Selected;
            Selected = tabViewItem;
            Owner?.ShowSelected(previous, tabViewItem);
        }
    }

    public class NSTabViewController : NSViewController
    {
        public NSTabViewController() { }
        public NSTabViewController(IntPtr handle) : base(handle) { }
        public NSTabViewController(NSCoder coder) : base(coder) { }
        public NSTabViewController(string nibNameOrNull, NSBundle nibBundleOrNull) : base(nibNameOrNull, nibBundleOrNull) { }

        public NSTabView TabView { get; set; }

        public NSTabViewItem[] TabViewItems => ((NSTabView)View).Items;

        public virtual bool ShouldSelectTabViewItem(NSTabView tabView, NSTabViewItem item) => true;

        public override void LoadView()
        {
            base.LoadView();
            var tabView = (NSTabView)base.View;
            tabView.Owner = this;
            TabView ??= tabView;
        }

        /// <summary>Puts the selected item's view in the tab view, with the appearance calls when the window is shown.</summary>
        internal void ShowSelected(NSTabViewItem previous, NSTabViewItem selected)
        {
            var tabView = (NSTabView)View;
            if (previous?.ViewController != null)
            {
                if (Appeared)
                {
                    Lifecycle.Disappear(previous.ViewController);
                }
                previous.ViewController.View.RemoveFromSuperview();
            }
            if (selected.ViewController != null)
            {
                tabView.AddSubview(selected.ViewController.View);
                if (Appeared)
                {
                    Lifecycle.Appear(selected.ViewController);
                }
            }
        }
    }
}
