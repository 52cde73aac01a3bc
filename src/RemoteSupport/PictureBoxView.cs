/*
 * Image view that converts mouse, drag and scroll events into MouseAction values and passes them
 * to Post with the event's window location; files dropped on it go to FileDragOperationCallback.
 * _lastMouseActionAction holds the event type of the last action Post accepted. The move and drag
 * handlers use it so that a drag following a plain move first sends the matching button-down, and
 * a move following a drag first sends the matching button-up. Button-down and drag handlers first
 * take first-responder focus and may post a FocusToBackground notification.
 * GetImageFrameInImageView fills in the aspect-fit image rectangle that the percentage properties
 * divide by.
 */
using AppKit;
using Common.Client.Models;
using Foundation;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using UniformTypeIdentifiers;

namespace RemoteSupport
{
    [Register("PictureBoxView")]
    public partial class PictureBoxView : NSImageView
    {
        /// <summary>
        /// While null, PerformDragOperation returns false for every drop.
        /// </summary>
        public Action<List<NSUrl>> FileDragOperationCallback;

        /// <summary>
        /// Both the pasteboard file-URL type and the UTType identifier are registered; the drag
        /// handlers check only the UTType identifier.
        /// </summary>
        static readonly string[] RegisteredDraggedTypesList = new string[] {
            NSPasteboard.NSPasteboardTypeFileUrl.ToString(),
            UTTypes.FileUrl.Identifier
        };

        private NSTrackingArea _tracking;
        private CoreGraphics.CGRect _imageViewInnerFrame;

        private CoreGraphics.CGPoint _lastMouseMovePt;
        /// <summary>
        /// Uses the app-wide default center, so any observer registered there receives the
        /// FocusToBackground notification posted below.
        /// </summary>
        private readonly NSNotificationCenter _localNotificationCenter = NSNotificationCenter.DefaultCenter;
        public NSView FirstResponderDefaultView;
        /// <summary>
        /// Updated only when Post accepts an action, so after a failed post the next event still
        /// compares against the previous state. Its initial value is none of the move or drag types
        /// tested below, so the first event is handled normally.
        /// </summary>
        private NSEventType _lastMouseActionAction;
        private DateTime _lastMouseMove;

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
            // With InVisibleRect, AppKit tracks the view's visible rectangle and ignores the Frame
            // passed here, so the area follows resizes. MouseMoved events arrive only while the
            // window is key.
            _tracking = new NSTrackingArea(this.Frame, NSTrackingAreaOptions.MouseMoved | NSTrackingAreaOptions.MouseEnteredAndExited | NSTrackingAreaOptions.ActiveInKeyWindow | NSTrackingAreaOptions.InVisibleRect, this, null);
            this.AddTrackingArea(_tracking);

            // Registered once the view is loaded from the nib, so drops are accepted from then on.
            this.RegisterForDraggedTypes(RegisteredDraggedTypesList);
        }

        /// <summary>
        /// Last mouse X as a fraction of the image rectangle width, or 0 when the stored point is
        /// (0, 0). For example, X 150 in a 600 point wide rectangle gives 0.25.
        /// </summary>
        public float LastMousePercentageWidth
        {
            get
            {
                var frame = _imageViewInnerFrame;
                var point = _lastMouseMovePt;
                return point.IsEmpty ? 0 : (float)(point.X / frame.Width);
            }
        }

        /// <summary>
        /// Height counterpart of the width fraction; for example, Y 300 in a 450 point tall
        /// rectangle gives about 0.667.
        /// </summary>
        public float LastMousePercentageHeight
        {
            get
            {
                var frame = _imageViewInnerFrame;
                var point = _lastMouseMovePt;
                return point.IsEmpty ? 0 : (float)(point.Y / frame.Height);
            }
        }

