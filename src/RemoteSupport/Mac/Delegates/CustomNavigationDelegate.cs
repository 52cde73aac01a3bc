/*
 * Passes each navigation response the web view reports to the optional OnDecidePolicy callback,
 * then lets the navigation proceed.
 */
using Serilog;
using System;
using Foundation;
using WebKit;

namespace RemoteSupport.Mac.Delegates
{
    // inherit from WKNavigationDelegate
    [Register("CustomNavigationDelegate")]
    public class CustomNavigationDelegate : WKNavigationDelegate

    {

        public delegate void DecidePolicyCallback(WKNavigationResponse navigationResponse);
        public DecidePolicyCallback OnDecidePolicy;

        // constructors
        public CustomNavigationDelegate() : base()
        {

        }

        public override void DecidePolicy(WKWebView webView, WKNavigationResponse navigationResponse, Action<WKNavigationResponsePolicy> decisionHandler)
        {
            OnDecidePolicy?.Invoke(navigationResponse);
            // Allow is passed whatever the callback does, so the callback can only observe a
            // response and cannot cancel it.
            decisionHandler(WKNavigationResponsePolicy.Allow);
        }
    }
}
