/*
 * Shows the remote-support device list in an embedded web page and passes the user's device choice
 * on to the rest of the app. When the view loads, a web view is built with a JavaScript bridge
 * that watches the page for the device card and reports button clicks back through a named script
 * message handler. Each time the view appears, the stored signature key and guid are checked. The
 * controller then builds an HMAC-signed form body and POSTs it to the devices endpoint. A chosen
 * connection key and customization id are re-posted as an NSNotification; missing install data
 * instead shows an alert and loads an error page.
 */
using System;
using System.Collections.Generic;
using AppKit;
using Common.Client;
using Common.Client.Mac.Extensions;
using Common.Client.Models;
using Common.Client.Settings;
using Foundation;
using RemoteSupport.Mac.Delegates;
using RemoteSupport.Mac.Views;
using Serilog;
using WebKit;
using System.Text;
using Newtonsoft.Json;
using System.IO;

namespace RemoteSupport.Mac.Controllers
{
    [Register("ComputersViewController")]
    public class ComputersViewController : NSViewController, IWKScriptMessageHandler
    {
        /// <summary>
        /// Message-handler name shared by the registration in ViewDidLoad, the filter in
        /// DidReceiveScriptMessage and the injected script, which calls
        /// window.webkit.messageHandlers.RemoteSupportMacOSApplication; all three must match.
        /// </summary>
        private const string Name = "RemoteSupportMacOSApplication";

        private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;
        private WKWebView computersWebView;
        private string masterSignatureKey;
        private Guid masterSignatureGuid;
        private bool computersRequestSuccessful;