        /// <summary>
        /// Any item without a file URL turns the result to None, so mixed drags are refused
        /// entirely; with no items the result stays Copy.
        /// </summary>
        public override NSDragOperation DraggingEntered(NSDraggingInfo sender)
        {
            var result = NSDragOperation.Copy;

            using (var pboard = sender.DraggingPasteboard)
            {
                foreach (var item in pboard.PasteboardItems)
                {
                    if (item.Types.Contains(UTTypes.FileUrl.Identifier) == false)
                    {
                        result = NSDragOperation.None;
                    }
                    item.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Succeeds only when at least one parseable file URL was found and a callback is set;
        /// exceptions are logged and count as a failed drop.
        /// </summary>
        public override bool PerformDragOperation(NSDraggingInfo sender)
        {
            try
            {
                List<NSUrl> urls = new List<NSUrl>();

                using (var pboard = sender.DraggingPasteboard)
                {
                    foreach (var item in pboard.PasteboardItems)
                    {
                        if (item.Types.Contains(UTTypes.FileUrl.Identifier))
                        {
                            string filename = item.GetStringForType(UTTypes.FileUrl.Identifier);
                            // FromString yields null for text it cannot parse, and such items are
                            // skipped.
                            NSUrl url = NSUrl.FromString(filename);
                            if (url != null)
                            {
                                urls.Add(url);
                            }
                        }
                        item.Dispose();
                    }
                }

                if (urls.Count > 0 && FileDragOperationCallback != null)
                {
                    FileDragOperationCallback(urls);
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                Log.Error(a.bn.뇚(), ex);
                return false;
            }
        }

        public override void ConcludeDragOperation(NSDraggingInfo sender)
        {
            base.ConcludeDragOperation(sender);
        }

        public override void DraggingExited(NSDraggingInfo sender)
        {
            base.DraggingExited(sender);
        }

        /// <summary>
        /// When the last accepted action was a drag, no accepted up followed it. This move
        /// therefore sends the matching up at the current location and records that up type instead
        /// of posting itself, and the next move goes through normally.
        /// </summary>
        public override void MouseMoved(NSEvent theEvent)
        {
            base.MouseMoved(theEvent);

            if (NSEventType.LeftMouseDragged.Equals(_lastMouseActionAction) || NSEventType.RightMouseDragged.Equals(_lastMouseActionAction) || NSEventType.OtherMouseDragged.Equals(_lastMouseActionAction))
            {
                var type = NSEventType.LeftMouseUp;
                var act = MouseAction.LeftUp;
                switch (_lastMouseActionAction)
                {
                    case NSEventType.LeftMouseDragged:
                        // Control is tested before Shift, so Control with Shift gives
                        // LeftUpWithCapsLockKey; the same order is used for left down and left up
                        // elsewhere in this class.
                        act = theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ControlKeyMask) ? MouseAction.LeftUpWithCapsLockKey : theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ShiftKeyMask) ? MouseAction.LeftUpWithNumaricKey : MouseAction.LeftUp;
                        break;

                    case NSEventType.RightMouseDragged:
                        type = NSEventType.RightMouseUp;
                        act = MouseAction.RightUp;
                        break;

                    case NSEventType.OtherMouseDragged:
                        type = NSEventType.OtherMouseUp;
                        act = MouseAction.OtherUp;
                        break;
                }

                // If Post fails the state stays a drag type, so the next move tries the up again.
                if (Post(theEvent.LocationInWindow, act, true))
                {
                    _lastMouseActionAction = type;
                }
                return;
            }

            ProcessMouseEvent(theEvent);
        }

        /// <summary>
        /// Mirror of the MouseMoved repair. When the last accepted action was a plain move, no
        /// accepted down preceded this drag, so a left down is sent and recorded here instead of a
        /// Move. Later drags post Move through ProcessMouseEvent.
        /// </summary>
        public override void MouseDragged(NSEvent theEvent)
        {
            base.MouseDragged(theEvent);

            FocusToBackground();
            FocusIfDetachedImage(theEvent.LocationInWindow);

            if (NSEventType.MouseMoved.Equals(_lastMouseActionAction))
            {
                var act = theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ControlKeyMask) ? MouseAction.LeftDownWithCapsLockKey : theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ShiftKeyMask) ? MouseAction.LeftDownWithNumaricKey : MouseAction.LeftDown;
                if (Post(theEvent.LocationInWindow, act, true))
                {
                    _lastMouseActionAction = NSEventType.LeftMouseDown;
                }
                return;
            }

            ProcessMouseEvent(theEvent);
        }

        /// <summary>
        /// Same repair as MouseDragged for the right button, without modifier variants.
        /// </summary>
        public override void RightMouseDragged(NSEvent theEvent)
        {
            base.RightMouseDragged(theEvent);

            FocusToBackground();
            FocusIfDetachedImage(theEvent.LocationInWindow);

            if (NSEventType.MouseMoved.Equals(_lastMouseActionAction))
            {
                if (Post(theEvent.LocationInWindow, MouseAction.RightDown, true))
                {
                    _lastMouseActionAction = NSEventType.RightMouseDown;
                }
                return;
            }

            ProcessMouseEvent(theEvent);
        }

