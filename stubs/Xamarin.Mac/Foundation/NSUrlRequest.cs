// Stand-in for Apple's Foundation framework (Xamarin.Mac): URL requests and responses, data and the authentication
// challenge types that web views use.
using System;
using System.Text;

namespace Foundation
{
    public enum NSStringEncoding : ulong
    {
        UTF8 = 4,
        Unicode = 10
    }

    public class NSData : NSObject
    {
        readonly byte[] bytes;

        NSData(byte[] bytes) { this.bytes = bytes; }

        public static NSData FromString(string s, NSStringEncoding encoding) =>
            new NSData((encoding == NSStringEncoding.Unicode ? Encoding.Unicode : Encoding.UTF8).GetBytes(s ?? string.Empty));

        public byte[] ToArray() => (byte[])bytes.Clone();
    }

    public class NSUrlRequest : NSObject
    {
        public NSUrlRequest(NSUrl url) { Url = url; }

        public NSUrl Url { get; }
        public string HttpMethod { get; set; } = "GET";
        public NSData Body { get; set; }
        public NSDictionary Headers { get; set; }
    }

    public class NSMutableUrlRequest : NSUrlRequest
    {
        public NSMutableUrlRequest(NSUrl url) : base(url) { }
    }

    public class NSUrlResponse : NSObject
    {
        public NSUrlResponse(NSUrl url)
        {
            Url = url;
        }

        public NSUrl Url { get; }
    }

    public enum NSUrlSessionAuthChallengeDisposition
    {
        PerformDefaultHandling,
        CancelAuthenticationChallenge
    }

    public class NSUrlProtectionSpace : NSObject
    {
        public const string AuthenticationMethodServerTrust = "NSURLAuthenticationMethodServerTrust";

        public string AuthenticationMethod { get; set; }
    }

    public class NSUrlAuthenticationChallenge : NSObject
    {
        public NSUrlProtectionSpace ProtectionSpace { get; set; }
    }

    public class NSUrlCredential : NSObject
    {
    }
}
