/*
 * A button whose title is drawn in TextColor and underlined while the pointer is over it, with
 * optional dimming on hover. Both constructors run Configure, which registers a tracking area so
 * enter and exit events arrive, and tints the content. The hover handlers rebuild AttributedTitle
 * from the plain Title: they add a single underline on enter and remove it on exit. When
 * BackgroundHoverEffect is set, the handlers also switch the whole button between 0.8 and full
 * opacity.
 */
using Common.Client.Models;

namespace RemoteSupport.Mac.Components
{
    #region Using Directives

    using System;

    using AppKit;

    using CoreText;

    using Foundation;

    #endregion

    [Register("ColoredTextButton")]
    public class ColoredTextButton : NSButton
    {
        #region Fields

        NSTrackingArea trackingArea;

        public bool BackgroundHoverEffect;

        /// <summary>
        /// Configure reads this during construction, so assigning it later leaves ContentTintColor
        /// unchanged; the hover handlers read the current value on every event.
        /// </summary>
        public NSColor TextColor = NSColor.FromRgba(ArgbColor.MainColor.Red, ArgbColor.MainColor.Green, ArgbColor.MainColor.Blue, ArgbColor.MainColor.Alpha);

        #endregion

        #region Constructors and Destructors

        public ColoredTextButton()
        {
            this.Configure();
        }

        public ColoredTextButton(IntPtr handle) : base(handle)
        {
            this.Configure();
        }

        #endregion

        #region Methods

        private void Configure()
        {
            this.trackingArea = new NSTrackingArea(this.Frame, NSTrackingAreaOptions.MouseEnteredAndExited | NSTrackingAreaOptions.ActiveInKeyWindow | NSTrackingAreaOptions.InVisibleRect, this, null);
            this.AddTrackingArea(this.trackingArea);

            // Uses TextColor as it stands while the constructor runs.
            this.ContentTintColor = this.TextColor;
        }

        public override void ResetCursorRects()
        {
            base.ResetCursorRects();
            this.AddCursorRect(this.Bounds, NSCursor.PointingHandCursor);
        }

        public override void MouseEntered(NSEvent theEvent)
        {
            base.MouseEntered(theEvent);
            var attributes = new CTStringAttributes { ForegroundColor = this.TextColor.CGColor, UnderlineStyle = CTUnderlineStyle.Single };

            // Built from Title on each event, so a changed title is picked up, and any earlier
            // attributes are replaced.
            var newString = new NSMutableAttributedString(this.Title, attributes);
            this.AttributedTitle = newString;
            if (this.BackgroundHoverEffect)
            {
                // AlphaValue dims the whole button, background included, not only the text.
                this.AlphaValue = 0.8f;
            }
        }

        public override void MouseExited(NSEvent theEvent)
        {
            base.MouseExited(theEvent);

            var attributes = new CTStringAttributes { ForegroundColor = this.TextColor.CGColor, UnderlineStyle = CTUnderlineStyle.None };

            var newString = new NSMutableAttributedString(this.Title, attributes);
            this.AttributedTitle = newString;
            if (this.BackgroundHoverEffect)
            {
                this.AlphaValue = 1;
            }
        }

        #endregion
    }
}