        /// <summary>
        /// Same repair for other buttons, sending OtherDown.
        /// </summary>
        public override void OtherMouseDragged(NSEvent theEvent)
        {
            base.OtherMouseDragged(theEvent);

            FocusToBackground();
            FocusIfDetachedImage(theEvent.LocationInWindow);

            if (NSEventType.MouseMoved.Equals(_lastMouseActionAction))
            {
                if (Post(theEvent.LocationInWindow, MouseAction.OtherDown, true))
                {
                    _lastMouseActionAction = NSEventType.OtherMouseDown;
                }
                return;
            }

            ProcessMouseEvent(theEvent);
        }

        /// <summary>
        /// Posts FocusToBackground with "YES" only when the view has more than one subview and the
        /// point lies inside the frame left after removing the second subview's width; with one
        /// subview nothing is posted.
        /// </summary>
        private void FocusIfDetachedImage(CoreGraphics.CGPoint point)
        {
            if (Subviews.Length > 1)
            {
                if (ImageFrameWithoutKeyboard().Contains(point))
                {
                    _localNotificationCenter.PostNotificationName("FocusToBackground", new NSString("YES"));
                }
            }
        }

        /// <summary>
        /// Focus is taken before posting. Button and wheel events pass true for the cursor-position
        /// argument, while plain moves and drags pass false.
        /// </summary>
        public override void MouseDown(NSEvent theEvent)
        {
            base.MouseDown(theEvent);

            FocusToBackground();
            FocusIfDetachedImage(theEvent.LocationInWindow);
            ProcessMouseEvent(theEvent, true);
        }

        public override void RightMouseDown(NSEvent theEvent)
        {
            base.RightMouseDown(theEvent);

            FocusToBackground();
            FocusIfDetachedImage(theEvent.LocationInWindow);
            ProcessMouseEvent(theEvent, true);
        }

        public override void OtherMouseDown(NSEvent theEvent)
        {
            base.OtherMouseDown(theEvent);

            FocusToBackground();
            FocusIfDetachedImage(theEvent.LocationInWindow);
            ProcessMouseEvent(theEvent, true);
        }

        /// <summary>
        /// Up handlers post without changing focus.
        /// </summary>
        public override void MouseUp(NSEvent theEvent)
        {
            base.MouseUp(theEvent);

            ProcessMouseEvent(theEvent, true);
        }

        public override void RightMouseUp(NSEvent theEvent)
        {
            base.RightMouseUp(theEvent);

            ProcessMouseEvent(theEvent, true);
        }

        public override void OtherMouseUp(NSEvent theEvent)
        {
            base.OtherMouseUp(theEvent);

            ProcessMouseEvent(theEvent, true);
        }

        /// <summary>
        /// A zero vertical delta maps to None, so a purely horizontal scroll posts nothing.
        /// </summary>
        public override void ScrollWheel(NSEvent theEvent)
        {
            base.ScrollWheel(theEvent);

            ProcessMouseEvent(theEvent, true);
        }

        /// <summary>
        /// Makes this view the key window's first responder so later key events come here. Nothing
        /// happens when no window is key or this view already has focus.
        /// </summary>
        public void FocusToBackground()
        {
            if (NSApplication.SharedApplication.KeyWindow == null || NSApplication.SharedApplication.KeyWindow.FirstResponder == this)
            { return; }
            NSApplication.SharedApplication.KeyWindow.MakeFirstResponder(this);
        }

        /// <summary>
        /// Ignores events that map to None. Otherwise it records the event's own type only when
        /// Post accepts it, which is what the move and drag repairs compare against.
        /// </summary>
        private void ProcessMouseEvent(NSEvent theEvent, bool sendCursorPos = false)
        {
            var mouseAction = GetMouseEventType(theEvent);
            if (MouseAction.None.Equals(mouseAction))
            {
                return;
            }

            if (Post(theEvent.LocationInWindow, mouseAction, sendCursorPos))
            {
                _lastMouseActionAction = theEvent.Type;
            }
        }