        public ComputersViewController(IntPtr handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public ComputersViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Hides the base View with the storyboard's ComputersView type; the cast throws
        /// InvalidCastException if the root view is any other class.
        /// </summary>
        new public ComputersView View
        {
            get { return (ComputersView)base.View; }
        }

        /// <summary>
        /// Called by WebKit for each postMessage from the injected script. The notification is
        /// posted only when the body is a dictionary holding both connectionKey and customizationId
        /// as strings. The whole dictionary, not just the two values, goes out as the notification
        /// object.
        /// </summary>
        public void DidReceiveScriptMessage(WebKit.WKUserContentController userContentController, WebKit.WKScriptMessage message)
        { 
            if (message?.Name == Name)
            { 
                if (message.Body is NSDictionary messageBody && messageBody.TryGetValue(new NSString("connectionKey"), out NSObject connectionKeyNsObject) && messageBody.TryGetValue(new NSString("customizationId"), out NSObject customizationIdNsObject))
                { 
                    if (connectionKeyNsObject is NSString connectionKeyString)
                    {
                        if (customizationIdNsObject is NSString customizationIdString)
                        {
                            Log.Debug("GOT CONNECTION KEY: {0}, CUSTOMIZATION ID: {1}", connectionKeyString, customizationIdString);
                            notificationCenter.PostNotificationName(Constants.ConnectToComputerNotification, messageBody);
                        }
                    }
                }
            }
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // WebKit Navigation Delegate
            var navigationDelegate = new Delegates.CustomNavigationDelegate();
            navigationDelegate.OnDecidePolicy = (navigationResponse) =>
            {
                Log.Debug(string.Format("navigationResponse: {0}", navigationResponse.Response.Url));
            };

            WKWebViewConfiguration config = new WKWebViewConfiguration();

            WKUserContentController userContentController = new WKUserContentController();
            // Registering this controller here is what lets the injected script's postMessage
            // reach DidReceiveScriptMessage.
            userContentController.AddScriptMessageHandler(this, Name);

            
            // (236, 236, 236) becomes the CSS string "rgb(236, 236, 236)", which is applied to the
            // page's html element.
            var rgbNumber = (236, 236, 236);
            var backgroundColor = $"rgb({rgbNumber.Item1}, {rgbNumber.Item2}, {rgbNumber.Item3})";

                
            string script = @"document.querySelector('html').style.background = '" + backgroundColor + @"';";

            script += @" ";
            script += @" let clickHandler = function(e) {";
            script += @" if (e.target.closest('.remote-control-device-connection')) {";
            script += @" var button = e.target.closest('.remote-support-macintosh-button');";
            script += @" if (button !== null) {";
            script += @" var payload = { ";
            script += @" 'connectionKey': button.dataset.connectionkey,";
            script += @" 'customizationId': button.dataset.customizationid";
            script += @" };";
            script += @" window.webkit.messageHandlers.RemoteSupportMacOSApplication.postMessage(payload);";
            script += @" }";
            script += @" }";
            script += @" }";
            script += @" ";
            // The observer fires on every DOM change until exactly one matching card container
            // exists. It then disconnects and installs a single document-level click listener, so
            // a click only yields a message once the card has rendered.
            script += @" let observer = new MutationObserver(function(mutations, observer) {";
            script += @" let card = document.querySelectorAll('div.card-body.remote-support-macintosh-button-container');";
            script += @" if (card.length == 1) {";
            script += @" observer.disconnect();";
            script += @" document.addEventListener('click', clickHandler, false);";
            script += @" }";
            script += @" });";
            script += @" ";
            script += @" observer.observe(document, {";
            script += @" childList: true,";
            script += @" subtree: true";
            script += @" });";

            // Injected at document end into the main frame only (the true argument), so the html
            // element already exists when the style is set.
            WKUserScript preLoadScript = new WKUserScript(new NSString(script), WKUserScriptInjectionTime.AtDocumentEnd, true);
            userContentController.AddUserScript(preLoadScript);

           
            config.UserContentController = userContentController;

            computersWebView = new WKWebView(View.Frame, config);
            computersWebView.NavigationDelegate = navigationDelegate;
            computersWebView.CustomUserAgent = "RemoteSupport macOS Application";
            View.AddSubview(computersWebView);

            // Autoresizing must be off for the four anchor constraints below, which pin the web
            // view to the safe area, to take effect without conflicting constraints.
            computersWebView.TranslatesAutoresizingMaskIntoConstraints = false;
            var margin = View.SafeAreaLayoutGuide;
            computersWebView.LeadingAnchor.ConstraintEqualToAnchor(margin.LeadingAnchor).Active = true;
            computersWebView.TrailingAnchor.ConstraintEqualToAnchor(margin.TrailingAnchor).Active = true;
            computersWebView.TopAnchor.ConstraintEqualToAnchor(margin.TopAnchor).Active = true;
            computersWebView.BottomAnchor.ConstraintEqualToAnchor(margin.BottomAnchor).Active = true;
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();

            // Runs on every appearance, so the device list is re-requested and the page reloaded
            // each time the view is shown.
            LoadComputers();
        }

        private void PerformPostRequest(string url, string body)
        {
            var request = new NSMutableUrlRequest(new NSUrl(url));
            request.HttpMethod = "POST";
            request.Body = NSData.FromString(body, NSStringEncoding.UTF8);
            // Content-Length is the UTF-8 byte count, not the character count; for example, a body
            // containing "é" counts that character as 2 bytes.
            var bytes = UTF8Encoding.UTF8.GetBytes(body).Length;
            var headerDictionary = new Dictionary<string, string>();
            headerDictionary.Add("Content-Type", "application/x-www-form-urlencoded");
            headerDictionary.Add("Content-Length", bytes.ToString());

            var headerDictionaryNS = DictionaryExtension.ToNSDictionary(headerDictionary);

            request.Headers = headerDictionaryNS;
            computersWebView.LoadRequest(request);
        }

        /// <summary>
        /// Loads the error page and broadcasts an application-state change; the
        /// computersRequestSuccessful flag is set to true on this path.
        /// </summary>
        private void OnRetryEvent()
        {
            computersRequestSuccessful = true;
            LoadErrorPage();
            notificationCenter.PostNotificationName(Constants.ApplicationStateChangedName, new NSString(Constants.ApplicationStateChanged));
        }

        /// <summary>
        /// Both credentials are cached in fields because LoadHtml reads them when signing; LoadHtml
        /// must run only after both checks pass.
        /// </summary>
        private void LoadComputers()
        {
            masterSignatureKey = GlobalSettings.SignatureKey;
            // A missing key or guid raises an alert and leaves the error page shown; no devices
            // request is sent.
            if (string.IsNullOrEmpty(masterSignatureKey))
            {
                Log.Error("MASTER SIGNATURE KEY IS NULL OR EMPTY!");

                ShowAlert("Application not installed properly: Missing Master Signature Key", true);
                return;
            }

            masterSignatureGuid = GlobalSettings.SignatureGuid;
            if (masterSignatureGuid == Guid.Empty)
            {
                Log.Error("MASTER SIGNATURE GUID IS NULL OR EMPTY!");

                ShowAlert("Application not installed properly: Missing Master Signature Guid", true);
                return;
            }

            LoadHtml();
        }

        /// <summary>
        /// The path suffix starts as DefaultUrl. If the blob-info JSON file exists and deserializes
        /// to a non-null object, it is replaced by the customization id plus the computers view
        /// path. An empty result gets the computers view path instead, and the default view path is
        /// always appended last.
        /// </summary>
        private void LoadHtml()
        {
            var url = Constants.DefaultUrl;

            var blobInfosPath = Path.Combine(Constants.ApplicationDataDirectory, Constants.BlobInfosFilename);
            if (File.Exists(blobInfosPath))
            {
                var blobInfosContent = File.ReadAllText(blobInfosPath);
                var blobInfos = JsonConvert.DeserializeObject<BlobInfos>(blobInfosContent);
                if (blobInfos != null)
                {
                    url = $"{blobInfos.CustomizationId}{Product.VPNConnectComputersViewPath}";
                }
            }

            if (string.IsNullOrEmpty(url))
            {
                url += Product.VPNConnectComputersViewPath;
            }
            url += Product.VPNConnectDefaultViewPath;

            // Whole seconds since the Unix epoch, computed in UTC and truncated to uint; for
            // example, 1,000.9 seconds elapsed gives expires=1000.
            var expiresAt = (uint)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;

            // The signed text is method + base URL + devices path + guid + expires, concatenated
            // with no separators. The same guid and expires values are sent in the body so the
            // server can rebuild the string.
            var signatureString = Constants.RemoteMethodGet + Common.Client.Api.BaseUrl + "/Applications/RemotePlatform/Devices" + masterSignatureGuid.ToString() + expiresAt.ToString();
            var signature = Common.Client.Helpers.SignatureHelper.ComputeHmacSha256(signatureString, masterSignatureKey);

            string body = "signature=" + signature + "&guid=" + masterSignatureGuid.ToString() + "&expires=" + expiresAt.ToString();

            Log.Debug("url: " + url);
            Log.Debug("body: " + body);

            this.PerformPostRequest(Common.Client.Api.BaseUrl + "/Applications/RemotePlatform/Devices" + url, body);
        }

        /// <summary>
        /// RunModal blocks until OK is pressed. With closeWindow true, which is also the default,
        /// the error page and state-change notification follow.
        /// </summary>
        private void ShowAlert(string message, bool closeWindow=true) {
            var alert = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Critical,
                InformativeText = "An error occurred: " + Environment.NewLine + message,
                MessageText = Product.Name,
            };
            alert.AddButton("OK");
            alert.RunModal();

            if (closeWindow)
            {
                OnRetryEvent();
            }
        }

        private void LoadErrorPage()
        {
            Log.Debug("Loading error page");
            // The error page is requested with POST, sending the DefaultUrl value as the form
            // body.
            this.PerformPostRequest(Constants.ErrorPageUrl, Constants.DefaultUrl);
        }
    }
}
