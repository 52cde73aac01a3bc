/*
 * Sets up the unattended access pane. Once the view loads, it hides the password, description,
 * wake-on-LAN, enable and help controls and fills the form with UpdateForm. It then subscribes, so
 * the same fill repeats on the main thread after each notification named by _.bn.놼().
 */
using System;
using AppKit;
using Foundation;
using Serilog;
using MIVILIXClientApp.Applications.Settings;
using MIVILIXClientApp.Clients;
using MIVILIXClientApp.CloudServices;
using MIVILIXClientApp.Mac.Controllers;
using MIVILIXClientApp.Mac.Customizations;
using MIVILIXClientApp.Mac.Extensions;
using MIVILIXClientApp.Mac.Languages;
using MIVILIXClientApp.Mac.Languages.Help;

using static MIVILIXClientApp.Mac.Extensions.StringExtensions;
using _ = MIVILIXClientApp.Mac.Languages.a;

namespace MIVILIXClientApp.Mac.Views
{
	public partial class UnattendedViewController : NSViewController
	{
		private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;

		public UnattendedViewController (IntPtr handle) : base (handle)
		{
		}

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			// Six of the seven outlets are hidden before UpdateForm runs;
			// FeatureNotAvailableYetLabel is the one left as the nib sets it.
			PasswordLabel.Hidden = true;
			UnattendedDescriptionLabel.Hidden = true;
			PasswordTextField.Hidden = true;
			EnableWakeOnLanCheckbox.Hidden = true;
			EnableUnattendedButton.Hidden = true;
			HelpButton.Hidden = true;
			
			UpdateForm();
			notificationCenter.AddObserver((NSString) _.bn.놼(), OnLanguageChanged);
		}
		
		private void OnLanguageChanged(NSNotification notification)
		{
			Log.Debug(_.bn.뇬());
			
			// The handler may be called on any posting thread, so the refresh is marshalled to the
			// main thread.
			InvokeOnMainThread((Action)UpdateForm);
		}
	}
}
