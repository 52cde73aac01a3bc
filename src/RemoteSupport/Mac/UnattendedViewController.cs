/*
 * Hides the unattended-access controls and shows only a translated label, which it refreshes
 * whenever RELOADTRANSLATIONS is posted on the default notification center. ViewDidLoad sets the
 * initial text before it registers the observer.
 */
using System;
using AppKit;
using Common.Client;
using Foundation;
using Serilog;

namespace RemoteSupport.Mac
{
	[Register("UnattendedViewController")]
	public class UnattendedViewController : NSViewController
	{
		readonly NSNotificationCenter NotificationCenter = NSNotificationCenter.DefaultCenter;

		#region Computed Properties
		[Outlet]
		private NSButton EnableUnattendedButton { get; set; }

		[Outlet]
		private NSButton EnableWakeOnLanCheckbox { get; set; }

		[Outlet]
		private NSTextField FeatureNotAvailableYetLabel { get; set; }

		[Outlet]
		private NSButton HelpButton { get; set; }

		[Outlet]
		private NSTextField PasswordLabel { get; set; }

		[Outlet]
		private NSSecureTextField PasswordTextField { get; set; }

		[Outlet]
		private NSTextField UnattendedDescriptionLabel { get; set; }
		#endregion

		#region Constructors
		public UnattendedViewController(IntPtr handle) : base(handle)
		{
		}
		#endregion

		#region Override Methods
		public override void ViewDidLoad()
        {
            base.ViewDidLoad();

			// Only FeatureNotAvailableYetLabel stays visible, so SetText updates that label alone.
			PasswordLabel.Hidden = true;
			UnattendedDescriptionLabel.Hidden = true;
			PasswordTextField.Hidden = true;
			EnableWakeOnLanCheckbox.Hidden = true;
			EnableUnattendedButton.Hidden = true;
			HelpButton.Hidden = true;
			SetText();

			// Runs SetText on the main thread because the notification arrives on whichever thread
			// posted it.
			NotificationCenter.AddObserver((NSString)Constants.RELOADTRANSLATIONS, (notif) => {
				Log.Debug("99999 reload translations. 99999");

				InvokeOnMainThread(SetText);
			});
		}

		void SetText()
		{
			FeatureNotAvailableYetLabel.StringValue = Lang.Translate("general_not_available_yet");
		}
        #endregion
    }
}
