/*
 * Hosts a web page and reacts to two kinds of script messages from it. A result message with two
 * string values is logged, handed once to ResultReceived, and then the window is closed on the
 * main thread. A size message carrying a content height and a scale resizes the window to fit.
 * Before appearing, the window is centred and titled, and a window delegate is installed when
 * WindowEventHandler is set.
 */
using System;
using System.Linq;
using CoreGraphics;
using Foundation;
using AppKit;
using WebKit;
using Serilog;
using 놆.a;

namespace 놆
{
    [Register("TwoFAViewController")]
    public class TwoFAViewController : NSViewController, IWKScriptMessageHandler
    {
        private WKWebView webView;

        private string pageAddress;

        private Guid requestId;

        public string FirstValue;

        public string SecondValue;

        public Action<string, string> ResultReceived;

        public 놞.놆 WindowEventHandler;

        private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;

        public TwoFAViewController (IntPtr handle) : base (handle)
		{
			this.Initialize();
		}

		[Export ("initWithCoder:")]
		public TwoFAViewController (NSCoder coder) : base (coder)
		{
			this.Initialize();
		}

		public TwoFAViewController () : base(bn.뇋뇀(), NSBundle.MainBundle)
		{
			this.Initialize();
		}

		private void Initialize()
		{ }

		public new 뇀 View
		{
			get
			{
				return (뇀)base.View;
			}
		}

		public void DidReceiveScriptMessage(WKUserContentController userContentController, WKScriptMessage message)
		{
			// Each check falls through silently; a message failing any of them moves on to the
			// size check below.
			if (message != null && message.Name == bn.뇋놐())
			{
				if (message.Body is NSDictionary payload)
				{
					if (payload.TryGetValue(new Foundation.NSString(bn.뇋놔()), out Foundation.NSObject firstValue)
						&& payload.TryGetValue(new Foundation.NSString(bn.뇋뇗()), out Foundation.NSObject secondValue))
					{
						if (firstValue is Foundation.NSString firstString)
						{
							if (secondValue is Foundation.NSString secondString)
							{
								Log.Debug(bn.뇋놟(), firstString, secondString);
								ResultReceived?.Invoke(firstString, secondString);
								// Clearing the callback after the call keeps a repeated result
								// message from reporting twice.
								ResultReceived = null;
								BeginInvokeOnMainThread(CloseWindow);
								// Returning here skips the size handling, since the window is
								// about to close.
								return;
							}
						}
					}
				}
			}

			if (message != null && message.Name == bn.뇋놶())
			{
				if (message.Body is NSDictionary sizeInfo)
				{
					if (sizeInfo.TryGetValue(new Foundation.NSString(bn.뇋뇇()), out Foundation.NSObject heightValue) 
						&& sizeInfo.TryGetValue(new Foundation.NSString(bn.뇋뇙()), out Foundation.NSObject scaleValue))
					{
						var contentHeight = heightValue as NSNumber;
						if (contentHeight != null)
						{
							var scale = scaleValue as NSNumber;
							if (scale != null)
							{
								Log.Debug(bn.뇋녰(), contentHeight, scale);
								BeginInvokeOnMainThread(() => {
									if (View == null || View.Window == null)
									{
										return;
									}

									CGPoint origin = View.Window.Frame.Location;
									nfloat width = View.Window.Frame.Size.Width;
									nfloat oldHeight = View.Window.Frame.Size.Height;
									// The new height is the content height plus 70, multiplied by
									// the scale and capped at the screen's visible height;
									// Int32Value drops any fraction. A content height of 400 at
									// scale 1 gives 470.
									nfloat newHeight = (nfloat)Math.Min(NSScreen.MainScreen.VisibleFrame.Height, (contentHeight.Int32Value + 70) * scale.FloatValue);

									// Cocoa frames are anchored at the bottom-left, so Y drops by
									// the growth to keep the top edge fixed: a window 300 high at
									// Y 500, resized to 470, moves to Y 330 and its top stays at
									// 800.
									nfloat newY = View.Window.Frame.Location.Y - (newHeight - oldHeight);
									View.Window.SetFrame(new CGRect(new CGPoint(origin.X, newY), new CGSize(width, newHeight)), true);
								});
							}
						}
					}
				}
			}
		}

		public override void ViewWillAppear()
		{
			// Without a window there is nothing to place or title, so the method returns.
			if (View == null || View.Window == null)
			{
				return;
			}

			View.Window.Center();
			View.Window.Title = bn.뇋녹();
			if (WindowEventHandler != null)
			{
				// Assigned only when a handler exists; otherwise the window keeps its current
				// delegate.
				View.Window.Delegate = new 놞 { dz = WindowEventHandler };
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

		/// <summary>
		/// Queued from the result handler with BeginInvokeOnMainThread, so it runs after that
		/// handler has returned.
		/// </summary>
		private void CloseWindow()
		{
			View.Window.Close();
		}
    }
}
