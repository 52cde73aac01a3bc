/*
 * Extension methods converting bool and bool? to NSCellStateValue and back, for checkbox code.
 */
using AppKit;
using CoreGraphics;
using Foundation;

namespace RemoteSupport.Mac.Helpers
{
    public static class ConversionHelper
    {
        /// <summary>
        /// Only On gives true; Off and Mixed both give false.
        /// </summary>
        internal static bool ToBool(this NSCellStateValue val) => val.Equals(NSCellStateValue.On);

        internal static NSCellStateValue ToNSCellState(this bool val) => val ? NSCellStateValue.On : NSCellStateValue.Off;

        /// <summary>
        /// A null value yields defaultValue.
        /// </summary>
        internal static NSCellStateValue ToNSCellState(this bool? val, NSCellStateValue defaultValue)
        {
            if (!val.HasValue)
                return defaultValue;
            else
                return val.Value.ToNSCellState();
        }
    }
}