        // 클라이언트 Window에서 마우스 타입을 읽어온다.
        private MouseAction GetMouseEventType(NSEvent theEvent)
        {
            var mouseAction = MouseAction.None;
            // All drag types map to Move, and any type without a case, such as mouse entered or
            // exited, stays None.
            switch (theEvent.Type)
            {
                case NSEventType.MouseMoved:
                    mouseAction = MouseAction.Move;
                    break;

                case NSEventType.LeftMouseDown:
                    mouseAction = theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ControlKeyMask) ? MouseAction.LeftDownWithCapsLockKey : theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ShiftKeyMask) ? MouseAction.LeftDownWithNumaricKey : MouseAction.LeftDown;
                    break;

                case NSEventType.LeftMouseDragged:
                    mouseAction = MouseAction.Move;
                    break;

                case NSEventType.RightMouseDown:
                    mouseAction = MouseAction.RightDown;
                    break;

                case NSEventType.RightMouseDragged:
                    mouseAction = MouseAction.Move;
                    break;

                case NSEventType.LeftMouseUp:
                    mouseAction = theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ControlKeyMask) ? MouseAction.LeftUpWithCapsLockKey : theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ShiftKeyMask) ? MouseAction.LeftUpWithNumaricKey : MouseAction.LeftUp;
                    break;

                case NSEventType.RightMouseUp:
                    mouseAction = MouseAction.RightUp;
                    break;

                case NSEventType.OtherMouseUp:
                    mouseAction = MouseAction.OtherUp;
                    break;

                case NSEventType.OtherMouseDown:
                    mouseAction = MouseAction.OtherDown;
                    break;

                case NSEventType.OtherMouseDragged:
                    mouseAction = MouseAction.Move;
                    break;

                case NSEventType.ScrollWheel:
                    // With an inverted device, a DeltaY of 3 becomes -3 and maps to WheelUp;
                    // without inversion the same DeltaY maps to WheelDown.
                    var delta = theEvent.IsDirectionInvertedFromDevice ? -theEvent.DeltaY : theEvent.DeltaY;

                    if (delta == 0)
                    {
                        return mouseAction;
                    }

                    // Only Control selects the CapsLock variants; Shift is not checked for the
                    // wheel.
                    mouseAction = delta > 0
                        ? theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ControlKeyMask)
                            ? MouseAction.WheelDownWithCapsLockKey
                            : MouseAction.WheelDown
                        : theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ControlKeyMask)
                            ? MouseAction.WheelUpWithCapsLockKey
                            : MouseAction.WheelUp;
                    break;

                default:
                    break;
            }

            return mouseAction;
        }

        /// <summary>
        /// Returns the view's frame narrowed by the width of the second subview when there is more
        /// than one, keeping the origin. For example, an 800 wide frame with a 200 wide second
        /// subview gives 600.
        /// </summary>
        private CoreGraphics.CGRect ImageFrameWithoutKeyboard()
        {
            var frame = Frame;
            if (Subviews.Length > 1)
            {
                frame.Width = frame.Width - Subviews[1].Frame.Width;
            }
            return frame;
        }

        /// <summary>
        /// Computes the aspect-fit rectangle of the image inside the view and stores it in
        /// _imageViewInnerFrame. It returns false and leaves the previous rectangle when there is
        /// no image or no CGImage.
        /// </summary>
        private bool GetImageFrameInImageView()
        {
            if (Image == null || Image.CGImage == null)
            {
                return false;
            }

            _imageViewInnerFrame = new CoreGraphics.CGRect(0, 0, Frame.Width, Frame.Height);

            var ratioImageView = Image.CGImage.Width / (nfloat)Image.CGImage.Height;
            var ratioBoundsView = Frame.Width / Frame.Height;
            // Image narrower than the view: full height, centered horizontally. Example: a 900 by
            // 1600 image in an 800 by 600 view gives width 337.5 at X 231.25.
            if (ratioImageView < ratioBoundsView)
            {
                _imageViewInnerFrame.Height = Frame.Height;
                _imageViewInnerFrame.Width = Frame.Height * ratioImageView;
                _imageViewInnerFrame.X = (Frame.Width - _imageViewInnerFrame.Width) / 2;
            }

            // Image wider than the view: full width, centered vertically. Example: 1600 by 900 in
            // 800 by 600 gives height 450 at Y 75. Equal ratios skip both branches and keep the
            // full frame.
            if (ratioImageView > ratioBoundsView)
            {
                _imageViewInnerFrame.Width = Frame.Width;
                _imageViewInnerFrame.Height = Frame.Width / ratioImageView;
                _imageViewInnerFrame.Y = (Frame.Height - _imageViewInnerFrame.Height) / 2;
            }

            return true;
        }
    }
}
