// Stand-in for Apple's Foundation framework (Xamarin.Mac): plain in-memory objects, no Objective-C runtime.
using System;

namespace Foundation
{
    public class NSUrl : NSObject
    {
        readonly Uri uri;

        public NSUrl(string urlString)
        {
            AbsoluteString = urlString;
            Uri.TryCreate(urlString, UriKind.Absolute, out uri);
        }

        public string AbsoluteString { get; }

        /// <summary>Null when the string is no absolute URL.</summary>
        public static NSUrl FromString(string s) => Uri.TryCreate(s, UriKind.Absolute, out _) ? new NSUrl(s) : null;
        public string Path => uri != null && uri.IsFile ? uri.LocalPath : uri?.AbsolutePath;

        public override string ToString() => AbsoluteString;
    }

    public class NSBundle : NSObject
    {
        public static NSBundle MainBundle { get; } = new NSBundle();

        /// <summary>The folder the program runs from, where its resources are copied.</summary>
        public string ResourcePath => System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
    }
}
