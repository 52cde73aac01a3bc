/*
 * Fills the reporting pane with UpdateForm when its view loads. The same fill runs again on the
 * main thread whenever the notification named by _.bn.놼() reaches OnLanguageChanged through the
 * default notification centre.
 */
using System;
using AppKit;
using Foundation;
using Serilog;
using MIVILIXClientApp.Applications.Settings;
using MIVILIXClientApp.Clients;
using MIVILIXClientApp.CloudServices;
using MIVILIXClientApp.Mac.Controllers;
using MIVILIXClientApp.Mac.Extensions;
using MIVILIXClientApp.Mac.Languages;
using static MIVILIXClientApp.Mac.Extensions.StringExtensions;

using _ = MIVILIXClientApp.Mac.Languages.a;

namespace MIVILIXClientApp.Mac.Views
{
	public partial class ReportingViewController : NSViewController
	{
		private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;

		public ReportingViewController (IntPtr handle) : base (handle)
		{
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			
			UpdateForm();
			notificationCenter.AddObserver((NSString) _.bn.놼(),
					OnLanguageChanged);
		}
		
		private void OnLanguageChanged(NSNotification notification)
		{
			Log.Debug(_.bn.뇬());
			
			// InvokeOnMainThread blocks the posting thread until UpdateForm has run on the main
			// thread, where the controls may be changed.
			InvokeOnMainThread((Action)UpdateForm);
		}
	}
}
