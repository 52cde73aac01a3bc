/*
 * Hosts the administration web portal inside a WKWebView and relays settings messages posted by
 * the page to the rest of the app as notifications. ViewDidLoad builds the web view, registers
 * this controller as the script bridge, and then picks one of three paths: a signed login request
 * for users with console access, an unsigned GET of the admin page after a trial notice, or a
 * critical alert for everyone else. Both LoadFrames overloads end in the same request builder,
 * which needs _webView to exist, so Logout and any load work only after ViewDidLoad has run. The
 * signature key and guid are re-read from GlobalSettings on each signed load.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using AppKit;
using Common.Client;
using Common.Client.Helpers;
using Common.Client.Mac.Extensions;
using Common.Client.Mac.Helpers;
using Common.Client.Settings;
using Foundation;
using RemoteSupport.Mac.Delegates;
using RemoteSupport.Mac.Helpers;
using Serilog;
using WebKit;

namespace RemoteSupport.Mac.Controllers.Main
{
	[Register("AdministrationViewController")]
	public class AdministrationViewController : NSViewController, IWKScriptMessageHandler
	{
		private              WKWebView _webView;
		private              string    _signature;
		private              Guid      _guid;
		/// <summary>
		/// Pages reach DidReceiveScriptMessage by posting to window.webkit.messageHandlers under
		/// this name, and a message under any other name is ignored.
		/// </summary>
		private const string _bridgeHandler = "RemoteSupportMacOSApplication";

		public              bool                                          IsUserInTrial;
		public Action<string, string> OnTwoFaCodeEntered;
		public CustomWindowDelegate.ShouldCloseDelegate   OnUserWindowClosing;

		private readonly NSNotificationCenter _notificationCenter = NSNotificationCenter.DefaultCenter;

		public AdministrationViewController(IntPtr handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public AdministrationViewController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		public AdministrationViewController() : base(WebPortalResources.Nib.AdministrationViewController, NSBundle.MainBundle)
		{
			Initialize();
		}

		void Initialize()
		{
		}

		/// <summary>
		/// Hides the base property with a typed cast, so if the nib's root view is of another type
		/// the getter throws InvalidCastException.
		/// </summary>
		public new Views.AdministrationView View {
			get { return (Views.AdministrationView)base.View; }
		}

		public void DidReceiveScriptMessage(WKUserContentController userContentController, WKScriptMessage message)
		{
			// Processing continues only when the body is a dictionary holding both the Key and
			// Value entries and both are strings; anything else is dropped without logging.
			if (message != null && message.Name == _bridgeHandler)
			{
				var messageBody = message.Body as NSDictionary;
				if (messageBody != null &&
				    messageBody.TryGetValue(new NSString(WebPortalKeys.Key), out var key) &&
				    messageBody.TryGetValue(new NSString(WebPortalKeys.Value), out var value))
				{
					var keyString = key as NSString;
					if (keyString != null)
					{
						var valueString = value as NSString;
						if (valueString != null)
						{
							Log.Debug("Web App sent Message. Key: {0}, Value: {1}", keyString, valueString);
							// The whole dictionary, not just the two strings, is posted as the
							// notification's object, so observers read the key and value from it
							// themselves.
							_notificationCenter.PostNotificationName(WebPortalKeys.SettingsChangedNotification,
							                                         messageBody);
						}
					}
				}
			}
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			var navDelegate = new Delegates.CustomNavigationDelegate();
			navDelegate.OnDecidePolicy = LogNavigationResponse;

			var config = new WKWebViewConfiguration();
			var userContentController = new WKUserContentController();
			userContentController.AddScriptMessageHandler(this, _bridgeHandler);
			config.UserContentController = userContentController;

			_webView = new WKWebView(View.Frame, config);
			_webView.NavigationDelegate = navDelegate;
			_webView.CustomUserAgent = Api.AppUserAgent;

			View.AddSubview(_webView);
			// Turning off autoresizing-mask translation keeps AppKit from adding constraints that
			// would conflict with the four safe-area anchors below, which make the web view follow
			// the view's size.
			_webView.TranslatesAutoresizingMaskIntoConstraints = false;
			NSLayoutGuide guide = View.SafeAreaLayoutGuide;
			_webView.LeadingAnchor.ConstraintEqualToAnchor(guide.LeadingAnchor).Active   = true;
			_webView.TrailingAnchor.ConstraintEqualToAnchor(guide.TrailingAnchor).Active = true;
			_webView.TopAnchor.ConstraintEqualToAnchor(guide.TopAnchor).Active           = true;
			_webView.BottomAnchor.ConstraintEqualToAnchor(guide.BottomAnchor).Active     = true;

			if (UserClient.HasAccessToAdministrationConsole == true)
			{
				Log.Debug("User has access!");
				// An empty path makes the signed login target the client URL with only a trailing
				// Slash appended.
				LoadFrames("");
			}
			else if (IsUserInTrial == true)
			{
				Log.Debug("User has no license because only trial period!");
				// BeginInvokeOnMainThread queues the alert, so the GET below is already issued
				// before the modal notice appears.
				BeginInvokeOnMainThread(() =>
				{
					NSAlert alert = new NSAlert()
					{
						AlertStyle      = NSAlertStyle.Informational,
						InformativeText = Lang.Translate("Popup", "PopupScreenAdminOnlyTrialInfotext")
						                      .Replace("\\r", Environment.NewLine),
						MessageText = Product.Name + " - " + Lang.Translate(WebPortalKeys.Popup, WebPortalResources.Str.TrialVersion)
					};
					alert.AddButton(WebPortalResources.Str.Ok);
					alert.RunModal();
				});

				// This trial load is a plain GET with no body and no signed token, and the
				// language code is appended directly after the admin URL.
				LoadFrames(Api.BaseUrl + Api.WebPortal.AdminUrl + Lang.Current, WebRequestMethods.Http.Get, null);
			}
			else
			{
				Log.Debug("User has no license and can't access to admin console!");
				// The manage URL is shown as text inside the alert, and nothing is loaded into the
				// web view on this path.
				ShowAlert(Api.BaseUrl + Api.WebPortal.ManageUrl);
			}
		}

		public override void ViewWillAppear()
		{
			// Returns before any window setup when the view is not yet in a window, so the title
			// and delegate are applied only on an appearance that has one.
			if (View == null || View.Window == null)
			{
				return;
			}

			View.Window.Center();
			View.Window.Title = Product.Name + WebPortalResources.Str.Administration + Product.CurrentVersion;

			if (IsUserInTrial == true)
			{
				View.Window.Title += WebPortalResources.Str.Hyphen + Lang.Translate(WebPortalKeys.Popup, WebPortalResources.Str.TrialVersion);
			}

			// A delegate already on the window is kept, so the closing callback is installed at
			// most once and never replaces another delegate.
			if (OnUserWindowClosing != null && View.Window.Delegate == null)
			{
				CustomWindowDelegate cw = new CustomWindowDelegate
				{
					ShouldCloseDel = OnUserWindowClosing
				};

				View.Window.Delegate = cw;
			}
		}

		public override void ViewDidAppear()
		{
			base.ViewDidAppear();
		}

		void LogNavigationResponse(WKNavigationResponse navigationResponse)
		{
			// Formats each navigation response's URL into the CallbackUrl pattern for the debug
			// log.
			Log.Debug(string.Format(WebPortalKeys.CallbackUrl, navigationResponse.Response.Url));
		}

		public void Logout()
		{
			// Seconds since the Unix epoch; the uint cast truncates the double from TotalSeconds,
			// so 12.9 seconds becomes 12.
			uint unixTime = (uint)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
			Log.Debug(WebPortalResources.Str.Logout);
			Log.Debug(string.Format(WebPortalResources.Str.LogoutTimestamp, unixTime));
			// The logout is a POST whose body is TimestampBody followed by those seconds, and with
			// no extra headers only Accept-Language and Content-Length are sent.
			LoadFrames(Api.BaseUrl + Api.WebPortal.LogoutUrl, WebRequestMethods.Http.Post, WebPortalKeys.TimestampBody + unixTime.ToString(), null);
		}

		private void ShowAlert(string message, bool terminate = true)
		{
			// Shows the fixed informative text, a line break and the given message, and blocks in
			// RunModal until OK is pressed.
			var alert = new NSAlert()
			{
				AlertStyle      = NSAlertStyle.Critical,
				InformativeText = WebPortalResources.Str.CriticalErrorOccuredInformativeText + Environment.NewLine + message,
				MessageText     = Product.Name
			};
			alert.AddButton(WebPortalResources.Str.Ok);
			alert.RunModal();
		}

		private void LoadFrames(string path = "")
		{
			// A missing key or guid raises an alert, and no request is sent.
			_signature = GlobalSettings.SignatureKey;
			if (string.IsNullOrEmpty(_signature))
			{
				Log.Error("Error loading page! Key is empty, can't create signed request.");
				ShowAlert("Can't create signed request cause the signature key is empty. Please restart the application.",
				          true);
				return;
			}

			_guid = GlobalSettings.SignatureGuid;
			if (_guid == Guid.Empty)
			{
				Log.Error("Error loading page! Guid is not set, can't create signed request.");
				ShowAlert("Can't create signed request cause the signature guid is not set. Please restart the application.",
				          true);
				return;
			}

			// The base client URL is swapped for the customization URL whenever a non-empty
			// customization id is set, with the id formatted into it.
			var url           = WebPortalKeys.ClientUrl;
			var currentCustom = CustomizationHelper.CurrentCustomizationId;
			if (!Guid.Empty.Equals(currentCustom))
			{
				url = string.Format(WebPortalKeys.ClientUrlCustomization, CustomizationHelper.CurrentCustomizationId);
			}

			// Even when neither URL yields text, the path still gets a leading Slash before it is
			// appended to the login path.
			if (string.IsNullOrEmpty(url))
			{
				url = WebPortalKeys.Slash + path;
			}
			else
			{
				url = url + WebPortalKeys.Slash + path;
			}

			// The same seconds value goes into both the HMAC input and the token, so both are
			// built from this single reading.
			uint unixTime         = (uint)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
			// The HMAC-SHA256 input concatenates the Get constant, BaseUrl, ClientLoginPath, the
			// guid in its default hyphenated form and the seconds, and is keyed with the signature
			// key.
			var  signatureCreator = SignatureHelper.ComputeHmacSha256(WebPortalKeys.Get + Api.BaseUrl + WebPortalKeys.ClientLoginPath
			                                                               + _guid.ToString() + unixTime.ToString(),
			                                                          _signature);

			// The token strings together the bearer prefix, the signature, the guid and the same
			// seconds, each behind its own marker constant.
			string token = WebPortalKeys.BearerString + signatureCreator
			                              + WebPortalKeys.UidString + _guid.ToString()
			                              + WebPortalKeys.TimestampString + unixTime.ToString();

			Log.Debug(WebPortalResources.Str.Loadurl + url);
			// Only a fixed placeholder is logged in place of the token.
			Log.Debug(WebPortalResources.Str.Sendheader + "***");
			// The token travels as the POST body, not as a header, to BaseUrl + ClientLoginPath +
			// the composed url.
			LoadFrames(Api.BaseUrl + WebPortalKeys.ClientLoginPath + url, WebRequestMethods.Http.Post, token, null);
		}

		private void LoadFrames(string url, string method, string body = null, Dictionary<string, string> headers = null)
		{
			var request = new NSMutableUrlRequest(new NSUrl(url));

			request.HttpMethod = method;
			var headerDictionary = new Dictionary<string, string>();
			// Every request carries Accept-Language, whatever the method.
			headerDictionary.Add(WebPortalResources.Str.AcceptLanguage, WebPortalResources.Str.Lang);
			if (body != null)
			{
				request.Body = NSData.FromString(body, NSStringEncoding.UTF8);
				// Content-Length counts UTF-8 bytes rather than characters, so "ä" adds 2,
				// matching the NSData body built just above.
				int postLength = Encoding.UTF8.GetBytes(body).Length;
				headerDictionary.Add(WebPortalResources.Str.ContentLength, postLength.ToString());
			}

			if (headers != null)
			{
				foreach (var d in headers)
				{
					// Caller headers are set by indexer, so a caller's Accept-Language or
					// Content-Length replaces the default instead of throwing as Add would on a
					// duplicate key.
					headerDictionary[d.Key] = d.Value;
				}
			}

			request.Headers = headerDictionary.ToNSDictionary();
			// _webView is null until ViewDidLoad, so a call before then throws
			// NullReferenceException.
			_webView.LoadRequest(request);
		}
	}
}
