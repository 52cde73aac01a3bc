// Stand-in for Apple's AppKit framework (Xamarin.Mac): a view tree kept in memory; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSView : NSResponder
    {
        readonly List<NSView> subviews = new List<NSView>();
        CGRect frame;

        public NSView() { }
        public NSView(CGRect frameRect) { frame = frameRect; }
        public NSView(IntPtr handle) : base(handle) { }
        public NSView(NSCoder coder) : base(coder) { }

        public virtual CGRect Frame { get => frame; set => frame = value; }
        public virtual CGRect Bounds { get => new CGRect(0, 0, frame.Width, frame.Height); set => frame.Size = value.Size; }
        public NSView[] Subviews => subviews.ToArray();
        public NSView Superview { get; private set; }
        public virtual bool Hidden { get; set; }
        public bool NeedsDisplay { get; set; }
        public nfloat AlphaValue { get; set; } = 1;
        public string Identifier { get; set; }
        public virtual string ToolTip { get; set; }
        public bool TranslatesAutoresizingMaskIntoConstraints { get; set; } = true;
        public NSLayoutDimension HeightAnchor { get; } = new NSLayoutDimension();
        public NSLayoutDimension WidthAnchor { get; } = new NSLayoutDimension();
        public NSLayoutXAxisAnchor LeadingAnchor { get; } = new NSLayoutXAxisAnchor();
        public NSLayoutXAxisAnchor TrailingAnchor { get; } = new NSLayoutXAxisAnchor();
        public NSLayoutYAxisAnchor TopAnchor { get; } = new NSLayoutYAxisAnchor();
        public NSLayoutYAxisAnchor BottomAnchor { get; } = new NSLayoutYAxisAnchor();
        public NSLayoutGuide SafeAreaLayoutGuide { get; } = new NSLayoutGuide();

        /// <summary>The window whose content or title bar holds this view.</summary>
        public NSWindow Window => Superview != null ? Superview.Window : OwnerWindow;
        internal NSWindow OwnerWindow { get; set; }

        /// <summary>The controller whose view this is; it comes next in the responder chain.</summary>
        internal NSViewController Controller { get; set; }

        public virtual void AddSubview(NSView aView)
        {
            aView.RemoveFromSuperview();
            subviews.Add(aView);
            aView.Superview = this;
        }

        public virtual void RemoveFromSuperview()
        {
            Superview?.subviews.Remove(this);
            Superview = null;
        }

        public virtual void Layout() { }
        public bool WantsLayer { get; set; }
        public CoreAnimation.CALayer Layer { get; set; } = new CoreAnimation.CALayer();
        public void AddTrackingArea(NSTrackingArea area) { }
        public void RegisterForDraggedTypes(string[] newTypes) { }
        public virtual NSDragOperation DraggingEntered(NSDraggingInfo sender) => NSDragOperation.None;
        public virtual void DraggingExited(NSDraggingInfo sender) { }
        public virtual bool PerformDragOperation(NSDraggingInfo sender) => false;
        public virtual void ConcludeDragOperation(NSDraggingInfo sender) { }
        public void AddCursorRect(CGRect rect, NSCursor cursor) { }
        public virtual void ResetCursorRects() { }
        public virtual void DrawRect(CGRect dirtyRect) { }

        /// <summary>Reads the frame, visibility, identifier and subviews that the storyboard holds.</summary>
        internal virtual void LoadArchived(StoryboardLoader loader, XElement element)
        {
            var rect = element.Elements("rect").FirstOrDefault(r => (string)r.Attribute("key") == "frame");
            if (rect != null)
            {
                frame = StoryboardLoader.ReadRect(rect);
            }
            Hidden = StoryboardLoader.IsYes(element, "hidden");
            Identifier = (string)element.Attribute("identifier");
            ToolTip = (string)element.Attribute("toolTip");
            var children = element.Element("subviews");
            if (children != null)
            {
                foreach (var child in children.Elements())
                {
                    if (loader.Create(child) is NSView view)
                    {
                        AddSubview(view);
                    }
                }
            }
        }
    }

    public class NSLayoutDimension : NSObject
    {
        public NSLayoutConstraint ConstraintEqualToConstant(nfloat constant) => new NSLayoutConstraint();
        public NSLayoutConstraint ConstraintEqualToAnchor(NSLayoutDimension anchor, nfloat multiplier) => new NSLayoutConstraint();
    }

    /// <summary>Anchors make constraints; the stand-in does no layout.</summary>
    public class NSLayoutXAxisAnchor : NSObject
    {
        public NSLayoutConstraint ConstraintEqualToAnchor(NSLayoutXAxisAnchor anchor) => new NSLayoutConstraint();
    }

    public class NSLayoutYAxisAnchor : NSObject
    {
        public NSLayoutConstraint ConstraintEqualToAnchor(NSLayoutYAxisAnchor anchor) => new NSLayoutConstraint();
        public NSLayoutConstraint ConstraintEqualToAnchor(NSLayoutYAxisAnchor anchor, nfloat constant) => new NSLayoutConstraint();
    }

    public class NSLayoutGuide : NSObject
    {
        public NSLayoutXAxisAnchor LeadingAnchor { get; } = new NSLayoutXAxisAnchor();
        public NSLayoutXAxisAnchor TrailingAnchor { get; } = new NSLayoutXAxisAnchor();
        public NSLayoutYAxisAnchor TopAnchor { get; } = new NSLayoutYAxisAnchor();
        public NSLayoutYAxisAnchor BottomAnchor { get; } = new NSLayoutYAxisAnchor();
    }

    public class NSLayoutConstraint : NSObject
    {
        public bool Active { get; set; }
    }

    public class NSSplitView : NSView
    {
        public NSSplitView() { }
        public NSSplitView(IntPtr handle) : base(handle) { }
        public NSSplitView(NSCoder coder) : base(coder) { }

        public virtual nfloat DividerThickness => 1;
    }

    public class NSStackView : NSView
    {
        readonly List<NSView> views = new List<NSView>();

        public NSStackView() { }
        public NSStackView(IntPtr handle) : base(handle) { }
        public NSStackView(NSCoder coder) : base(coder) { }

        public NSView[] Views => views.ToArray();
        public nfloat Spacing { get; set; }

        public void AddArrangedSubview(NSView view)
        {
            AddSubview(view);
            views.Remove(view);
            views.Add(view);
        }

        public void RemoveView(NSView view)
        {
            views.Remove(view);
            view.RemoveFromSuperview();
        }

        internal override void LoadArchived(StoryboardLoader loader, XElement element)
        {
            base.LoadArchived(loader, element);
            views.AddRange(Subviews);
        }
    }

    public class NSBox : NSView
    {
        public NSBox() { }
        public NSBox(IntPtr handle) : base(handle) { }

        public NSBorderType BorderType { get; set; }
        public NSBoxType BoxType { get; set; }
        public nfloat BorderWidth { get; set; }
    }
}
