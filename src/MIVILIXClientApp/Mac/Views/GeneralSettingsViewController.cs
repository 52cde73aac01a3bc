/*
 * Controller for the general settings pane, created either from a native handle or by nib name
 * from the main bundle. Its notification handler routes a refresh through UpdateLanguage to Update
 * on the main thread.
 */
using System;
using AppKit;
using Foundation;
using Serilog;
using MIVILIXClientApp.Applications.Settings;
using MIVILIXClientApp.Common;
using MIVILIXClientApp.Clients;
using MIVILIXClientApp.Mac.Controllers;
using MIVILIXClientApp.Mac.Customizations;
using MIVILIXClientApp.Mac.Extensions;
using MIVILIXClientApp.Mac.Languages;

namespace MIVILIXClientApp.Mac.Views
{
	public partial class GeneralSettingsViewController : NSViewController
	{
		private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;

		public GeneralSettingsViewController (IntPtr handle) : base (handle)
		{
		}

		public GeneralSettingsViewController() : base(a.bn.놙놁(), NSBundle.MainBundle)
		{
		}

		private void OnLanguageChanged(NSNotification notification)
		{
			Log.Debug(a.bn.뇬());

			// InvokeOnMainThread waits until UpdateLanguage finishes, because views may only be
			// changed on the main thread.
			InvokeOnMainThread((Action)UpdateLanguage);
		}

		private void UpdateLanguage()
		{//update language change
			Update();
		}
	}
}
