/*
 * Hosts a web page and relays a script message from it to the rest of the app. When the page posts
 * a message under the expected name, and its body is a dictionary holding two string values, the
 * payload is logged and posted through the default NSNotificationCenter. The three constructors
 * cover creation from a handle, from a coder and from the main bundle's nib.
 */
using System;
using Foundation;
using AppKit;
using CoreGraphics;
using WebKit;
using Serilog;
using 놆.a;

namespace 놆
{
    [Register("AdministrationViewController")]
    public partial class AdministrationViewController : NSViewController, IWKScriptMessageHandler
    {
        private WKWebView webView;

        private string pageAddress;

        private Guid requestId;

        public bool Completed;

        public Action<string, string> ResultReceived;

        private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;

        public 놞.놆 WindowEventHandler;

        public AdministrationViewController (IntPtr handle) : base (handle)
		{
			this.Initialize();
		}

		[Export ("initWithCoder:")]
		public AdministrationViewController (NSCoder coder) : base (coder)
		{
			this.Initialize();
		}

		/// <summary>
		/// Loads the nib named by bn.뇋뇯() from the main bundle.
		/// </summary>
		public AdministrationViewController () : base(bn.뇋뇯(), NSBundle.MainBundle)
		{
			this.Initialize();
		}

		private void Initialize()
		{ }

		/// <summary>
		/// Hides the base View with a typed one; the cast throws InvalidCastException if the loaded
		/// view is not a 놐.
		/// </summary>
		public new 놐 View
		{
			get
			{
				return (놐)base.View;
			}
		}

		public void DidReceiveScriptMessage(WKUserContentController userContentController, WKScriptMessage message)
		{
			// Each check falls through silently, so a message with another name, a non-dictionary
			// body, a missing key or a non-string value is dropped without logging.
			if (message != null && message.Name == bn.놑놽())
			{
				if (message.Body is NSDictionary payload)
				{
					if (payload.TryGetValue(new Foundation.NSString(bn.놳()), out Foundation.NSObject firstValue)
						&& payload.TryGetValue(new Foundation.NSString(bn.녱()), out Foundation.NSObject secondValue))
					{
						if (firstValue is Foundation.NSString firstString)
						{
							if (secondValue is Foundation.NSString secondString)
							{
								Log.Debug(bn.놑놓(), firstString, secondString);
								// The whole dictionary, not just the two strings, goes out as the
								// notification object, so observers read the values by the same
								// keys.
								notificationCenter.PostNotificationName((Foundation.NSString)bn.놺(), payload);
							}
						}
					}
				}
			}
		}

		public override void ViewDidAppear()
		{
			base.ViewDidAppear();
		}

		private void LogNavigationResponse(WKNavigationResponse navigationResponse)
		{
			Log.Debug(string.Format(bn.뇋뇤(), navigationResponse.Response.Url));
		}

		private void LoadStartPage()
		{
			Log.Debug(bn.뇋녿());
			놆(bn.뇋놴(), bn.뇋놷(), null, null);
		}
	}
}
