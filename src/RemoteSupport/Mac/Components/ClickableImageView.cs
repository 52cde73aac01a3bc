/*
 * An image view that shows a pointing-hand cursor anywhere over its bounds and records whether the
 * pointer is over it. The constructor registers a tracking area so that AppKit delivers
 * MouseEntered and MouseExited. Those handlers set the hover flag and then ask for a redraw.
 */
namespace RemoteSupport.Mac.Components
{
    #region Using Directives

    using System;

    using AppKit;

    using Foundation;

    #endregion

    [Register("ClickableImageView")]
    public class ClickableImageView : NSImageView
    {
        #region Fields

        NSTrackingArea trackingArea;

        bool isHovering;

        #endregion

        #region Constructors and Destructors

        public ClickableImageView(IntPtr handle) : base(handle)
        {
            // InVisibleRect makes AppKit track the view's visible rectangle rather than the Frame
            // passed in, so the area follows resizing; ActiveInKeyWindow delivers events only
            // while the window is key.
            this.trackingArea = new NSTrackingArea(this.Frame, NSTrackingAreaOptions.MouseEnteredAndExited | NSTrackingAreaOptions.ActiveInKeyWindow | NSTrackingAreaOptions.InVisibleRect, this, null);
            this.AddTrackingArea(this.trackingArea);
        }

        #endregion
        #region Methods
        public override void ResetCursorRects()
        {
            base.ResetCursorRects();
            // AppKit calls this whenever cursor rectangles are rebuilt, so the hand cursor is
            // re-added for the current bounds each time.
            this.AddCursorRect(this.Bounds, NSCursor.PointingHandCursor);
        }

        public override void MouseEntered(NSEvent theEvent)
        {
            this.isHovering = true;
            base.MouseEntered(theEvent);
            // Requests a redraw so drawing can reflect the new hover state.
            this.NeedsDisplay = true;
        }

        public override void MouseExited(NSEvent theEvent)
        {
            this.isHovering = false;
            base.MouseExited(theEvent);
            this.NeedsDisplay = true;
        }
        #endregion
    }
}
