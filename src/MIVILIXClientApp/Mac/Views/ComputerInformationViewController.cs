/*
 * Keeps the computer information pane's form in step with notifications. UpdateForm fills the form
 * once the view loads. After that, each notification named by _.bn.놼() reaches OnLanguageChanged,
 * which runs the same fill again on the main thread.
 */
using System;
using AppKit;
using Foundation;
using Newtonsoft.Json;
using CPULibrary;
using Serilog;
using MIVILIXClientApp.Applications.Settings;
using MIVILIXClientApp.Common;
using MIVILIXClientApp.Common.ServerApi.Responses;
using MIVILIXClientApp.Common.ServerApi.Responses.Models;
using MIVILIXClientApp.Controls.Screens;
using MIVILIXClientApp.Mac.Controllers;
using MIVILIXClientApp.Mac.Customizations;
using MIVILIXClientApp.Mac.Extensions;
using MIVILIXClientApp.Mac.Languages;
using DiskLibrary;
using PrintersLibrary;

using static MIVILIXClientApp.Mac.Extensions.StringExtensions;
using _ = MIVILIXClientApp.Mac.Languages.a;

namespace MIVILIXClientApp.Mac.Views
{
	public partial class ComputerInformationViewController : NSViewController
	{
		private readonly NSNotificationCenter notificationCenter = NSNotificationCenter.DefaultCenter;
		public ComputerInformationViewController (IntPtr handle) : base (handle)
		{
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			UpdateForm();
			// Registering only in ViewDidLoad means notifications posted before the view loads go
			// unseen; the UpdateForm call just above covers that state.
			notificationCenter.AddObserver((NSString) _.bn.놼(),
					OnLanguageChanged);
		}
		
		private void OnLanguageChanged(NSNotification notification)
		{
			Log.Debug(_.bn.뇬());
			
			// Notification centres call observers on the posting thread, so the refresh is
			// marshalled to the main thread, where AppKit controls must be touched.
			InvokeOnMainThread((Action)UpdateForm);
		}
	}
}
