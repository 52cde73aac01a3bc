/*
 * A button whose icon is recolored with the main color and whose highlighted look is suppressed
 * when it draws. Configure keeps the untinted image in imageCopy and then replaces Image with a
 * tinted version. The native-handle constructor also makes that tinted image the cell's alternate
 * image.
 */
using Common.Client.Models;

namespace RemoteSupport.Mac.Components
{
    #region Using Directives

    using System;

    using AppKit;

    using Common.Client.Mac.Extensions;
    using Common.Client.Mac.Helpers;

    using CoreGraphics;

    using Foundation;

    #endregion

    [Register("TextAndIconButton")]
    public class TextAndIconButton : NSButton
    {
        #region Fields

        NSImage imageCopy;

        public NSColor TextColor = ColorHelper.ConvertToNSColor(ArgbColor.MainColor);

        #endregion

        #region Constructors and Destructors

        public TextAndIconButton()
        {
            this.Configure();
        }

        public TextAndIconButton(IntPtr handle)
            : base(handle)
        {
            this.Configure();

            // This check runs only after Configure has already used Image.
            if (this.Image == null)
            {
                return;
            }

            // The pressed state then shows the same tinted icon as the normal state.
            this.Cell.AlternateImage = this.Image;
        }

        #endregion

        #region Methods

        private void Configure()
        {
            this.ContentTintColor = this.TextColor;

            this.imageCopy = this.Image;

            var textColor = ColorHelper.ConvertToNSColor(ArgbColor.MainColor);
            this.Image = this.Image.ApplyColor(textColor);
        }

        public override void DrawRect(CGRect dirtyRect)
        {
            // Clearing the highlight before each draw keeps the button from painting its pressed
            // appearance.
            this.Highlight(false);
            base.DrawRect(dirtyRect);
        }

        #endregion
    }
}
