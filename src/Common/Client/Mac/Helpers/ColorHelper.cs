using System;
using AppKit;
using Common.Client.Models;

namespace Common.Client.Mac.Helpers
{
    /// <summary>
    /// Converts between AppKit colours and ArgbColor.
    /// </summary>
    public static class ColorHelper
    {
        public static ArgbColor ConvertToArgbColor(NSColor color)
        {
            return new ArgbColor(ToByte(color.AlphaComponent), ToByte(color.RedComponent), ToByte(color.GreenComponent), ToByte(color.BlueComponent));
        }

        public static NSColor ConvertToNSColor(ArgbColor color)
        {
            return NSColor.FromRgba(color.Red, color.Green, color.Blue, color.Alpha);
        }

        /// <summary>A component from 0 to 1 as a byte from 0 to 255, rounded and clamped.</summary>
        private static byte ToByte(nfloat component)
        {
            return (byte)Math.Clamp(Math.Round((double)component * 255), 0, 255);
        }
    }
}
