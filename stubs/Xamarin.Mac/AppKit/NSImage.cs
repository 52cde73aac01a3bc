// Stand-in for Apple's AppKit framework (Xamarin.Mac): an image is a name, a size and an optional tint; nothing is drawn.
using System;
using System.IO;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSImage : NSObject
    {
        public NSImage(CGSize size) { Size = size; }

        /// <summary>Loads an image file; a PNG's size is read from its header.</summary>
        public NSImage(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("Image not found", fileName);
            }
            Name = Path.GetFileNameWithoutExtension(fileName);
            Size = ReadPngSize(fileName);
        }

        public string Name { get; set; }
        public CGSize Size { get; set; }
        public NSColor TintColor { get; set; }
        public CGImage CGImage => Size.Width > 0 && Size.Height > 0 ? new CGImage((nint)Size.Width, (nint)Size.Height) : null;

        /// <summary>Finds an image shipped in the program's Resources/Images folder; null when there is none.</summary>
        public static NSImage ImageNamed(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            var path = Path.Combine(NSBundle.MainBundle.ResourcePath, "Images", name + ".png");
            if (!File.Exists(path) && name.StartsWith("NS", StringComparison.Ordinal))
            {
                // A system image (NSImageName): known by its name only.
                return new NSImage(CGSize.Empty) { Name = name };
            }
            return File.Exists(path) ? new NSImage(path) : null;
        }

        public NSImage Copy() => (NSImage)MemberwiseClone();

        static CGSize ReadPngSize(string fileName)
        {
            var header = new byte[24];
            using (var stream = File.OpenRead(fileName))
            {
                if (stream.Read(header, 0, header.Length) < header.Length || header[1] != 'P' || header[2] != 'N' || header[3] != 'G')
                {
                    return CGSize.Empty;
                }
            }
            int width = header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19];
            int height = header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23];
            return new CGSize(width, height);
        }

        public override string ToString() => TintColor == null ? $"image {Name}" : $"image {Name} tinted {TintColor}";
    }

    /// <summary>Names of system images.</summary>
    public static class NSImageName
    {
        public const string StatusAvailable = "NSStatusAvailable";
        public const string StatusUnavailable = "NSStatusUnavailable";
    }
}
