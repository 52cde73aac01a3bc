/*
 * Runs the main window's top bar: the account buttons, the sharer status label, the subscription
 * or trial text, the buy-now button and the product logo. Buttons built in SetupUIComponents post
 * page-navigation requests on the default notification center. The controller listens on the same
 * center for refusal reasons, logo image and color customization, and the end of configuration.
 * ViewDidLoad reads the app delegate's launch flag, fills every title and status, then subscribes
 * to UserClient.OnUserStatusChanged. The shared state is mIsLogged, mIsLaunched and
 * mSharerRefusalReason, rebuilt from UserClient.userInfo and currentComputerInfo.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AppKit;
using Common.Client;
using Common.Client.Helpers;
using Common.Client.Models;
using Common.Client.Mac.Extensions;
using Common.Client.Mac.Helpers;
using CoreFoundation;
using CoreGraphics;
using Foundation;
using Serilog;

namespace RemoteSupport.Mac
{
	[Register ("MainViewController")]
	public class MainViewController : NSViewController
	{
		/// <summary>
		/// The default center carries both the page requests this controller posts and the
		/// customization and status messages it receives.
		/// </summary>
		readonly NSNotificationCenter AppNotificationCenter = NSNotificationCenter.DefaultCenter;

		/// <summary>
		/// Last known logged-in state. UpdateUserStatusInformation compares against it to skip
		/// rebuilding the account buttons when nothing changed.
		/// </summary>
		bool mIsLogged;
		/// <summary>
		/// Copied from AppDelegate.isLaunchFinished in ViewDidLoad. When true, navigation clicks
		/// and refusal updates are ignored, while logo image and color customization run only when
		/// it is true.
		/// </summary>
		bool mIsLaunched;
		/// <summary>
		/// Empty means sharing is not refused. Non-empty text is appended to the translated
		/// "disallowed since" prefix wherever the status label is rebuilt.
		/// </summary>
		string mSharerRefusalReason = string.Empty;

		/// <summary>
		/// Created in code rather than loaded from the nib. UpdateAccountButtonsOnMainView moves
		/// them in and out of TopBarAccountStackView.
		/// </summary>
		internal Components.ColoredTextButton loginButton, registerButton, editInfoButton, logoutButton, getStartedButton;
        /// <summary>
        /// Image the nib put in the logo view, captured in ViewDidLoad. Its size is the target box
        /// when the product logo or a custom logo is resized.
        /// </summary>
        NSImage mLogoImage;

		/// <summary>
		/// Backing fields for the [Outlet] properties below, filled when the nib connects them.
		/// </summary>
		Components.ColoredTextButton mBuyNowButton;
		NSView mContainerView;
		Components.ClickableImageView mLogoImageView;
		ConnectionStatusLabelButton mSharerStatusLabel;
		NSTextField mSubscriptionStatusLabel;
		NSStackView mTopBarAccountStackView;

		/// <summary>
		/// All three constructors call SetupUIComponents, so the buttons and observers exist
		/// whichever way the controller is created.
		/// </summary>
		public MainViewController(IntPtr handle) : base (handle)
		{
			SetupUIComponents();
		}

		[Export ("initWithCoder:")]
        public MainViewController(NSCoder coder) : base(coder)
        {
			SetupUIComponents();
        }

		public MainViewController () : base ("MainViewController", NSBundle.MainBundle)
		{
			SetupUIComponents();
		}

		void SetupUIComponents()
		{
			loginButton = new Components.ColoredTextButton()
			{
				Bordered = false,
				Alignment = NSTextAlignment.Center
			};
			editInfoButton = new Components.ColoredTextButton()
			{
				Bordered = false,
				Alignment = NSTextAlignment.Center
			};
			logoutButton = new Components.ColoredTextButton()
			{
				Bordered = false,
				Alignment = NSTextAlignment.Center
			};
			// Image-above-title button; UpdateAccountButtonsOnMainView later sets its title to the
			// logged-in user name.
			registerButton = new Components.ColoredTextButton()
			{
				Bordered = false,
				Title = string.Empty,
				Image = NSImage.ImageNamed(HomepageConstants.AccountImageName).ApplyColor(ArgbColor.MainColor),
				ImagePosition = NSCellImagePosition.ImageAbove,
				BackgroundHoverEffect = true,
				ImageScaling = NSImageScale.None,
				Alignment = NSTextAlignment.Right,
				ImageHugsTitle = false
			};
			getStartedButton = new Components.ColoredTextButton()
			{
				Bordered = false,
				Title = string.Empty,
				Image = NSImage.ImageNamed(HomepageConstants.DefaultLogoImageName).ApplyColor(ArgbColor.MainColor),
				BackgroundHoverEffect = true,
				ImageScaling = NSImageScale.None,
				Alignment = NSTextAlignment.Center
			};
			// No Target is set, so AppKit sends these selectors along the responder chain to the
			// [Export] methods of the same names below.
			loginButton.Action = new ObjCRuntime.Selector("DisplayLogInPage:");
			editInfoButton.Action = new ObjCRuntime.Selector("DisplayEditYourInformationPage:");
			logoutButton.Action = new ObjCRuntime.Selector("LogOutAndDisplaySessionsPage:");
			// The user-name button shares the logout selector, so clicking it logs out exactly
			// like logoutButton.
			registerButton.Action = new ObjCRuntime.Selector("LogOutAndDisplaySessionsPage:");
			getStartedButton.Action = new ObjCRuntime.Selector("DisplayRegisterPage:");

			// These observers are added at construction, before ViewDidLoad sets mIsLaunched, so
			// messages arriving earlier are handled as not launched.
			AppNotificationCenter.AddObserver(new NSString(MessageName.MsgChangedReasonForSharerStatus), OnRefusionReasonUpdated);
			AppNotificationCenter.AddObserver(new NSString (TopbarSharerMessage.ChangeLogoImage), OnImageChangedNotify);
			AppNotificationCenter.AddObserver(new NSString (TopbarSharerMessage.ChangeLogoColor), OnColorChangedNotify);
		}

		/// <summary>
		/// Two posts: the first asks for the main page body as the child page, the second names the
		/// register page inside it. The later Display handlers follow the same pattern.
		/// </summary>
		[Export ("DisplayRegisterPage:")]
		public void DisplayRegisterPage (NSButton sender)
		{
			if (mIsLaunched)
				return;

			Log.Debug ("Register button is clicked.");

			AppNotificationCenter.PostNotificationName (DisplayPageMessage.RequestChildPage, new NSString (DisplayPageMessage.MainPageBody));
			AppNotificationCenter.PostNotificationName (DisplayPageMessage.RequestButtonPage, new NSString (DisplayPageMessage.RequestRegisterPage));
		}

		[Export ("DisplayLogInPage:")]
		public void DisplayLogInPage (NSButton sender)
		{
			if (mIsLaunched)
				return;

			Log.Debug ("LogIn button is clicked.");

			AppNotificationCenter.PostNotificationName (DisplayPageMessage.RequestChildPage, new NSString (DisplayPageMessage.MainPageBody));
			AppNotificationCenter.PostNotificationName (DisplayPageMessage.RequestButtonPage, new NSString (DisplayPageMessage.RequestLogInPage));
		}

		[Export ("DisplayEditYourInformationPage:")]
		public void DisplayEditYourInformationPage (NSButton sender)
		{
			if (mIsLaunched)
				return;

			Log.Debug ("EditYourInformation button is clicked.");

			AppNotificationCenter.PostNotificationName (DisplayPageMessage.RequestChildPage, new NSString (DisplayPageMessage.MainPageBody));
			AppNotificationCenter.PostNotificationName (DisplayPageMessage.RequestButtonPage, new NSString (DisplayPageMessage.RequestYourInformationPage));
		}

		/// <summary>
		/// Starts logout in the background without waiting and switches to the sessions page at
		/// once. Because ContinueWith has no condition, the user-info refresh runs whether logout
		/// succeeded or faulted.
		/// </summary>
		[Export ("LogOutAndDisplaySessionsPage:")]
		public void LogOutAndDisplaySessionsPage (NSButton sender)
		{
			if (mIsLaunched)
				return;

			Log.Debug ("LogOut button is clicked.");

			Task.Run(async () =>
			{
				await UserClient.LogoutAsync().ContinueWith(async (t) => await UserClient.RefreshUserInfoAsync());
			});

			AppNotificationCenter.PostNotificationName (DisplayPageMessage.RequestChildPage, new NSString (DisplayPageMessage.SessionsPageBody));
		}

		/// <summary>
		/// Hides the base View with a cast to MainView; the getter throws InvalidCastException if
		/// the loaded view is another type.
		/// </summary>
		public MainView View
		{
			get { return (MainView)base.View; }
		}

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			if (NSApplication.SharedApplication.Delegate is AppDelegate appDelegate)
				mIsLaunched = appDelegate.isLaunchFinished;

			// This must run before ApplyProductLogoToImageView replaces the image, because every
			// later resize reads this original size.
			mLogoImage = LogoImageView.Image;

			UpdateControlsTitle ();
			// Forced so the account buttons are laid out on first load even though mIsLogged
			// starts false.
			UpdateUserStatusInformation (true);
			UpdateBuyNowButtonContent ();
			InitialUserStatusSetting ();

			InvokeOnMainThread (ApplyProductLogoToImageView);

			// Subscribed after the initial fill, so later status changes go through
			// OnUserStatusChanged.
			UserClient.OnUserStatusChanged += OnUserStatusChanged;
			AppNotificationCenter.AddObserver (new NSString (ConfigManager.FinishConfiguration), OnConfigurationChanged);

			if (mIsLaunched)
				FinishPageNavigation();
		}

		/// <summary>
		/// The chained assignment clears all five button actions, so later clicks do nothing. The
		/// status label is then reset to the not-refused text and colour.
		/// </summary>
		internal void FinishPageNavigation()
		{
			registerButton.Action
				= logoutButton.Action
				= loginButton.Action
				= editInfoButton.Action
				= getStartedButton.Action = null;

			SharerStatusLabel.Title = Lang.Translate (LangKeys.SessionDisconnected, "Your life does not matter!");
			SharerStatusLabel.UpdateStatus(NSColor.FromCalibratedRgb (0, 162, 0), Lang.Translate(LangKeys.SessionDisconnected, "Your life does not matter!"));
		}

		/// <summary>
		/// Copies the field's attributed text and sets a bold or regular system font over the whole
		/// range [0, Length) at the field's current point size. Other attributes are kept. For
		/// example, a 13 pt field with bold true gets BoldSystemFontOfSize(13).
		/// </summary>
		void UpdateTextStyleOfNsTextField (NSTextField textField, bool bold)
		{
			var mutableAttributedString = new NSMutableAttributedString (textField.AttributedStringValue);
			var rangeOfString = new NSRange (0, mutableAttributedString.Length);
			var font = bold ? NSFont.BoldSystemFontOfSize (textField.Font.PointSize) : NSFont.SystemFontOfSize (textField.Font.PointSize);
			mutableAttributedString.AddAttribute (NSStringAttributeKey.Font, font, rangeOfString);
			textField.AttributedStringValue = mutableAttributedString;
		}

        /// <summary>
        /// UpdateUserStatus reads both userInfo.Subscription and
        /// currentComputerInfo.TrialStartedAt, so it is scheduled only after both waits succeed. On
        /// failure the error is logged and the labels keep their old text.
        /// </summary>
        void InitialUserStatusSetting()
		{
			if (!UserClient.WaitForUserInfo ())
			{
				Log.Error ("Failed to instantiate the userInfo");
				return;
			}

			if (!UserClient.WaitForCurrentComputerInfo ())
			{
				Log.Error ("Failed to instantiate the currentComputerInfo");
				return;
			}

			InvokeOnMainThread (UpdateUserStatus);
		}

		/// <summary>
		/// The logged-in test is just a non-empty UserName. For example, if mIsLogged is false and
		/// a name arrives, the buttons are rebuilt; a second call with the same name returns early
		/// unless forceUpdate is set.
		/// </summary>
		void UpdateUserStatusInformation(bool forceUpdate = false)
		{
			if (!UserClient.WaitForUserInfo ())
			{
				Log.Error ("Failed to instantiate the userInfo");
				return;
			}

			bool isValid = !string.IsNullOrEmpty (UserClient.userInfo.UserName);

			if (!forceUpdate && mIsLogged == isValid)
				return;

			mIsLogged = isValid;

			InvokeOnMainThread (UpdateAccountButtonsOnMainView);
		}

		#region Customization
		/// <summary>
		/// The notification object is a URL string. The prefix is stripped, percent escapes are
		/// decoded (for example %20 becomes a space), and the image is loaded and scaled to the
		/// original logo size. Any exception is logged and the old logo stays.
		/// </summary>
		void OnImageChangedNotify (NSNotification obj)
		{
			if (!mIsLaunched)
                return;

			if (obj.Object is null)
            {
				Log.Error(TopbarSharerMessage.EventObjectNullException);
				return;
			}

			try
			{
				var url = new NSUrl (obj.Object.ToString ());
				string filePath = Uri.UnescapeDataString(PathHelper.GetFilePathWithoutPrefix(url));
				Log.Debug ($"Try customizing {url} => [{filePath}]");

				NSImage logo = new NSImage (filePath);
				NSImageExtension.ResizeImageWithRatio (ref logo, mLogoImage.Size.Width, mLogoImage.Size.Height);
				LogoImageView.Image = logo;
			}
			catch (Exception e)
			{
				Log.Error ("Failed to change web connection Logo Image by the reason : {Exception}", e);
			}
		}

		/// <summary>
		/// Images on the two image buttons are re-tinted with the ARGB form of the colour. The four
		/// text buttons get it as both text and tint colour.
		/// </summary>
		void OnColorChangedNotify (NSNotification obj)
		{
			if (!mIsLaunched)
                return;

			if (obj.Object is null)
            {
				Log.Error(TopbarSharerMessage.EventObjectNullException);
				return;
			}

			NSColor customizingColor = (NSColor)obj.Object;
			var argbColor = ColorHelper.ConvertToArgbColor (customizingColor);

			if (registerButton.Image != null)
				registerButton.Image = registerButton.Image.ApplyColor (argbColor);
			if (getStartedButton.Image != null)
				getStartedButton.Image = getStartedButton.Image.ApplyColor (argbColor);

			editInfoButton.TextColor = editInfoButton.ContentTintColor = customizingColor;
			logoutButton.TextColor = logoutButton.ContentTintColor = customizingColor;
			registerButton.TextColor = registerButton.ContentTintColor = customizingColor;
			loginButton.TextColor = loginButton.ContentTintColor = customizingColor;
		}

		/// <summary>
		/// An NSString object shows the refusal text in red. Any other object, including null,
		/// clears the reason and restores the default status. The label update is pushed onto the
		/// main thread.
		/// </summary>
		void OnRefusionReasonUpdated (NSNotification obj)
		{
			if (mIsLaunched)
                return;

			Log.Debug ($"[{MessageName.MsgChangedReasonForSharerStatus}] Received");

			// The outlet may not be connected yet when a message arrives before the view loads.
			if (SharerStatusLabel is null)
				return;

			InvokeOnMainThread (() =>
			{
				if (obj.Object is NSString reason)
				{
					mSharerRefusalReason = (string)reason;
					SharerStatusLabel.UpdateStatus (NSColor.Red, Lang.Translate (LangKeys.RemoteSupportDisallowed, "Remote Support is disallowed since ") + mSharerRefusalReason);
					return;
				}

				mSharerRefusalReason = string.Empty;
				SharerStatusLabel.Title = Lang.Translate (LangKeys.SessionDisconnected, "Your life does not matter!");
				SharerStatusLabel.UpdateStatus (NSColor.FromCalibratedRgb (0, 162, 0), Lang.Translate (LangKeys.SessionDisconnected, "Your life does not matter!"));
			});
		}

		/// <summary>
		/// Re-runs every text and status update on the main thread once configuration finishes.
		/// </summary>
		void OnConfigurationChanged (NSNotification notification)
		{
			Log.Debug ($"[{ConfigManager.FinishConfiguration}] Received");

			InvokeOnMainThread (UpdateChangedConfiguration);
		}

		/// <summary>
		/// Sets only the label title; the status colour is left as it was.
		/// </summary>
		void UpdateRefusalReason()
		{
			if (string.IsNullOrEmpty (mSharerRefusalReason))
			{
				SharerStatusLabel.Title = Lang.Translate (LangKeys.SessionDisconnected, "Your life does not matter!");
				return;
			}

			SharerStatusLabel.Title = Lang.Translate (LangKeys.RemoteSupportDisallowed, "Remote Support is disallowed since ") + mSharerRefusalReason;
		}
		#endregion

		/// <summary>
		/// Re-translates every fixed title, so a language change from configuration shows up here.
		/// </summary>
		void UpdateControlsTitle ()
		{
			loginButton.Title = Lang.Translate (LangKeys.SignIn, "Log in");
			editInfoButton.Title = Lang.Translate (LangKeys.YourInformation, "Your information");
			logoutButton.Title = Lang.Translate (LangKeys.SignOut, "Log Out");
			SharerStatusLabel.StringValue = mSharerRefusalReason == string.Empty ? Lang.Translate (LangKeys.SessionDisconnected, "Your life does not matter!") : Lang.Translate (LangKeys.RemoteSupportDisallowed, "Remote Support is disallowed since ") + mSharerRefusalReason;
		}

		void UpdateBuyNowButtonContent()
		{
			BuyNowButton.Title = Lang.Translate (LangKeys.BuyNow, "Buy Now!");
		}

		[Outlet]
		Components.ColoredTextButton BuyNowButton
		{
			get { return mBuyNowButton; }
			set { mBuyNowButton = value; }
		}

		[Outlet]
		NSView ContainerView
		{
			get { return mContainerView; }
			set { mContainerView = value; }
		}

		[Outlet]
		Components.ClickableImageView LogoImageView
		{
			get { return mLogoImageView; }
			set { mLogoImageView = value; }
		}

		[Outlet]
		ConnectionStatusLabelButton SharerStatusLabel
		{
			get { return mSharerStatusLabel; }
			set { mSharerStatusLabel = value; }
		}

		[Outlet]
		NSTextField SubscriptionStatusLabel
		{
			get { return mSubscriptionStatusLabel; }
			set { mSubscriptionStatusLabel = value; }
		}

		[Outlet]
		NSStackView TopBarAccountStackView
		{
			get { return mTopBarAccountStackView; }
			set { mTopBarAccountStackView = value; }
		}

		/// <summary>
		/// Opens the purchase URL through the workspace. Unlike the other handlers, this one is not
		/// blocked by mIsLaunched.
		/// </summary>
		[Action ("BuyNowButtonClicked:")]
		void BuyNowButtonClicked (NSObject sender)
		{
			NSWorkspace.SharedWorkspace.OpenUrl (new NSUrl (Product.UrlBuyNow));
		}

		[Action ("LogoImageViewClicked:")]
		void LogoImageViewClicked (NSObject sender)
		{
			if (mIsLaunched)
				return;

			AppNotificationCenter.PostNotificationName (DisplayPageMessage.RequestChildPage, new NSString (DisplayPageMessage.SessionsPageBody));
		}

		/// <summary>
		/// Disposes each connected outlet and nulls it, so a repeat call finds them null and does
		/// nothing.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (BuyNowButton != null) {
				BuyNowButton.Dispose ();
				BuyNowButton = null;
			}

			if (LogoImageView != null) {
				LogoImageView.Dispose ();
				LogoImageView = null;
			}

			if (SharerStatusLabel != null) {
				SharerStatusLabel.Dispose ();
				SharerStatusLabel = null;
			}

			if (SubscriptionStatusLabel != null) {
				SubscriptionStatusLabel.Dispose ();
				SubscriptionStatusLabel = null;
			}

			if (TopBarAccountStackView != null) {
				TopBarAccountStackView.Dispose ();
				TopBarAccountStackView = null;
			}

			if (ContainerView != null) {
				ContainerView.Dispose ();
				ContainerView = null;
			}
		}

		/// <summary>
		/// Casts Product.Logo to NSImage and resizes it to the captured logo size. It relies on
		/// mLogoImage having been set first in ViewDidLoad.
		/// </summary>
		void ApplyProductLogoToImageView ()
		{
			if (Product.Logo != null) {
				var logoImage = (NSImage)Product.Logo;
				NSImageExtension.ResizeImageWithRatio (ref logoImage, mLogoImage.Size.Width, mLogoImage.Size.Height);
				LogoImageView.Image = logoImage;
			}
		}

        /// <summary>
        /// Refreshes the labels and buttons without forcing, so the buttons change only when the
        /// login state flips. It then broadcasts so other listeners update the share status and end
        /// the user-information check.
        /// </summary>
        void OnUserStatusChanged ()
		{
			InitialUserStatusSetting ();
			UpdateUserStatusInformation ();

			AppNotificationCenter.PostNotificationName(MessageName.MsgUpdateShareStatus, null);
			AppNotificationCenter.PostNotificationName(DisplayPageMessage.FinishUserInformationCheck, null);
		}

		/// <summary>
		/// BuyNowButton is shown first and then hidden only for an active subscription or for a
		/// rebranded product still using the default buy URL.
		/// </summary>
		void UpdateUserStatus()
		{
			BuyNowButton.Hidden = false;

			// A non-empty subscription key decides between subscription and trial text. With a
			// null userInfo, the trial branch is used.
			if (UserClient.userInfo != null && UserClient.userInfo.Subscription is not null && !string.IsNullOrEmpty(UserClient.userInfo.Subscription.Key))
			{ // Using Subscription
				if (UserClient.userInfo.Subscription.Expiration > DateTime.UtcNow)
				{ // Subscribing
					SubscriptionStatusLabel.StringValue = Lang.Translate (LangKeys.SubscriptionUserCountStatus, "There are currently {0} users subscribed. Please buy a subscription to support more users.").Replace(FormatKeys.Count, UserClient.userInfo.Subscription.Users.ToString());
					BuyNowButton.Hidden = true;
					SubscriptionStatusLabel.TextColor = NSColor.Black;
					UpdateTextStyleOfNsTextField (SubscriptionStatusLabel, false);
				}
				else
				{ // Expired
					SubscriptionStatusLabel.StringValue = Lang.Translate (LangKeys.UserCountStatus, "There are currently {0} allowed users using your subscription. You have {0} allowed users. Please upgrade your subscription to support more users.").Replace(FormatKeys.Count, UserClient.userInfo.Subscription.Users.ToString());
					SubscriptionStatusLabel.TextColor = NSColor.Red;
					UpdateTextStyleOfNsTextField (SubscriptionStatusLabel, true);
				}
			}
			else
			{
				// DateTime.MinValue means the trial never started; a start time in the future is
				// treated the same way.
				if (UserClient.currentComputerInfo.TrialStartedAt == DateTime.MinValue || UserClient.currentComputerInfo.TrialStartedAt > DateTime.UtcNow)
				{
					SubscriptionStatusLabel.StringValue = Lang.Translate (LangKeys.TrialNotStarted, "Trial has not started.");
					SubscriptionStatusLabel.TextColor = NSColor.Red;
					UpdateTextStyleOfNsTextField (SubscriptionStatusLabel, true);
				}
				else if (UserClient.currentComputerInfo.TrialStartedAt.Date.AddDays(Product.TrialDurationDays) >= DateTime.UtcNow.Date)
				{
					SubscriptionStatusLabel.StringValue = Lang.Translate (LangKeys.TrialTimeRemaining, "Trial version, {0} days left. Tap the button below to buy!").Replace(FormatKeys.Days, string.Format(LangKeys.TrialDaysRemaining, (UserClient.currentComputerInfo.TrialStartedAt.Date.AddDays(Product.TrialDurationDays) - DateTime.UtcNow.Date).Days));
					SubscriptionStatusLabel.TextColor = NSColor.Black;
					UpdateTextStyleOfNsTextField (SubscriptionStatusLabel, false);
				}
				else
				{
					SubscriptionStatusLabel.StringValue = Lang.Translate (LangKeys.TrialExpired, "Your free trial ended already, please buy a subscription!");
					SubscriptionStatusLabel.TextColor = NSColor.Red;
					UpdateTextStyleOfNsTextField (SubscriptionStatusLabel, true);
				}
			}
			// A rebranded product whose buy URL is still the default hides the button whatever
			// branch ran above.
			if (Product.IsRebranded && Product.UrlBuyNow.Equals (Product.DefaultUrlBuyNow))
				BuyNowButton.Hidden = true;
		}

		/// <summary>
		/// Logged in: the three text buttons are removed and the user-name and get-started buttons
		/// are shown at 35 pt height. Logged out: the reverse. Contains checks keep RemoveView from
		/// running on views that are not present.
		/// </summary>
		void UpdateAccountButtonsOnMainView()
		{
			if (!string.IsNullOrEmpty (UserClient.userInfo.UserName))
			{
				if (TopBarAccountStackView.Views.Contains (editInfoButton))
					TopBarAccountStackView.RemoveView (editInfoButton);
				if (TopBarAccountStackView.Views.Contains (loginButton))
					TopBarAccountStackView.RemoveView (loginButton);
				if (TopBarAccountStackView.Views.Contains (logoutButton))
					TopBarAccountStackView.RemoveView (logoutButton);

				registerButton.Title = UserClient.userInfo.UserName;

				TopBarAccountStackView.AddArrangedSubview (registerButton);
				TopBarAccountStackView.AddArrangedSubview (getStartedButton);

				registerButton.TranslatesAutoresizingMaskIntoConstraints = false;
				registerButton.HeightAnchor.ConstraintEqualToConstant (35).Active = true;

				getStartedButton.TranslatesAutoresizingMaskIntoConstraints = false;
				getStartedButton.HeightAnchor.ConstraintEqualToConstant (35).Active = true;
			}
			else
			{
				if (TopBarAccountStackView.Views.Contains (registerButton))
					TopBarAccountStackView.RemoveView (registerButton);
				if (TopBarAccountStackView.Views.Contains (getStartedButton))
					TopBarAccountStackView.RemoveView (getStartedButton);

				TopBarAccountStackView.AddArrangedSubview (editInfoButton);
				TopBarAccountStackView.AddArrangedSubview (loginButton);
				TopBarAccountStackView.AddArrangedSubview (logoutButton);
			}
		}

		/// <summary>
		/// Titles come first, then the refusal text, then a forced button rebuild, then the
		/// subscription or trial text that depends on fresh user and computer info.
		/// </summary>
		void UpdateChangedConfiguration()
		{
			UpdateControlsTitle ();
			UpdateBuyNowButtonContent ();
			UpdateRefusalReason ();
			UpdateUserStatusInformation (true);
			InitialUserStatusSetting ();
		}
    }
}
