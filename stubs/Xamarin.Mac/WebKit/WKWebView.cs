// Stand-in for Apple's WebKit framework (Xamarin.Mac): a web view that performs its requests with HttpClient and
// keeps the page text. It runs no script: a script message reaches its handler when someone posts it.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using AppKit;
using CoreGraphics;
using Foundation;

namespace WebKit
{
    public interface IWKScriptMessageHandler
    {
        void DidReceiveScriptMessage(WKUserContentController userContentController, WKScriptMessage message);
    }

    public class WKScriptMessage : NSObject
    {
        public WKScriptMessage(string name, NSObject body)
        {
            Name = name;
            Body = body;
        }

        public string Name { get; }
        public NSObject Body { get; }
    }

    public enum WKUserScriptInjectionTime
    {
        AtDocumentEnd
    }

    public class WKUserScript : NSObject
    {
        public WKUserScript(NSString source, WKUserScriptInjectionTime injectionTime, bool isForMainFrameOnly)
        {
        }
    }

    public class WKUserContentController : NSObject
    {
        readonly Dictionary<string, IWKScriptMessageHandler> handlers = new Dictionary<string, IWKScriptMessageHandler>();

        public void AddScriptMessageHandler(IWKScriptMessageHandler scriptMessageHandler, string name) => handlers[name] = scriptMessageHandler;

        public void AddUserScript(WKUserScript userScript) { }

        /// <summary>
        /// What a page's window.webkit.messageHandlers[name].postMessage(body) does: calls the handler of that name.
        /// False when no handler has that name.
        /// </summary>
        public bool PostMessage(string name, NSObject body)
        {
            if (!handlers.TryGetValue(name, out var handler))
            {
                return false;
            }
            handler.DidReceiveScriptMessage(this, new WKScriptMessage(name, body));
            return true;
        }
    }

    public class WKWebViewConfiguration : NSObject
    {
        public WKUserContentController UserContentController { get; set; } = new WKUserContentController();
    }

    public enum WKNavigationResponsePolicy
    {
        Allow
    }

    public class WKNavigationResponse : NSObject
    {
        public WKNavigationResponse(NSUrlResponse response) { Response = response; }

        public NSUrlResponse Response { get; }
    }

    public class WKNavigationDelegate : NSObject
    {
        public virtual void DecidePolicy(WKWebView webView, WKNavigationResponse navigationResponse, Action<WKNavigationResponsePolicy> decisionHandler) => decisionHandler(WKNavigationResponsePolicy.Allow);

        public virtual void DidReceiveAuthenticationChallenge(WKWebView webView, NSUrlAuthenticationChallenge challenge, Action<NSUrlSessionAuthChallengeDisposition, NSUrlCredential> completionHandler) =>
            completionHandler(NSUrlSessionAuthChallengeDisposition.PerformDefaultHandling, null);
    }

    public class WKWebView : NSView
    {
        readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });

        public WKWebView(CGRect frame, WKWebViewConfiguration configuration) : base(frame)
        {
            Configuration = configuration;
        }

        public WKWebViewConfiguration Configuration { get; }
        public WKNavigationDelegate NavigationDelegate { get; set; }
        public string CustomUserAgent { get; set; }
        public NSUrl Url { get; private set; }
        public int StatusCode { get; private set; }
        /// <summary>The text of the page shown, as the server sent it.</summary>
        public string PageText { get; private set; } = string.Empty;
        public string Title => Regex.Match(PageText, "<title>(.*?)</title>", RegexOptions.Singleline) is { Success: true } m ? WebUtility.HtmlDecode(m.Groups[1].Value) : string.Empty;

        /// <summary>
        /// Sends the request (cookies kept per web view), asks the navigation delegate about the response and shows the
        /// page when allowed. A request that fails shows nothing new.
        /// </summary>
        public void LoadRequest(NSUrlRequest request)
        {
            var message = new HttpRequestMessage(new HttpMethod(request.HttpMethod ?? "GET"), request.Url.AbsoluteString);
            if (request.Body != null)
            {
                message.Content = new ByteArrayContent(request.Body.ToArray());
            }
            foreach (var key in request.Headers?.Keys ?? new NSObject[0])
            {
                string name = key.ToString(), value = request.Headers[key]?.ToString();
                if (!message.Headers.TryAddWithoutValidation(name, value) && message.Content != null && name != "Content-Length")
                {
                    message.Content.Headers.TryAddWithoutValidation(name, value);
                }
            }
            if (!string.IsNullOrEmpty(CustomUserAgent))
            {
                message.Headers.UserAgent.Clear();
                message.Headers.TryAddWithoutValidation("User-Agent", CustomUserAgent);
            }
            HttpResponseMessage response;
            try
            {
                response = client.Send(message);
            }
            catch (HttpRequestException e)
            {
                StandIn.Output.WriteLine($"[web] {request.Url}: {e.Message}");
                return;
            }
            var url = new NSUrl(response.RequestMessage?.RequestUri?.ToString() ?? request.Url.AbsoluteString);
            var policy = WKNavigationResponsePolicy.Allow;
            NavigationDelegate?.DecidePolicy(this, new WKNavigationResponse(new NSUrlResponse(url)), p => policy = p);
            if (policy == WKNavigationResponsePolicy.Allow)
            {
                Url = url;
                StatusCode = (int)response.StatusCode;
                PageText = response.Content.ReadAsStringAsync().Result;
            }
        }

        public override string ToString() => Url == null ? "blank" : $"{Url} {StatusCode} \"{Title}\"";
    }
}
