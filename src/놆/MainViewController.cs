/*
 * Controls the main window's content: top bar buttons, a logo, a sharer status indicator and a
 * subscription label, whose outlets ReleaseDesignerOutlets frees. Each page button returns at once
 * if the controller is closing; otherwise it logs and posts to the default notification center,
 * usually a page-selection name followed by a second name that carries the specific page. Incoming
 * notifications update the sharer indicator or run RefreshView on the main thread. A segue with
 * the matching identifier keeps its destination controller, and ClosePresentedController clears it
 * again.
 */
namespace 놆
{
	using System;
	using System.Threading.Tasks;
	using AppKit;
	using CoreGraphics;
	using Foundation;
	using Serilog;

	[Register("MainViewController")]
	public partial class MainViewController : NSViewController
	{
		private bool isViewInitialized;
		private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;
		/// <summary>
		/// When true, the page button handlers, the logo action and sharer status updates return at
		/// once.
		/// </summary>
		private bool isClosing = false;
		internal 뇆 topBarButton1;
		private 뇆 buyNowButton;
		private NSView containerView;
		private 놚 logoImageView;
		private ConnectionStatusLabelButton sharerStatusLabel;
		private NSTextField subscriptionStatusLabel;
		internal 뇆 topBarButton2;
		internal 뇆 topBarButton3;
		internal 뇆 topBarButton4;
		internal 뇆 topBarButton5;
		internal 뇆 topBarButton6;
		internal 뇆 topBarButton7;
		private NSImage cachedImage = null;
		private 뇟 presentedController;
		/// <summary>
		/// Starts empty and is passed to the permission check before the administration page opens.
		/// </summary>
		private string administrationKey = string.Empty;
		private NSStackView topBarAccountStackView;

		public MainViewController(IntPtr handle)
			: base(handle)
		{
			this.놆();
		}

		[Export("initWithCoder:")]
		public MainViewController(NSCoder coder)
			: base(coder)
		{
			this.놆();
		}

		public MainViewController()
			: base(a.bn.놬(), NSBundle.MainBundle)
		{
			this.놆();
		}

		public override void PrepareForSegue(NSStoryboardSegue segue, NSObject sender)
		{
			base.PrepareForSegue(segue, sender);
			var identifier = segue.Identifier;

			// Only this identifier stores the destination and gives it the trial flag and a
			// should-close handler.
			if (identifier == a.bn.놄())
			{
				this.presentedController = segue.DestinationController as 뇟;
				this.presentedController.aaq = this.IsUserInTrial;
				this.presentedController.aas = new CustomWindowDelegate.ShouldCloseHandler(this.ClosePresentedController);
			}
		}

		/// <summary>
		/// Serves as the presented window's should-close handler. It runs the controller's cleanup
		/// once, forgets the controller, and always allows the close.
		/// </summary>
		private bool ClosePresentedController()
		{
			if (this.presentedController != null)
			{
				this.presentedController.뇚();
				this.presentedController = null;
			}

			return true;
		}

		[Export("DisplayAdministrationPage:")]
		public void DisplayAdministrationPage(NSButton sender)
		{
			if (this.isClosing)
			{
				return;
			}

			Log.Debug(a.bn.뇝());

			// The check and the page opening are queued to the main thread and run after this
			// handler has returned.
			this.BeginInvokeOnMainThread(
				() =>
				{
					bool canDisplay = false;

					// The callee can set canDisplay through the ref argument; otherwise it stays
					// false and nothing opens.
					구.놇(this.administrationKey, ref canDisplay);

					if (canDisplay)
					{
						ac.놆();
					}
				});
		}

		[Export("DisplayRegisterPage:")]
		public void DisplayRegisterPage(NSButton sender)
		{
			if (this.isClosing)
			{
				return;
			}

			Log.Debug(a.bn.뇐());
			// The first post uses the same page-selection name as the other page buttons; the
			// second names the specific page to show.
			this.notificationCenter.PostNotificationName(a.bn.놷(), new NSString(a.bn.놣()));
			this.notificationCenter.PostNotificationName(a.bn.놢(), new NSString(a.bn.뇩()));
		}

		[Export("DisplayLogInPage:")]
		public void DisplayLogInPage(NSButton sender)
		{
			if (this.isClosing)
			{
				return;
			}

			Log.Debug(a.bn.뇜());
			this.notificationCenter.PostNotificationName(a.bn.놷(), new NSString(a.bn.놣()));
			this.notificationCenter.PostNotificationName(a.bn.놢(), new NSString(a.bn.뇉()));
		}

		[Export("DisplayEditYourInformationPage:")]
		public void DisplayEditYourInformationPage(NSButton sender)
		{
			if (this.isClosing)
			{
				return;
			}

			Log.Debug(a.bn.놀());
			this.notificationCenter.PostNotificationName(a.bn.놷(), new NSString(a.bn.놣()));
			this.notificationCenter.PostNotificationName(a.bn.놢(), new NSString(a.bn.뇢()));
		}

		[Export("LogOutAndDisplaySessionsPage:")]
		public void LogOutAndDisplaySessionsPage(NSButton sender)
		{
			if (this.isClosing)
			{
				return;
			}

			Log.Debug(a.bn.놏());
			// The task is started but not awaited, so the notification below can be posted before
			// the awaited call completes.
			Task.Run(async () => 놚.놇(await bs.bcv.놆()));
			this.notificationCenter.PostNotificationName(a.bn.놷(), new NSString(a.bn.뇀()));
		}

