/*
 * Image view that shows a remote picture and turns local mouse input over it into MouseAction
 * events carrying the cursor position as fractions of the displayed image. Each handler goes
 * through Raise or TryRaiseInputEvent. These first recompute the aspect-fit image rectangle in
 * TryUpdateImageProperties, then check and store the cursor in TryUpdateCursorPositionOnImage, and
 * only then raise OnInputEvent. _lastReportedEventType lets the drag handlers synthesize a button
 * down that was never reported, and lets MouseMoved synthesize a missing up. The view also accepts
 * dragged file URLs and posts a notification on presses and drags when a second subview exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using CoreGraphics;
using Foundation;
using Serilog;
using UniformTypeIdentifiers;
using Common.Client.Mac.Models;
using Common.Client.Models;
using Common.Client.Settings;

namespace RemoteSupport.Mac
{
    [Register("PictureBoxView")]
    public class PictureBoxView : NSImageView
    {
        /// <summary>
        /// Registered in AwakeFromNib rather than in Initialize.
        /// </summary>
        private static readonly string[] draggedTypes = new string[] { NSPasteboard.NSPasteboardTypeFileUrl.ToString(), UTTypes.FileUrl.Identifier };

        /// <summary>
        /// Uses InVisibleRect, so the area follows the visible rect and the Frame passed at
        /// creation need not be kept current.
        /// </summary>
        private NSTrackingArea? _trackingArea;

        /// <summary>
        /// Aspect-fit rectangle of the image inside the view frame, refreshed by
        /// TryUpdateImageProperties before each reported event.
        /// </summary>
        private CGRect _imageRect;
        /// <summary>
        /// Cursor position relative to the image rect's origin, measured from the top and rounded
        /// to whole points; empty until the first accepted update.
        /// </summary>
        private CGPoint _mousePosition;
        
        public NSView? CurrentDisplayedSubview;

        private readonly NSNotificationCenter _notificationCenter = NSNotificationCenter.DefaultCenter;

        /// <summary>
        /// Cursor X divided by the image width. For example, X 480 on a 960-point-wide image gives
        /// 0.5. Returns 0 while the position is empty, which CGPoint also reports for a cursor
        /// exactly at (0, 0).
        /// </summary>
        public float LastMousePercentageWidth
        {
            get
            {
                var imageRect = _imageRect;
                var value = _mousePosition;
                if (value.IsEmpty)
                    return 0;

                return (float)((value.X) / imageRect.Width);
            }
        }


        /// <summary>
        /// Same as the width fraction, for Y; because Y is stored from the top, 0 means the top
        /// edge of the image.
        /// </summary>
        public float LastMousePercentageHeight
        {
            get
            {
                var imageRect = _imageRect;
                var value = _mousePosition;
                if (value.IsEmpty)
                    return 0;

                return (float)((value.Y) / imageRect.Height);
            }
        }

        #region Events Handlers
        /// <summary>
        /// Receives dropped file URLs; when unset, drops are declined.
        /// </summary>
        public Action<List<NSUrl>> OnDraggedFiles;
        #endregion

        #region Initializers
        // Called when created from unmanaged code
        public PictureBoxView(IntPtr handle) : base (handle)
        {
            Initialize ();
        }

        // Called when created directly from a XIB file
        [Export ("initWithCoder:")]
        public PictureBoxView(NSCoder coder) : base (coder)
        {
            Initialize ();
        }

        // Shared initialization code
        private void Initialize()
        {

        }
        #endregion

        /// <summary>
        /// After the nib has loaded, adds a tracking area that delivers moves and enter/exit events
        /// only while the window is key, then registers the file-URL drag types.
        /// </summary>
        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            _trackingArea = new NSTrackingArea(Frame,
        NSTrackingAreaOptions.InVisibleRect |
        NSTrackingAreaOptions.ActiveInKeyWindow |
        NSTrackingAreaOptions.MouseMoved |
        NSTrackingAreaOptions.MouseEnteredAndExited,
        this,
        null);
            AddTrackingArea(_trackingArea);

            RegisterForDraggedTypes(draggedTypes);
        }

        #region Dragging Support
        public override NSDragOperation DraggingEntered(NSDraggingInfo sender)
        {
            // Copy unless any item lacks a file URL, in which case the whole drag is refused.
            var operation = NSDragOperation.Copy;

            using (var pasteboard = sender.DraggingPasteboard)
            {
                foreach (var item in pasteboard.PasteboardItems)
                {
                    if (!item.Types.Contains(UTTypes.FileUrl.Identifier))
                        operation = NSDragOperation.None;
                    item.Dispose();
                }
            }

            return operation;
        }

        public override bool PerformDragOperation(NSDraggingInfo sender)
        {
            try
            {
                var urls = new List<NSUrl>();
                using (var pasteboard = sender.DraggingPasteboard)
                {
                    foreach (var item in pasteboard.PasteboardItems)
                    {
                        if (item.Types.Contains(UTTypes.FileUrl.Identifier))
                        {
                            var pasteboardItemContents = item.GetStringForType(UTTypes.FileUrl.Identifier);
                            var fileUrl = NSUrl.FromString(pasteboardItemContents);

                            if (fileUrl != null)
                                urls.Add(fileUrl);
                        }
                        item.Dispose();
                    }
                }

                // Example: three dropped files give three URLs and true; a drop with no parsable
                // file URL gives false.
                if (urls.Count > 0 && OnDraggedFiles != null)
                {
                    OnDraggedFiles(urls);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and the drop is declined instead of throwing into the drag
                // handling.
                Log.Error(ex, "[ViewerWindow]");
                return false;
            }
        }

        public override void ConcludeDragOperation(NSDraggingInfo info)
        {
            base.ConcludeDragOperation(info);
        }

        public override void DraggingExited(NSDraggingInfo sender)
        {
            base.DraggingExited(sender);
        }
        #endregion

        #region Events Handlers
        /// <summary>
        /// Starts with an empty handler, so the null check in TryRaiseInputEvent passes even with
        /// no subscriber and events count as raised.
        /// </summary>
        public event EventHandler<MouseEventArgs> OnInputEvent = delegate { };
        #endregion

        /// <summary>
        /// A plain move goes through Raise without forceUpdate, so it is held to the capture-rate
        /// limit and may be dropped.
        /// </summary>
        public override void MouseMoved(NSEvent theEvent)
        {
            base.MouseMoved(theEvent);

            // _lastReportedEventType still holds a dragged type, so a button was reported down,
            // but a plain move arrived without its up. A matching up is sent first so the remote
            // side does not keep the button held.
            if (NSEventType.LeftMouseDragged.Equals(_lastReportedEventType) || NSEventType.RightMouseDragged.Equals(_lastReportedEventType) || NSEventType.OtherMouseDragged.Equals(_lastReportedEventType))
            {
                // The defaults cover the left button, and the switch replaces them for right and
                // other buttons. For the left button, Control or Shift turns the up into ForwardUp
                // or BackUp, which matches how GetAction maps a left press with those modifiers.
                var nextState = NSEventType.LeftMouseUp;
                var mouseAction = MouseAction.LeftUp;

                switch (_lastReportedEventType)
                {
                    case NSEventType.LeftMouseDragged:
                        mouseAction = theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ControlKeyMask)
                            ? MouseAction.ForwardUp
                            : theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ShiftKeyMask)
                                ? MouseAction.BackUp
                                : MouseAction.LeftUp;
                        break;
                    case NSEventType.RightMouseDragged:
                        nextState = NSEventType.RightMouseUp;
                        mouseAction = MouseAction.RightUp;
                        break;
                    case NSEventType.OtherMouseDragged:
                        nextState = NSEventType.OtherMouseUp;
                        mouseAction = MouseAction.MiddleUp;
                        break;
                }

                // The state moves to the up type only if the up was raised; if the cursor is off
                // the image, the next move tries again. The move itself is not reported for this
                // event.
                if (TryRaiseInputEvent(theEvent.LocationInWindow, mouseAction, true))
                    _lastReportedEventType = nextState;
                return;
            }

            Raise(theEvent);
        }

        /// <summary>
        /// The first drag while the state is MouseMoved reports a left (or forward/back) down at
        /// the drag point, because no down was reported, for instance when the press landed outside
        /// the image. Later drags are raised as Move.
        /// </summary>
        public override void MouseDragged(NSEvent theEvent)
        {
            base.MouseDragged(theEvent);

            // Pressing or dragging over the picture makes this view first responder, so keystrokes
            // come here.
            EnableKeyboardCapture();

            NotifyMouseExitedIconBound(theEvent.LocationInWindow);
            
            if(NSEventType.MouseMoved.Equals(_lastReportedEventType))
            {
                var mouseAction = theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ControlKeyMask)
                            ? MouseAction.ForwardDown
                            : theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ShiftKeyMask)
                                ? MouseAction.BackDown
                                : MouseAction.LeftDown;

                // On success the state becomes LeftMouseDown, which is not a dragged type.
                // MouseMoved only synthesizes an up after a later drag has been raised as
                // LeftMouseDragged.
                if (TryRaiseInputEvent(theEvent.LocationInWindow, mouseAction, true))
                    _lastReportedEventType = NSEventType.LeftMouseDown;
                return;
            }

            Raise(theEvent);
        }
        /// <summary>
        /// Type of the last event actually raised, or the type of a synthesized down or up. Only a
        /// raised plain move sets it back to MouseMoved, the state that the drag handlers test
        /// before synthesizing a down.
        /// </summary>
        private NSEventType _lastReportedEventType = NSEventType.MouseMoved;
        public override void RightMouseDragged(NSEvent theEvent)
        {
            base.RightMouseDragged(theEvent);

            EnableKeyboardCapture();

            NotifyMouseExitedIconBound(theEvent.LocationInWindow);

            // Same synthesized-down logic as MouseDragged, reporting RightDown with no modifier
            // variants.
            if (NSEventType.MouseMoved.Equals(_lastReportedEventType))
            {
                if (TryRaiseInputEvent(theEvent.LocationInWindow, MouseAction.RightDown, true))
                    _lastReportedEventType = NSEventType.RightMouseDown;
                return;
            }

            Raise(theEvent);
        }

        public override void OtherMouseDragged(NSEvent theEvent)
        {
            base.OtherMouseDragged(theEvent);

            EnableKeyboardCapture();

            NotifyMouseExitedIconBound(theEvent.LocationInWindow);

            if (NSEventType.MouseMoved.Equals(_lastReportedEventType))
            {
                // Buttons other than left and right are reported as middle.
                if (TryRaiseInputEvent(theEvent.LocationInWindow, MouseAction.MiddleDown, true))
                    _lastReportedEventType = NSEventType.OtherMouseDown;
                return;
            }

            Raise(theEvent);
        }

        /// <summary>
        /// Posts only when a second subview exists and the event location lies within the frame
        /// narrowed by that subview's width; the notification object is a string, not this view.
        /// </summary>
        private void NotifyMouseExitedIconBound(CGPoint location)
        {
            if (Subviews.Length > 1)
            {
                if (ImageFullContentSize().Contains(location))
                    _notificationCenter.PostNotificationName("MouseExitedIconBound", new NSString("PictureBoxView"));
            }
        }

        #region Mouse event management 

        /// <summary>
        /// Presses are forced past the capture-rate limit, so a button change is never dropped for
        /// timing.
        /// </summary>
        public override void MouseDown(NSEvent theEvent)
        {
            base.MouseDown(theEvent);

            EnableKeyboardCapture();

            NotifyMouseExitedIconBound(theEvent.LocationInWindow);

            Raise(theEvent, true);
        }

        public override void RightMouseDown(NSEvent theEvent)
        {
            base.RightMouseDown(theEvent);

            EnableKeyboardCapture();

            NotifyMouseExitedIconBound(theEvent.LocationInWindow);

            Raise(theEvent, true);
        }

        public override void OtherMouseDown(NSEvent theEvent)
        {
            base.OtherMouseDown(theEvent);

            EnableKeyboardCapture();

            NotifyMouseExitedIconBound(theEvent.LocationInWindow);

            Raise(theEvent, true);
        }

        /// <summary>
        /// Releases do not take keyboard focus or post the notification, but like presses they are
        /// forced past the rate limit.
        /// </summary>
        public override void MouseUp(NSEvent theEvent)
        {
            base.MouseUp(theEvent);

            Raise(theEvent, true);
        }

        public override void RightMouseUp(NSEvent theEvent)
        {
            base.RightMouseUp(theEvent);
            Raise(theEvent, true);
        }

        public override void OtherMouseUp(NSEvent theEvent)
        {
            base.OtherMouseUp(theEvent);
            Raise(theEvent, true);
        }

        /// <summary>
        /// Scrolls are forced as well; a scroll with no vertical delta maps to None and is
        /// discarded by Raise.
        /// </summary>
        public override void ScrollWheel(NSEvent theEvent)
        {
            base.ScrollWheel(theEvent);
            Raise(theEvent, true);
        }

        /// <summary>
        /// Does nothing when there is no key window or this view is already its first responder.
        /// </summary>
        public void EnableKeyboardCapture()
        {
            if (NSApplication.SharedApplication.KeyWindow == null)
                return;

            if (NSApplication.SharedApplication.KeyWindow.FirstResponder == this)
                return;

            NSApplication.SharedApplication.KeyWindow.MakeFirstResponder(this);
        }

        /// <summary>
        /// Events that GetAction maps to None leave the state untouched. Otherwise the state
        /// records the event's own type, but only when the event was raised.
        /// </summary>
        private void Raise(NSEvent theEvent, bool forceUpdate = false)
        {
            var action = GetAction(theEvent);

            if (MouseAction.None.Equals(action))
                return;

            if (TryRaiseInputEvent(theEvent.LocationInWindow, action, forceUpdate))
                _lastReportedEventType = theEvent.Type;
        }

        /// <summary>
        /// Returns false when there is no image, the point is outside the content or image rect, or
        /// the rate limit blocks it. The position is stored before the event is built, so the
        /// fractions describe the new point.
        /// </summary>
        private bool TryRaiseInputEvent(CGPoint location, MouseAction action, bool forceUpdate = false)
        {
            if (!TryUpdateImageProperties())
                return false;

            if (!TryUpdateCursorPositionOnImage(location, forceUpdate, true))
                return false;

            if (OnInputEvent != null)
            {
                OnInputEvent.Invoke(this, new MouseEventArgs
                    {
                        Action = action,
                        MousePercentageWidth = LastMousePercentageWidth,
                        MousePercentageHeight = LastMousePercentageHeight
                    });
                return true;
            }

            return false;
        }

        /// <summary>
        /// A left press or release with Control maps to forward and with Shift to back, with
        /// Control winning when both are held. All dragged types map to Move, and types not listed
        /// map to None.
        /// </summary>
        private MouseAction GetAction(NSEvent theEvent) => theEvent.Type switch
        {
            NSEventType.LeftMouseDown => theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ControlKeyMask) ? MouseAction.ForwardDown : theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ShiftKeyMask) ? MouseAction.BackDown : MouseAction.LeftDown,
            NSEventType.LeftMouseUp => theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ControlKeyMask) ? MouseAction.ForwardUp : theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ShiftKeyMask) ? MouseAction.BackUp : MouseAction.LeftUp,
            NSEventType.RightMouseDown => MouseAction.RightDown,
            NSEventType.RightMouseUp => MouseAction.RightUp,
            NSEventType.OtherMouseDown => MouseAction.MiddleDown,
            NSEventType.OtherMouseUp => MouseAction.MiddleUp,
            NSEventType.MouseMoved => MouseAction.Move,
            NSEventType.LeftMouseDragged => MouseAction.Move,
            NSEventType.RightMouseDragged => MouseAction.Move,
            NSEventType.OtherMouseDragged => MouseAction.Move,
            NSEventType.ScrollWheel => GetScrollWheelMouseAction(theEvent),
            _ => MouseAction.None
        };

        /// <summary>
        /// An inverted device delta is negated first. A positive result gives ScrollUp, or
        /// ScrollForward with Control; a negative one gives ScrollDown or ScrollBack. Example:
        /// inverted DeltaY -2 becomes 2, giving ScrollUp.
        /// </summary>
        private MouseAction GetScrollWheelMouseAction(NSEvent theEvent)
        {
            var mouseAction = MouseAction.None;

            var deltaY = theEvent.IsDirectionInvertedFromDevice ? -theEvent.DeltaY : theEvent.DeltaY;
            // Zero vertical movement gives None, so Raise drops the event.
            if (deltaY == 0) return mouseAction;

            mouseAction = deltaY > 0 ? theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ControlKeyMask) ? MouseAction.ScrollForward : MouseAction.ScrollUp : theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ControlKeyMask) ? MouseAction.ScrollBack : MouseAction.ScrollDown;
            return mouseAction;
        }

        #endregion
        /// <summary>
        /// Get full content size.
        /// </summary>
        CGRect ImageFullContentSize()
        {
            // The view frame, narrowed by the second subview's width when one exists; origin and
            // height stay as in the frame. Example: a 1000-wide frame with a 200-wide second
            // subview gives 800.
            var imageRect = this.Frame;
            if (Subviews.Length > 1)
                imageRect.Width = imageRect.Width - Subviews[1].Frame.Width;

            return imageRect;
        }

        public bool TryUpdateCursorPositionOnImage(CGPoint cursorFramePoint, bool tryForceUpdate = false, bool originTopLeft = false)
        {
            var imageRect = _imageRect;

            if (!ImageFullContentSize().Contains(cursorFramePoint))
                return false;
            if (!imageRect.Contains(cursorFramePoint))
                return false;

            // Unless forced, updates are limited to VideoSettings.ViewerMousePositionCaptureRate
            // per second. For example, a rate of 20 allows one every 50 ms, and an earlier call
            // returns false.
            if (!tryForceUpdate && _mousePositionLastUpdate.AddMilliseconds(1000 / VideoSettings.ViewerMousePositionCaptureRate) >= DateTime.UtcNow)
                return false;

            var pos = cursorFramePoint;

            // Shifts the point to image-relative coordinates. When originTopLeft is set, Y is then
            // flipped so 0 is the image's top edge in an unflipped view.
            pos.X -= imageRect.X;
            pos.Y -= imageRect.Y;

            if(originTopLeft)
                pos.Y = imageRect.Height - pos.Y;

            // Really important for mapping to get scroll working as intended on legacy app
            pos.X = (nfloat)Math.Round((float)pos.X);
            pos.Y = (nfloat)Math.Round((float)pos.Y);
            // The timestamp advances only on an accepted update, so rejected points do not push
            // back the next allowed one.
            _mousePositionLastUpdate = DateTime.UtcNow;
            _mousePosition = pos;
            return true;
        }

        /// <summary>
        /// Computes where an aspect-fit image sits in the view. A narrower image gets full height
        /// and is centered horizontally, a wider one gets full width and is centered vertically,
        /// and equal ratios use the whole frame. Example: a 1600x900 image in an 800x600 view has
        /// ratio 1.78 &gt; 1.33, giving a rect 800 wide and 450 high at Y = 75.
        /// </summary>
        bool TryUpdateImageProperties()
        {
            // Without an image or CGImage it returns false, keeping the previous rect and stopping
            // the event in TryRaiseInputEvent.
            if (Image == null || Image.CGImage == null)
                return false;

            var imageRect = new CGRect(0, 0, Frame.Width, Frame.Height);
            var imageAspectRatio = (nfloat) Image.CGImage.Width / (nfloat) Image.CGImage.Height;
            var viewAspectRatio = Frame.Width / Frame.Height;

            if (imageAspectRatio < viewAspectRatio)
            {
                imageRect.Height = Frame.Height;
                imageRect.Width = Frame.Height * imageAspectRatio;
                imageRect.X = (Frame.Width - imageRect.Width) / 2;
            }

            if (imageAspectRatio > viewAspectRatio)
            {
                imageRect.Width = Frame.Width;
                imageRect.Height = Frame.Width / imageAspectRatio;
                imageRect.Y = (Frame.Height - imageRect.Height) / 2;
            }

            _imageRect = imageRect;
            return true;
        }

        /// <summary>
        /// Starts at MinValue, so the first unforced update is never held back by the rate limit.
        /// </summary>
        DateTime _mousePositionLastUpdate = DateTime.MinValue;
    }
}
