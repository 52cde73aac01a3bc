// Stand-in for the native macOS privacy calls (screen recording and accessibility checks and requests) that the
// program makes. Nothing is granted until a test sets it, or STANDIN_SCREEN_RECORDING / STANDIN_ACCESSIBILITY is 1.
using System;

namespace ObjCRuntime
{
    public static class NativePermissions
    {
        public static bool ScreenRecording { get; set; } = Environment.GetEnvironmentVariable("STANDIN_SCREEN_RECORDING") == "1";
        public static bool Accessibility { get; set; } = Environment.GetEnvironmentVariable("STANDIN_ACCESSIBILITY") == "1";

        public static bool CGPreflightScreenCaptureAccess() => ScreenRecording;

        public static bool CGRequestScreenCaptureAccess()
        {
            AppKit.StandIn.Output.WriteLine("[permission asked] screen recording");
            return ScreenRecording;
        }

        public static bool AXIsProcessTrusted() => Accessibility;

        public static bool AXIsProcessTrustedWithOptions(IntPtr options)
        {
            AppKit.StandIn.Output.WriteLine("[permission asked] accessibility");
            return Accessibility;
        }
    }
}
