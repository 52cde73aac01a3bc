/*
 * Status button that keeps its storyboard image as an untinted original, so each UpdateStatus
 * tints from that original rather than from an already tinted image. It also sets the same image
 * as the alternate, so pressing shows no swap, and drawing clears the highlight first.
 */
using AppKit;
using Common.Client.Mac.Extensions;
using CoreImage;
using Foundation;
using System;

namespace RemoteSupport.Mac
{
    [Register("ConnectionStatusLabelButton")]
    public class ConnectionStatusLabelButton : NSButton
    {
        private NSImage? originalImage;
        public ConnectionStatusLabelButton(IntPtr handle) : base(handle)
        {
            if (Image == null)
            {
                return;
            }
            originalImage = Image;
            Cell.AlternateImage = Image;
        }

        public void UpdateStatus(NSColor color, string text)
        {
            // Requires the button to have had an image when it was constructed.
            Image = originalImage!.ApplyColor(color);
            Cell.AlternateImage = Image;
            Title = text;
        }

        public override void DrawRect(CoreGraphics.CGRect dirtyRect)
        {
            Highlight(false);
            base.DrawRect(dirtyRect);
        }
    }
}
