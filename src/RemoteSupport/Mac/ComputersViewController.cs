/*
 * Hosts the supporter web view and turns its script messages and button clicks into default-center
 * notifications. A login message from the page is checked for both event fields and reposted whole
 * as RequestDetails. Login, register and manage-supporters actions post AccountRequest so the
 * account window can open, followed where needed by an OtherPage naming the tab to show. Error
 * handlers mark the controller errored and switch the display state, and the two state-change
 * methods swap the web view against an offline or online stack view.
 */
using System;
using Common.Client;
using Foundation;
using AppKit;
using Newtonsoft.Json;
using RemoteSupport.Mac.Constants;
using RemoteSupport.Mac.Views;
using Serilog;
using WebKit;

namespace RemoteSupport.Mac
{
    [Register("ComputersViewController")]
    public partial class ComputersViewController : NSViewController, IWKScriptMessageHandler
    {
        private WKWebView _webView;
        private NSStackView _offlineState;
        private RefreshButton _offlineRefreshButton;
        private RefreshPasswordButton _offlineLoginButton;
        private NSStackView _onlineState;
        private RefreshButton _onlineRefreshButton;
        private RefreshPasswordButton _onlineLoginButton;
        private string _accessToken;
        private Guid _supportRequest;
        private bool _errored;
        private readonly NSNotificationCenter _notificationCenter = NSNotificationCenter.DefaultCenter;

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
        /// Throws InvalidCastException if the root view loaded from the storyboard is not a
        /// ComputersView.
        /// </summary>
        public new ComputersView View => (ComputersView)base.View;

        /// <summary>
        /// Messages with another name, a non-dictionary body, a missing key or non-string values
        /// are dropped without logging. The token is redacted in the log. The whole body
        /// dictionary, not the extracted strings, becomes the notification object.
        /// </summary>
        public void DidReceiveScriptMessage(WKUserContentController userContentController, WKScriptMessage message)
        {
            if (message != null && message.Name == MacNotificationConstants.LiteLoginNotification)
            {
                var body = message.Body as NSDictionary;
                if (body != null &&
                    body.TryGetValue(new NSString(MacNotificationConstants.EventData), out var accessToken) &&
                    body.TryGetValue(new NSString(MacNotificationConstants.EventDataGuid), out var supportRequest))
                {
                    var accessTokenString = accessToken as NSString;
                    if (accessTokenString != null)
                    {
                        var supportRequestString = supportRequest as NSString;
                        if (supportRequestString != null)
                        {
                            Log.Debug(DesktopClientConstants.DebugPostGui,
                                "[redacted]", supportRequestString);
                            _notificationCenter.PostNotificationName(
                                new NSString(MacNotificationConstants.RequestDetails), body);
                        }
                    }
                }
            }
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();
            TryToLoadSupporterPortal();
        }

        /// <summary>
        /// Each view is null-checked, so a call before a view exists changes only the views already
        /// there. Passing true hides the web view and shows the offline stack.
        /// </summary>
        private void OnlineStateChanged(bool offline)
        {
            if (_webView != null)
            {
                _webView.Hidden = offline;
            }

            if (_offlineState != null)
            {
                _offlineState.Hidden = !offline;
            }
        }

        private void OfflineStateChanged(bool offline)
        {
            if (_webView != null)
            {
                _webView.Hidden = offline;
            }

            if (_onlineState != null)
            {
                _onlineState.Hidden = !offline;
            }
        }

        [Export("DisplayLogInPage:")]
        public void DisplayLogInPage(NSButton sender)
        {
            // NSNotificationCenter delivers posts synchronously, so AccountRequest observers run
            // before the OtherPage post that AccountTabViewController matches against its tab
            // identifiers.
            _notificationCenter.PostNotificationName(MacNotificationConstants.AccountRequest,
                new NSString(MacNotificationConstants.AccountLogin));
            _notificationCenter.PostNotificationName(MacNotificationConstants.OtherPage,
                new NSString(DesktopClientConstants.LiteLogin));
        }

        [Export("DisplayRegisterPage:")]
        public void DisplayRegisterPage(NSButton sender)
        {
            _notificationCenter.PostNotificationName(MacNotificationConstants.AccountRequest,
                new NSString(MacNotificationConstants.AccountLogin));
            _notificationCenter.PostNotificationName(MacNotificationConstants.OtherPage,
                new NSString(DesktopClientConstants.LiteRegister));
        }

        private void ManageSupporters()
        {
            _notificationCenter.PostNotificationName(MacNotificationConstants.AccountRequest,
                new NSString(MacNotificationConstants.ManageSupporters));
        }

        private void RegainedInternet(WKNavigationResponse resp)
        {
            Log.Debug($"Internet up from url: {resp.Response.Url}");
        }

        /// <summary>
        /// The offline AccountRequest is posted only after the general error display has been
        /// switched.
        /// </summary>
        private void HandleNoInternet()
        {
            _errored = true;
            HandleGeneralError();
            _notificationCenter.PostNotificationName(MacNotificationConstants.AccountRequest,
                new NSString(DesktopClientConstants.Offline));
        }

        private void HandleGeneralError()
        {
            Log.Debug(DesktopClientConstants.DebugHitGeneralErrorHandler);
            _errored = true;
            // HandleNoInternet also reaches this call, so both error paths end in the same display
            // state.
            RefreshDisplayState(DesktopClientConstants.LiteOnlineOffline, DesktopClientConstants.LiteHideBackButton);
        }

        private void HandlePageLoaded()
        {
        }

        /// <summary>
        /// DisplayRegisterPage never reads its sender, so the button passed here does not change
        /// the result.
        /// </summary>
        private void RegisterButton_OnClick(object sender, EventArgs e)
        {
            DisplayRegisterPage(_offlineRefreshButton);
        }

        private void LoginButton_OnClick(object sender, EventArgs e)
        {
            DisplayLogInPage(_offlineLoginButton);
        }

        private void ManageSupportersButton_OnClick(object sender, EventArgs e)
        {
            ManageSupporters();
        }
    }
}
