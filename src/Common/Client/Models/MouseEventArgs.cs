using System;

namespace Common.Client.Models
{
    /// <summary>
    /// A mouse action with its position as a share (0 to 1) of the remote image's width and height.
    /// </summary>
    public class MouseEventArgs : EventArgs
    {
        public MouseAction Action { get; set; }
        public float MousePercentageWidth { get; set; }
        public float MousePercentageHeight { get; set; }
    }
}
