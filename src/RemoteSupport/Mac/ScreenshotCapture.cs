using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Serilog;
using AppKit;
using CoreGraphics;
using Foundation;
using RemoteSupport.Mac.Models;

namespace RemoteSupport.Mac
{
    public static class ScreenshotCapture
    {
        [DllImport("/System/Library/Frameworks/ApplicationServices.framework/Versions/A/Frameworks/CoreGraphics.framework/CoreGraphics")]
        static extern IntPtr CGDisplayCreateImage(uint display);
        [DllImport("/System/Library/Frameworks/ApplicationServices.framework/Versions/A/Frameworks/CoreGraphics.framework/CoreGraphics")]
        static extern void CFRelease(IntPtr cf);

        public static CGImage GetScreen(int screenIndex)
        {
            var screenNumberKey = new NSString("NSScreenNumber");
            // NSScreenNumber holds the display ID that CGDisplayCreateImage expects; an
            // out-of-range index throws.
            var monitor = (NSNumber) NSScreen.Screens[screenIndex].DeviceDescription[screenNumberKey];

            var cgImage = GetImageOfMonitor(monitor.UInt32Value);
            var imageResolution = new CGSize(cgImage.Width, cgImage.Height);

            // Scaling is skipped when the capture already matches the target size.
            if ((int)imageResolution.Width != Common.Client.Settings.VideoSettings.TargetWidth || 
                (int)imageResolution.Height != Common.Client.Settings.VideoSettings.TargetHeight)
            {
                imageResolution.Width = Common.Client.Settings.VideoSettings.TargetWidth;
                imageResolution.Height = Common.Client.Settings.VideoSettings.TargetHeight;

                var width = Common.Client.Settings.VideoSettings.TargetWidth;
                var height = Common.Client.Settings.VideoSettings.TargetHeight;
                var bitsPerComponent = (int)cgImage.BitsPerComponent;
                // 32 bits per pixel over 8 bits per component gives 4 bytes per pixel, so a
                // 1920-wide target needs 7680 bytes per row.
                var bytesPerPixel = (int) (cgImage.BitsPerPixel / bitsPerComponent);
                var bytesPerRow = width * bytesPerPixel;
                
                using var bitmapContext = new CGBitmapContext(IntPtr.Zero, width, height, bitsPerComponent, bytesPerRow, cgImage.ColorSpace, cgImage.BitmapInfo);
                bitmapContext.InterpolationQuality = CGInterpolationQuality.Medium;
            
                try
                {
                    // Fills the whole target rectangle, so the aspect ratio follows the target
                    // size, not the display.
                    bitmapContext.DrawImage(new Rectangle(0, 0, (int) imageResolution.Width, (int) imageResolution.Height), cgImage);
                    cgImage = bitmapContext.ToImage();
                }
                catch (Exception e)
                {
                    // On failure the unscaled capture is returned.
                    Log.Error(e, e.Message);
                }
            }

            return cgImage;
        }
        
        private static CGImage GetImageOfMonitor(uint monitor)
        {
            var imgRef = IntPtr.Zero;
            try
            {
                // The managed CGImage keeps its own reference, so the reference from the create
                // call is released in finally.
                imgRef = CGDisplayCreateImage(monitor);
                return new CGImage(imgRef);
            }
            finally
            {
                if (imgRef != IntPtr.Zero)
                    CFRelease(imgRef);
            }
        }

        public static CGImage AppendMouseCursor(CGImage cgimage)
        {
            var mousePosition = Mouse.GetCurrentMousePosition();
            var mouseIcon = NSCursor.ArrowCursor.Image;

            var width = cgimage.Width;
            var height = cgimage.Height;
            var bitsPerComponent = cgimage.BitsPerComponent;
            var bytesPerPixel = cgimage.BitsPerPixel / bitsPerComponent;
            var bytesPerRow = width * bytesPerPixel;

            CGImage result = null;
            // Context draws over a copy of the frame's pixel data, and its layout is taken from
            // the source image.
            using var bitmapContext = new CGBitmapContext(cgimage.DataProvider.CopyData().Bytes, width, height, bitsPerComponent, bytesPerRow, cgimage.ColorSpace, cgimage.BitmapInfo);
            try
            {
                // The cursor's top-left corner is placed at the pointer position, with no hotspot
                // offset.
                var cgRect = new CGRect(mousePosition, mouseIcon.Size);
                bitmapContext.DrawImage(cgRect, mouseIcon.AsCGImage(ref cgRect, null, null));

                result = bitmapContext.ToImage();
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
            }

            // Stays null if drawing failed, so callers must handle a null frame.
            return result;
        }
    }
}
