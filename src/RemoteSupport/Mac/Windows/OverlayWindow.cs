/*
 * Makes a borderless, see-through window at 80% opacity that floats at pop-up-menu level and can
 * take keyboard focus but never becomes the main window.
 */
using AppKit;

namespace RemoteSupport.Mac.Windows
{
    public class OverlayWindow : NSWindow
    {
        public OverlayWindow(CoreGraphics.CGRect contentRect, NSWindowStyle style, NSBackingStore backing, bool deferCreation) : base(contentRect, style, backing, deferCreation)
        {
            Initialize();
        }

        /// <summary>
        /// Borderless windows cannot become key by default; returning true lets this one receive
        /// keyboard input.
        /// </summary>
        public override bool CanBecomeKeyWindow 
        {
            get { return true; }
        }

        public override bool CanBecomeMainWindow 
        { 
            get { return false; }
        }

        private void Initialize()
        {
            TitleVisibility = NSWindowTitleVisibility.Hidden;
            TitlebarAppearsTransparent = true;
            BackgroundColor = NSColor.Clear;
            IsOpaque = false;
            Level = NSWindowLevel.PopUpMenu;
            AlphaValue = 0.8f;
            HasShadow = true;
            // This is set last, so the style argument given to the constructor does not last.
            StyleMask = NSWindowStyle.Borderless;
        }
    }
}
