/*
 * Side-menu button that switches between two tinted copies of an image: a normal tint and a hover
 * tint. RefreshImage chooses the copy from the mouse-inside flag set by the tracking area, the
 * button State and StateDontCare. It runs again whenever one of these changes or UpdateImage
 * replaces the copies. A pointing-hand cursor covers the whole button.
 */
#nullable enable
using System;
using AppKit;
using CoreImage;
using Common.Client.Mac.Extensions;
using Foundation;
using Serilog;

namespace RemoteSupport.Mac
{
    [Register ("ViewerSideMenuButton")]
    public class ViewerSideMenuButton : NSButton
    {
        /// <summary>
        /// Default hover tint, used by the constructor and by the first UpdateImage overload when
        /// no hover color is given.
        /// </summary>
        public static readonly NSColor MelvoVoOrange = NSColor.FromRgba(254, 129, 58, 255); 
        /// <summary>
        /// Default normal tint, used when no initial color is given.
        /// </summary>
        public static readonly NSColor InitialColor = NSColor.FromRgba(93, 109, 126, 255);

        private NSTrackingArea? _trackingArea;
        private NSImage? _image;
        private NSImage? _darkImage;
        private NSImage? _hoverDarkImage;

        private bool _mouseInside;
        /// <summary>
        /// When true, entering and leaving change neither _mouseInside nor the image, so the last
        /// chosen image stays.
        /// </summary>
        public bool DisableHoverImageChange;

        /// <summary>
        /// Read and written through key-value coding under the key stateDontCare rather than held
        /// in a C# field.
        /// </summary>
        [Connect]
        private NSObject? _stateDontCare
        {
            get => ValueForKey((NSString)"stateDontCare");
            set => SetValueForKey(value, (NSString)"stateDontCare");
        }

        /// <summary>
        /// Reads as false unless the stored value is an NSNumber; setting it stores an NSNumber and
        /// reselects the image.
        /// </summary>
        public bool StateDontCare
        {
            get
            {
                if (_stateDontCare == null) return false;
                
                if (_stateDontCare is NSNumber)
                {
                    return ((NSNumber)_stateDontCare).BoolValue;
                }

                return false;
            }
            set
            {
                _stateDontCare = NSNumber.FromBoolean(value);
                RefreshImage();
            }
        }

        /// <summary>
        /// Overridden so that every state change made through this property reselects the image.
        /// </summary>
        public override NSCellStateValue State
        {
            get => base.State;
            set
            {
                base.State = value;
                RefreshImage();
            }
        }

        public override void ResetCursorRects()
        {
            base.ResetCursorRects();
            
            AddCursorRect(Bounds, NSCursor.PointingHandCursor);
        }

        #region Constructors
        // Called when created from unmanaged code
        public ViewerSideMenuButton(IntPtr handle) : base (handle)
        {
            // Without an image from the nib, the constructor returns here: no tinted copies and no
            // tracking area are created, so hovering does not change the image.
            if (Image == null) return;
            _image = Image.ApplyColor(InitialColor, CIImage.WhiteImage); 
            _darkImage = _image;
            _hoverDarkImage = Image.ApplyColor(MelvoVoOrange, CIImage.WhiteImage);
            RefreshImage();

            // InVisibleRect lets the area follow the visible rect, so the Frame given here need
            // not stay current.
            _trackingArea = new NSTrackingArea(Frame, NSTrackingAreaOptions.InVisibleRect | NSTrackingAreaOptions.ActiveInKeyWindow | NSTrackingAreaOptions.MouseEnteredAndExited, this, null);
            AddTrackingArea(_trackingArea);
        }
        #endregion

        public override void MouseEntered(NSEvent theEvent)
        {
            base.MouseEntered(theEvent);
            if (DisableHoverImageChange) return;
            
            _mouseInside = true;
            RefreshImage();
        }
        
        public override void MouseExited(NSEvent theEvent)
        {
            base.MouseExited(theEvent);
            if (DisableHoverImageChange) return;
            
            _mouseInside = false;
            RefreshImage();
        }

        public void RefreshImage()
        {
            // Hover tint is used when the mouse is inside and either StateDontCare is set or the
            // state is not On, or when the mouse is outside, the state is On and StateDontCare is
            // clear. Example: State On, mouse outside, StateDontCare false gives hover; the same
            // with the mouse inside gives normal.
            if (StateDontCare && _mouseInside || (!State.Equals(NSCellStateValue.On) && _mouseInside) || ((!StateDontCare && State.Equals(NSCellStateValue.On)) && !_mouseInside)) // Hover
            {
                // item is selected or mouse is inside
                Image = _hoverDarkImage;
            }
            else // Not hover
            {
                // item isn't selected and mouse is not hover
                Image = _darkImage;
            }
        }
        
        /// <summary>
        /// Null colors fall back to the class defaults; the one image is tinted twice and replaces
        /// both copies.
        /// </summary>
        public void UpdateImage(NSImage image, NSColor? initialColor = null, NSColor? hoverColor = null)
        {
            initialColor ??= InitialColor;
            hoverColor ??= MelvoVoOrange;
            
            _darkImage = image.ApplyColor(initialColor, CIImage.WhiteImage); 
            _hoverDarkImage = image.ApplyColor(hoverColor, CIImage.WhiteImage);
            
            RefreshImage();
        }
        
        /// <summary>
        /// Lets the hover state use a different image from the normal one, each with its own tint.
        /// </summary>
        public void UpdateImage(NSImage image, NSColor initialColor, NSImage hoverImage, NSColor hoverColor)
        {
            _darkImage = image.ApplyColor(initialColor, CIImage.WhiteImage);
            _hoverDarkImage = hoverImage.ApplyColor(hoverColor, CIImage.WhiteImage);
            
            RefreshImage();
        }
    }
}
