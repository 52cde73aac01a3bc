/*
 * Side menu button whose image depends on its On state, an optional don't-care flag and whether
 * the pointer is over it; it can also blink between its two images once per second. Every input
 * that affects the look calls RefreshImage, which holds all the selection logic: State,
 * StateDontCare, hover changes, blinking start and stop, and each timer tick. The blink timer is
 * created on the first StartColorChanging and kept until disposal; stopping only clears the flag
 * that each tick checks.
 */
using AppKit;
using Foundation;
using System;

namespace RemoteSupport
{
    [Register("ViewerSideMenuButton")]
    public class ViewerSideMenuButton : NSButton
    {
        private NSTrackingArea _tracking;
        public readonly static NSColor _aiGreen = NSColor.FromRgba(254, 129, 58, 255);
        public readonly static NSColor _naviBlue = NSColor.FromRgba(93, 109, 126, 255);
        private NSImage _naviImage;
        private NSImage _aiImage;
        private NSImage _hoverImage;

        private bool _isHovering;

        private NSTimer _colorChangeTimer;
        private bool _isColorChanging = false;
        private bool _onGreen;

        /// <summary>
        /// When true, hover enter and exit are ignored, so _isHovering keeps whatever value it had.
        /// </summary>
        public bool Disabled;
        /// <summary>
        /// The value is stored through key-value coding on the button itself rather than in a C#
        /// field.
        /// </summary>
        [Connect]
        private NSObject _stateDontCare
        {
            get => this.ValueForKey((NSString)a.bn.놆());
            set => SetValueForKey(value, (NSString)a.bn.놆());
        }
        /// <summary>
        /// Reads true only when the stored value is an NSNumber whose bool value is true; null or
        /// any other object reads false. Setting it stores an NSNumber and refreshes the image.
        /// </summary>
        public bool StateDontCare
        {
            get
            {
                if (_stateDontCare is NSObject _object)
                {
                    if (_object is NSNumber number)
                    {
                        return number.BoolValue;
                    }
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
        /// Overridden so each state change made through this property refreshes the image.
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

        /// <summary>
        /// Shows the pointing-hand cursor anywhere over the button's bounds.
        /// </summary>
        public override void ResetCursorRects()
        {
            base.ResetCursorRects();
            this.AddCursorRect(this.Bounds, NSCursor.PointingHandCursor);
        }

        public override void MouseEntered(NSEvent theEvent)
        {
            base.MouseEntered(theEvent);
            if (Disabled)
            {
                return;
            }

            _isHovering = true;
            RefreshImage();
        }

        public override void MouseExited(NSEvent theEvent)
        {
            base.MouseExited(theEvent);
            if (Disabled)
            {
                return;
            }
            _isHovering = false;
            RefreshImage();
        }

        /// <summary>
        /// Creates the repeating one-second timer only on the first call; each call restarts
        /// blinking from the off phase.
        /// </summary>
        public void StartColorChanging()
        {
            if (_colorChangeTimer == null)
            {
                _colorChangeTimer = NSTimer.CreateRepeatingScheduledTimer(1, ColorChanging);
            }

            _isColorChanging = true;
            _onGreen = false;
            RefreshImage();
        }

        /// <summary>
        /// The timer keeps firing, but ticks return early once the flag is false, and the image
        /// falls back to the State-based choice.
        /// </summary>
        public void StopColorChanging()
        {
            _isColorChanging = false;
            _onGreen = false;
            RefreshImage();
        }

        /// <summary>
        /// Flips the phase on each tick, so the image alternates every second while blinking.
        /// </summary>
        private void ColorChanging(NSTimer _)
        {
            if (_isColorChanging == false)
            {
                return;
            }
            _onGreen = !_onGreen;
            RefreshImage();
        }

        /// <summary>
        /// During blinking the phase stands in for State. Without don't-care, hovering inverts the
        /// image: on and not hovered, or off and hovered, shows _hoverImage, and the other two
        /// cases show _aiImage. With don't-care set, only hovering shows _hoverImage.
        /// </summary>
        public void RefreshImage()
        {
            var isOn = _isColorChanging ? _onGreen : State.Equals(NSCellStateValue.On);
            if ((StateDontCare && _isHovering) || (!isOn && _isHovering) || (!StateDontCare && isOn && !_isHovering))
            {
                Image = _hoverImage;
            }
            else
            {
                Image = _aiImage;
            }
        }

        /// <summary>
        /// The timer is invalidated before disposal so the run loop stops calling ColorChanging on
        /// this button.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_colorChangeTimer != null)
                {
                    _colorChangeTimer.Invalidate();
                    _colorChangeTimer.Dispose();
                    _colorChangeTimer = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
