/*
 * A WebKit navigation delegate that passes each navigation response to an optional subscriber and
 * then allows it. For authentication challenges, server-trust checks get the system's default
 * handling and every other kind of challenge is cancelled without a credential.
 */
using System;
using Foundation;
using WebKit;

namespace RemoteSupport.Mac
{
    [Register("CustomNavigationDelegate")]
    public class CustomNavigationDelegate : WKNavigationDelegate
    {
        public delegate void NavigationResponseHandler(WKNavigationResponse response);

        public NavigationResponseHandler NavigationResponseReceived;
        public override void DecidePolicy(WKWebView webView, WKNavigationResponse navigationResponse, Action<WKNavigationResponsePolicy> decisionHandler)
        {
            // The subscriber runs before the policy decision, and it is skipped if none is set.
            NavigationResponseReceived?.Invoke(navigationResponse);
            decisionHandler(WKNavigationResponsePolicy.Allow);
        }

        public override void DidReceiveAuthenticationChallenge(WKWebView webView, NSUrlAuthenticationChallenge challenge, Action<NSUrlSessionAuthChallengeDisposition, NSUrlCredential> completionHandler)
        {
            if (challenge.ProtectionSpace.AuthenticationMethod == NSUrlProtectionSpace.AuthenticationMethodServerTrust)
            {
                completionHandler(NSUrlSessionAuthChallengeDisposition.PerformDefaultHandling, null);
            }
            else
            {
                completionHandler(NSUrlSessionAuthChallengeDisposition.CancelAuthenticationChallenge, null);
            }
        }
    }
}
