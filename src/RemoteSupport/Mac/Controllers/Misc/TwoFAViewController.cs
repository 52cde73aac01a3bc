/*
 * Hosts a two-factor authentication web page in a WKWebView and hands the entered code back to the
 * caller through OnTwoFaCodeEntered. ViewDidLoad injects a style-and-messaging script, registers
 * this controller under two message names, and then loads either a signed GET of the option page,
 * when neither Username nor Password is set, or a POST of the form-encoded credentials to the
 * validation page. Script messages either deliver the code and password, after which the callback
 * is cleared and the window closed, or report the page's scroll height, which resizes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using AppKit;
using CoreGraphics;
using Common.Client;
using Common.Client.Mac.Extensions;
using Common.Client.Mac.Helpers;
using Foundation;
using RemoteSupport.Mac.Delegates;
using RemoteSupport.Mac.Helpers;
using Serilog;
using WebKit;

namespace RemoteSupport.Mac.Controllers.Misc
{
	[Register("TwoFAViewController")]
	public class TwoFAViewController : NSViewController, IWKScriptMessageHandler
	{
		private              WKWebView _webView;
		private              string    _signature;
		private              Guid      _guid;
		private const string _bridgeHandler = "RemoteSupportMacOSApplication";

		/// <summary>
		/// Username and Password must be set before the view loads, because LoadFrames reads them
		/// once from ViewDidLoad.
		/// </summary>
		public string                                   Username;
		public string                                   Password;
		public Action<string, string>                   OnTwoFaCodeEntered;
		public CustomWindowDelegate.ShouldCloseDelegate OnUserWindowClosing;

		private readonly NSNotificationCenter _notificationCenter = NSNotificationCenter.DefaultCenter;

		public TwoFAViewController(IntPtr handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public TwoFAViewController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		public TwoFAViewController() : base(WebPortalResources.Nib.TwoFAViewController, NSBundle.MainBundle)
		{
			Initialize();
		}

		void Initialize()
		{
		}

		public new Views.TwoFAView View {
			get { return (Views.TwoFAView)base.View; }
		}

		public void DidReceiveScriptMessage(WKUserContentController userContentController, WKScriptMessage message)
		{
			// A code message needs both "code" and "passwort" entries as strings; if either is
			// missing it falls through to the height check, where its name does not match.
			if (message != null && message.Name == WebPortalResources.Str.TwoFaCodeEntered)
			{
				var messageBody = message.Body as NSDictionary;
				if (messageBody != null
				    && messageBody.TryGetValue(new NSString("code"), out var code)
				    && messageBody.TryGetValue(new NSString("passwort"), out var passwortKey))
				{
					var codeString = code as NSString;
					if (codeString != null)
					{
						var passwortKeyString = passwortKey as NSString;
						if (passwortKeyString != null)
						{
							Log.Debug("2FA code and password received");
							OnTwoFaCodeEntered?.Invoke((string)codeString, (string)passwortKeyString);
							// Clearing the callback after the first call means a repeated message
							// still closes the window but does not report the code twice.
							OnTwoFaCodeEntered = null;
							// Closing is queued on the main thread rather than done inline inside
							// the script callback.
							BeginInvokeOnMainThread(CloseWindow);
							return;
						}
					}
				}
			}

			if (message != null && message.Name == WebPortalResources.Str.TwoFaHeightRequest)
			{
				var messageBody = message.Body as NSDictionary;
				if (messageBody != null
				    && messageBody.TryGetValue(new NSString(WebPortalKeys.Height), out var height)
				    && messageBody.TryGetValue(new NSString("scrollHeight"), out var scrollHeight))
				{
					// Both values must be NSNumbers, so a page that sends the height as a string
					// is ignored.
					var heightNumber = height as NSNumber;
					if (heightNumber != null)
					{
						var scrollHeightNumber = scrollHeight as NSNumber;
						if (scrollHeightNumber != null)
						{
							Log.Debug("2FA Height is {0} => {1}", heightNumber, scrollHeightNumber);
							BeginInvokeOnMainThread(() =>
							{
								ResizeViewToMatchNewHeight(heightNumber, scrollHeightNumber);
							});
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

			// Three colour components are formatted into the style snippet, which is wrapped by
			// the prefix and suffix and followed by the parent-frame messaging script.
			var backgroundColor = string.Format(WebPortalResources.Str.JsBackgroundColorFormat, 236, 236, 236);
			var source          = WebPortalResources.Str.JsInjectStylePrefix + backgroundColor + WebPortalResources.Str.JsInjectStyleSuffix;
			source += WebPortalResources.Str.JavascriptParentFrameCommunication;

			// The script runs at document end, after the page's DOM is built, and the true
			// argument limits it to the main frame.
			var userScript =
				new WKUserScript(
				                 new NSString(source), WKUserScriptInjectionTime.AtDocumentEnd,
				                 true);

			var config                = new WKWebViewConfiguration();
			var userContentController = new WKUserContentController();
			// Each name becomes its own window.webkit.messageHandlers entry; both land in
			// DidReceiveScriptMessage, which tells them apart by message.Name.
			userContentController.AddScriptMessageHandler(this, WebPortalResources.Str.TwoFaCodeEntered);
			userContentController.AddScriptMessageHandler(this, WebPortalResources.Str.TwoFaHeightRequest);
			userContentController.AddUserScript(userScript);
			config.UserContentController = userContentController;
			_webView                     = new WKWebView(View.Frame, config);
			_webView.NavigationDelegate  = navDelegate;
			_webView.CustomUserAgent     = Api.AppUserAgent;

			View.AddSubview(_webView);
			_webView.TranslatesAutoresizingMaskIntoConstraints   = false;
			NSLayoutGuide guide = View.SafeAreaLayoutGuide;
			_webView.LeadingAnchor.ConstraintEqualToAnchor(guide.LeadingAnchor).Active     = true;
			_webView.TrailingAnchor.ConstraintEqualToAnchor(guide.TrailingAnchor).Active   = true;
			_webView.TopAnchor.ConstraintEqualToAnchor(guide.TopAnchor).Active             = true;
			_webView.BottomAnchor.ConstraintEqualToAnchor(guide.BottomAnchor).Active    = true;

			LoadFrames();
		}

		public override void ViewWillAppear()
		{
			if (View == null || View.Window == null)
			{
				return;
			}

			View.Window.Center();
			View.Window.Title = "RemoteSupport Access Administration";

			// Unlike the administration controller, this replaces any delegate already on the
			// window whenever a closing callback is set.
			if (OnUserWindowClosing != null)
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
			Log.Debug(string.Format(WebPortalKeys.CallbackUrl, navigationResponse.Response.Url));
		}

		private void LoadFrames(string url, string method, string body = null, Dictionary<string, string> headers = null)
		{
			var request = new NSMutableUrlRequest(new NSUrl(url));

			request.HttpMethod = method;
			var headerDictionary = new Dictionary<string, string>();
			// Same builder as the administration controller: Accept-Language always, a UTF-8 body
			// with its byte count as Content-Length, then caller headers overriding by key.
			headerDictionary.Add(WebPortalResources.Str.AcceptLanguage, WebPortalResources.Str.Lang);
			if (body != null)
			{
				request.Body = NSData.FromString(body, NSStringEncoding.UTF8);
				int postLength = Encoding.UTF8.GetBytes(body).Length;
				headerDictionary.Add(WebPortalResources.Str.ContentLength, postLength.ToString());
			}

			if (headers != null)
			{
				foreach (var d in headers)
				{
					headerDictionary[d.Key] = d.Value;
				}
			}

			request.Headers = headerDictionary.ToNSDictionary();
			_webView.LoadRequest(request);
		}

		private void LoadFrames()
		{
			// Only when both are null or empty is the signed GET used; one set value alone is
			// enough to send the POST.
			if (string.IsNullOrEmpty(Username) && string.IsNullOrEmpty(Password))
			{
				string url = Api.BaseUrl + Api.WebPortal.ClientTwoFaOption;
				// The message only supplies signature headers and is not sent itself, and for each
				// header just its first value is copied.
				var request = UserClient.CreateSignedMessage(HttpMethod.Get, url, null);

				LoadFrames(url, WebRequestMethods.Http.Get, null,
				           request.Headers.ToDictionary(h => h.Key, h => h.Value.First()));
			}
			else
			{
				string url = Api.BaseUrl + Api.WebPortal.ClientTwoFaValidation;
				// UrlEncode turns spaces into '+' and reserved characters into escapes, so "a b&c"
				// becomes "a+b%26c" and cannot break the form body.
				LoadFrames(url, WebRequestMethods.Http.Post,
				           WebPortalResources.Str.TwoFaUserNameBody + WebUtility.UrlEncode(Username) + WebPortalResources.Str.AndPasswordBody +
				           WebUtility.UrlEncode(Password), null);
			}
		}

		private void CloseWindow()
		{
			// Assumes the view is still in a window when this queued call runs.
			View.Window.Close();
		}

		/// <summary>
		/// The first argument is the height reported by the page and the second is the scroll
		/// height, the height the page's content needs.
		/// </summary>
		private void ResizeViewToMatchNewHeight(NSNumber pageHeight, NSNumber scrollHeight)
		{
			if (View == null || View.Window == null)
			{
				return;
			}
			var position = View.Window.Frame.Location;
			var width = View.Window.Frame.Size.Width;
			var height = View.Window.Frame.Size.Height;
			// The new height is the scroll height + 70, capped at the visible screen height; for
			// example 400 + 70 = 470.
			var newHeight = (nfloat)Math.Min(NSScreen.MainScreen.VisibleFrame.Height, scrollHeight.Int32Value + 70);
			// AppKit places a window's origin at its bottom-left, so Y is lowered by the growth to
			// keep the top edge fixed: a 300-high window at Y 500 growing to 470 moves to Y 330,
			// its top staying at 800.
			var posY = View.Window.Frame.Location.Y - (newHeight-height);
			// The second argument asks the window to redisplay at once.
			View.Window.SetFrame(new CGRect(new CGPoint(position.X, posY), new CGSize(width, newHeight)), true);
		}
	}
}
