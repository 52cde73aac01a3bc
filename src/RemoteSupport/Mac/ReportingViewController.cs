/*
 * Shows a translated label in the reporting pane and refreshes it whenever RELOADTRANSLATIONS is
 * posted, e.g. after the language is changed on the general settings pane.
 */
using System;
using AppKit;
using Common.Client;
using Foundation;
using Serilog;

namespace RemoteSupport.Mac
{
	[Register("ReportingViewController")]
	public class ReportingViewController : NSViewController
	{
		readonly NSNotificationCenter NotificationCenter = NSNotificationCenter.DefaultCenter;

		#region Computed Properties
		[Outlet]
		private NSTextField FeatureNotAvailableYetLabel { get; set; }
		#endregion

		#region Constructors
		public ReportingViewController (IntPtr handle) : base (handle)
		{
		}
        #endregion

        #region Override Methods
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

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
