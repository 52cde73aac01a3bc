using AppKit;
using RemoteSupport.Mac.Helpers;

/// <summary>
/// Check box states as booleans, under the name the advanced password dialog's older part uses.
/// </summary>
internal static class 놩
{
    /// <summary>Only On counts as true.</summary>
    internal static bool 놆(NSCellStateValue state) => state.ToBool();
}
