using AppKit;
using CoreGraphics;
using CoreImage;
using Common.Client.Mac.Helpers;
using Common.Client.Models;

namespace Common.Client.Mac.Extensions
{
    /// <summary>
    /// Tinted and resized copies of images. A null image gives null.
    /// </summary>
    public static class NSImageExtension
    {
        /// <summary>A copy of the image drawn in the given colour; the image itself is unchanged.</summary>
        public static NSImage ApplyColor(this NSImage image, NSColor color)
        {
            if (image == null)
            {
                return null;
            }
            NSImage tinted = image.Copy();
            tinted.TintColor = color;
            return tinted;
        }

        public static NSImage ApplyColor(this NSImage image, ArgbColor color)
        {
            return image.ApplyColor(ColorHelper.ConvertToNSColor(color));
        }

        /// <summary>
        /// A copy of the image drawn in the given colour over a background image. Only the colour
        /// is kept on the copy.
        /// </summary>
        public static NSImage ApplyColor(this NSImage image, NSColor color, CIImage background)
        {
            return image.ApplyColor(color);
        }

        /// <summary>
        /// Replaces image by a copy scaled to fit inside width × height, keeping its aspect ratio:
        /// 320 × 96 into 160 × 64 gives 160 × 48. An image without a size is left as it is.
        /// </summary>
        public static void ResizeImageWithRatio(ref NSImage image, nfloat width, nfloat height)
        {
            if (image == null || image.Size.Width <= 0 || image.Size.Height <= 0)
            {
                return;
            }
            nfloat ratio = nfloat.Min(width / image.Size.Width, height / image.Size.Height);
            NSImage resized = image.Copy();
            resized.Size = new CGSize(image.Size.Width * ratio, image.Size.Height * ratio);
            image = resized;
        }
    }
}
