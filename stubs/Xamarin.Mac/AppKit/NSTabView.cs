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
        public NSTabViewItem(NSObject identifier) { Identifier = identifier; }

        public NSObject Identifier { get; set; }
        public virtual string Label { get; set; } = string.Empty;
        public NSViewController ViewController { get; set; }
        public NSView View { get => ViewController?.View; }
        public NSTabView TabView { get; internal set; }
        public NSImage Image { get; set; }
        public string ToolTip { get; set; }
    }

    public class NSTabView : NSView
    {
        readonly List<NSTabViewItem> items = new List<NSTabViewItem>();

        public NSTabView() { }
        public NSTabView(IntPtr handle) : base(handle) { }

        public NSTabViewItem[] Items => items.ToArray();
        public NSTabViewItem Selected { get; private set; }
        public nint Count => items.Count;

        /// <summary>The tab view controller that decides and follows the selection.</summary>
        internal NSTabViewController Owner { get; set; }

        public void Add(NSTabViewItem tabViewItem) => Insert(tabViewItem, items.Count);

        public void Insert(NSTabViewItem tabViewItem, nint index)
        {
            items.Insert((int)index, tabViewItem);
            tabViewItem.TabView = this;
        }

        public void Remove(NSTabViewItem tabViewItem)
        {
            items.Remove(tabViewItem);
            tabViewItem.TabView = null;
        }

        public nint IndexOf(NSTabViewItem tabViewItem) => items.IndexOf(tabViewItem);

        public nint IndexOf(NSObject identifier) => items.FindIndex(i => Equals(i.Identifier, identifier));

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
            Owner?.WillSelect(this, tabViewItem);
            var previous = Selected;
            Selected = tabViewItem;
            Owner?.ShowSelected(previous, tabViewItem);
            Owner?.DidSelect(this, tabViewItem);
        }

        internal override void LoadArchived(StoryboardLoader loader, XElement element)
        {
            base.LoadArchived(loader, element);
        }
    }

    public class NSTabViewController : NSViewController
    {
        readonly List<NSTabViewItem> pending = new List<NSTabViewItem>();

        public NSTabViewController() { }
        public NSTabViewController(IntPtr handle) : base(handle) { }
        public NSTabViewController(NSCoder coder) : base(coder) { }
        public NSTabViewController(string nibNameOrNull, NSBundle nibBundleOrNull) : base(nibNameOrNull, nibBundleOrNull) { }

        public NSTabView TabView { get; set; }

        public NSTabViewItem[] TabViewItems => View is NSTabView tabView ? tabView.Items : pending.ToArray();

        public nint SelectedTabViewItemIndex
        {
            get => View is NSTabView tabView && tabView.Selected != null ? tabView.IndexOf(tabView.Selected) : -1;
            set => (View as NSTabView)?.SelectAt(value);
        }

        public void AddTabViewItem(NSTabViewItem tabViewItem)
        {
            if (ViewLoaded && View is NSTabView tabView)
            {
                tabView.Add(tabViewItem);
            }
            else
            {
                pending.Add(tabViewItem);
            }
            if (tabViewItem.ViewController != null)
            {
                AddChildViewController(tabViewItem.ViewController);
            }
        }

        public virtual bool ShouldSelectTabViewItem(NSTabView tabView, NSTabViewItem item) => true;
        public virtual void WillSelect(NSTabView tabView, NSTabViewItem item) { }
        public virtual void DidSelect(NSTabView tabView, NSTabViewItem item) { }

        public override void LoadView()
        {
            base.LoadView();
            var tabView = (NSTabView)base.View ?? new NSTabView();
            if (base.View == null)
            {
                View = tabView;
            }
            tabView.Owner = this;
            TabView ??= tabView;
            foreach (var item in pending)
            {
                tabView.Add(item);
            }
            pending.Clear();
        }

        /// <summary>Puts the selected item's view in the tab view, with the appearance calls when the window is shown.</summary>
        internal void ShowSelected(NSTabViewItem previous, NSTabViewItem selected)
        {
            var tabView = (NSTabView)View;
            var visible = Appeared;
            if (previous?.ViewController != null)
            {
                if (visible)
                {
                    Lifecycle.Disappear(previous.ViewController);
                }
                previous.ViewController.View.RemoveFromSuperview();
            }
            if (selected.ViewController != null)
            {
                tabView.AddSubview(selected.ViewController.View);
                if (visible)
                {
                    Lifecycle.Appear(selected.ViewController);
                }
            }
        }
    }
}