		/// <summary>
		/// Hides the base View with a typed cast, which throws if the root view is of another type.
		/// </summary>
		new public 놁 View => (놁)base.View;

		/// <summary>
		/// Rebuilds the field's attributed text with a bold or regular system font at its current
		/// point size, across the whole string; for a 12-character label the range is (0, 12).
		/// </summary>
		private void SetBold(NSTextField view, bool enable)
		{
			var attributedStringValue = new NSMutableAttributedString(view.AttributedStringValue);
			var range = new NSRange(0, attributedStringValue.Length);
			var boldFont = enable ? NSFont.BoldSystemFontOfSize(view.Font.PointSize)
							: NSFont.SystemFontOfSize(view.Font.PointSize);

			attributedStringValue.AddAttribute(NSStringAttributeKey.Font, boldFont, range);
			view.AttributedStringValue = attributedStringValue;
		}

		private void OnSharerStatusChanged(NSNotification notification)
		{
			if (this.isClosing)
			{
				return;
			}

			Log.Debug(a.bn.뇙());

			// With no outlet there is nothing to update, so no work is queued.
			if (this.SharerStatusLabel == null)
			{
				return;
			}

			this.InvokeOnMainThread(
				() =>
				{
					// Only an NSNumber holding true shows the active image and enables the label;
					// false, null or any other object takes the default branch.
					switch (notification.Object)
					{
						case NSNumber numberObject when numberObject.BoolValue:
							this.SharerStatusLabel.Image = NSImage.ImageNamed(a.bn.뇗());
							this.SharerStatusLabel.Highlight(true);
							this.SharerStatusLabel.Enabled = true;

							break;
						default:
							this.SharerStatusLabel.Image = NSImage.ImageNamed(a.bn.뇜());
							this.SharerStatusLabel.Highlight(false);
							this.SharerStatusLabel.Enabled = false;

							break;
					}
				});
		}

		private void OnRefreshNotification(NSNotification notification)
		{
			Log.Debug(a.bn.뇬());
			// RefreshView works on views, so it is run on the main thread.
			this.InvokeOnMainThread(new Action(this.RefreshView));
		}

		[Outlet] private 뇆 BuyNowButton { get => this.buyNowButton; set => this.buyNowButton = value; }
		[Outlet] private NSView ContainerView { get => this.containerView; set => this.containerView = value; }
		[Outlet] private 놚 LogoImageView { get => this.logoImageView; set => this.logoImageView = value; }
		[Outlet] private ConnectionStatusLabelButton SharerStatusLabel { get => this.sharerStatusLabel; set => this.sharerStatusLabel = value; }
		[Outlet] private NSTextField SubscriptionStatusLabel { get => this.subscriptionStatusLabel; set => this.subscriptionStatusLabel = value; }
		[Outlet] private NSStackView TopBarAccountStackView { get => this.topBarAccountStackView; set => this.topBarAccountStackView = value; }

		[Action("LogoImageViewClicked:")]
		private void LogoImageViewClicked(NSObject sender)
		{
			if (this.isClosing)
			{
				return;
			}

			// Posts the same page-selection name and value as the log-out handler, but does not
			// log out.
			this.notificationCenter.PostNotificationName(a.bn.놷(), new NSString(a.bn.뇀()));
		}

		/// <summary>
		/// Disposes each outlet that is set and nulls it, so a second call does nothing; the top
		/// bar buttons are not released here.
		/// </summary>
		private void ReleaseDesignerOutlets()
		{
			if (this.BuyNowButton != null)
			{
				this.BuyNowButton.Dispose();
				this.BuyNowButton = null;
			}

			if (this.LogoImageView != null)
			{
				this.LogoImageView.Dispose();
				this.LogoImageView = null;
			}

			if (this.SharerStatusLabel != null)
			{
				this.SharerStatusLabel.Dispose();
				this.SharerStatusLabel = null;
			}

			if (this.SubscriptionStatusLabel != null)
			{
				this.SubscriptionStatusLabel.Dispose();
				this.SubscriptionStatusLabel = null;
			}

			if (this.TopBarAccountStackView != null)
			{
				this.TopBarAccountStackView.Dispose();
				this.TopBarAccountStackView = null;
			}

			if (this.ContainerView != null)
			{
				this.ContainerView.Dispose();
				this.ContainerView = null;
			}
		}

		/// <summary>
		/// Passes false where RefreshView passes true to the same one-argument method, then posts
		/// two notifications that carry no object.
		/// </summary>
		private void ResetView()
		{
			this.놙();
			this.놆(false);
			this.notificationCenter.PostNotificationName(a.bn.놅(), null);
			this.notificationCenter.PostNotificationName(a.bn.뇓(), null);
		}

		/// <summary>
		/// Runs three update steps and the true variant of the call ResetView makes with false, and
		/// ends with the call ResetView starts with.
		/// </summary>
		private void RefreshView()
		{
			this.뇋();
			this.뇍();
			this.놑();
			this.놆(true);
			this.놙();
		}
	}
}
