using System;
using ObjCRuntime;

namespace Common.Client.Mac
{
    /// <summary>
    /// The macOS privacy calls (screen recording and accessibility), answered by the platform's
    /// native permission functions.
    /// </summary>
    public static class NativeMethods
    {
        public static bool CGPreflightScreenCaptureAccess() => NativePermissions.CGPreflightScreenCaptureAccess();

        public static bool CGRequestScreenCaptureAccess() => NativePermissions.CGRequestScreenCaptureAccess();

        public static bool AXIsProcessTrusted() => NativePermissions.AXIsProcessTrusted();

        public static bool AXIsProcessTrustedWithOptions(IntPtr options) => NativePermissions.AXIsProcessTrustedWithOptions(options);
    }
}
